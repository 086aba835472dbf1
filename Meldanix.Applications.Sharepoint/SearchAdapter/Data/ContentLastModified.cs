using System;
using System.Linq;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Core;

namespace Meldanix.Applications.Sharepoint.SearchAdapter.Data
{

    /// <summary>
    /// Computational object for storing a 
    /// content record date time information
    /// </summary>
    public class ContentLastModified : DataObjectContainer<contentlastmod>, Meldanix.Data.Legacy.IDataIndexedById {
        /// <summary>
        /// Constructor
        /// </summary>
        public ContentLastModified()
        {
        }

        /// <summary>
        /// Constructor with parameters
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="objectID"></param>
        /// <param name="parentLastModID"></param>
        /// <param name="lastModified"></param>
        /// <param name="contentSourceID"></param>
        public ContentLastModified(long objectType, Int64 objectID, Int64 parentLastModID, DateTime lastModified, long contentSourceID)
        {
            // The type arrives as a long, so callers cast the OBContentType value to long before
            // passing it.
            ObjectType = (OBContentType) objectType;
            ObjectID = objectID;
            ParentLastModID = parentLastModID;
            LastModified = lastModified;
            ContentSourceID = contentSourceID;
        }

        #region Instance Properties

        /// <summary>
        /// Unique identifier within the database
        /// </summary>
        public virtual long ID
        {
            get { return dataObject.ctlastmodifiednum; }
            set { dataObject.ctlastmodifiednum = value; }
        }

        /// <summary>
        /// The ObjectType where ObjectID can by joined against.
        /// </summary>
        public virtual OBContentType ObjectType
        {
            get { return (OBContentType) dataObject.objecttype; }
            set { dataObject.objecttype = Convert.ToInt64(value); }
        }

        /// <summary>
        /// Provides the id of the object for this item.
        /// </summary>
        public virtual long ObjectID
        {
            get { return dataObject.objectid; }
            set { dataObject.objectid = value; }
        }

        /// <summary>
        /// The parent of this entity, for example,
        /// if this item is a document in a virtual,
        /// this is the virtual id, otherwise, this
        /// is the type id for the given "ObjectType"
        /// </summary>
        public virtual long ParentLastModID
        {
            get { return dataObject.parentlastmodid; }
            set { dataObject.parentlastmodid = value; }
        }
        
        /// <summary>
        /// The datetime of the last modified for this item
        /// </summary>
        public virtual DateTime LastModified
        {
            get { return dataObject.lastmodified; }
            set { dataObject.lastmodified = value; }
        }

        /// <summary>
        /// ID of the ContentSource row this item is attached to
        /// </summary>
        public Int64 ContentSourceID
        {
            get { return dataObject.ctsourcenum; }
            set { dataObject.ctsourcenum = value; }
        }

        #endregion

        #region Interface methods

        /// <summary>
        /// This method is used to serialize the object for webservice
        /// transport.
        /// </summary>
        /// <returns></returns>
        internal Element Serialize()
        {
            PropertyBag bag = new PropertyBag();

            // Only the ID and the timestamp are sent. The crawler compares the timestamp to decide
            // whether to fetch the item again.
            bag.Add("id", this.ID);
            bag.Add("lastModified", this.LastModified);

            return new Element("item", bag);
        }

        #endregion

        internal static void DeleteDocument(Meldanix.Core.Session _session, long _objectId)
        {
            Module m = new Module(_session);
            // delete document from search adapter 
            m.DeleteDocumet(_objectId);
        }
    }

    /// <summary>
    /// List object  used for transporting one or more
    /// objects 
    /// </summary>
    public class ContentLastModifiedList : DataObjectList<ContentLastModified>
    {
        #region Interface methods

        /// <summary>
        /// This function will return the index of the item matching
        /// the objectid and objecttype passed through the functions calling list.
        /// </summary>
        /// <param name="objectID"></param>
        /// <returns></returns>
        public long IndexOf(long objectID, OBContentType type)
        {
            for (int modex = 0; modex < this.Count; modex++)
            {
                if (this[modex].ObjectID == objectID &&
                    this[modex].ObjectType == type)
                {
                    // This returns the first match only, and -1 when none is found.
                    return modex;
                }
            }

            return -1;
        }

        /// <summary>
        /// This method determines the objectid for the primary key passed
        /// </summary>
        /// <param name="pk">the primary key to lookup for</param>
        /// <returns>the objectid, or -1 if it wasn't found</returns>
        public long FindObjectIDByPk(long pk)
        {
            for (int modex = 0; modex < this.Count; modex++)
            {
                if (this[modex].ID == pk)
                {
                    // The result is the object ID of the row whose primary key matches, and -1
                    // when no row matches, so callers cannot tell a real object ID of -1 from a
                    // miss.
                    return this[modex].ObjectID;
                }
            }

            return -1;
        }

        public ContentLastModified Find(long objectID, OBContentType type)
        {
            long index = IndexOf(objectID, type);
            if (index != -1)
            {
                return this[(int)index];
            }

            return null;
        }

		public ContentLastModified GetLastContainer()
		{
			ContentLastModified lastVirtualContainer = null;
			if (this != null && this.Count > 0)
			{
				// The highest ObjectID is treated as the last container, which is why new
				// container IDs are numbered upward from it. An empty list gives null.
				lastVirtualContainer = (from virtualContainer in this
										orderby virtualContainer.ObjectID descending
										select virtualContainer).First();
			}
			return lastVirtualContainer;
		}
		#endregion
	}
 }
