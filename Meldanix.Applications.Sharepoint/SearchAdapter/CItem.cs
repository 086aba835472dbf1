using System;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    /// <summary>
    ///    Container for a single property value
    /// </summary>
    public class CItem
    {
        /// <summary>
        /// Object type
        /// </summary>
        private long _type;

        /// <summary>
        /// New item ID
        /// </summary>
        private long _id;

        /// <summary>
        /// Last modification date for the type
        /// </summary>
        private DateTime _date;

        /// <summary>
        /// Document type ID
        /// </summary>
        private long _contentTypeID;


        /// <summary>
        /// Type of the changed item - Document, Document Type, etc
        /// </summary>
        public long Type
        {
            // Holds a content type code as a long value, not as the enum.
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// ID of the changed item
        /// </summary>
        public long ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Date when the changed item was last modified
        /// </summary>
        public DateTime LastModified
        {
            get { return _date; }
            // The date is stored as given, and its DateTimeKind is never changed.
            set { _date = value; }
        }

        /// <summary>
        /// Document type ID
        /// </summary>
        public long ContentTypeID
        {
            // Stores a document type ID alongside the item's own ID; nothing here checks that the
            // two are consistent.
            get { return _contentTypeID; }
            set { _contentTypeID = value; }
        }

        /// <summary>
        ///     Constructs a C item object based on data.
        /// </summary>
        /// <param name="type">Type of the changed item - Document, Document Type, etc.</param>
        /// <param name="id">ID of the changed item</param>
        /// <param name="lastModified">Date when the changed item was last modified</param>
        /// <param name="contentTypeID">Document type ID</param>
        public CItem(long type, long id, DateTime lastModified, long contentTypeID)
        {
            // All four values come only from the constructor, and the setters can overwrite any of
            // them later.
            _type = type;
            _id = id;
            _date = lastModified;
            _contentTypeID = contentTypeID;
        }
    }
}
