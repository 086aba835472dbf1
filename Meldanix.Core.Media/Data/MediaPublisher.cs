using Meldanix.Core;
using FenteLor;

namespace Meldanix.Core.Media.Data
{
    /// <summary>
    /// The publishing limits of a user, bound to a session.
    /// </summary>
    public class MediaPublisher :
        CoreDataObjectContainerSessionBased<mppublisher>
    {
        public MediaPublisher()
            : base()
        {
        }

        public MediaPublisher(Session session)
            : this()
        {
            Session = session;
        }

        public MediaPublisher(Session session, mppublisher publisher)
            : this()
        {
            Session = session;
            dataObject = publisher;
        }

        /// <summary>
        /// The highest upload bit rate the user may publish at; zero sets no limit.
        /// </summary>
        public long BitrateLimit
        {
            get { return dataObject.maxuploadbitrate; }
            set { dataObject.maxuploadbitrate = value; }
        }

        /// <summary>
        /// The publisher row of the user, or null when the user has none.
        /// </summary>
        public static MediaPublisher GetMediaPublisherByUserID(Session session, long userID)
        {
            IMediaDataAccess dataAccess = MediaDataAccessRegistry.Instance.GetService().Create(session);
            return dataAccess.GetMediaPublisherByUserID(userID);
        }
    }
}
