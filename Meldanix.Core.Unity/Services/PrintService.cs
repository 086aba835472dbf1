/*
 * Turns print requests into print jobs and returns the print formats and print queues a caller may
 * choose from. Every service method first calls RequireSession. enqueuePrintRequest works in a
 * fixed order: it looks up the format and queue in the session's lists and copies each optional
 * parameter that is present onto a new PrintRequest. It then rejects Local queues and bad page
 * ranges, and only then adds the documents and executes. The two list methods pass a
 * data-source-wide list and a session list to BuildExcludedList, and the queue methods leave out
 * virtual printers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core.Unity.ServiceModelLayer;
using Meldanix.Core.Unity.Utilities;
using Meldanix.Data.Legacy;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Unity;

namespace Meldanix.Core.Unity.Services
{
    [ServiceClass(typeof(UnityProvider), "Print")]
    class PrintService : ServiceClassBase
    {
        #region Methods

        [ServiceMethod("EnqueuePrintRequest")]
        [ServiceParameter("documentIdList", true,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("printFormatId", true,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("printQueueId", true,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("numberCopies", false,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("singleJob", false,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("printAnnotationOnDocument", false,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("printNoteWindowOnDocument", false,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("printNoteTextAfterDocument", false,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("printRange", false,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("pageStart", false,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("pageEnd", false,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("printOverlay", false,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("printInColor", false,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("orientation", false,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("name", false,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("printJob", true,
            Direction = ServiceParameterDirection.Response)]
        private void enqueuePrintRequest()
        {
            ServiceUtility.RequireSession(this.Session);

            ElementList documentIdList = GetRequestElementList("documentIdList");
            // An empty list is rejected here, before any format or queue lookup runs.
            if (documentIdList.Count == 0)
            {
                throw new ArgumentException("There needs to be at least one document in the print request.");
            }

            var printFormatList = PrintFormat.GetPrintFormats(this.Session);
            // A missing printFormatId falls back to -1 and a missing printQueueId to 0. If either
            // lookup yields null, the request ends in the access error at the final else branch,
            // not in a separate error for a missing id.
            var printFormat = printFormatList.Find(GetRequestProperty("printFormatId", -1L));
            var printQueueList = PrintQueue.GetPrintQueues(this.Session);
            var printQueue = printQueueList.Find(GetRequestProperty("printQueueId", 0L));

            // Create the request
            var printRequest = new PrintRequest(this.Session);
            printRequest.RevisionID = -1;
            PrintJob newPrintJob = null;

            // Set request variable properties.
            if (SoaRequest["numberCopies"] != null)
            {
                printRequest.NumberOfCopies = Convert.ToInt64(SoaRequest["numberCopies"]);
            }
            if (SoaRequest["singleJob"] != null)
            {
                printRequest.SingleJob = Convert.ToBoolean(SoaRequest["singleJob"]);
            }
            if (SoaRequest["printAnnotationOnDocument"] != null)
            {
                printRequest.PrintAnnotationOnDocument =
                    Convert.ToBoolean(SoaRequest["printAnnotationOnDocument"]);
            }
            if (SoaRequest["printNoteWindowOnDocument"] != null)
            {
                printRequest.PrintNoteWindowOnDocument =
                    Convert.ToBoolean(SoaRequest["printNoteWindowOnDocument"]);
            }
            if (SoaRequest["printNoteTextAfterDocument"] != null)
            {
                printRequest.PrintNoteTextAfterDocument =
                    Convert.ToBoolean(SoaRequest["printNoteTextAfterDocument"]);
            }
            if (SoaRequest["printRange"] != null)
            {
                printRequest.PrintRange = Convert.ToString(SoaRequest["printRange"]);
            }
            if (SoaRequest["pageStart"] != null)
            {
                printRequest.PageStart = Convert.ToInt64(SoaRequest["pageStart"]);
            }
            if (SoaRequest["pageEnd"] != null)
            {
                printRequest.PageEnd = Convert.ToInt64(SoaRequest["pageEnd"]);
            }
            if (SoaRequest["printOverlay"] != null)
            {
                printRequest.PrintOverlay = Convert.ToBoolean(SoaRequest["printOverlay"]);
            }
            if (SoaRequest["printInColor"] != null)
            {
                printRequest.PrintInColor = Convert.ToBoolean(SoaRequest["printInColor"]);
            }
            if (SoaRequest["orientation"] != null)
            {
                printRequest.Orientation = Convert.ToInt64(SoaRequest["orientation"]);
            }
            if (SoaRequest["name"] != null)
            {
                printRequest.Name = Convert.ToString(SoaRequest["name"]);
            }

            // Local queues are refused after the parameters are copied and before the page range
            // is checked. A null queue is let through here and is rejected later at the
            // format/queue check.
            if (printQueue != null && printQueue.PrintQueueType == PrintQueueType.Local)
            {
                throw new InvalidOperationException("Unable to enqueue print request to Local Print Queue");
            }

            // Validate PageStart / PageEnd
            if (printRequest.PageStart == 0 && printRequest.PageEnd == 0 &&
                printRequest.PrintRange.ToLower() == "range")
            {
                throw new ArgumentException(String.Format(
                    "Invalid page range selected. PageStart = {0}, PageEnd = {1}",
                    printRequest.PageStart.ToString(), printRequest.PageEnd.ToString()));
            }
            else if (
                printRequest.PageStart > printRequest.PageEnd &&
                printRequest.PrintRange.ToLower() == "range")
            {
                throw new ArgumentException(String.Format(
                    "Invalid page range selected. PageStart = {0}, PageEnd = {1}",
                    printRequest.PageStart.ToString(), printRequest.PageEnd.ToString()));
            }

            // Format and queue are set before any document is added, and both must have been found
            // for the job to run.
            if (printFormat != null && printQueue != null)
            {
                printRequest.PrintFormat = printFormat;
                printRequest.PrintQueue = printQueue;
                foreach (Element element in documentIdList)
                {
                    // Each list element supplies its document id through the "docId" property,
                    // converted to long.
                    printRequest.AddDocument(
                        Convert.ToInt64(element.Properties["docId"]));
                }
                // Execute produces the job, which is returned serialized under the declared
                // "printJob" response parameter.
                newPrintJob = printRequest.Execute();

                SoaResponse.AddParameter("printJob", UnitySerializer.Serialize(newPrintJob));
            }
            else
            {
                // Each unresolved format or queue shows as an empty string for both its name and
                // its ID, so the message still formats when both are null.
                throw new ArgumentException(String.Format(
                    "User ({0}) does not have access to PrintQueue '{1}' (#{2}) "
                    + "or PrintFormat '{3}' (#{4})", Session.User.ID.ToString(),
                    printFormat != null ? printFormat.Name : String.Empty,
                    printFormat != null ? printFormat.ID.ToString() : String.Empty,
                    printQueue != null ? printQueue.Name : String.Empty,
                    printQueue != null ? printQueue.ID.ToString() : String.Empty));
            }
        }

        [ServiceMethod("GetPrintFormats")]
        [ServiceParameter("list", true, Direction = ServiceParameterDirection.Response)]
        [ServiceParameter("excludedIDs", true, Direction = ServiceParameterDirection.Response)]
        private void GetPrintFormats()
        {
            ServiceUtility.RequireSession(this.Session);

            // The data-source list is copied into a new list, so the Remove below acts on that
            // copy instead of on the list GetPrintFormats returned.
            PrintFormatList userPrintFormatList = new PrintFormatList();
            userPrintFormatList.AddRange(PrintFormat.GetPrintFormats(Session.DataSourceName));
            PrintFormatList globalPrintFormatList = PrintFormat.GetPrintFormats(Session);
            // The entry with ID -1 (the same value enqueuePrintRequest falls back to) is dropped
            // only from the data-source list. The session list passed alongside it is left as
            // returned.
            PrintFormat defaultPrintFormat = userPrintFormatList.Find(-1);
            if (defaultPrintFormat != null)
            {
                userPrintFormatList.Remove(defaultPrintFormat);
            }
            // BuildExcludedList fills the declared "list" and "excludedIDs" response parameters
            // from the two lists. The lambda ignores its own session argument and serializes with
            // the service's Session.
            UnityServiceModel.BuildExcludedList<PrintFormat>(
                "PrintFormat",
                userPrintFormatList,
                globalPrintFormatList,
                (session, pf) => UnitySerializer.CreateElement(Session, pf),
                Session);
        }

        [ServiceMethod("GetPrintQueues")]
        [ServiceParameter("list", true, Direction = ServiceParameterDirection.Response)]
        [ServiceParameter("excludedIDs", true, Direction = ServiceParameterDirection.Response)]
        private void GetPrintQueues()
        {
            ServiceUtility.RequireSession(this.Session);

            PrintQueueList userPrintQueueList = PrintQueue.GetPrintQueues(Session.DataSourceName);
            PrintQueueList globalPrintQueueList = PrintQueue.GetPrintQueues(Session);
            // Virtual printers are filtered out of the data-source list only. The session list
            // goes to BuildExcludedList unfiltered.
            PrintQueueList filteredUserPrintQueueList = new PrintQueueList();
            filteredUserPrintQueueList.AddRange(
                userPrintQueueList.Where(pq => pq.PrintQueueType != PrintQueueType.VirtualPrinter));

            UnityServiceModel.BuildExcludedList<PrintQueue>(
                "PrintQueue",
                filteredUserPrintQueueList,
                globalPrintQueueList,
                (session, pq) => UnitySerializer.CreateElement(Session, pq),
                Session);
        }

        [ServiceMethod("GetPrintQueuesByIdsOrNames")]
        [ServiceParameter("ids", false, Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("names", false, Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("items", false, Direction = ServiceParameterDirection.Response)]
        private void GetPrintQueuesByIdsOrNames()
        {
            ServiceUtility.RequireSession(Session);
            // Both parameters are optional and default to an empty string before being turned into
            // lists, so a request may give ids, names, both or neither.
            var requestIds = GetRequestProperty("ids", String.Empty).ToLongList();
            var requestNames = GetRequestProperty("names", String.Empty).ToStringList();

            // Matching runs against the session's print queues and returns queues found by the
            // given ids or names.
            var finalPrintQueues = ListUtility.GetMatchingList<PrintQueue, PrintQueueList>(
                (ICollection<long>)requestIds,
                (ICollection<string>)requestNames,
                PrintQueue.GetPrintQueues(Session));

            var responsePrintQueues = new ElementList();

            foreach (var printQueue in finalPrintQueues)
            {
                // Null entries and virtual printers are skipped, so "items" can hold fewer entries
                // than the ids and names asked for. With no match it is sent as an empty list.
                if (printQueue != null &&
                    printQueue.PrintQueueType != PrintQueueType.VirtualPrinter)
                {
                    responsePrintQueues.Add(UnitySerializer.CreateElement(Session, printQueue));
                }
            }
            SoaResponse.AddParameter("items", responsePrintQueues);
        }
        #endregion Methods
    }
}
