/*
 * Wraps one mpeventpoint row, a point on a media item described by two time offsets and flags, and
 * exposes its columns as properties. Every operation gets a data access object from
 * MediaEventPointDataAccessRegistry for a session and delegates the read or write to it. Each
 * static method takes the session explicitly, and the matching instance method passes its own
 * Session. Editing changes only the trim offset. The event offset moves only when a point is
 * published, which copies the trim offset into it.
 */
using Meldanix.Core.Security;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Select = Meldanix.Data.StaticQuery.Select;
using static Meldanix.Data.Legacy.StaticQueryExt;
using Meldanix.Core.Data;
using Meldanix.Types.Emit;

namespace Meldanix.Core.Media.Data
{
    /// <summary>
    /// The parameterless constructor leaves Session unset; the static helpers use it only as a
    /// value holder and pass their session straight to the data access.
    /// </summary>
    [ElementClassAttribute]
    public class MediaEventPoint : CoreDataObjectContainerSessionBased<mpeventpoint>
    {
        public MediaEventPoint()
        {
        }

        public MediaEventPoint(Session session)
        {
            Session = session;
        }

        /// <summary>
        /// Attaches an already loaded row instead of the base class's own data object.
        /// </summary>
        public MediaEventPoint(Session session, mpeventpoint eventPointDataObject)
        {
            Session = session;
            dataObject = eventPointDataObject;
        }

        #region Properties

        public long ID
        {
            get { return dataObject.mpeventpointnum; }
            set { dataObject.mpeventpointnum = value; }
        }

        public long MediaID
        {
            get { return dataObject.mpmedianum; }
            set { dataObject.mpmedianum = value; }
        }

        /// <summary>
        /// This is the published offset, which only the publish path of UpdateEventPoint sets, to
        /// the trim value.
        /// </summary>
        public long EventTimeOffset
        {
            get { return dataObject.eventtimeoffset; }
            set { dataObject.eventtimeoffset = value; }
        }

        /// <summary>
        /// This is the working offset that UpdateEventPoint always writes.
        /// </summary>
        public long TrimTimeOffset
        {
            get { return dataObject.trimtimeoffset; }
            set { dataObject.trimtimeoffset = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The static overload uses the given session, while the instance overload below uses this
        /// object's Session; both return what the data access loads.
        /// </summary>
        public static MediaEventPointList GetEventPointList(Session session, long mediaID)
        {
            IMediaEventPointDataAccess dataAccess = MediaEventPointDataAccessRegistry.Instance.GetService().Create(session);
            return dataAccess.GetEventPointList(mediaID);
        }

        public MediaEventPointList GetEventPointList(long mediaID)
        {
            IMediaEventPointDataAccess dataAccess = MediaEventPointDataAccessRegistry.Instance.GetService().Create(Session);
            return dataAccess.GetEventPointList(mediaID);
        }

        public static MediaEventPoint GetEventPoint(Session session, long eventPointID)
        {
            IMediaEventPointDataAccess dataAccess = MediaEventPointDataAccessRegistry.Instance.GetService().Create(session);
            return dataAccess.GetEventPoint(eventPointID);
        }

        public MediaEventPoint GetEventPoint(long eventPointID)
        {
            IMediaEventPointDataAccess dataAccess = MediaEventPointDataAccessRegistry.Instance.GetService().Create(Session);
            return dataAccess.GetEventPoint(eventPointID);
        }

        public long CreateEventPoint(string mediaIdentifier, long trimTimeOffset)
        {
            return CreateEventPoint(Session, mediaIdentifier, trimTimeOffset);
        }

        public static long CreateEventPoint(Session session, string mediaIdentifier, long trimTimeOffset)
        {
            // Resolves the string identifier to the numeric media id on the session's data source
            // before creating the point.
            long mediaID = MediaItem.GetMediaIDFromMediaIdentifier(session.DataSourceName, mediaIdentifier);
            return CreateEventPoint(session, mediaID, trimTimeOffset);
        }

        public static long CreateEventPoint(Session session, long mediaID, long trimTimeOffset)
        {
            // Flags default to 0.
            return CreateEventPoint(session, mediaID, trimTimeOffset, 0);
        }

        public static long CreateEventPoint(Session session, long mediaID, long trimTimeOffset, long flags)
        {
            // Only media id, trim offset and flags are set here; the long returned by the data
            // access is passed back unchanged.
            MediaEventPoint eventPoint = new MediaEventPoint();
            eventPoint.MediaID = mediaID;
            eventPoint.TrimTimeOffset = trimTimeOffset;
            eventPoint.Flags = flags;

            IMediaEventPointDataAccess dataAccess = MediaEventPointDataAccessRegistry.Instance.GetService().Create(session);
            return dataAccess.CreateEventPoint(eventPoint);
        }

        /// <summary>
        /// Never publishes; to move EventTimeOffset as well, call the static overload with publish
        /// set to true.
        /// </summary>
        public void UpdateEventPoint(long eventPointID, long trimTimeOffset)
        {
            UpdateEventPoint(Session, eventPointID, trimTimeOffset, false);
        }

        public static void UpdateEventPoint(Session session, long eventPointID, long trimTimeOffset, bool publish = false)
        {
            // A bare object carrying just ID and TrimTimeOffset is what the data access update
            // receives.
            MediaEventPoint eventPoint = new MediaEventPoint();
            eventPoint.ID = eventPointID;
            eventPoint.TrimTimeOffset = trimTimeOffset;
            
            IMediaEventPointDataAccess dataAccess = MediaEventPointDataAccessRegistry.Instance.GetService().Create(session);
            dataAccess.UpdateTrimTimeOffset(eventPoint);
            // Publishing is a second, separate call made after the trim update, with
            // EventTimeOffset set to the same trim value.
            if (publish)
            {
                eventPoint.EventTimeOffset = trimTimeOffset;
                dataAccess.UpdateEventTimeOffset(eventPoint);
            }
        }

        public void RemoveEventPoint(long eventPointID)
        {
            RemoveEventPoint(Session, eventPointID);
        }

        public static void RemoveEventPoint(Session session, long eventPointID)
        {
            // Only ID is filled in before the object is handed to the data access for removal.
            MediaEventPoint eventPoint = new MediaEventPoint();
            eventPoint.ID = eventPointID;

            IMediaEventPointDataAccess dataAccess = MediaEventPointDataAccessRegistry.Instance.GetService().Create(session);
            dataAccess.RemoveEventPoint(eventPoint);
        }

        #endregion
    }
}
