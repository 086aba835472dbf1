namespace Meldanix.WorkView
{
	/// <summary>
	/// Mobile Component Property flags.
	/// </summary>
	/// <remarks>
	/// <para>Corresponds to wvmobilecomponentproperty flags.</para>
	/// <para>Flags are stored as a bitfield.</para>
	/// </remarks>
	public enum MobileComponentPropertyFlags
	{
		/// <summary>
		/// <para>Icon property is of a resource value type.</para>
		/// </summary>
		IconTypeResource = 1,

		/// <summary>
		/// <para>Icon property is of a polymer icon value type.</para>
		/// </summary>
		IconTypePolymer = 2,

		/// <summary>
		/// <para>Align the text of the component left.</para>
		/// </summary>
		TextAlignLeft = 4,

		/// <summary>
		/// <para>Align the text of the component center.</para>
		/// </summary>
		TextAlignCenter = 8,

		/// <summary>
		/// <para>Align the text of the component right.</para>
		/// </summary>
		TextAlignRight = 16,
	}
}
