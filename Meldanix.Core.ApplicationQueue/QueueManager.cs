/*
 * Turns application, process, batch and document records from a session-bound DataAccess into
 * Element and ElementList objects whose fields are stored in PropertyBags under fixed keys. The
 * methods with an out errorMessage parameter catch exceptions, log them through ErrorViewerWriter
 * and report through errorMessage instead of throwing. Several of them also set a message when the
 * result is empty and still return the empty list. The methods in the region at the end pass
 * straight through to DataAccess with no catching, returning raw Blaq lists and DocumentLists or
 * changing lock and link state.
 */
using System;
using Meldanix.Types;
using Meldanix.Core.Security;
using Meldanix.Core.Compatibility;
using Meldanix.Logging;

namespace Meldanix.Core.ApplicationQueue
{
    public class QueueManager
    {
        /// <summary>
        /// Created once in the constructor from the given session and used by every method, so each
        /// QueueManager works only against that session.
        /// </summary>
        private DataAccess dataAccess;

        public QueueManager(Session session)
        {
            dataAccess = new DataAccess(session);
        }

        /// <summary>
        /// Has no try/catch, so a DataAccess failure reaches the caller, and no records gives an
        /// empty "Application" list with no message.
        /// </summary>
        public ElementList GetApplicationList()
        {
            ElementList oList = new ElementList("Application");

            BlaqApplicationList appList = dataAccess.GetApplicationList();

            if (appList.Count > 0)
            {
                foreach (BlaqApplication app in appList)
                {
                    oList.Add(GetApplicationElement(app));
                }
            }
            return oList;
        }

        /// <summary>
        /// Passes null as the application id to the overload below.
        /// </summary>
        public ElementList GetProcessList(out string errorMessage)
        {
            return GetProcessList(null, out errorMessage);
        }

        /// <summary>
        /// Callers must read errorMessage: an empty list alone does not show whether there were no
        /// processes or a logged exception. If an exception happens partway through the loop, the
        /// elements already added are still returned.
        /// </summary>
        public ElementList GetProcessList(long? blaqAppID, out string errorMessage)
        {
            ElementList oList = new ElementList("Process");

            errorMessage = "";
            try
            {
                BlaqProcessList processList = dataAccess.GetProcessList(blaqAppID);

                if (processList.Count > 0)
                {
                    foreach (BlaqProcess process in processList)
                    {
                        // Debug.WriteLine is conditional on DEBUG, so this trace exists only in
                        // debug builds.
                        System.Diagnostics.Debug.WriteLine("The processID is " + process.BlaqProcessNum);
                        oList.Add(GetProcessElement(process));
                    }
                }
                else
                {
                    errorMessage = string.Format("No process is granted for the current user.");                
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                ErrorViewerWriter.Write(ex);
            }
            return oList;
        }

        /// <summary>
        /// Returns null both when DataAccess finds no granted process and when an exception is
        /// caught, so callers tell these apart only by errorMessage.
        /// </summary>
        public Element GetProcess(long processID, out string errorMessage)
        {
            Element element = null;
            errorMessage = "";
            try
            {
                BlaqProcess process = dataAccess.GetProcess(processID);

                if (process == null)
                {
                    errorMessage = "Process is not granted for the current user.";
                }
                else
                {
                    element = GetProcessElement(process);
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                ErrorViewerWriter.Write(ex);
            }
            return element;
        }

        /// <summary>
        /// Follows the same pattern as GetProcessList: an empty list with a message when the
        /// process has no batches, or the exception text after logging.
        /// </summary>
        public ElementList GetBatchList(long processNum, out string errorMessage)
        {
            ElementList oList = new ElementList("Batch");
            errorMessage = "";
            try
            {
                BlaqBatchList blList = dataAccess.GetBatchList(processNum);
                if (blList.Count > 0)
                {
                    foreach (BlaqBatch batch in blList)
                    {
                        oList.Add(GetBatchElement(batch));
                    }
                }
                else
                {
                    errorMessage = string.Format("No batches in the selected process.");
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                ErrorViewerWriter.Write(ex);
            }
            return oList;
        }

        public ElementList GetDocList(long processNum, long batchNum, out string errorMessage)
        {
            DocumentList dl;
            ElementList oList = new ElementList("Document");
            errorMessage = "";
            try
            {
                // DataAccess can set errorMessage itself, and then the document elements are never
                // built. An exception here is logged and its message is returned in errorMessage.
                dl = dataAccess.GetDocList(processNum, batchNum, out errorMessage);

                if (errorMessage.Length == 0)
                {
                    // Replaces oList and overwrites errorMessage with the helper's own result,
                    // which is empty unless the batch has no documents.
                    oList = GetDocElementList(processNum, batchNum, dl, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                ErrorViewerWriter.Write(ex);
            }
            return oList;
        }

        /// <summary>
        /// errorMessage is set only after the call succeeds. On failure it gets a fixed text, so
        /// the exception details are found only in the ErrorViewerWriter log.
        /// </summary>
        public void TransferDocument(long itemNum, long batchNum, long processNum, out string errorMessage)
        {
            try
            {
                dataAccess.TransferDocument(itemNum, batchNum, processNum);
                errorMessage = "";
            }
            catch(Exception ex)
            {
                errorMessage = "Exception when marking the document as being linked.";
                ErrorViewerWriter.Write(ex);
            }
        }

        /// <summary>
        /// The message carries the batch number. For example, batch 42 gives "Exception when
        /// unlocking the batch 42."
        /// </summary>
        public void UnlockBatch(long batchNum, long processNum, out string errorMessage)
        {
            try
            {                
                dataAccess.UnlockBatch(batchNum, processNum);
                errorMessage = "";
            }
            catch (Exception ex)
            {
                errorMessage = string.Format("Exception when unlocking the batch {0}.", batchNum);                
                ErrorViewerWriter.Write(ex);
            }
        }
        /// <summary>
        /// Unlike the two methods above, this one does not catch anything, so delete failures reach
        /// the caller.
        /// </summary>
        public void DeleteBatch(long batchNum, long processNum)
        {
            dataAccess.DeleteBatch(batchNum, processNum);
        }

        /// <summary>
        /// Values are stored as they come from the record, while the process and batch builders
        /// below store strings from ToString.
        /// </summary>
        private Element GetApplicationElement(BlaqApplication app)
        {
            PropertyBag bag = new PropertyBag();
          
            bag["applicationNum"] = app.BlaqAppNum;
            bag["name"] = app.BlaqAppName;
            bag["flags"] = app.Flags;
            return new Element("Application",bag);
        }

        /// <summary>
        /// Every field goes through ToString, so a null name throws NullReferenceException here,
        /// which the calling list methods catch, log and report in errorMessage.
        /// </summary>
        private Element GetProcessElement(BlaqProcess process)
        {            
            PropertyBag bag = new PropertyBag();
            
            bag["processNum"] = process.BlaqProcessNum.ToString();
            bag["name"] = process.BlaqProcessName.ToString();
            bag["appNum"] = process.BlaqAppNum.ToString();
            bag["flags"] = process.Flags.ToString();
            return new Element("Process", bag);
        }

        /// <summary>
        /// The flags key here is "flag", not "flags" as in the application and process elements, so
        /// consumers must read it by that name.
        /// </summary>
        private Element GetBatchElement(BlaqBatch batch)
        {
            PropertyBag bag = new PropertyBag();
            
            bag["batchNum"] = batch.BlaqBatchNum.ToString();
            bag["flag"] = batch.Flags.ToString();
            bag["name"] = batch.BlaqBatchName.ToString();
            bag["status"] = batch.Status.ToString();
            bag["processNum"] = batch.BlaqProcessNum.ToString();
            return new Element("Batch", bag);
        }

        /// <summary>
        /// Only doc.ID is used; DataAccess builds the whole element, one call per document.
        /// </summary>
        private Element GetDocElement(Document doc, long processNum, long batchNum)
        {
            return dataAccess.GetDocumentElement(doc.ID, processNum, batchNum);
        }

        /// <summary>
        /// An empty list gives a message with the batch number. For example, batch 7 gives "No
        /// documents in batch 7."
        /// </summary>
        private ElementList GetDocElementList(long processNum, long batchNum, DocumentList docList, out string errorMessage)
        {
            errorMessage = "";
            ElementList oList = new ElementList("Document");


            if (docList.Count == 0)
            {
                errorMessage = string.Format("No documents in batch {0}.", batchNum);
            }
            else
            {
                foreach (Document d in docList)
                {
                    oList.Add(GetDocElement(d, processNum, batchNum));
                }
            }
            return oList;
        }

        #region Methods used by Review And Index Application

        /// <summary>
        ///  Finds the list of unlocked batch in the selected process.
        /// </summary>
        /// <returns>A BlaqBatchList.</returns>
        public BlaqBatchList GetUnlockedBatchList(long processNum)
        {
            // Despite its name, lockedList holds every batch of the process. Each batch then costs
            // one CheckBatchLocked call, so 10 batches mean 11 DataAccess calls, and only those
            // reported as not locked are kept.
            BlaqBatchList lockedList = dataAccess.GetBatchList(processNum);
            BlaqBatchList unlockedList = new BlaqBatchList();

            foreach (BlaqBatch batch in lockedList)
            {
                if (dataAccess.CheckBatchLocked(batch.BlaqBatchNum, batch.BlaqProcessNum) == false)
                {
                    unlockedList.Add(batch);
                }
            }
            return unlockedList;
        }

        /// <summary>
        ///  Finds the list of locked batch in the selected process.
        /// </summary>
        /// <returns>A BlaqBatchList.</returns>
        public BlaqBatchList GetLockedBatchList(long processNum)
        {
            // Same scan as GetUnlockedBatchList with the test inverted. The list named
            // unlockedList collects the batches that CheckBatchLocked reports as locked.
            BlaqBatchList lockedList = dataAccess.GetBatchList(processNum);
            BlaqBatchList unlockedList = new BlaqBatchList();

            foreach (BlaqBatch batch in lockedList)
            {
                if (dataAccess.CheckBatchLocked(batch.BlaqBatchNum, batch.BlaqProcessNum))
                {
                    unlockedList.Add(batch);
                }
            }
            return unlockedList;
        }

        /// <summary>
        ///  Finds a document list based on a process num and batch num.
        /// </summary>
        /// <returns>A DocumentList.</returns>
        public DocumentList GetDocList(long processNum, long batchNum, bool lockBatch)
        {
            // Returns whatever DataAccess assigns to the out parameter; lockBatch is passed
            // through unchanged and exceptions are not caught.
            DocumentList doclist;
            dataAccess.GetDocList(processNum, batchNum, lockBatch, out doclist);
            return doclist;
        }

        /// <summary>
        ///  Finds a document list based on a process num and batch num that are locked.
        /// </summary>
        /// <returns>A DocumentList.</returns>
        public DocumentList GetLockedBatchDocList(long processNum, long batchNum)
        {
            // Passes straight through to DataAccess; exceptions are not caught.
            DocumentList doclist;
            dataAccess.GetLockedBatchDocList( processNum,  batchNum, out doclist);
            return doclist;
        }

        /// <summary>
        /// Transfers (links) the specified document.
        /// </summary>
        public void TransferDocument(long itemNum, long batchNum, long processNum)
        {
            // The overload without errorMessage: failures are neither logged nor caught here.
            dataAccess.TransferDocument(itemNum, batchNum, processNum);
        }

        /// <summary>
        ///  Removes the lock from the batch.
        /// </summary>
        public void UnlockBatch(long batchNum, long processNum)
        {
            // Passes straight through to DataAccess with no catching, unlike the overload above
            // that reports errors through errorMessage.
            dataAccess.UnlockBatch(batchNum, processNum);
        }

        /// <summary>
        ///  Lock the batch.
        /// </summary>
        public void LockBatch(long batchNum, long processNum)
        {
            // Passes straight through to DataAccess; no code in this class calls it.
            dataAccess.LockBatch(batchNum, processNum);
        }

        /// <summary>
        /// Remove a document from the batch.
        /// </summary>
        public void RemoveDocumentFromBatch(long batchNum, long processNum, long documentId)
        {
            // Passes straight through to DataAccess, with the document id last in the argument
            // order.
            dataAccess.RemoveDocumentFromBatch(batchNum, processNum, documentId);
        }
        #endregion
    }

}
