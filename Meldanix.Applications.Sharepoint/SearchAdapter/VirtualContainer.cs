using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Meldanix.Applications.Sharepoint.SearchAdapter.Data;
using Meldanix.Core;
using Meldanix.Data.Legacy;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    /// <summary>
    /// This item represents a container
    /// a virtual (AKA fixed) call can return up to the configured split size of items
    /// </summary>
    public class VirtualContainer : IContainer
    {
        /// <summary>
        /// Backing variable for the items of this container
        /// </summary>
        private ContentLastModifiedList _items;

        /// <summary>
        /// Backing variable for the container return code
        /// </summary>
        private SearchAdapterReturnCode _returnCode;

        /// <summary>
        /// Lock guarding the access to the CrawlCache
        /// </summary>
        private static object lockObject;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="crawlItem"></param>
        /// <param name="session"></param>
        public VirtualContainer(ContentLastModified crawlItem, Session session)
        {
            Session = session;

            CrawlItem = crawlItem;

            _items = null;

            _returnCode = SearchAdapterReturnCode.Container;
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
        /// Max size of the split
        /// </summary>
        private static readonly long SPLITSIZE;
        
        static VirtualContainer()
        {
            lockObject = new object();

            SPLITSIZE = Configuration.Instance.DocumentTypeSplitSize.Value;
        }

        /// <summary>
        /// This function is required to initalize the items
        /// for the container object...
        /// </summary>
        private void init()
        {
            Module m = new Module(Session);

            //lets handle already split logic... if the container records
            //already exist just go to them...
            ContentLastModifiedList containedItems = m.GetContentLastModifiedList(CrawlItem.ID);
            // When the container is already filled to at least the module split size, the stored
            // children are returned without touching the cache.
            if (containedItems != null && containedItems.Count >= Module.SplitSize)
            {
                _items = containedItems;
                return;
            }

            _items = new ContentLastModifiedList();
            //we are going to and a clever lock object, since we have an async crawl and
            //later we are gounna add / remove some records from the CrawlCache hashy
            lock (lockObject)
            {
                // The lock makes concurrent containers of one document type draw disjoint slices
                // from the same shared enumerator.
                MissingDocumentList itemsToDivy = CrawlCache.Get(CrawlItem.ParentLastModID) as MissingDocumentList;
                if (itemsToDivy != null)
                {
                    MissingDocument lastItem = null;
                    bool hasMore = true;
                    // Existing children count toward the split size, so a partly filled container
                    // is topped up to SPLITSIZE at most.
                    int currentCount = containedItems.Count;
                    // hasMore is updated only when MoveNext runs. It stays true when the loop
                    // stops because the container is full.
                    while (currentCount < SPLITSIZE && (hasMore = itemsToDivy.MoveNext()))
                    {
                        lastItem = itemsToDivy.Current;
                        _items.Add(new ContentLastModified(
                                   (long)OBContentType.Document,
                                   lastItem.ID,
                                   CrawlItem.ID,
                                   lastItem.DocumentDate,
                            CrawlItem.ContentSourceID));
                        currentCount++;
                    }
					//this comparison causes issues where a container is crawled where
					//it contained a segment of items less than the SQLBatchSize
                    if (!hasMore && CrawlCache.Contains(CrawlItem.ParentLastModID))
                    {
                        CrawlCache.Remove(CrawlItem.ParentLastModID);
                    }
                }
            }
            // Only the newly drawn documents are stored. Previously stored children are appended
            // afterwards so they are not inserted twice.
            if(_items.Count > 0)
            {
                //store off these Items so we can get an item

                //now store them off - we do this here instead of in Module just because we are in splitting mode
                ContentSourceDataAccess db = new ContentSourceDataAccess(Session);
                db.InsertContenLastModifiedList(_items);
            }
            //add the splits to the parents list of container splits
            _items.AddRange(containedItems);
        }

        /// <summary>
        /// Property used to return the documents for this virtual to the idexer.
        /// </summary>
        public object Items
        {
            get
            {
                // A null _items marks the container as not yet loaded, which is why the setter
                // must leave it unchanged.
                if (_items == null)
                {
                    this.init();
                }
                return (object)_items;

            }
            set
            {
            }
        }

        /// <summary>
        /// Property used to determin if the item is a virtual
        /// </summary>
        public SearchAdapterReturnCode ReturnCode
        {
            get
            {
                if (_items == null)
                {
                    this.init();
                }
                return _returnCode;
            }
            set
            {
                _returnCode = value;
            }
        }

        /// <summary>
        /// Name for the virtual container
        /// </summary>
        public string Name
        {
            get
            {
                // Callers must not read Name on a virtual container, because it always throws.
                throw new System.NotSupportedException();
            }
        }
    }
}
