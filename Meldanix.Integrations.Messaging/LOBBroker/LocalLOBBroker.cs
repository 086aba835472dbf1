using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Meldanix.Integrations.LOBBroker;
using Meldanix.Logging;

namespace Meldanix.Integrations.Messaging.LOBBroker
{
    /// <summary>
    /// Access to local LOBBBroker instance resources and datasources
    /// </summary>
    public class LocalLOBBroker : ILOBBrokerAPI
    {
        /// <summary>
        /// LocalLOBBroker Constructor
        /// </summary>
        public LocalLOBBroker()
        {
            // Every new instance calls Initialize on the shared static broker again.
            Meldanix.Integrations.LOBBroker.LOBBroker.Initialize(Logger.ILogger, true);
        }

        /// <summary>
        /// Get the list of data sources that are available locally (in-process)
        /// </summary>
        /// <returns>List of Datasource names</returns>
        public IEnumerable<string> GetDataSourceNameList()
        {
            return Meldanix.Integrations.LOBBroker.LOBBroker.DataSourceNames;
        }

        /// <summary>
        /// Get a Lobb Datasource operator list
        /// </summary>
        /// <param name="lobDataSource"></param>
        /// <returns></returns>
        public IEnumerable<string> GetOperationList(string lobDataSource)
        {
            // The broker is looked up by datasource name on every call; nothing is cached in this
            // class.
            var broker = Meldanix.Integrations.LOBBroker.LOBBroker.GetBroker(lobDataSource);

            return broker.GetOperationList();
        }

        /// <summary>
        /// Get the request type of an operation
        /// </summary>
        public Type GetOperationRequestType(string lobDataSource, string operationID)
        {
            var broker = Meldanix.Integrations.LOBBroker.LOBBroker.GetBroker(lobDataSource);

            Type requestType = broker.GetOperationRequestType(operationID);

            return requestType;
        }

        /// <summary>
        /// Get the response type of an operation
        /// </summary>
        public Type GetOperationResponseType(string lobDataSource, string operationID)
        {
            var broker = Meldanix.Integrations.LOBBroker.LOBBroker.GetBroker(lobDataSource);
            
            System.Type responseType = broker.GetOperationResponseType(operationID);

            return responseType;
        }

        /// <summary>
        /// Get the request xsd of an operation
        /// </summary>
        public string GetRequestXsdForOperation(string lobDataSource, string operationName)
        {
            // A schema request is sent as the built-in operation "GetOperationRequestXsd", with
            // the operation name passed as the message.
            ILOBBroker broker = Meldanix.Integrations.LOBBroker.LOBBroker.GetBroker(lobDataSource);

            // invoke obroker passing the XML and this context
            string responseMessage = broker.PerformOperation(null, "GetOperationRequestXsd", operationName);

            return responseMessage;
        }

        /// <summary>
        /// Get the response xsd of an operation
        /// </summary>
        public string GetResponseXsdForOperation(string lobDataSource, string operationName)
        {
            // A schema request is sent as the operation "GetOperationResponseXsd", with the
            // operation name passed as the message.
            ILOBBroker broker = Meldanix.Integrations.LOBBroker.LOBBroker.GetBroker(lobDataSource);

            // invoke obroker passing the XML and this context
            string responseMessage = broker.PerformOperation(null, "GetOperationResponseXsd", operationName);

            return responseMessage;
        }

        /// <summary>
        /// Perform an operation with a string message
        /// </summary>
        public string PerformOperation(string lobDataSource, string operationID, string requestMessage)
        {
            // No context is passed to the broker; the first argument is always null here.
            ILOBBroker broker = Meldanix.Integrations.LOBBroker.LOBBroker.GetBroker(lobDataSource);

            // invoke obroker passing the XML and this context
            string responseMessage = broker.PerformOperation(null, operationID, requestMessage);

            return responseMessage;
        }

        /// <summary>
        /// Perform an operation with an object message
        /// </summary>
        public object PerformOperation(string lobDataSource, string operationID, object requestMessage)
        {
            // The object form lets the broker take and return typed messages instead of strings.
            ILOBBroker broker = Meldanix.Integrations.LOBBroker.LOBBroker.GetBroker(lobDataSource);

            // invoke obroker passing the XML and this context
            object responseMessage = broker.PerformOperation(null, operationID, requestMessage);

            return responseMessage;
        }
    }
}
