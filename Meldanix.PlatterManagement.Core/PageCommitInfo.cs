/*
 * Carries the file identity, item number, file details and optional revision that a commit needs.
 * It can be built from a page, an incomplete-commit entry, a file-info record or a storage
 * reference, and instances are compared by value.
 */
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.Utility;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Provides information about a specific file and revision to give to PM Commit operations
    /// </summary>
    internal class PageCommitInfo
    {
        internal DGFileID FileID;
        internal long ItemNum;
        internal DGFileInfo DGFileInfo;
        /// <summary>
        /// Null unless the page constructor or file-info constructor supplies it.
        /// </summary>
        internal long? RevisionNum;

        internal PageCommitInfo(IDocumentPagePM page)
        {
            FileID = new DGFileID(page.DiskgroupID, page.LogicalPlatterID, page.RelativePath);
            ItemNum = page.DocumentID;
            // Uses the same three values as FileID, together with the page's offset, size,
            // document ID and type ID.
            DGFileInfo = new DGFileInfo(new DGFileID(page.DiskgroupID, page.LogicalPlatterID, page.RelativePath), page.Offset,
                            page.Size, page.DocumentID, page.DocumentTypeID);
            RevisionNum = page.RevisionID;
        }

        internal PageCommitInfo(IncompleteCommit entry)
        {
            FileID = new DGFileID(entry.DiskGroupNum, entry.LogicalPlatterNum, entry.FilePath);
            ItemNum = entry.ItemNum;
            // A retry entry carries no offset, size or document details, so these are zero; the
            // item number is kept only in ItemNum.
            DGFileInfo = new DGFileInfo(FileID, 0, 0, 0, 0);
        }

        internal PageCommitInfo(DGFileInfo info, long? revisionNum = null)
        {
            FileID = info.FileID;
            DGFileInfo = info;
            ItemNum = info.DocumentID;
            RevisionNum = revisionNum;
        }

        /// <summary>
        /// itemNum is stored in ItemNum and inside DGFileInfo.
        /// </summary>
        internal PageCommitInfo(StorageRef storageRef, long itemNum = 0)
        {
            FileID = new DGFileID(storageRef.DiskgroupId, storageRef.LogicalPlatterId, storageRef.RelativePath);
            ItemNum = itemNum;
            DGFileInfo = new DGFileInfo(FileID, 0, storageRef.Length, itemNum, 0);
        }

        public override bool Equals(object obj)
        {
            PageCommitInfo info = obj as PageCommitInfo;

            if (info != null)
            {
                // Equal only when all four fields match; FileID and DGFileInfo rely on their own
                // Equals.
                return FileID.Equals(info.FileID) &&
                    ItemNum == info.ItemNum &&
                    DGFileInfo.Equals(info.DGFileInfo) &&
                    RevisionNum == info.RevisionNum;
            }
            else
                return false;
        }

        public override int GetHashCode()
        {
            // Combines the same four fields that Equals compares, so equal instances hash alike.
            return HashCodeCombiner.CombineHashCodes(FileID, ItemNum, DGFileInfo, RevisionNum);
        }
    }
}
