/*
 * Queues print jobs and lists print formats and print queues through service requests on the
 * shared ServiceClient. EnqueuePrintRequest turns PrintRequestProperties into request parameters.
 * The document IDs become an element list, and the format and queue go by ID. The remaining
 * nullable options are sent only when they have a value, and Name only when it is non-empty, so
 * unset options are left off the request. The returned printJob element becomes a PrintJob through
 * PrintJobDeserializer. The list methods hand a request path and a deserializer to the GetList and
 * GetPartialList helpers.
 */
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using System;

namespace Meldanix.Unity.Services.MeldanixServices
{
    internal class PrintServiceAccess : ServiceAccessBase, IPrintServiceAccess
    {
        public PrintServiceAccess(Application app, UnityServiceClient serviceClient) : base(app, serviceClient)
        {

        }
        PrintJob IPrintServiceAccess.EnqueuePrintRequest(PrintRequestProperties printRequestProperties)
        {
            // Each document becomes its own docID element holding a docID property, gathered in a
            // list whose CollectionType is also docID.
            ElementList docIdList = new ElementList() { CollectionType = "docID" };
            foreach (var document in printRequestProperties.Documents)
            {
                Meldanix.Types.Element docElement = new Meldanix.Types.Element("docID");
                docElement.Properties.Add("docID", document.ID);
                docIdList.Add(docElement);
            }

            Request request = ServiceClient.CreateRequest("Print\\EnqueuePrintRequest");
            request.AddParameter("documentIdList", docIdList);
            // With no PrintFormat the ?. yields null and ?? substitutes -1, so printFormatId is
            // always present in the request.
            request.AddParameter("printFormatId", printRequestProperties.PrintFormat?.ID ?? -1);
            // PrintQueue is required here. A null queue throws NullReferenceException at this
            // point, before any request is executed.
            request.AddParameter("printQueueId", printRequestProperties.PrintQueue.ID);

            if (printRequestProperties.SingleJob != null)
            {
                request.AddParameter("SingleJob", printRequestProperties.SingleJob.Value);
            }
            if (printRequestProperties.PrintAnnotationOnDocument != null)
            {
                request.AddParameter("printAnnotationOnDocument", printRequestProperties.PrintAnnotationOnDocument.Value);
            }
            if (printRequestProperties.PrintNoteTextOnDocument != null)
            {
                // PrintNoteTextOnDocument travels under the parameter name
                // printNoteWindowOnDocument.
                request.AddParameter("printNoteWindowOnDocument", printRequestProperties.PrintNoteTextOnDocument.Value);
            }
            if (printRequestProperties.PrintNoteTextAfterDocument != null)
            {
                request.AddParameter("printNoteTextAfterDocument", printRequestProperties.PrintNoteTextAfterDocument.Value);
            }
            if (printRequestProperties.PrintRange != null)
            {
                // PrintRange is sent as its enum member name. Enum.GetName returns null for a
                // value with no named member.
                request.AddParameter("printRange", Enum.GetName(typeof(PrintRange), printRequestProperties.PrintRange.Value));
            }
            if (printRequestProperties.PageStart != null)
            {
                request.AddParameter("pageStart", printRequestProperties.PageStart.Value);
            }
            if (printRequestProperties.PageEnd != null)
            {
                request.AddParameter("pageEnd", printRequestProperties.PageEnd.Value);
            }
            if (printRequestProperties.PrintOverlay != null)
            {
                request.AddParameter("printOverlay", printRequestProperties.PrintOverlay.Value);
            }
            if (printRequestProperties.PrintInColor != null)
            {
                request.AddParameter("printInColor", printRequestProperties.PrintInColor.Value);
            }
            if (printRequestProperties.PrintOrientation != null)
            {
                // Orientation is sent as a number through Convert.ToInt64, not as a name the way
                // printRange is.
                request.AddParameter("orientation", Convert.ToInt64(printRequestProperties.PrintOrientation.Value));
            }

            if (printRequestProperties.NumberOfCopies != null)
            {
                request.AddParameter("numberCopies", printRequestProperties.NumberOfCopies.Value);
            }
            // An empty name is treated the same as a null one and left off.
            if (!string.IsNullOrEmpty(printRequestProperties.Name))
            {
                request.AddParameter("name", printRequestProperties.Name);
            }

            Response response = ServiceClient.Execute(request);
            // A direct cast, so a printJob parameter of another type throws InvalidCastException
            // before deserialization.
            Element element = (Element)response.Parameters.AccessElement("printJob");
            PrintJobDeserializer deserializer = new PrintJobDeserializer(this.Application);
            return deserializer.Deserialize(element);
        }

        PrintFormatList IPrintServiceAccess.GetPrintFormats()
        {
            return GetList<PrintFormat, PrintFormatList>("Print\\GetPrintFormats",
                new PrintFormatDeserializer(Application),
                out PrintFormatList printFormatList);
        }

        PrintQueueList IPrintServiceAccess.GetPrintQueuesByIdsOrNames(System.Collections.Generic.ICollection<long> ids, System.Collections.Generic.ICollection<string> names)
        {
            return GetPartialList<PrintQueue, PrintQueueList>(
                "Print\\GetPrintQueuesByIdsOrNames",
                ids,
                names,
                new PrintQueueDeserializer(Application));
        }

        PrintQueueList IPrintServiceAccess.GetPrintQueues()
        {
            return GetList<PrintQueue, PrintQueueList>("Print\\GetPrintQueues", 
                new PrintQueueDeserializer(Application),
                out PrintQueueList printQueueList);
        }
    }
}
