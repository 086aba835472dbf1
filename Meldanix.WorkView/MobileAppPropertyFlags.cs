namespace Meldanix.WorkView
{
	/// <summary>
	/// Mobile app property flags.
	/// </summary>
	/// <remarks>
	/// <para>Corresponds to wvmobileappproperty flags.</para>
	/// <para>Flags are stored as a bitfield.</para>
	/// </remarks>
	public enum MobileAppPropertyFlags
	{
		/// <summary>
		/// <para>Indicates the source of the image is a WorkView resource.</para>
		/// </summary>
		ImageSourceWVResource = 1
	}
}
