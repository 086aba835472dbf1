using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.Sharepoint.SearchAdapter.Data
{

    /// <summary>
    /// Content represents an item from Sharepoint crawl 
    /// </summary>
    [VirtualColumn("lastmodified", DataType.DateTime, Property = "LastModified")]
    [VirtualColumn("ctlastmodifiednum", DataType.Integer, Property = "LastModifiedID")]
    [ElementClass]
    public class Content : DataObjectContainer<contentsrccontent>, Meldanix.Data.Legacy.IDataIndexedById
    {
        /// <summary>
        /// Backing variable for the contentLastMod
        /// </summary>
        private ContentLastModified _contentLastMod = null;

        /// <summary>
        /// Backing variable for the name of the content
        /// </summary>
        private string _name = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public Content()
        {
            // The last-modified fields map onto this companion object, so it must exist before
            // LastModified or LastModifiedID is used.
            _contentLastMod = new ContentLastModified();
        }

        /// <summary>
        /// PK of content
        /// </summary>
        [ElementField("ctsourcectnum")]
        public virtual long ID
        {
            get { return dataObject.ctsourcectnum; }
            set { dataObject.ctsourcectnum = value; }
        }

        /// <summary>
        /// The typ of the content
        /// </summary>
        [ElementField("ctsourcenum")]
        public virtual long CtSourceNum
        {
            get { return dataObject.ctsourcenum; }
            set { dataObject.ctsourcenum = value; }
        }
        
        /// <summary>
        /// The objectid of the item this content represents,
        /// for example, a documentid if ObjectType is Document
        /// or a groupid, if the type is DocumentTypeGroup
        /// </summary>
        [ElementField("objectid")]
        public virtual Int64 ObjectID
        {
            get { return dataObject.objectid; }
            set { dataObject.objectid = value; }
        }

        /// <summary>
        /// The typing of the object this represents, not
        /// the type
        /// </summary>
        [ElementField("objecttype")]
        public virtual OBContentType ObjectType
        {
            get { return (OBContentType)dataObject.objecttype; }
            set { dataObject.objecttype = Convert.ToInt64(value); }
        }

        /// <summary>
        /// Flag determining if this is the master item, or 
        /// with respect to OnBase, this item is part of a virtual container
        /// or a child virtual container
        /// </summary>
        [ElementField("masterflag")]
        public virtual Boolean Master
        {
            // The flag is stored as an integer column. Any non-zero value reads as true, and
            // writes store 1 or 0.
            get { return Convert.ToBoolean(dataObject.masterflag); }
            set { dataObject.masterflag = Convert.ToInt64(value); }
        }

        /// <summary>
        /// When this records object type is a virtual object, and this
        /// optional has a value, it can be set to disable the virtual container
        /// from indexing itself.  NOTE: this value doesn't control the return
        /// of the content under the container.
        /// </summary>
        public virtual Boolean DisableFullText
        {
            // This tests only the Yes bit of the stored flags, so other bits in the same column do
            // not affect the result.
            get { return Meldanix.Common.FlagUtility.IsFlagSet<DisableFullTextSearchOptions>(dataObject.flags, DisableFullTextSearchOptions.Yes); }
        }

        /// <summary>
        /// Peace of data
        /// </summary>
        public ContentLastModified ContentLastMod
        {
            get { return _contentLastMod; }
            set { _contentLastMod = value; }
        }

        /// <summary>
        /// Value of the last modified data for this content record
        /// </summary>
        [ElementField("lastmodified")]
        public DateTime LastModified
        {
            get { return _contentLastMod.LastModified; }
            set { _contentLastMod.LastModified = value; }
        }

        /// <summary>
        /// Primary key of the last modified data for this
        /// content records 
        /// </summary>
        [ElementField("ctlastmodifiednum")]
        public long LastModifiedID
        {
            get { return _contentLastMod.ID; }
            set { _contentLastMod.ID = value; }
        }
        /// <summary>
        /// Name of the content
        /// </summary>
        [ElementField]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }


    /// <summary>
    /// List of content records,  used in the retreiving of data
    /// for the crawls
    /// </summary>
    public class ContentList : DataObjectList<Content>
    {
        #region Interface methods

        /// <summary>
        /// This method is used to serialize the object for webservice
        /// transport.
        /// </summary>
        /// <returns></returns>
		public ElementList Serialize()
		{
			ElementList toReturn = new ElementList("container");

			for (int modex = 0; modex < this.Count; modex++)
			{
				PropertyBag bag = new PropertyBag();
                // The serialized ID is the last-modified record key, not the content key, because
                // that is the ID the crawler uses when it asks back for an item.
                bag.Add("id", this[modex].LastModifiedID.ToString());
				Element item = new Element("item", bag);
				toReturn.Add(item);
			}

			return toReturn;
		}

		#endregion
    }
}
