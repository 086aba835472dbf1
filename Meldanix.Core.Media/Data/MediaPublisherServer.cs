/*
 * Wraps a publish server row (mppublishserver) in a session-bound container whose four properties
 * read and write that row's columns through dataObject.
 */
using Meldanix.Core;
using FenteLor;

namespace Meldanix.Core.Media.Data
{
    /// <summary>
    /// A server that media is published to, bound to a session.
    /// </summary>
    public class MediaPublisherServer :
        CoreDataObjectContainerSessionBased<mppublishserver>
    {
        public MediaPublisherServer()
            : base()
        {
        }

        public MediaPublisherServer(Session session)
            : this()
        {
            Session = session;
        }

        /// <summary>
        /// Runs the parameterless constructor, and so the base set-up, before the session and the
        /// given row are assigned, so the properties below use this row.
        /// </summary>
        public MediaPublisherServer(Session session, mppublishserver server)
            : this()
        {
            Session = session;
            dataObject = server;
        }

        /// <summary>
        /// The server's number, held in the row's mppublishsrvrnum column.
        /// </summary>
        public long ID
        {
            get { return dataObject.mppublishsrvrnum; }
            set { dataObject.mppublishsrvrnum = value; }
        }

        public string ServerName
        {
            get { return dataObject.mppublishservername; }
            set { dataObject.mppublishservername = value; }
        }

        public string DisplayName
        {
            get { return dataObject.mpdisplayname; }
            set { dataObject.mpdisplayname = value; }
        }

        public string Address
        {
            get { return dataObject.mpaddress; }
            set { dataObject.mpaddress = value; }
        }
    }
}
