/*
 * Applies a burn to a document. The deficiencies and notes being burned are copied into
 * completed-deficiency and note-history rows and deleted from their live tables. Earlier burn
 * failure records for the document are removed, and the burned PDF file is stored as a new
 * revision. HandlePostPorecessing runs this sequence inside one transaction scope, checks the bool
 * returned by each helper in turn, and commits only when all of them succeed. The stored session
 * supplies the data source name for timestamps and the storage provider for the new revision.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Burn action data access
    /// </summary>
    internal class BurnActionDataAccess : DataAccessBase
    {
        /// <summary>
        /// Set by the only constructor and used for data source time and revision storage; nothing
        /// in the class replaces it.
        /// </summary>
        private Session _session;


        /// <summary>
        /// Creates a burn action data access class
        /// </summary>
        /// <param name="session">Session object</param>
        internal BurnActionDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Update the DPI for PageDate
        /// </summary>
        /// <param name="xDPI">Horizontal resolution</param>
        /// <param name="yDPI">Vertical resolution</param>
        /// <param name="itemNum">Document ID</param>
        /// <param name="revisionNum">The revision number</param>
        internal void UpdatePageDPI(long xDPI, long yDPI, long itemNum, long revisionNum)
        {
            // The update is keyed on both item number and revision number, so only pages of that
            // one revision change.
            WhereClause where = new WhereClause();
            where.Add(itemdatapage.Columns.ITEMNUM, itemNum);
            where.Add(itemdatapage.Columns.DOCREVNUM, revisionNum);

            // A fresh row object carries just the two new values. The column list passed to Update
            // limits the write to XDPI and YDPI, so other page columns are not overwritten.
            itemdatapage page = new itemdatapage();
            page.xdpi = xDPI;
            page.ydpi = yDPI;

            NewDataOperation().Update<itemdatapage>(page, where, itemdatapage.Columns.XDPI, itemdatapage.Columns.YDPI);
        }



        /// <summary>
        /// Gets the document deficiency
        /// </summary>
        /// <param name="deficiencyId">The deficiency id</param>
        /// <param name="documentId">The document id</param>
        /// <returns>Document deficiency</returns>
        internal docdeficiency GetDocumentDeficiency(long deficiencyId, long documentId)
        {
            // Matching on both deficiency number and item number ties the lookup to the given
            // document.
            WhereClause where = new WhereClause();
            where.Add(docdeficiency.Columns.DFCYNUM, deficiencyId);
            where.Add(docdeficiency.Columns.ITEMNUM, documentId);

            return NewDataOperation().Select<docdeficiency>(where);
        }

        /// <summary>
        /// Gets the document note
        /// </summary>
        /// <param name="noteID">The note ID</param>
        /// <param name="documentID">The document ID</param>
        /// <returns>TheDocument Note</returns>
        internal notetable GeDoumentNote(long noteID, long documentID)
        {
            // This uses the same pairing as the deficiency lookup, so the note must belong to the
            // given document.
            WhereClause where = new WhereClause();
            where.Add(notetable.Columns.NOTENUM, noteID);
            where.Add(notetable.Columns.ITEMNUM, documentID);

            return NewDataOperation().Select<notetable>(where);
        }

        /// <summary>
        /// Gets the failed burn note
        /// </summary>
        /// <param name="documentID">The document ID</param>
        /// <returns>List of Burn Failure Object </returns>
        internal IEnumerable<mrfailedtoburn> GetFailedBurnNote(long documentID)
        {
            // Returns null rather than an empty list when no failure rows exist;
            // RemovePreviousBurnFailure checks for null before counting.
            List<mrfailedtoburn> failedList = null;
            // The query's single Value placeholder receives documentID and is matched against
            // ITEMNUM.
            IEnumerable<AggregateDataObject> failedObjs = _getBurnErrorsByFacility.ExecuteList(NewDataOperation(), documentID); ;
            if (failedObjs != null && failedObjs.Count() > 0)
            {
                failedList = new List<mrfailedtoburn>();
                foreach (AggregateDataObject failedObj in failedObjs)
                {
                    failedList.Add(failedObj.GetDataObject<mrfailedtoburn>());
                }
            }
            return failedList;
        }


        /// <summary>
        /// Returns false without touching the database when the list is null or empty, the
        /// rendition or its document is null, or the temp path is blank. Otherwise the loop stops
        /// at the first deficiency whose row or note is missing, or whose deletes fail, and clears
        /// the collected history lists.
        /// </summary>
        internal bool HandlePostPorecessing(List<DocumentDeficiency> docDefList, Rendition rendition, string burnedTrmpFilePath)
        {
            bool success = false;
            if (docDefList != null && docDefList.Count > 0 && null != rendition && null != rendition.Document && !string.IsNullOrWhiteSpace(burnedTrmpFilePath))
            {
                Document doc = rendition.Document;
                using (TransactionScope scope = ObtainTransactionScope())
                {
                    try
                    {
                      
                        // These rows are written only after the loop. A cleared list later sends
                        // the method to the rollback branch.
                        List<completeddocdfcy> completedDocdefList = new List<completeddocdfcy>();
                        List<burnednotehist> burnedNoteHistList = new List<burnednotehist>();
                        foreach (DocumentDeficiency docDef in docDefList)
                        {
                            docdeficiency document = GetDocumentDeficiency(docDef.ID, docDef.DocumentID);
                            notetable docNote = GeDoumentNote(docDef.NoteID, docDef.DocumentID);

                            if (document != null && docNote != null)
                            {
                                // The deletes happen immediately inside the scope, so any later
                                // failure depends on the rollback to undo them.
                                success = RemoveDeficiencyAndNoteFromDB(doc, completedDocdefList, burnedNoteHistList, document, docNote);
                                if (!success)
                                {
                                    CancelCurrentBurningProcess(completedDocdefList, burnedNoteHistList);
                                    break;
                                }
                            }
                            else
                            {
                                success = false;
                                CancelCurrentBurningProcess(completedDocdefList, burnedNoteHistList);
                                break;
                            }
                        }

                        // Example: with three deficiencies all found and deleted, success is true
                        // here. If the second note was missing, the loop broke with success false
                        // and this step is skipped.
                        if (success)
                        {
                            success = RemovePreviousBurnFailure(doc.ID);
                        }

                        // The Count checks matter because CancelCurrentBurningProcess empties both
                        // lists on failure. Empty lists lead to a rollback instead of a commit.
                        if (success && completedDocdefList != null && completedDocdefList.Count > 0 && burnedNoteHistList != null && burnedNoteHistList.Count > 0)
                        {
                            InsertCompletedDeficiencyAndNoteHistory(completedDocdefList, burnedNoteHistList);
                            // Revision storage runs last, after the history inserts, so a storage
                            // failure rolls back the deletes and inserts together.
                            success = StoreRevision(rendition, burnedTrmpFilePath);
                            if (success)
                            {
                                scope.Commit();
                            }
                            else
                            {
                                scope.Rollback();
                            }
                        }
                        else
                        {
                            scope.Rollback();
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception from the steps above, including one from opening the temp
                        // file in StoreRevision, rolls the scope back before it is rethrown.
                        scope.Rollback();
                        throw e;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Deletes each stored burn failure row for the document and stops at the first delete that
        /// returns false. With no failure rows there is nothing to remove, so the result is true.
        /// </summary>
        private bool RemovePreviousBurnFailure(long documentID)
        {
            bool isSuccess = false;
            IEnumerable<mrfailedtoburn> failures = this.GetFailedBurnNote(documentID);
            if (failures != null && failures.Count() > 0)
            {
                foreach (mrfailedtoburn failObj in failures)
                {
                    isSuccess = this.NewDataOperation().Delete(failObj);
                    if (!isSuccess)
                        break;
                }
            }
            else
            {
                isSuccess = true;
            }

            return isSuccess;
        }

        private bool StoreRevision(Rendition rendition, string burnedTrmpFilePath)
        {
            bool success = false;
            // The burned temp file is opened read-only and wrapped as PDF page data; both are
            // disposed once the revision is stored.
            using (Stream burnedStreamFile = File.OpenRead(burnedTrmpFilePath))
            using (PageData pageDataBurned = PageData.CreatePageDataOnStream(burnedStreamFile, Meldanix.Common.Core.ExtensionString.pdf))
            {
                StorageProvider storProvider = new StorageProvider(_session);
                DocumentStorageProperties storageProp = new DocumentStorageProperties();

                // The new revision keeps the source rendition's file type, is attached to the same
                // document, and does not copy pages from the parent revision.
                storageProp.SystemProperties.FileType = FileType.FromID(_session.DataSourceName, rendition.FileType.FileTypeID);
                storageProp.DocumentProperties.Document = Document.FromID(_session, rendition.DocumentID);
                storageProp.DocumentProperties.CopyParentPages = false;

                Revision newRevision = storProvider.StoreRevision(pageDataBurned, storageProp);

                //now update the resolution
                UpdateDpiInformationForNewRevision(rendition, newRevision);

                if (null != newRevision)
                    success = true;
            }
            return success;
        }

        /// <summary>
        /// Each list is inserted through its own data operation, with completed deficiencies
        /// written before note history.
        /// </summary>
        private void InsertCompletedDeficiencyAndNoteHistory(List<completeddocdfcy> completedDocdefList, List<burnednotehist> burnedNoteHistList)
        {
            this.NewDataOperation().Insert<completeddocdfcy>(completedDocdefList);
            this.NewDataOperation().Insert<burnednotehist>(burnedNoteHistList);
        }

        /// <summary>
        /// Empties both lists in place, which makes HandlePostPorecessing skip the insert step and
        /// roll back.
        /// </summary>
        private static void CancelCurrentBurningProcess(List<completeddocdfcy> completedDocdefList, List<burnednotehist> burnedNoteHistList)
        {
            completedDocdefList.Clear();
            burnedNoteHistList.Clear();
        }

        /// <summary>
        /// Queues both history rows first, then deletes the note and, only if that succeeds, the
        /// deficiency. Returns false when either delete fails; the queued rows stay in the lists
        /// until the caller clears them.
        /// </summary>
        private bool RemoveDeficiencyAndNoteFromDB(Document document, List<completeddocdfcy> completedDocdefList, List<burnednotehist> burnedNoteHistList, docdeficiency deficiency, notetable docNote)
        {
            bool success;

            completeddocdfcy completedDocDefcy = ConvertToCompletedDocDefcy(document, deficiency);
            completedDocdefList.Add(completedDocDefcy);
            burnednotehist burnedNoteHist = ConvertToBurnedNoteHist(document, docNote);
            burnedNoteHistList.Add(burnedNoteHist);

            success = this.NewDataOperation().Delete(docNote);
            if (success)
            {
                success = this.NewDataOperation().Delete(deficiency);
            }

          

            return success;
        }

        private void UpdateDpiInformationForNewRevision(Rendition rendition, Revision newRevision)
        {
            // Only the first page of each rendition is compared.
            var defaultPageFromNewRevision = newRevision.DefaultRendition.Pages.FirstOrDefault();
            var defaultPageFromOldRevision = rendition.Pages.FirstOrDefault();
            bool isPageChanged = false;

            // A value is copied only when the new page has zero and the old page does not.
            // Example: new 0x300 with old 200x200 becomes 200x300 and triggers an update, while
            // new 0x0 with old 0x0 changes nothing.
            if (defaultPageFromNewRevision.HorizontalDPI == 0 && defaultPageFromOldRevision.HorizontalDPI != 0)
            {
                defaultPageFromNewRevision.HorizontalDPI = defaultPageFromOldRevision.HorizontalDPI;
                isPageChanged = true;
            }
            if (defaultPageFromNewRevision.VerticalDPI == 0 && defaultPageFromOldRevision.VerticalDPI != 0)
            {
                defaultPageFromNewRevision.VerticalDPI = defaultPageFromOldRevision.VerticalDPI;
                isPageChanged = true;
            }

            // The database write happens only when at least one axis was filled in, and it targets
            // the new revision's ID.
            if (isPageChanged)
                this.UpdatePageDPI(defaultPageFromNewRevision.HorizontalDPI, defaultPageFromNewRevision.VerticalDPI, newRevision.DefaultRendition.DocumentID, newRevision.ID);
        }


        private burnednotehist ConvertToBurnedNoteHist(Document document, notetable docNote)
        {
            if (docNote == null)
            {
                throw new ArgumentNullException("notetable cannot be null");
            }
            if (document == null)
            {
                throw new ArgumentNullException("Document cannot be null");
            }
            // Copies the note's columns into a history row, adding the document type from the
            // Document and an entry date from DataSource.GetDataSourceTime for the session's data
            // source.
            return new burnednotehist()
            {
                entrydate = DataSource.GetDataSourceTime(_session.DataSourceName),
                candelete = docNote.candelete,
                docrevnum = docNote.docrevnum,
                eyesonly = docNote.eyesonly,
                foldernum = docNote.foldernum,
                itemnum = docNote.itemnum,
                itemtypenum = document.DocumentTypeID,
                noteflags = docNote.noteflags,
                noteitemnum = docNote.noteitemnum,
                notenum = docNote.notenum,
                notepagenum = docNote.notepagenum,
                notetext = docNote.notetext,
                notetitle = docNote.notetitle,
                notetypenum = docNote.notetypenum,
                notexlen = docNote.notexlen,
                noteylen = docNote.noteylen,
                notexposcol = docNote.notexposcol,
                noteyposrow = docNote.noteyposrow,
                otherstaplenum = docNote.otherstaplenum,
                status = docNote.status,
                usernum = docNote.usernum,

            };
        }

        private completeddocdfcy ConvertToCompletedDocDefcy(Document document, docdeficiency deficiency)
        {
            if (deficiency == null)
            {
                throw new ArgumentNullException("docdeficiency cannot be null");
            }
            if (document == null)
            {
                throw new ArgumentNullException("Document cannot be null");
            }
            // Copies the deficiency's columns into a completed row, adding the document type and a
            // dateadded stamp from the data source time.
            return new completeddocdfcy()
            {
                itemnum = deficiency.itemnum,
                itemtypenum = document.DocumentTypeID,
                notenum = deficiency.notenum,
                pagenum = deficiency.pagenum,
                chtnum = deficiency.chtnum,
                analystnum = deficiency.analystnum,
                datereanalyzed = deficiency.datereanalyzed,
                delinqlevel = deficiency.delinqlevel,
                dfcymessage = deficiency.dfcymessage,
                dfcynum = deficiency.dfcynum,
                dfcytype = deficiency.dfcytype,
                flags = deficiency.flags,
                physassignednum = deficiency.physassignednum,
                physcompletednum = deficiency.physcompletednum,
                physdecisiondate = deficiency.physdecisiondate,
                reanalystnum = deficiency.reanalystnum,
                resassignednum = deficiency.resassignednum,
                rescompletednum = deficiency.rescompletednum,
                resdecisiondate = deficiency.resdecisiondate,
                resubmitdfcynum = deficiency.resubmitdfcynum,
                reviewdate = deficiency.reviewdate,
                reviewstatus = deficiency.reviewstatus,
                reviewusernum = deficiency.reviewusernum,
                stat = deficiency.stat,
                dateadded = DataSource.GetDataSourceTime(_session.DataSourceName)
            };
        }

        /// <summary>
        /// Returns all columns of mrfailedtoburn for rows whose ITEMNUM equals the single supplied
        /// value.
        /// </summary>
        private static IQuery _getBurnErrorsByFacility = Select
            .Columns(mrfailedtoburn.Columns.All)
            .From<mrfailedtoburn>()
            .Where
            .BeginScope
            .Column(mrfailedtoburn.Columns.ITEMNUM)
                .Equals
                .Value
            .EndScope
            .EndQuery;
    }
}
