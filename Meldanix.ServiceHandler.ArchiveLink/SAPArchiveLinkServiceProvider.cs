/*
 * Service provider built on ServiceProviderBase whose only addition is the fixed name ARCHIVELINK.
 */
using Meldanix.Services;

namespace Meldanix.ServiceHandler.ArchiveLink
{
	public class SAPArchiveLinkServiceProvider : ServiceProviderBase
	{
		public SAPArchiveLinkServiceProvider() :
			base()
		{
		}

		/// <summary>
		/// Every instance reports this same constant name.
		/// </summary>
		public override string Name => "ARCHIVELINK";
	}
}
