/*
 * Feeds queued full-text items to the dtSearch indexer as an in-memory data source. Callers Add
 * items, which are split into documents to index and source names to remove. The index job pulls
 * documents one at a time through GetNextDoc, which loads each item's full-text stream into the
 * document fields. Names queued for removal are drained separately through GetNextDocToDelete
 * before the job runs, and Count covers both queues.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.Common;
using Meldanix.Common.Core.FullText;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using dtSearch.Engine;

namespace Meldanix.Core.FullText
{
    public class DTDataSource : dtSearch.Engine.DataSource
    {
        /// <summary>
        /// Documents waiting to be indexed, consumed from the front by GetNextDoc.
        /// </summary>
        List<FullTextData> _items = new List<FullTextData>();
        /// <summary>
        /// Source names of items flagged for deletion; these go to a removal list and are never
        /// indexed.
        /// </summary>
        List<string> _itemsToDelete = new List<string>();
        private byte[] _emptyByteArray = new byte[0];

        public DTDataSource()
        {
            // Starts with empty document properties, so the engine sees nothing until GetNextDoc
            // fills them.
            DocName = "";
            DocDisplayName = "";
            DocModifiedDate = DateTime.Now;
            DocCreatedDate = DateTime.Now;
            DocText = "";
            DocFields = "";
            DocIsFile = false;

            Utility.SetupEnginePath();
        }

        public void Add(FullTextData item)
        {
            if (item.Delete == false)
            {
                _items.Add(item);
            }
            else
            {
                _itemsToDelete.Add(item.SourceName);
            }
        }

        /// <summary>
        /// Empties only the index queue; names queued for deletion stay until GetNextDocToDelete
        /// drains them.
        /// </summary>
        public void Clear()
        {
            _items.Clear();
        }

        public long Count
        {
            // Includes queued deletions, which is the number the batch limit in DTSearchHandler
            // compares against.
            get { return _items.Count + DeleteCount; }
        }

        public long DeleteCount
        {
            get { return _itemsToDelete.Count; }
        }

        public List<string> DocsToDeleteList
        {
            get { return _itemsToDelete;  }
        }
        
        public string GetNextDocToDelete()
        {
            if ( _itemsToDelete.Count == 0 )
            {
                return null;
            }

            var itemToDelete = _itemsToDelete[0];

            // Remove takes the first equal entry, which is the one at index 0, so names come out
            // in the order they were added.
            _itemsToDelete.Remove(itemToDelete);

            return itemToDelete;
        }

		/// <summary>
		/// Returns false when the queue is empty, and the engine takes false as the
		/// end of the data. The item is removed before it is read, so a failing item is skipped
		/// and not retried.
		/// </summary>
		public override bool GetNextDoc()
		{
			if ( _items.Count == 0 )
			{
				return false;
			}

			try
			{
				var item = _items[0];
				_items.Remove(item);

				Engine.Log(String.Format("Indexing item: {0}.", item.SourceName));

				string contents = String.Empty;
				// The whole stream is read as text and given to the engine as field data, while
				// DocText stays empty.
				using(var sr = new StreamReader(item.GetStream(Meldanix.Common.Core.FullText.ContentType.FullText)))
				{
					contents = sr.ReadToEnd();
				}

				DocName = item.SourceName;
				DocText = "";
				DocFields = contents;
				HaveDocBytes = false;
				DocBytes = _emptyByteArray;

				// The stream is fetched a second time; only a MemoryStream result is copied into
				// DocBytes, otherwise the document goes in with no bytes.
				using (var newByteStream = item.GetStream(Meldanix.Common.Core.FullText.ContentType.FullText) as MemoryStream)
				{
					if (newByteStream != null && newByteStream.Length > 0)
					{
						var buffer = newByteStream.ToArray();
						DocBytes = buffer;
						HaveDocBytes = true;
					}
				}

				DocCreatedDate = item.DateCreated;
				DocModifiedDate = item.DateLastModified;

				return true;
			}
			catch (Exception ex)
			{
				Engine.Log(ex.ToString());
				// After logging, moves on to the next queued item, so one bad item does not end
				// the batch.
				return GetNextDoc();
			}
		}

        /// <summary>
        /// Reports success without restoring anything; items already handed out are gone from the
        /// queue.
        /// </summary>
        public override bool Rewind()
        {
            return true;
        }
    }
}
