using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Meldanix.Integrations.WebLOBBroker.Exceptions;

namespace Meldanix.Integrations.WebLOBBroker
{
    /// <summary>
    /// Contract for the weblobbroker
    /// </summary>
    [ServiceContract(Name = "Meldanix.Integrations.LOBWebBroker.LOBBrokerServiceRest")]
    public interface ILOBBrokerService
    {

        #region datasources

        /// <summary>
        /// gets the datasource names
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/datasources")]
        [FaultContract(typeof(WebBrokerException))]
        IEnumerable<string> GetDataSources();

        #endregion
        
        #region operations

        /// <summary>
        /// gets the operation list
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/{datasource}/operations")]
        [FaultContract(typeof(WebBrokerException))]
        IEnumerable<string> GetOperations(string dataSource);


        /// <summary>
        /// gets the operation information
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/{datasource}/operations/{operationId}")]
        [FaultContract(typeof(WebBrokerException))]
        OperationInformation GetOperationInformation(string dataSource, string operationId);
        
        /// <summary>
        /// executes an operation
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/{dataSource}/operations/{operationId}", Method = "POST", 
            BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(WebBrokerException))]
        string ExecuteOperation(string dataSource, string operationId, string parameter);
        
        #endregion
        
        #region lookups

        
        /// <summary>
        /// gets the lookup list
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/{datasource}/lookups")]
        [FaultContract(typeof(WebBrokerException))]
        IEnumerable<string> GetLookups(string dataSource);


        /// <summary>
        /// gets the lookup information
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/{datasource}/lookups/{lookupId}")]
        [FaultContract(typeof(WebBrokerException))]
        LookupInformation GetLookupInformation(string dataSource, string lookupId);

        /// <summary>
        /// triggers the query of a lookup list
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/{datasource}/lookups/{lookupId}", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
        [FaultContract(typeof(WebBrokerException))]
        string ExecuteLookup(string dataSource, string lookupId, string parameter);

        #endregion
    }
}
