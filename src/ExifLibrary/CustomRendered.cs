namespace ExifLibrary
{
	/// <summary>
	/// This tag indicates the use of special processing on image data, such as rendering geared to output. When special processing is performed, the reader is expected to disable or minimize any further processing.
	/// </summary>
	public enum CustomRendered : ushort
	{
		/// <summary>
		/// Normal process.
		/// </summary>
		NormalProcess = 0x0000,
		/// <summary>
		/// Custom process.
		/// </summary>
		CustomProcess = 0x0001
	}
}
