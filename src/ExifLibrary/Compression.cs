namespace ExifLibrary
{
	/// <summary>
	/// The compression scheme used for the image data. When a primary image is JPEG compressed, this designation is not necessary and is omitted. When thumbnails use JPEG compression, this tag value is set to 6.
	/// </summary>
	public enum Compression : ushort
	{
		/// <summary>
		/// Uncompressed.
		/// </summary>
		Uncompressed = 0x0001,
		/// <summary>
		/// JPEG compression.
		/// </summary>
		JPEGCompression = 0x0006
	}
}
