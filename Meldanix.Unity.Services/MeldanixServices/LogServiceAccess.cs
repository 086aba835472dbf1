/*
 * Reads and writes document log entries through service requests on the shared ServiceClient.
 * Creating an entry sends the document ID and message, then turns the returned Log element into
 * one history item. The two history reads share one shape: an optional opt element built from
 * HistoryOptions carries the filters, and the Log list in the reply goes to a deserializer. When
 * that list is null, the read yields null. Workflow history uses its own request path and item
 * deserializer. The opt element gains queue and life cycle filters only when the options object is
 * a GetWorkflowHistoryOptions.
 */
using Meldanix.Types;
using Meldanix.Public;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Services.MeldanixServices
{
    internal class LogServiceAccess : ServiceAccessBase, ILogServiceAccess
    {
        public LogServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        #region ILogServiceAccess Members

        DocumentHistoryItem ILogServiceAccess.CreateDocumentHistoryItem(long documentID, string message)
        {
            Request request = ServiceClient.CreateRequest("Log\\CreateDocumentLogEntry");
            request.AddParameter("DocumentID", documentID);
            request.AddParameter("LogMessage", message);
            Response response = ServiceClient.Execute(request);
            DocumentHistoryItemDeserializer deserializer = new DocumentHistoryItemDeserializer(this.Application);

            // This is a direct cast, unlike the as casts elsewhere in this class, so a Log
            // parameter of another type throws InvalidCastException instead of becoming null.
            Element element = (Element)response.Parameters.AccessElement("Log");
            return deserializer.DeserializeCreatedItem(element);
        }

        DocumentHistory ILogServiceAccess.GetDocumentHistory(long documentID, HistoryOptions getHistoryOptions)
        {
            Request request = ServiceClient.CreateRequest("Log\\GetHistory");
            request.AddParameter("id", documentID);
            
            // With null options no opt parameter is sent at all, and the request carries only the
            // document ID.
            if (getHistoryOptions != null)
            {
                request.AddParameter("opt", ConstructHistoryOptionsElement(getHistoryOptions));
            }

            Response response = ServiceClient.Execute(request);
            // When Log is not an ElementList, or AccessList returns null, the as cast gives null
            // and DeserializeDocumentHistory returns null rather than an empty history.
            Meldanix.Types.ElementList logElements = response.Parameters.AccessList("Log") as Meldanix.Types.ElementList;

            return DeserializeDocumentHistory(logElements);
        }

        DocumentWorkflowHistory ILogServiceAccess.GetDocumentWorkflowHistory(long documentID, HistoryOptions getWorkflowHistoryOptions)
        {
            // Workflow history comes from a different request path, but its reply is read from a
            // list of the same name, Log, as the plain history.
            Request request = ServiceClient.CreateRequest("Workflow\\WorkflowLog\\GetWorkflowHistory");
            request.AddParameter("id", documentID);
    
            if (getWorkflowHistoryOptions != null)
            {
                request.AddParameter("opt", ConstructHistoryOptionsElement(getWorkflowHistoryOptions));
            }
            
            Response response = ServiceClient.Execute(request);
            Meldanix.Types.ElementList logElements = response.Parameters.AccessList("Log") as Meldanix.Types.ElementList;

            return DeserializeWorkflowHistory(logElements);
        }

        #endregion

        /// <summary>
        /// Takes the HistoryOptions object and creates the opt element used in requests
        /// </summary>
        /// <param name="options">The options to convert into an opt element</param>
        private static Meldanix.Types.Element ConstructHistoryOptionsElement(HistoryOptions options)
        {
            // Only options that are set become properties. An options object with nothing set
            // yields an empty opt element, which is still sent.
            Meldanix.Types.Element element = new Meldanix.Types.Element("opt");

            if (options.StartDate.HasValue)
            {
                // Dates are sent as epoch values produced by Meldanix.Public.Utility.DateTimeToEpoch.
                element.Properties.Add("frDt", Meldanix.Public.Utility.DateTimeToEpoch(options.StartDate.Value));
            }
            if (options.EndDate.HasValue)
            {
                element.Properties.Add("toDt", Meldanix.Public.Utility.DateTimeToEpoch(options.EndDate.Value));
            }
            if (options.User != null)
            {
                element.Properties.Add("uID", options.User.ID);
            }

            // For a plain HistoryOptions the as cast leaves workflowOptions null, and the ?.
            // checks skip both workflow filters. A GetWorkflowHistoryOptions passed to
            // GetDocumentHistory still sends qID and lcID.
            GetWorkflowHistoryOptions workflowOptions = options as GetWorkflowHistoryOptions;
            if(workflowOptions?.Queue != null)
            {
                element.Properties.Add("qID", workflowOptions.Queue.ID);
            }
            if (workflowOptions?.LifeCycle != null)
            {
                element.Properties.Add("lcID", workflowOptions.LifeCycle.ID);
            }

            return element;
        }

        /// <summary>
        /// This deserializes a log element list
        /// </summary>
        /// <param name="logElementList">The element list of log items to deserialize</param>
        private DocumentHistory DeserializeDocumentHistory(Meldanix.Types.ElementList logElementList)
        {
            // A null list gives a null DocumentHistory, not an empty one, so callers of
            // GetDocumentHistory have to handle null.
            if (logElementList != null)
            {
                return new DocumentHistoryItemDeserializer(this.Application).DeserializeList(logElementList);
            }
            return null;
        }

        /// <summary>
        /// This deserializes the workflow history
        /// </summary>
        /// <param name="logElementList">The element list of workflow log items to deserialize</param>
        private DocumentWorkflowHistory DeserializeWorkflowHistory(Meldanix.Types.ElementList logElementList)
        {
            // This follows the same null rule as DeserializeDocumentHistory, but with the workflow
            // item deserializer, so GetDocumentWorkflowHistory can also return null.
            if (logElementList != null)
            {
                return new DocumentWorkflowHistoryItemDeserializer(this.Application).DeserializeList(logElementList);
            }
            return null;
        }
    }
}
