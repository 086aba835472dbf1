using System.Collections.Generic;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// The statuses of a list of servers.
	/// </summary>
	public class ServerStatusList : List<ServerStatus>
	{
		public ServerStatusList(IEnumerable<Server> servers)
		{
			foreach (Server server in servers)
			{
				Add(new ServerStatus(server));
			}
		}
	}
}
