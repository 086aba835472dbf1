using System.Collections.Generic;

using Meldanix.Data.Legacy;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// A list of <see cref="Server"/>s, found by ID or by signature.
	/// </summary>
	public class ServerList : DataObjectList<Server>
	{
		public ServerList() : base() { }

		public ServerList(IEnumerable<Server> servers) : base(servers) { }
	}
}
