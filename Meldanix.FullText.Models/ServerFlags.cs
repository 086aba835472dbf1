using System;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// The flags of a full-text server row.
	/// </summary>
	[Flags]
	public enum ServerFlags : long
	{
		/// <summary>
		/// The server only searches; it runs no indexing.
		/// </summary>
		SearchOnly = 0x1,

		/// <summary>
		/// The server is asked to shut down.
		/// </summary>
		Shutdown = 0x2,

		ShutdownRequested = Shutdown
	}
}
