/*
 * Reads and writes publish state rows through two prebuilt queries. Both join mppublishstate to
 * mpmedia on the media number and filter by media identifier, and one also filters by stream name.
 * A found row is wrapped in a MediaPublishState bound to this instance's session, and inserts and
 * updates each use a fresh data operation.
 */
using System;

using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Media.Data
{
    internal class MediaPublishStateDataAccess : DataAccessBase, IMediaPublishStateDataAccess
    {
        /// <summary>
        /// Built once per process. Execute fills the two Value placeholders in order, first with
        /// the media identifier and then with the stream name.
        /// </summary>
        private static readonly IQuery _publishStateLookupByStreamName = Select.
            From<mppublishstate>().
            InnerJoin<mpmedia>().On.
            Column(mppublishstate.Columns.MPMEDIANUM).Equals.
            Column(mpmedia.Columns.MPMEDIANUM).
            Where.Column(mpmedia.Columns.MPMEDIAID).Equals.Value.
            And.Column(mppublishstate.Columns.MPPUBLISHSTREAMNAME).Equals.Value.
            EndQuery;

        /// <summary>
        /// Ordered by state number descending, so when a media item has several states the one with
        /// the largest number comes first.
        /// </summary>
        private static readonly IQuery _publishStateLookupByMediaIdentifier = Select.
            From<mppublishstate>().
            InnerJoin<mpmedia>().On.
            Column(mppublishstate.Columns.MPMEDIANUM).Equals.
            Column(mpmedia.Columns.MPMEDIANUM).
            Where.Column(mpmedia.Columns.MPMEDIAID).Equals.Value.
            OrderDescendingBy.Column(mppublishstate.Columns.MPPUBLISHSTATENUM).
            EndQuery;

        private readonly Session _session;

        /// <summary>
        /// Leaves _session null, so the states this instance returns carry no session.
        /// </summary>
        internal MediaPublishStateDataAccess(String dataSourceName)
            : base(dataSourceName)
        {
        }

        public MediaPublishStateDataAccess(Session session)
            : base(session.DataSourceName)
        {
            this._session = session;
        }

        /// <summary>
        /// Hands this instance's session to the data layer; the session is null when the instance
        /// was built from a data source name.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = this._session;
        }

        #region IMediaPublishStateDataAccess Members

        public void InsertPublishState(MediaPublishState state)
        {
            NewDataOperation().Insert(state);
        }

        public void UpdatePublishState(MediaPublishState state)
        {
            NewDataOperation().Update(state);
        }

        public MediaPublishState GetPublishState(String mediaIdentifier, String streamName)
        {
            // A null or empty stream name falls back to the lookup by identifier only.
            if (String.IsNullOrEmpty(streamName))
            {
                return GetPublishState(mediaIdentifier);
            }

            MediaPublishState result = null;

            var ado = _publishStateLookupByStreamName.Execute(NewDataOperation(),
                mediaIdentifier, streamName);

            // No match returns null rather than throwing.
            if (ado != null)
            {
                result = new MediaPublishState(this._session,
                    ado.GetDataObject<mppublishstate>());
            }

            return result;
        }

        public MediaPublishState GetPublishState(String mediaIdentifier)
        {
            MediaPublishState result = null;

            var ado = _publishStateLookupByMediaIdentifier.Execute(NewDataOperation(),
                mediaIdentifier);

            if (ado != null)
            {
                result = new MediaPublishState(this._session,
                    ado.GetDataObject<mppublishstate>());
            }

            return result;
        }
        #endregion
    }
}
