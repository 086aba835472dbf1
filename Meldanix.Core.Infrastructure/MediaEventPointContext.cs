/*
 * Reads and writes mpeventpoint rows through one DatabaseContext, finding them by parent media
 * number or by their own number. The static Create overloads are the public way in: one builds a
 * DatabaseContext from a data source name and passes it to the other, which wraps it. Query
 * templates are built once in static fields and shared by every instance, and each call fills the
 * Value placeholders in the order they appear. Whole-row writes go through Insert, Update and
 * Delete, while two narrower updates change a single offset column.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class MediaEventPointContext : IMediaEventPointContext
    {
        /// <summary>
        /// Every query and write in this class goes through this context; it is set once by the
        /// constructor.
        /// </summary>
        private DatabaseContext _context;

        internal MediaEventPointContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Create a MediaEventPointContext with a default database instance context
        /// </summary>
        /// <param name="dataSourceName">Data source name </param>
        /// <returns>return MediaEventPointContext with default database instance context</returns>
        public static IMediaEventPointContext Create(string dataSourceName)
        {
            DatabaseContext context = new DatabaseContext(dataSourceName);
            return Create(context);
        }

        /// <summary>
        /// Create a MediaEventPointContext
        /// </summary>
        /// <param name="context">Database context</param>
        /// <returns>MediaEventPointContext context</returns>
        public static IMediaEventPointContext Create(DatabaseContext context)
        {
            return new MediaEventPointContext(context);
        }

        /// <summary>
        /// Lists a media item's event points with the smallest EVENTTIMEOFFSET first; the single
        /// Value placeholder takes the media number.
        /// </summary>
        private static IQuery _eventPointListQuery = Select.From<mpeventpoint>()
                 .Where.Column(mpeventpoint.Columns.MPMEDIANUM).Equals.Value
                 .OrderAscendingBy.Column(mpeventpoint.Columns.EVENTTIMEOFFSET)
                 .EndQuery;

        ///<inheritdoc>
        public IEnumerable<mpeventpoint> GetEventPointList(long mediaID)
        {
            // Each result row is mapped to an mpeventpoint as the caller enumerates, and a media
            // number with no event points yields an empty sequence.
            return _context.Execute(_eventPointListQuery, mediaID).Select(x => x.GetDataObject<mpeventpoint>());
        }

        private static IQuery _eventPointQuery = Select.From<mpeventpoint>()
             .Where.Column(mpeventpoint.Columns.MPEVENTPOINTNUM).Equals.Value
             .EndQuery;

        ///<inheritdoc>
        public mpeventpoint GetEventPoint(long eventPointID)
        {
            // FirstOrDefault gives the default value when no row has that event point number.
            return _context.Execute(_eventPointQuery, eventPointID).Select(x => x.GetDataObject<mpeventpoint>()).FirstOrDefault();
        }

        ///<inheritdoc>
        public bool CreateEventPoint(mpeventpoint eventPoint)
        {
            return _context.Insert(eventPoint, false);
        }

        ///<inheritdoc>
        public long UpdateEventPoint(mpeventpoint eventPoint)
        {
            return _context.Update(eventPoint);
        }

        /// <summary>
        /// Has two placeholders, the new TRIMTIMEOFFSET first and then the MPEVENTPOINTNUM of the
        /// row to change, so no other column is written.
        /// </summary>
        private static IModifierQuery _updateTrimTimeOffsetQuery = Update<mpeventpoint>
              .Set.Column(mpeventpoint.Columns.TRIMTIMEOFFSET).Equals.Value
              .Where.Column(mpeventpoint.Columns.MPEVENTPOINTNUM).Equals.Value
              .EndQuery;

        ///<inheritdoc>
        public long UpdateTrimTimeOffset(mpeventpoint eventPoint)
        {
            // Arguments must follow placeholder order, trim offset before id, because swapping
            // them would target the wrong row and write the wrong value.
            return _context.Execute(_updateTrimTimeOffsetQuery, eventPoint.trimtimeoffset, eventPoint.mpeventpointnum);
        }

        private static IModifierQuery _updateEventTimeOffsetQuery = Update<mpeventpoint>
              .Set.Column(mpeventpoint.Columns.EVENTTIMEOFFSET).Equals.Value
              .Where.Column(mpeventpoint.Columns.MPEVENTPOINTNUM).Equals.Value
              .EndQuery;

        ///<inheritdoc>
        public long UpdateEventTimeOffset(mpeventpoint eventPoint)
        {
            return _context.Execute(_updateEventTimeOffsetQuery, eventPoint.eventtimeoffset, eventPoint.mpeventpointnum);
        }

        /// <summary>
        /// This method removes event point record from the database
        /// </summary>
        /// <param name="eventPoint">The event point.</param>
        /// <returns>affected rows count</returns>
        public long RemoveEventPoint(mpeventpoint eventPoint)
        {
            return _context.Delete(eventPoint);
        }
    }
}
