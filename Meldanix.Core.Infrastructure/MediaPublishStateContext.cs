/*
 * Reads and writes publish-state rows for media through one DatabaseContext. Lookups join
 * mppublishstate to mpmedia, so callers search by the media's MPMEDIAID rather than its internal
 * number, and each lookup maps only the first row. Insert and update hand a whole mppublishstate
 * object to the context.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class MediaPublishStateContext : IMediaPublishStateContext
    {
        private DatabaseContext _context;

        internal MediaPublishStateContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IMediaPublishStateContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IMediaPublishStateContext Create(DatabaseContext context)
        {
            return new MediaPublishStateContext(context);
        }

        /// <summary>
        /// The query sorts by MPPUBLISHSTATENUM descending, so the first row is the
        /// highest-numbered state. For example, with states 3, 7 and 5 for one media, state 7 comes
        /// back. When no row matches, the type's default is returned.
        /// </summary>
        public mppublishstate GetPublishState(string mediaIdentifier)
        {
            return _context.Execute(_publishStateLookupByMediaIdentifier, mediaIdentifier).Select(x => x.GetDataObject<mppublishstate>()).FirstOrDefault();
        }

        /// <summary>
        /// Filters on both media identifier and stream name. The query has no ordering, so if
        /// several rows match, the one returned is whichever the database yields first.
        /// </summary>
        public mppublishstate GetPublishState(string mediaIdentifier, string streamName)
        {
            return _context.Execute(_publishStateLookupByStreamName, mediaIdentifier, streamName).Select(x => x.GetDataObject<mppublishstate>()).FirstOrDefault();
        }

        public void InsertPublishState(mppublishstate state)
        {
            _context.Insert(state, false);
        }

        public void UpdatePublishState(mppublishstate state)
        {
            _context.Update(state);
        }

        private static readonly IQuery _publishStateLookupByStreamName =
            Select.From<mppublishstate>()
                .InnerJoin<mpmedia>()
                .On.Column(mppublishstate.Columns.MPMEDIANUM)
                .Equals.Column(mpmedia.Columns.MPMEDIANUM)
                .Where.Column(mpmedia.Columns.MPMEDIAID).Equals.Value
                .And.Column(mppublishstate.Columns.MPPUBLISHSTREAMNAME).Equals.Value
                .EndQuery;

        private static readonly IQuery _publishStateLookupByMediaIdentifier =
            Select.From<mppublishstate>()
                .InnerJoin<mpmedia>()
                .On.Column(mppublishstate.Columns.MPMEDIANUM)
                .Equals.Column(mpmedia.Columns.MPMEDIANUM)
                .Where.Column(mpmedia.Columns.MPMEDIAID).Equals.Value
                .OrderDescendingBy.Column(mppublishstate.Columns.MPPUBLISHSTATENUM)
                .EndQuery;
    }
}
