/*
 * Builds scan format data access for a session: the short overload creates a context from the
 * session's data source name, a blob accessor for scanformatblob rows and favorites access from
 * the registered service, then passes all three to the full overload, which constructs the
 * adapter.
 */
using Schema = FenteLor;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Scanning.Data;

namespace Meldanix.Core.DataAccessAdapter
{
	public class ScanFormatDataAccessAdapterFactory : IScanFormatDataAccessFactory
	{
		public IScanFormatDataAccess Create(Session session)
		{
			return Create(session, ScanFormatContext.Create(session.DataSourceName),
				BlobDataAccessFactory.Instance.Create<Schema.scanformatblob>(session.DataSourceName),
				ScanFormatFavoriteDataAccessRegistry.Instance.GetService().Create(session));
		}

		public IScanFormatDataAccess Create(Session session, IScanFormatContext context, IBlobDataAccess<Schema.scanformatblob> blobDataAccess, IScanFormatFavoriteDataAccess scanFormatFavoriteCache)
		{
			return new ScanFormatDataAccessAdapter(session, context, blobDataAccess, scanFormatFavoriteCache);
		}
	}
}
