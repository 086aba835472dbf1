namespace Meldanix.WorkView
{
	/// <summary>
	/// Mobile component flags.
	/// </summary>
	/// <remarks>
	/// <para>Corresponds to wvmobilecomponentflags.</para>
	/// <para>Flags are stored as a bitfield.</para>
	/// </remarks>
	[System.Flags]
	public enum MobileComponentFlags
	{
		/// <summary>
		/// <para>Indicates object context is preserved when navigating this component.</para>
		/// </summary>
		KeepObjectContext = 1,

		/// <summary>
		/// <para>Indicates this component allows add to list through FAB.</para>
		/// </summary>
		AllowAddToList = 2
	}
}
