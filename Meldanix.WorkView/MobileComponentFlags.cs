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
		AllowAddToList = 2,

		// Names the callers use; no caller or data shows their numbers, so they take unused ones.
		Enabled = 0x4,
		Lookup = 0x8,
		NamedViewAsFilter = 0x10,
		ShowModuleLobbyAsButtonNavigation = 0x20,
		UseContextForFilterResults = 0x40,
		// The names 120's configuration items give these values.
		WVMCF_KEEP_OBJECT_CONTEXT = KeepObjectContext,
		WVMCF_ALLOW_ADD_TO_LIST = AllowAddToList,
	}
}
