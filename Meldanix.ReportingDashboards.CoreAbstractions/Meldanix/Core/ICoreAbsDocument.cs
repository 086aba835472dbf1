/*
 * Acts on documents that are passed in: every member takes the IDocument explicitly. The get_
 * methods stand in for properties such as type and revision IDs, highest version, revisions,
 * notes, display items and default file type. The remaining members delete, lock and unlock, store
 * keywords, test retention and purge. Lock and Unlock have Try counterparts that report the
 * outcome as a bool.
 */
using System.Collections.Generic;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core.Enumerations;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
   internal interface ICoreAbsDocument
   {
      #region Properties

      bool get_IsCoreDocument(IDocument document);
        long get_DocumentTypeID(IDocument document);
        long get_DocumentTypeRevisionID(IDocument document);
        long get_HighestVersion(IDocument document);
        ICoreAbsRendition get_DefaultRenditionOfLatestRevision(IDocument document);
        ICoreAbsRevision get_LatestRevision(IDocument document);
        ICoreObjectList<ICoreAbsRevision> get_Revisions(IDocument document);
        ICoreObjectList<ICoreAbsNote> get_Notes(IDocument document);
        IReadOnlyList<ICoreAbsDocumentDisplayItem> get_DisplayItems(IDocument document);
        ICoreAbsFileType get_DefaultFileType(IDocument document);

        #endregion

        #region Methods

        void Delete(IDocument document);
        /// <summary>
        /// Both lock arguments are flag enums, so each can carry several kinds combined with OR.
        /// </summary>
        bool IsLocked(IDocument document, CoreAbsLockTypes lockType, CoreAbsDocLockLockTypes doclockTypes);
        void Lock(IDocument document, CoreAbsLockTypes lockTypes);
        /// <summary>
        /// Unlike Lock, this reports the outcome as a bool and hands back a status object holding
        /// the lock status and the user with the lock.
        /// </summary>
        bool TryLock(IDocument document, CoreAbsLockTypes lockTypes, out ICoreAbsDocumentLockStatus documentLockStatus);
        void Unlock(IDocument document, CoreAbsLockTypes lockTypes);
        bool TryUnlock(IDocument document, CoreAbsLockTypes lockTypes);
        bool StoreKeywords(IDocument document, ICoreAbsDocumentStorageProperties_DSPKeywordProperties properties);
        bool HasRetentionExpired(IDocument document);
        /// <summary>
        /// The only member that also takes a session. The flags choose what to remove, e.g.
        /// Keywords|Pages = 6.
        /// </summary>
        void Purge(ISession session, IDocument document, CoreAbsPurgeFlags flags);
      #endregion
   }
}
