/*
 * Declares folder record operations, most of them keyed by a folder number. They cover folder
 * event saves and deletes, event and retention plan lists, and rimlog lookups for approval states.
 * They also cover retention status reads and writes, document lock saves and deletes, a database
 * time read and a folder event number generator.
 */
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IRecordsContext
    {
        bool SaveFolderEvent(folderevent folderEvent);

        IEnumerable<rimeventset> GetEventSetList();

        IEnumerable<rimevents> GetEventList();

        long DeleteFolderEventByFolderNum(long folderNum);

        long DeleteRimLogByFolderNum(long folderNum);

        rimlog GetApprovedDispositionEventForFolder(long folderNum, long actionNum, long subactionNum);

        rimlog GetAwaitingApprovalEventForFolder(long folderNum, long actionNum, long subactionNum);

        IEnumerable<rimretentionplan> GetRetentionPlanList();

        IEnumerable<rimretplansetplan> GetRIMRetentionPlanSetPlanList();

        rimretstatus GetRetentionStatusByFolderId(long folderNum);

        bool SaveRetentionStatus(rimretstatus rimretStatus);

        /// <summary>
        /// Takes the folder number separately from the rimretstatus record to update.
        /// </summary>
        long UpdateRetentionStatus(rimretstatus rimretStatus, long folderNum);

        // DocumentsHeldLock
        bool SaveDocumentLocks(doclock docLock);

        long DeleteDocumentLockByFolderIdAndItemNum(long folderNum, long itemNum);

        long DeleteDocumentLockByFolderId(long folderNum);

        DateTime GetDatabaseTime();

        long GenerateFolderEventNumber();
    }
}
