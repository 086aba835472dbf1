/*
 * Works through the pending document attachment lock items one at a time, attaching each locked
 * document and deleting its item once attachment succeeds. ProcessLocks is the entry point. For
 * each item, canProcessItem first asks the lock manager whether the document is held, so a
 * document under a recent lock is skipped. The cancel status is polled before each item and again
 * before each attachment.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Common.Core;
using Meldanix.Core.MedicalRecords.MedicalDocumentAttachment;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords.Scheduler.AttachmentLocks
{
    internal class AttachmentLockProcessor
    {
        /// <summary>
        /// Cast to LockType to build the key that canProcessItem checks for an existing lock on the
        /// document.
        /// </summary>
        private const long DOCUMENT_LOCK_TYPE_ID = 108;

        public AttachmentLockProcessor(Session session)
        {
            this.Session = session;
        }

        /// <summary>
        /// Builds a fresh processor around the session and runs one pass. Exceptions inside the
        /// pass are logged, not thrown to the caller.
        /// </summary>
        public static void ProcessLocks(Session session, DocumentAttachment.ICancelStatus cancelStatus)
        {
            AttachmentLockProcessor processor = new AttachmentLockProcessor(session);
            processor.process(cancelStatus);
        }

        private Session Session { get; }

        /// <summary>
        /// Age in minutes at which a held lock is treated as stale and its removal is attempted.
        /// Below this age the item is skipped.
        /// </summary>
        private readonly int REMOVE_LOCK_TIME_AFTER_MINUTES = 60;

        private void process(DocumentAttachment.ICancelStatus cancelStatus)
        {
            try
            {
                // The override covers the whole pass, and the using block ends it whether the loop
                // completes, breaks or throws.
                using (this.Session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    foreach (DocumentAttachmentLockItem item in DocumentAttachmentLockItemList.GetDocumentAttachmentLockItemList(this.Session))
                    {
                        // Polled before each item, so a cancelled pass leaves all remaining items
                        // untouched.
                        if (cancelStatus.WasCancelled)
                        {
                            break;
                        }

                        if (canProcessItem(item.DocumentID))
                        {
                            processLockItem(item, cancelStatus);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The loop sits inside the try, so one failing item ends the whole pass and later
                // items are not visited.
                ErrorViewerWriter.Write(e, null, LogLevel.Error);
            }
        }

        /// <summary>
        /// Returns true when no lock is held. If a lock is held, it returns false while the lock is
        /// younger than the limit, and otherwise the result of RemoveDeadlock. Example: a lock set
        /// 45 minutes ago gives 45 &lt; 60, so false; one set 75 minutes ago leads to
        /// RemoveDeadlock.
        /// </summary>
        private bool canProcessItem(long documentID)
        {
            LockableItem lockableItem = new LockableItem(this.Session, new GenericLockKey(documentID, (LockType)DOCUMENT_LOCK_TYPE_ID));

            LockManager lockManager = new LockManager(this.Session);
            LockableItem lockingItem = null;
            bool isLocked = lockManager.IsLocked(lockableItem, out lockingItem);
            if (isLocked)
            {
                // lockingItem comes from IsLocked's out parameter and is only read here, in the
                // locked branch.
                TimeSpan lockTime = DateTime.Now.Subtract(lockingItem.LockTime);
                if (lockTime.TotalMinutes < REMOVE_LOCK_TIME_AFTER_MINUTES)
                {
                    return false;
                }
                else
                {
                    return lockManager.RemoveDeadlock(lockingItem);
                }
            }
            return true;
        }

        private void processLockItem(DocumentAttachmentLockItem item, DocumentAttachment.ICancelStatus cancelStatus)
        {
            // Checked again because canProcessItem may have spent time removing a lock since the
            // loop's own check.
            if (cancelStatus.WasCancelled)
            {
                return;
            }

            // When no document is found, or AttachLockedDocument returns false, the lock item is
            // kept rather than deleted.
            Document doc = Document.FromID(this.Session, item.DocumentID);
            if (doc != null)
            {
                MedicalDocumentAttachment.DocumentAttachment processor = new MedicalDocumentAttachment.DocumentAttachment(this.Session);
                if (processor.AttachLockedDocument(doc, item.ForceAttachment))
                {
                    // Deleting only after a successful attach ties the item's removal to the
                    // document actually being attached.
                    item.Delete();
                }
            }
        }
    }
}
