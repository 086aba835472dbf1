/*
 * Wraps an ampublishmap row that ties a meeting type and a document type to the document type used
 * for the published copy, along with flags. It holds no session and has no data-access methods, so
 * it only carries values.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class PublishMap : DataObjectContainer<ampublishmap>
    {
        public PublishMap()
        {
        }

        public PublishMap(ampublishmap publishMapDataObject)
        {
            this.dataObject = publishMapDataObject;
        }

        public long ID
        {
            get { return dataObject.ampublishmapnum; }
            set { dataObject.ampublishmapnum = value; }
        }

        public long MeetingTypeID
        {
            get { return dataObject.ammeetingtypenum; }
            set { dataObject.ammeetingtypenum = value; }
        }

        public long DocTypeID
        {
            get { return dataObject.itemtypenum; }
            set { dataObject.itemtypenum = value; }
        }

        /// <summary>
        /// Read from publishitemtypenum, which is separate from the itemtypenum column behind
        /// DocTypeID.
        /// </summary>
        public long PublishedDocTypeID
        {
            get { return dataObject.publishitemtypenum; }
            set { dataObject.publishitemtypenum = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }
    }
}
