using System;
using System.Collections.Generic;

namespace Meldanix.Integrations
{
    /// <summary>
    /// Defines the LOB Broker protocol for consuming services
    /// </summary>
    public interface ILOBBrokerAPI
    {
        #region LOB Broker Integration

        /// <summary>
        /// Performs an operation given an operationID
        /// </summary>
        /// <param name="lobDataSource">The LOB data source name</param>
        /// <param name="operationID">The operation to perform</param>
        /// <param name="requestMessage">The request message</param>
        /// <returns>response message</returns>
        object PerformOperation(string lobDataSource, string operationID, object requestMessage);

        /// <summary>
        /// Performs an operation given an operationID.  This signature is used if the end development platform
        /// being used, such as VBA/VBS, can't perform the marshal/unmarshalling of custom request/response types.
        /// </summary>
        /// <param name="lobDataSource">The LOB data source name</param>
        /// <param name="operationID">The operation to perform</param>
        /// <param name="requestMessage">The request message</param>
        /// <returns>The response message</returns>
        string PerformOperation(string lobDataSource, string operationID, string requestMessage);

        /// <summary>
        /// Gets a list of operations and their Id, given a LOB data source name
        /// </summary>
        /// <param name="lobDataSource">The LOB data source name</param>
        /// <returns>List of the operation ids</returns>
        IEnumerable<string> GetOperationList(string lobDataSource);

        /// <summary>
        /// Returns a list of registered LOB data source names
        /// </summary>
        /// <returns>List of registered LOB data source names</returns>
        IEnumerable<string> GetDataSourceNameList();

        /// <summary>
        /// The XSD schema of the request of the given operation
        /// </summary>
        /// <param name="lobDataSource">The lob system</param>
        /// <param name="operationName">The operation name</param>
        /// <returns>The Xsd schema of the request method</returns>
        string GetRequestXsdForOperation(string lobDataSource, string operationName);

        /// <summary>
        /// The XSD schema of the response of the given operation
        /// </summary>
        /// <param name="lobDataSource">The lob system</param>
        /// <param name="operationName">The operation name</param>
        /// <returns>The Xsd schema of the response method</returns>
        string GetResponseXsdForOperation(string lobDataSource, string operationName);

        /// <summary>
        /// Gets the request type of an operation given an operationID
        /// </summary>
        /// <param name="lobDataSource">The LOB data source name</param>
        /// <param name="operationID">The operation id</param>
        /// <returns>request type</returns>
        Type GetOperationRequestType(string lobDataSource, string operationID);

        /// <summary>
        /// Gets the response type of an operation given an operationID
        /// </summary>
        /// <param name="lobDataSource">The LOB data source name</param>
        /// <param name="operationID">The operation id</param>
        /// <returns>response type</returns>
        Type GetOperationResponseType(string lobDataSource, string operationID);

        #endregion
    }
}
