namespace Meldanix.WorkView
{
	/// <summary>
	/// Denotes which type of icon source is being targeted.
	/// </summary>
	public enum IconSourceType
	{
		/// <summary>
		/// No icon source is being targeted.
		/// </summary>
		None = 0,

		/// <summary>
		/// Indicates the target icon source type is a WorkView resource.
		/// </summary>
		WorkViewResource = 1,

		/// <summary>
		/// Indicates the target icon source type is a system bitmap or icon.
		/// </summary>
		SystemBitmapsAndIcons = 2
	}
}
