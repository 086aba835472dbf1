using System;
using Meldanix.Applications.Sharepoint.SearchAdapter.Data;
using Meldanix.Core;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    /// <summary>
    /// The search adapter's operations on its content sources and crawl (last-modified) records,
    /// for the crawl items and for the archive services that register documents.
    /// </summary>
    public class Module
    {
        private readonly Session _session;
        private readonly ContentSourceDataAccess _dataAccess;

        public Module(Session session)
        {
            _session = session;
            _dataAccess = new ContentSourceDataAccess(session);
        }

        /// <summary>
        /// The most documents one virtual container holds (the DocumentTypeSplitSize setting).
        /// </summary>
        public static long SplitSize
        {
            get { return Configuration.Instance.DocumentTypeSplitSize.Value; }
        }

        /// <summary>The crawl records whose parent is the given record.</summary>
        public ContentLastModifiedList GetContentLastModifiedList(long parentID)
        {
            return _dataAccess.GetContentLastModifiedList(parentID);
        }

        /// <summary>The live documents of the document type that have no crawl record yet.</summary>
        public MissingDocumentList GetMissingContentLastModifiedRecords(long itemTypeID)
        {
            return _dataAccess.GetMissingContentLastModifiedRecords(itemTypeID);
        }

        /// <summary>Removes the document records under the document type's crawl record.</summary>
        public void DeleteChildDocumentsForDocType(long parentContentLastModifiedID)
        {
            _dataAccess.DeleteChildDocumentsForDocType(parentContentLastModifiedID);
        }

        /// <summary>
        /// How many of the missing documents the existing virtual containers cannot take: each
        /// container is filled up to <see cref="SplitSize"/>, and what is left needs new ones.
        /// </summary>
        public long FindDocumentsNotHandeledByExistingContainers(ContentLastModifiedList containers, long missingDocumentCount)
        {
            long room = 0;
            if (containers != null)
            {
                foreach (ContentLastModified container in containers)
                {
                    if (container.ObjectType == OBContentType.VirtualContainer)
                    {
                        room += Math.Max(0, SplitSize - _dataAccess.GetNumberOfItemsIn(container.ID));
                    }
                }
            }
            return Math.Max(0, missingDocumentCount - room);
        }

        /// <summary>
        /// Removes a document from the search adapter: its content rows and its crawl records,
        /// whose ancestors are marked changed.
        /// </summary>
        public void DeleteDocumet(long objectID)
        {
            _dataAccess.DeleteContentDocument(objectID);
            _dataAccess.DeleteContentLastModifiedTree(objectID, (long)OBContentType.Document);
        }

        /// <summary>
        /// The content source that crawls the record: the one the record names, else the one its
        /// object is registered with, else its parent's; null when none is found.
        /// </summary>
        public ContentSource GetContentSourceForContentLastModifiedRecord(ContentLastModified record)
        {
            ContentLastModified current = record;
            while (current != null)
            {
                ContentSource source = ContentSource.FromID(current.ContentSourceID, _session);
                if (source != null)
                {
                    return source;
                }
                ContentList contents = _dataAccess.GetPossibleContentSourceContentListForObject(current.ObjectID, current.ObjectType);
                foreach (Content content in contents)
                {
                    source = ContentSource.FromID(content.CtSourceNum, _session);
                    if (source != null)
                    {
                        return source;
                    }
                }
                current = current.ParentLastModID > 0 ? _dataAccess.GetContentLastModified(current.ParentLastModID) : null;
            }
            return null;
        }

        public ContentSource GetContentSource(long contentSourceID)
        {
            return _dataAccess.GetContentSource(contentSourceID);
        }

        /// <summary>Stores the archive services' system content source under the given name and ID.</summary>
        public ContentSource CreateArchiveServicesSystemContentSource(string name, long contentSourceID)
        {
            ContentSource source = new ContentSource(name);
            source.ID = contentSourceID;
            _dataAccess.InsertContentSource(source);
            return source;
        }

        /// <summary>Registers the content (an object) with its content source.</summary>
        public void AddContentToContentSrc(Content content)
        {
            _dataAccess.InsertContent(content);
        }
    }
}
