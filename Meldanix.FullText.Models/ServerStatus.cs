using System;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// What the configuration pages show of a full-text server.
	/// </summary>
	public class ServerStatus
	{
		public ServerStatus(Server server)
		{
			ID = server.ID;
			Name = server.Name;
			ServerName = server.ServerName;
			Address = server.Address;
			Flags = server.Flags;
			LastPulse = server.Pulse;
		}

		public long ID { get; }
		public string Name { get; }
		public string ServerName { get; }
		public Uri Address { get; }
		public ServerFlags Flags { get; }

		/// <summary>
		/// The server's last heartbeat (UTC).
		/// </summary>
		public DateTime LastPulse { get; }
	}
}
