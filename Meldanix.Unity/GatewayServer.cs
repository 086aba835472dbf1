/*
 * Gateway server found by ID or name that accepts renditions through the gateway service.
 */
namespace Meldanix.Unity
{
	public class GatewayServer : UnityObject, IIndexedByID, IIndexedByName
	{
		public long ID { get; internal set; }
		public string Name { get; internal set; }
		internal GatewayServer(Application application) : base(application)
		{
		}

		/// <summary>
		/// Passes this server and the rendition to the gateway service.
		/// </summary>
		public void Add(Rendition rendition)
		{
			this.Application.CoreContext.GatewayServiceAccess.AddRendition(this, rendition);
		}
	}
}
