/*
 * Reads and writes media event points through an IMediaEventPointContext. The factory builds the
 * context from the session's data source name or accepts one that is supplied. Reads convert
 * mpeventpoint rows to MediaEventPoint objects using the session and data source name. Every write
 * first converts the domain event point to an mpeventpoint with As and hands that row to the
 * matching context call.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Media.Data;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    public class MediaEventPointDataAccessAdapterFactory
        : IMediaEventPointDataAccessFactory
    {
        public IMediaEventPointDataAccess Create(Session session)
        {
            return Create(session, MediaEventPointContext.Create(session.DataSourceName));
        }

        public IMediaEventPointDataAccess Create(Session session, IMediaEventPointContext context)
        {
            return new MediaEventPointDataAccessAdapter(session, context);
        }
    }

    internal class MediaEventPointDataAccessAdapter
        : IMediaEventPointDataAccess
    {
        private Session _session;
        private string _dataSourceName;
        private IMediaEventPointContext _context;

        #region Constructors

        /// <summary>
        /// DataSourceName is read from the session once and reused for every conversion.
        /// </summary>
        internal MediaEventPointDataAccessAdapter(Session session, IMediaEventPointContext context)
        {
            _session = session;
            _context = context;
            _dataSourceName = session.DataSourceName;
        }

        #endregion Constructors

        public MediaEventPointList GetEventPointList(long mediaID)
        {
            return _context.GetEventPointList(mediaID).ConvertTo<mpeventpoint, MediaEventPointList>(_dataSourceName, _session, null);
        }

        public MediaEventPoint GetEventPoint(long eventPointID)
        {
            mpeventpoint eventPoint = _context.GetEventPoint(eventPointID);

            // Returns null when no event point has this id.
            return eventPoint?.ConvertTo<mpeventpoint, MediaEventPoint>(_dataSourceName, _session, null);
        }

        public long CreateEventPoint(MediaEventPoint eventPoint)
        {
            mpeventpoint eventPointSchema = eventPoint.As<MediaEventPoint, mpeventpoint>();
            _context.CreateEventPoint(eventPointSchema);
            // Returns the ID held by the passed event point after the insert; the result of the
            // context call is not used.
            return eventPoint.ID;
        }

        public void UpdateEventPoint(MediaEventPoint eventPoint)
        {
            mpeventpoint eventPointSchema = eventPoint.As<MediaEventPoint, mpeventpoint>();
            _context.UpdateEventPoint(eventPointSchema);
        }

        public void UpdateTrimTimeOffset(MediaEventPoint eventPoint)
        {
            mpeventpoint eventPointSchema = eventPoint.As<MediaEventPoint, mpeventpoint>();
            _context.UpdateTrimTimeOffset(eventPointSchema);
        }

        public void UpdateEventTimeOffset(MediaEventPoint eventPoint)
        {
            mpeventpoint eventPointSchema = eventPoint.As<MediaEventPoint, mpeventpoint>();
            _context.UpdateEventTimeOffset(eventPointSchema);
        }

        public void RemoveEventPoint(MediaEventPoint eventPoint)
        {
            mpeventpoint eventPointSchema = eventPoint.As<MediaEventPoint, mpeventpoint>();
            // Removal also goes through a full conversion, so the context receives the whole row
            // and not just its id.
            _context.RemoveEventPoint(eventPointSchema);
        }
    }
}
