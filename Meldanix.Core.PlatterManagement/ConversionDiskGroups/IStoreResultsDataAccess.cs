/*
 * Declares the storage steps for saving conversion results. They list a document's distinct
 * revision and file type pairs, delete revision notes, clear queue and failure entries, rename a
 * temp file in itemdatapages, and insert a child document relation.
 */
using System.Collections.Generic;
using Meldanix.ConversionFrameworkPluginInterface;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal interface IStoreResultsDataAccess
    {
        IEnumerable<(long docRevNum, long fileTypeNum)> GetDistinctRevisionRenditionPairsForDocument(long itemnum);

        void DeleteRevNoteTableEntries(long itemNum);

        void RemoveDocumentFromQueue(long itemnum);

        void RemoveFailureInfoForItemnum(long itemNum);

        void UpdateItemDataPageTempFileName(
            long documentID,
            long revisionID,
            long fileTypeID,
            long diskGroupID,
            string oldFileName,
            string newFileName);

        void InsertDocRelationEntry(long itemNum, long childItemNum, int index);
    }
}
