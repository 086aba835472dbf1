using System;

using Meldanix.Core;

using Meldanix.Applications.Sharepoint.SearchAdapter.Data;
using Meldanix;
using Meldanix.Logging;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
	/// <summary>
	/// Contentprovider is the factory object that determines
	/// based on the supplied contententry object to return
	/// </summary>
	public class DocProvider : IContentProvider
	{
		/// <summary>
		/// Content entry to process and return object for on initialize
		/// </summary>
        private ContentLastModified _crawlItem = null;

        public ContentLastModified CrawlItem
        {
            get { return _crawlItem; }
            set { _crawlItem = value; }
        }

		/// <summary>
		/// Takes raw data from the proxy object to setup the needed response data.
		/// </summary>
		/// <param name="crawlItem"></param>
		public void Initialize(ContentLastModified crawlItem)
		{
			CrawlItem = crawlItem;
		}

		/// <summary>
		/// This function is to return the object at a specific index for
		/// the searchadapter indexer.
		/// </summary>
		/// <returns></returns>
		public object GetCrawlObject(Session session)
		{
			object objectToReturn = null;

			if (CrawlItem != null)
			{
				// Each crawl record type maps to exactly one wrapper. A record type with no case
				// here throws instead of returning null.
				switch(CrawlItem.ObjectType)
				{
					case OBContentType.VirtualContainer:
						objectToReturn = new VirtualContainer(CrawlItem, session);
						break;
					case OBContentType.Document:
						objectToReturn = new DocItem(CrawlItem, session);
						break;
					case OBContentType.DocumentType:
						objectToReturn = new DocType(CrawlItem, session);
						break;
					case OBContentType.DocumentTypeGroup:
						objectToReturn = new DocGroup(CrawlItem, session);
						break;
					default:
						throw new ApplicationException("Type to crawl was not recognized");
				}
			}
			else
			{
				// Calling this before Initialize, or after Initialize with null, throws.
				throw new ApplicationException("Initialize was not called");
			}

			return objectToReturn;
		}

		/// <summary>
		/// Used to cleanup filestreams under our 
		/// control plus session object
		/// </summary>
		public void Close()
		{
		}

		public string GetLaunchUrl()
		{
			return string.Empty;
		}
	}
}
