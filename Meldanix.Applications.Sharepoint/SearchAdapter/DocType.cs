using System;
using System.Collections.Generic;

using Meldanix.Applications.Sharepoint.SearchAdapter.Data;
using System.Configuration;
using Meldanix.Core;
using Meldanix.Data.Legacy;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
	/// <summary>
	/// Dock type is to return an document type for a CrawlItem
	/// </summary>
	public class DocType : IContainer
	{
		/// <summary>
		/// Backing variable for the list of items that belong to this document type
		/// </summary>
		private ContentLastModifiedList _items;

		/// <summary>
		/// Backing variable for the container return code
		/// </summary>
		private SearchAdapterReturnCode _returnCode;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="crawlItem"></param>
		/// <param name="session"></param>
		public DocType(ContentLastModified crawlItem, Session session)
		{
			// Assigning Items goes through its setter, which does not trigger init, so the lazy
			// load still happens on the first read.
			Items = new ContentLastModifiedList();
			CrawlItem = crawlItem;
			Session = session;

			// This goes through the setter only. The getter is what triggers init.
			this.ReturnCode = SearchAdapterReturnCode.Container;
		}

		/// <summary>
		/// Static Constructor
		/// </summary>
		static DocType()
		{
			// The split size is read once per process, so changing the configuration takes effect
			// only after a restart.
			SPLITSIZE = Configuration.Instance.DocumentTypeSplitSize.Value;
		}

		/// <summary>
		/// Connections to the Virtual handler
		/// </summary>
		private Session Session { get; set; }

		/// <summary>
		/// The Crawified Item to sort
		/// </summary>
		private ContentLastModified CrawlItem { get; set; }

		/// <summary>
		/// Helper property to return the DocumentTypeID
		/// </summary>
		private Int64 DocumentTypeID
		{
			get
			{
				return this.CrawlItem.ObjectID;
			}
		}

		/// <summary>
		/// Max size of the split
		/// </summary>
		private static readonly long SPLITSIZE;

		/// <summary>
		/// Flag determining if this object has been initalized
		/// </summary>
		private bool _notInitialized = true;

		/// <summary>
		/// Method to check the last check date against the
		/// last change date in OnBase.
		/// </summary>
		/// <returns></returns>
		private void init()
		{
			//create module for transaction support
			Module virtualDocTypeModule = new Module(Session);

			// Deletes all child documents that AREN'T in docchecklastmod
			// so delete documents in the SA db that aren't in OB...
			virtualDocTypeModule.DeleteChildDocumentsForDocType(CrawlItem.ID);

			//get the container items for this virtual, this
			//is the items the SearchAdapter database has.
			ContentLastModifiedList itemsFromContent = virtualDocTypeModule.GetContentLastModifiedList(CrawlItem.ID);

			//get all document objectids for the document type
			MissingDocumentList allDocIDsFromDocChkLastMod = virtualDocTypeModule.GetMissingContentLastModifiedRecords(DocumentTypeID);

			//now we need to determine if the linked content is still civil
			long allDocIDsFromDocChkLastModCount = allDocIDsFromDocChkLastMod.Count;
			if (allDocIDsFromDocChkLastModCount > 0)
			{
				long matchCount = 0;
				long fixedItemCount = virtualDocTypeModule.FindDocumentsNotHandeledByExistingContainers(itemsFromContent, allDocIDsFromDocChkLastModCount);

				//determine how many new containers to create,
				//use this for the virtual container spltting
				int modexSplit = (int)Math.Ceiling((double)fixedItemCount / (double)SPLITSIZE);

				if (modexSplit > 0)
				{
					//determine max container value for this crawlitem
					ContentLastModified lastVirtualContainer = itemsFromContent.GetLastContainer();
					if (lastVirtualContainer != null)
					{
						// New container object IDs continue after the highest existing one. With
						// containers 1 to 4 already stored, two new ones get IDs 5 and 6, so IDs
						// stay unique per document type.
						matchCount = lastVirtualContainer.ObjectID;
					}
				}
				
				List<CItem> newFixedList = new List<CItem>();
				for (int modex = 1; modex <= modexSplit; modex++)
				{
					newFixedList.Add(new CItem(
					                 	(long)OBContentType.VirtualContainer,
					                 	matchCount + modex,
					                 	BelviZaEmptyTime.Value,
					                 	CrawlItem.ContentSourceID));
				}

				ContentLastModifiedList newContainerRecords = this.getContainerItems(newFixedList, CrawlItem.ID);
				if (newContainerRecords.Count > 0)
				{
					//now save off the container records out so we have something to give
					//SharePoint an id to use when talking through the interface.
					ContentSourceDataAccess db = new ContentSourceDataAccess(Session);
					// The records are saved before they are handed back so the crawler gets stored
					// IDs it can request later.
					db.InsertContenLastModifiedList(newContainerRecords);
					itemsFromContent.AddRange(newContainerRecords);
				}

				//now ensure the array is sized correctly
				Items = itemsFromContent;	

				//add the Fixed to the current cache
				CrawlCache.Add(CrawlItem.ID, allDocIDsFromDocChkLastMod);
			}
			this.ReturnCode = SearchAdapterReturnCode.Container;
		}

		/// <summary>
		/// Converts a bunch of crawl objects to a list of contentlastmod objects
		/// </summary>
		/// <param name="containerItems">contentlastmod objects as crawl objects</param>
		/// <param name="parentID">the value for the parent id</param>
		/// <returns></returns>
		private ContentLastModifiedList getContainerItems(Object containerItems, long parentID)
		{
			ContentLastModifiedList items;
			// This accepts either a ready list, which is returned as is, or a List of CItem. Any
			// other type throws InvalidCastException.
			if (containerItems is ContentLastModifiedList)
			{
				items = (ContentLastModifiedList)containerItems;
			}
			else
			{
				items = new ContentLastModifiedList();
				foreach (CItem item in (List<CItem>)containerItems)
				{
					ContentLastModified c = new ContentLastModified();
					c = new ContentLastModified();
					c.ObjectID = item.ID;
					c.ParentLastModID = parentID;
					c.LastModified = item.LastModified;
					c.ContentSourceID = item.ContentTypeID;
					c.ObjectType = (OBContentType) (int)item.Type;
					items.Add(c);
				}
			}
			return items;
		}

		/// <summary>
		/// Property used to return the documents for this virtual to the idexer.
		/// </summary>
		public object Items
		{
			get
			{
				// The first read of Items or ReturnCode runs init once per instance, and the flag
				// is cleared only after init returns. If init throws, it runs again on the next
				// read.
				if (_notInitialized)
				{
					this.init();
					_notInitialized = false;
				}
				return (object)_items;
			}
			set
			{
				_items = value as ContentLastModifiedList;
			}
		}

		/// <summary>
		/// Property used to determin if the item is a virtual
		/// </summary>
		public SearchAdapterReturnCode ReturnCode
		{
			get
			{
				if (_notInitialized)
				{
					this.init();
					_notInitialized = false;
				}
				return _returnCode;
			}
			set
			{
				_returnCode = value;
			}
		}

		/// <summary>
		/// Name of the document type for this container
		/// </summary>
		public string Name
		{
			get
			{
				return DocumentType.GetDocumentTypes(Session.DataSourceName).Find(DocumentTypeID).Name;
			}
		}
	}
}
