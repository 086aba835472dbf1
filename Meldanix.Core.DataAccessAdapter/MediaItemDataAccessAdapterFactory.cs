/*
 * Creates MediaItemDataAccessAdapter instances for a data source name, either building a
 * MediaItemContext from that name or using a context the caller supplies.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Media.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    public class MediaItemDataAccessAdapterFactory
        : IMediaItemDataAccessFactory
    {
        public IMediaItemDataAccess Create(string dataSource)
        {
            return Create(dataSource, MediaItemContext.Create(dataSource));
        }
        public IMediaItemDataAccess Create(string dataSource, IMediaItemContext context)
        {
            return new MediaItemDataAccessAdapter(dataSource, context);
        }
    }
}
