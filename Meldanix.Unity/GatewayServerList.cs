/*
 * Searchable list of gateway servers; the second constructor records the owning application.
 */
namespace Meldanix.Unity
{
	public class GatewayServerList : SearchableIndexedList<GatewayServer>
	{
		internal Application Application;
		internal GatewayServerList()
		{
		}

		internal GatewayServerList(Application application)
		{
			this.Application = application;
		}
	}
}
