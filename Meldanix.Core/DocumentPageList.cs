using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    public class DocumentPageList : DataObjectListBase<DocumentPage>
    {
        public DocumentPageList()
        {
        }

        /// <summary>
        /// Sort the documentpagelist by page number (i.e. Page 1, 2, 3, etc.)
        /// </summary>
        public void SortByPage()
        {
            // Orders by the in-file Page number only. Pages from different documents or revisions
            // with equal numbers keep no defined relative order.
            this.Sort(_comparer);
        }

        /// <summary>
        /// Returns True if all pages are the same FileType, False otherwise.
        /// This is used example by BatchImport Service when mixed file types
        /// are not allowed in a batch.
        /// </summary>
        /// <param name="fileTypeId">The FileType to match</param>
        /// <returns>True if all document pages have the matching FileTypeID, False otherwise.</returns>
        public bool VerifyFileTypeID(long fileTypeId)
        {
            // An empty list returns true.
            foreach (DocumentPage page in this)
            {
                if (page.FileTypeID != fileTypeId)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true if the pages do not all share the same <see cref="DocumentPage.RelativePath"/>.
        /// </summary>
        /// <returns></returns>
        public bool IsMultiplePhysicalFiles()
        {
            // Paths are compared ignoring case. An empty or single-page list counts as one file.
            if (Count > 0)
            {
                string first = this[0].RelativePath;
                return (from dp in this
                        where (string.Compare(dp.RelativePath, first, true) != 0)
                        select dp).Any();
            }
            return false;
        }

        #region IDataObject memebers

        /// <summary>
        /// Create a clone of the document page list.
        /// </summary>
        /// <returns>Return a new object containing a copy of all the items
        /// in the document page list.</returns>
        public override object Clone()
        {
            DocumentPageList pages = new DocumentPageList();

            foreach (DocumentPage page in this)
            {
                pages.Add(page.Clone() as DocumentPage);
            }

            // The clone is returned read-only, while each page is cloned on its own.
            pages.MakeReadOnly();

            return pages;
        }

        #endregion IDataObject memebers
        #region DataObjectList members

        /// <summary>
        /// Create a document page object based on the given tag. Should never
        /// be called since we do not add rows to the database from a document
        /// page list.
        /// </summary>
        /// <param name="tag">A document page tag, never actually used.</param>
        /// <returns>Nothing, will throw an exception instead of return.</returns>
        protected override DocumentPage createObject(object tag)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }
        #endregion DataObjectList members

        /// <summary>
        /// Matches on diskgroup, platter and case-insensitive path. The argument can match itself
        /// if it is in the list. Returns null when there is no match.
        /// </summary>
        public DocumentPage FindSameDiskgroupFile(DocumentPage page)
        {
            foreach (DocumentPage otherPage in this)
            {
                if (page.DiskgroupID == otherPage.DiskgroupID &&
                    page.LogicalPlatterID == otherPage.LogicalPlatterID &&
                    string.Compare(page.RelativePath, otherPage.RelativePath, true) == 0)
                {
                    return otherPage;
                }
            }
            return null;
        }

        /// <summary>
        /// Provides the Approximate Size of the Document across all Physical Locations so the Retrieval service
        /// can determine if there is enough room to retrieve this document, Note: Will likely not provide the exact
        /// size after retrieval.
        /// </summary>
        internal long ApproximateSize
        {
            get
            {
                // Each distinct path, ignoring case, is counted once, using the Size of the first
                // page seen. Pages with different platters but the same path collapse together.
                return this.Distinct(_physicalComparer).Sum(dp => dp.Size);
            }
        }

        private static readonly PhysicalLocationComparer _physicalComparer = new PhysicalLocationComparer();
        private static readonly PageComparer _comparer = new PageComparer();

        public class PhysicalLocationComparer : IEqualityComparer<DocumentPage>
        {
            #region IEqualityComparer<DocumentPage> Members

            public bool Equals(DocumentPage x, DocumentPage y)
            {
                return (string.Compare(x.RelativePath, y.RelativePath, true) == 0);
            }

            /// <summary>
            /// Hashes case-sensitively while Equals ignores case. Paths that differ only by case
            /// therefore may not be treated as equal by Distinct. A null path throws.
            /// </summary>
            public int GetHashCode(DocumentPage obj)
            {
                return obj.RelativePath.GetHashCode();
            }

            #endregion
        }

        /// <summary>
        /// Simple class for comparing DocumentPages
        /// </summary>
        private class PageComparer : IComparer<DocumentPage>
        {
            public int Compare(DocumentPage x, DocumentPage y)
            {
                return x.Page.CompareTo(y.Page);
            }
        }
    }
}
