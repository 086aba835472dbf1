/*
 * Wraps one mppublishstate row that describes how a media item is published as a stream: its
 * publisher server, publishing and distribution addresses, stream name, type, state and order.
 * Each property reads and writes the row directly, and the enum properties are stored as long
 * values. CreateMediaStream builds a new state for a media item looked up by identifier. It then
 * inserts that state through the data access supplied by MediaPublishStateDataAccessRegistry.
 */
using System;
using Meldanix.Common.Core.Media;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Media.Data
{
    public class MediaPublishState : CoreDataObjectContainerSessionBased<mppublishstate>
    {
        /// <summary>
        /// Leaves Session unset; the other constructors chain here and then attach a session.
        /// </summary>
        public MediaPublishState()
        {
        }

        public MediaPublishState(Session session)
            : this()
        {
            this.Session = session;
        }

        /// <summary>
        /// Wraps an existing row; MediaPublishStateDataAccess uses this constructor to return
        /// lookup results.
        /// </summary>
        public MediaPublishState(Session session, mppublishstate state)
            : this()
        {
            this.Session = session;
            this.dataObject = state;
        }

        public long ID
        {
            get { return this.dataObject.mppublishstatenum; }
            set { this.dataObject.mppublishstatenum = value; }
        }

        public long PublisherServerID
        {
            get { return this.dataObject.mppublishsrvrnum; }
            set { this.dataObject.mppublishsrvrnum = value; }
        }

        public long MediaID
        {
            get { return this.dataObject.mpmedianum; }
            set { this.dataObject.mpmedianum = value; }
        }

        public String PublishingPointAddress
        {
            get { return this.dataObject.mppublishaddress; }
            set { this.dataObject.mppublishaddress = value; }
        }

        public String StreamName
        {
            get { return this.dataObject.mppublishstreamname; }
            set { this.dataObject.mppublishstreamname = value; }
        }

        public String DistributionPointAddress
        {
            get { return this.dataObject.mpdistaddressext; }
            set { this.dataObject.mpdistaddressext = value; }
        }

        public PublishedStreamType StreamType
        {
            // Casts the stored long straight to the enum, so a stored value with no named member
            // comes back as an unnamed enum value rather than failing.
            get { return (PublishedStreamType)this.dataObject.streamtype; }
            set { this.dataObject.streamtype = (long)value; }
        }

        public PublishStateFlags PublishState
        {
            get { return (PublishStateFlags)this.dataObject.publishstate; }
            set { this.dataObject.publishstate = (long)value; }
        }

        public long ItemOrder
        {
            get { return this.dataObject.itemorder; }
            set { this.dataObject.itemorder = value; }
        }

        public long Flags
        {
            get { return this.dataObject.flags; }
            set { this.dataObject.flags = value; }
        }

        /// <summary>
        /// The media identifier doubles as the stream name, so a GetPublishState lookup with that
        /// identifier as both arguments finds the row created here. ItemOrder, both addresses and
        /// Flags are left at their defaults.
        /// </summary>
        public static void CreateMediaStream(Session session,
                                             String mediaIdentifier, PublishStateFlags initialState,
                                             PublishedStreamType streamType, long publisherServerID)
        {
            var mediaItem = MediaItem.GetMediaItem(session.DataSourceName, mediaIdentifier);

            var publishState = new MediaPublishState(session);
            publishState.MediaID = mediaItem.ID;
            publishState.StreamName = mediaIdentifier;
            publishState.PublishState = initialState;
            publishState.StreamType = streamType;
            publishState.PublisherServerID = publisherServerID;

            IMediaPublishStateDataAccess da =
                MediaPublishStateDataAccessRegistry.Instance.GetService().Create(session);
            da.InsertPublishState(publishState);

            return;
        }
    }
}
