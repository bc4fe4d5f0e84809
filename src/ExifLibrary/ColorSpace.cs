namespace ExifLibrary
{
	/// <summary>
	///	The color space information tag is always recorded as the color space specifier. Normally sRGB (=1) is used to define the color space based on the PC monitor conditions and environment. If a color space other than sRGB is used, Uncalibrated (=FFFF.H) is set. Image data recorded as Uncalibrated can be treated as sRGB when it is converted to FlashPix.
	/// </summary>
	public enum ColorSpace : ushort
	{
		/// <summary>
		/// Standard RGB - IEC 61966-2.1.
		/// </summary>
		sRGB = 0x0001,
		/// <summary>
		/// Uncalibrated.
		/// </summary>
		Uncalibrated = 0xFFFF
	}
}
