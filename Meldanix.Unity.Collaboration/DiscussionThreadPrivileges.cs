using System;

namespace Meldanix.Unity.Collaboration
{
	/// <summary>
	/// Enumerated list of DiscussionThreadPrivileges values.
	/// </summary>
	[Flags]
	public enum DiscussionThreadPrivileges : long
	{
		/// <summary>No permissions are set up on the discussion thread.</summary>
		None = 0x0,

		/// <summary>The User has Read permission on the discussion thread.</summary>
		View = 0x1
	}
}
