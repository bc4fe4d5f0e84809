namespace ExifLibrary
{
	/// <summary>
	/// Indicates the direction of contrast processing applied by the camera when the image was shot.
	/// </summary>
	public enum Contrast : ushort
	{
		/// <summary>
		/// Normal.
		/// </summary>
		Normal = 0x0000,
		/// <summary>
		/// Soft.
		/// </summary>
		Soft = 0x0001,
		/// <summary>
		/// Hard.
		/// </summary>
		Hard = 0x0002
	}
}
