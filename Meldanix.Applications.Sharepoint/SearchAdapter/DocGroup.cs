using System.Linq;
using Meldanix.Applications.Sharepoint.SearchAdapter.Data;
using Meldanix.Core;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
	/// <summary>
	/// Returns a document type group for a CrawlItem: a container whose items are the crawl
	/// records of the group's document types.
	/// </summary>
	public class DocGroup : IContainer
	{
		private ContentLastModifiedList _items;

		private SearchAdapterReturnCode _returnCode;

		public DocGroup(ContentLastModified crawlItem, Session session)
		{
			CrawlItem = crawlItem;
			Session = session;
			this.ReturnCode = SearchAdapterReturnCode.Container;
		}

		private Session Session { get; set; }

		private ContentLastModified CrawlItem { get; set; }

		private DocumentTypeGroup Group
		{
			get { return DocumentTypeGroup.GetDocumentTypeGroups(Session).FirstOrDefault(g => g.ID == CrawlItem.ObjectID); }
		}

		/// <summary>
		/// Loads the group's stored child records and stores a record for each of its document
		/// types that has none yet, so the crawler gets IDs it can request later.
		/// </summary>
		private void init()
		{
			ContentSourceDataAccess db = new ContentSourceDataAccess(Session);
			ContentLastModifiedList items = db.GetContentLastModifiedList(CrawlItem.ID);
			DocumentTypeGroup group = Group;
			if (group != null)
			{
				ContentLastModifiedList added = new ContentLastModifiedList();
				foreach (DocumentType documentType in group.GetDocumentTypes(Session))
				{
					if (items.IndexOf(documentType.ID, OBContentType.DocumentType) == -1)
					{
						added.Add(new ContentLastModified((long)OBContentType.DocumentType, documentType.ID,
							CrawlItem.ID, BelviZaEmptyTime.Value, CrawlItem.ContentSourceID));
					}
				}
				if (added.Count > 0)
				{
					db.InsertContenLastModifiedList(added);
					items.AddRange(added);
				}
			}
			_items = items;
		}

		/// <summary>
		/// The crawl records of the group's document types, loaded on first read.
		/// </summary>
		public object Items
		{
			get
			{
				if (_items == null)
				{
					this.init();
				}
				return (object)_items;
			}
			set
			{
				_items = value as ContentLastModifiedList;
			}
		}

		public SearchAdapterReturnCode ReturnCode
		{
			get { return _returnCode; }
			set { _returnCode = value; }
		}

		/// <summary>
		/// Name of the document type group for this container
		/// </summary>
		public string Name
		{
			get { return Group.Name; }
		}
	}
}
