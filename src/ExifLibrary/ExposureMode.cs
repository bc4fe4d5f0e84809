namespace ExifLibrary
{
	/// <summary>
	/// This tag indicates the exposure mode set when the image was shot. In auto-bracketing mode, the camera shoots a series of frames of the same scene at different exposure settings.
	/// </summary>
	public enum ExposureMode : ushort
	{
		/// <summary>
		/// Auto exposure.
		/// </summary>
		Auto = 0x0000,
		/// <summary>
		/// Manual exposure.
		/// </summary>
		Manual = 0x0001,
		/// <summary>
		/// Auto bracket.
		/// </summary>
		AutoBracket = 0x0002
	}
}
