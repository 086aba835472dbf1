/*
 * Exposes application-queue operations to the SAP ArchiveLink service provider under the AppQueue
 * product ID. Every handler follows the same path: it reads numeric request properties, builds a
 * QueueManager over the current Session, calls one queue operation that reports a message through
 * an out parameter, and writes the result plus a ResponseInformation element to SoaResponse.
 * GetMessageElement turns that message into a success flag, so an empty message means success.
 * Exceptions are logged through ErrorViewerWriter and not rethrown, so a failing call returns
 * without any response parameter that had not yet been added.
 */
using Meldanix.ServiceHandler.ArchiveLink;
using Meldanix.Core.ApplicationQueue;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.ArchiveLink.Services
{
    [ServiceClass(typeof(SAPArchiveLinkServiceProvider), ProductID)]
    public class AppQueueForSAP : ServiceClassBase
    {
        /// <summary>
        /// The ServiceClass attribute above passes this constant together with the provider type,
        /// so changing the value changes the key this class is registered under.
        /// </summary>
        private const string ProductID = "AppQueue";

        public AppQueueForSAP()
        {
        }

        [ServiceMethod("GetBatches")]
        [ServiceParameter("processNum", true, ServiceParameterDirection.In)]
        [ServiceParameter("batchList", true, ServiceParameterDirection.Out)]
        [ServiceParameter("errorMessage", true, ServiceParameterDirection.Out)]
        private void GetBatches()
        {
            long _Process;
            string csMsg = null;

            //Open Vault Session
            try
            {
                var _CurrentSession = this.Session;

                //Get request properties
                _Process = GetRequestProperty("processNum", (long)0);

                //perform the query to get the batch list of the process
                var _QueueManager = new QueueManager(this.Session);
                // GetBatchList hands its message back through csMsg, and the list and the message
                // are returned side by side rather than one replacing the other.
                ElementList _BatchList = _QueueManager.GetBatchList(_Process, out csMsg);

                //Return Complete Batch List
                SoaResponse.AddParameter("batchList", _BatchList);
                // The message element is added after the list, so an exception while building it
                // leaves a response that has a batchList but no errorMessage.
                SoaResponse.AddParameter("errorMessage", GetMessageElement(csMsg));
            }
            catch (System.Exception exc)
            {
                // The exception is only logged here, and the method returns normally afterwards.
                ErrorViewerWriter.Write(exc);
            }
        }

        [ServiceMethod("GetProcesses")]
        [ServiceParameter("processList", true, ServiceParameterDirection.Out)]
        [ServiceParameter("errorMessage", true, ServiceParameterDirection.Out)]
        private void GetProcesses()
        {
            string csMsg = null;

            //Open Vault Session
            try
            {
                var _CurrentSession = this.Session;

                //perform the query to get complete process list
                var _QueueManager = new QueueManager(this.Session);
                // GetProcessList takes no input, so this handler reads no request properties.
                ElementList _ProcessList = _QueueManager.GetProcessList(out csMsg);

                SoaResponse.AddParameter("processList", _ProcessList);
                SoaResponse.AddParameter("errorMessage", GetMessageElement(csMsg));
            }
            catch (System.Exception exc)
            {
                ErrorViewerWriter.Write(exc);
            }
        }

        [ServiceMethod("GetDocs")]
        [ServiceParameter("processNum", true, ServiceParameterDirection.In)]
        [ServiceParameter("batchNum", true, ServiceParameterDirection.In)]
        [ServiceParameter("docList", true, ServiceParameterDirection.Out)]
        [ServiceParameter("errorMessage", true, ServiceParameterDirection.Out)]
        private void GetDocs()
        {
            long _Process, _BatchNum;
            string csMsg = null;
            //Open Vault Session
            try
            {
                //Get Properties
                _Process = GetRequestProperty("processNum", (long)0);
                // Both identifiers fall back to 0 when the request property is not supplied.
                _BatchNum = GetRequestProperty("batchNum", (long)0);

                var _CurrentSession = this.Session;

                var _QueueManager = new QueueManager(this.Session);
                // GetDocList takes the process number first and the batch number second.
                ElementList _BlaqItemList = _QueueManager.GetDocList(_Process, _BatchNum, out csMsg);

                // This entry is written on every call that gets past GetDocList, before the
                // response is filled.
                EventLogWriter.WriteEntry("Pass BlaqItemList back.");

                //Return Complete BlaqItemList
                SoaResponse.AddParameter("docList", _BlaqItemList);
                SoaResponse.AddParameter("errorMessage", GetMessageElement(csMsg));
            }
            catch (System.Exception exc)
            {
                ErrorViewerWriter.Write(exc);
            }
        }

        [ServiceMethod("UnlockBatch")]
        [ServiceParameter("processNum", true, ServiceParameterDirection.In)]
        [ServiceParameter("batchNum", true, ServiceParameterDirection.In)]
        [ServiceParameter("errorMessage", true, ServiceParameterDirection.Out)]
        private void UnlockBatch()
        {
            string csMsg = null;
            long _BatchNum;
            long _Process;

            //Open Vault Session
            try
            {
                //Get request properties
                var _CurrentSession = this.Session;

                _BatchNum = GetRequestProperty("batchNum", (long)0);
                _Process = GetRequestProperty("processNum", (long)0);

                //unlock the batch
                var _QueueManager = new QueueManager(this.Session);
                // Unlike GetDocs, UnlockBatch takes the batch number first and the process number
                // second, so the argument order must be kept when editing.
                _QueueManager.UnlockBatch(_BatchNum, _Process, out csMsg);

                SoaResponse.AddParameter("errorMessage", GetMessageElement(csMsg));
            }
            catch (System.Exception exc)
            {
                ErrorViewerWriter.Write(exc);
            }
        }

        [ServiceMethod("TransferDoc")]
        [ServiceParameter("itemNum", true, ServiceParameterDirection.In)]
        [ServiceParameter("batchNum", true, ServiceParameterDirection.In)]
        [ServiceParameter("processNum", true, ServiceParameterDirection.In)]
        [ServiceParameter("errorMessage", true, ServiceParameterDirection.Out)]
        private void TransferDoc()
        {
            string csMsg = null;
            long _BatchNum;
            long _ItemNum;
            long _Process;

            //Open Vault Session
            try
            {
                //Get request properties
                var _CurrentSession = this.Session;

                _ItemNum = GetRequestProperty("itemNum", (long)0);
                _BatchNum = GetRequestProperty("batchNum", (long)0);
                _Process = GetRequestProperty("processNum", (long)0);

                //transfer the document
                var _QueueManager = new QueueManager(this.Session);
                // TransferDocument takes item, batch and process in that order, which differs from
                // the order the properties are declared in the attributes.
                _QueueManager.TransferDocument(_ItemNum, _BatchNum, _Process, out csMsg);

                SoaResponse.AddParameter("errorMessage", GetMessageElement(csMsg));
            }
            catch (System.Exception exc)
            {
                ErrorViewerWriter.Write(exc);
            }
        }

        private Element GetMessageElement(string errorMessage)
        {
            PropertyBag pb = new PropertyBag();
            // Success is judged only by message length: an empty message gives "1" and any text
            // gives "0", both stored as strings.
            pb["success"] = (errorMessage.Length == 0) ? (1).ToString() : (0).ToString();
            pb["errorMessage"] = errorMessage;
            // The message text is copied unchanged next to the flag, so callers receive both the
            // flag and the reason.
            return new Element("ResponseInformation", pb);
        }
    }
}
