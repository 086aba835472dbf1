using System;
using System.Collections.Generic;

using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Services;
using Meldanix.Public;

namespace Meldanix.Integrations.LOBBroker.Services
{
    /// <summary>
    /// Exposes the broker operations as service methods under the name "LOBBroker"; each method
    /// reads its inputs and writes its outputs through the request and response parameters declared
    /// on it.
    /// </summary>
    [ServiceClass(typeof(LOBBrokerServiceProvider), "LOBBroker")]
    public class LOBBrokerServiceClass : ServiceClassBase
    {
        /// <summary>
        /// Fixed error code sent to the client when the broker cache is not ready, so callers can
        /// tell this case apart from other broker failures.
        /// </summary>
        private const string ERROR_CODE_CACHE_NOT_INITIALIZED = "CACHE_NOT_INITIALIZED";

        /// <summary>
        /// Lists every configured data source name. It has no inputs, so the only failure points
        /// are initialization and enumeration.
        /// </summary>
        [ServiceMethod("GetConfiguredDatasources")]
        [ServiceParameter("datasources", true, ServiceParameterDirection.Out)]
        private void GetConfiguredDatasources()
        {
            // Reading Session, as in ConnectByToken, makes the system create or retrieve the
            // session before any broker work starts.
            Session session = Session;

            // make sure the LOBBroker initialized

            LOBBroker.Initialize(Logger.ILogger, false);

            // An empty set still yields an empty "datasources" list in the response, never a
            // missing parameter.
            IEnumerable<string> datasources = LOBBroker.DataSourceNames;

            // build a response element to return the datasource names to the client

            SoaResponse.AddParameter("datasources", GetDatasourceList(datasources));
        }

        /// <summary>
        /// Lists the operation IDs one data source exposes. The name is checked before
        /// initialization so a blank request fails without touching the broker.
        /// </summary>
        [ServiceMethod("GetOperationsForDatasource")]
        [ServiceParameter("datasource", true, ServiceParameterDirection.In)]
        [ServiceParameter("operationList", false, ServiceParameterDirection.Out)]
        private void GetOperationsForDatasource()
        {
            // Reading Session makes the system create or retrieve the session before the lookup
            // runs.
            Session session = Session;

            // get data source name from request and validate it

            string dataSourceName = GetRequestProperty("datasource", string.Empty);
            // Rejects both null and empty names. The default above turns a missing parameter into
            // an empty string, so this check catches it too.
            Guard.StringIsNotNullOrEmpty(dataSourceName, "datasource");

            // make sure the LOBBroker initialized
            
            LOBBroker.Initialize(Logger.ILogger, true);
            
            // A name that matches no configured source yields null here, which the guard below
            // turns into an argument error.
            ILOBBroker broker = LOBBroker.GetBroker(dataSourceName);
            // Guards before GetOperationList so an unknown source fails as a bad argument rather
            // than as a null reference.
            Guard.VerifyArgumentNotNull(broker, "LOBBroker");

            // Failures here are not caught or audited, unlike those in ExecuteOperation.
            IEnumerable<string> operations = broker.GetOperationList();

            // build a response element to return the operation names to the client
            SoaResponse.AddParameter("operationList", GetOperationsList(operations));
        }

        /// <summary>
        /// Runs one operation on one data source and returns its raw response string. The request
        /// is optional and goes through as an empty string when absent.
        /// </summary>
        [ServiceMethod("ExecuteOperation")]
        [ServiceParameter("datasource", true, ServiceParameterDirection.In)]
        [ServiceParameter("operationid", true, ServiceParameterDirection.In)]
        [ServiceParameter("request", false, ServiceParameterDirection.In)]
        [ServiceParameter("response", false, ServiceParameterDirection.Out)]
        private void ExecuteOperation()
        {
            // Reading Session makes the system create or retrieve the session that the audit
            // context below records entries against.
            Session session = Session;

            // Get the parameters for this SOAP call
            
            string dataSourceName = GetRequestProperty("datasource", string.Empty);
            // Missing parameters default to an empty string, so the checks below and the broker
            // never see null from here.
            string operationID = GetRequestProperty("operationid", string.Empty);
            // Not validated: an empty request is allowed and passed on as is.
            string request = GetRequestProperty("request", string.Empty);

            // validate our parameters
            Guard.StringIsNotNullOrEmpty(dataSourceName, "datasource");
            // Both checks run before the audit context exists, so bad parameters fail without
            // writing an audit row.
            Guard.StringIsNotNullOrEmpty(operationID, "operationID");

            // prepare the response context for auditing
            LOBBrokerServiceContext opContext = new LOBBrokerServiceContext(session, dataSourceName);

            // Everything that can fail inside the broker runs inside this block so each failure is
            // written to the audit log against this operation and data source.
            try
            {
                // make sure the LOBBroker initialized
                LOBBroker.Initialize(Logger.ILogger, true);

                // get the LOBBroker object

                ILOBBroker broker = LOBBroker.GetBroker(dataSourceName);
                // An unknown data source surfaces here and is caught by the general handler below,
                // so it is audited and then rethrown.
                Guard.VerifyArgumentNotNull(broker, "LOBBroker");

                // Execute the requested operation
                string response = broker.PerformOperation(opContext, operationID, request);

                // Only set on success. Every failure path either sets SoaResponse.Error or
                // rethrows instead.
                SoaResponse.AddParameter("response", response);
            }
            catch (LOBBrokerCacheNotInitializedException ex)
            {
                // Audit first, then report. The client gets a structured error instead of an
                // exception.
                opContext.LogException(operationID, ex.Message);

                ServiceError error = new ServiceError(ex);
                // Replaces whatever code ServiceError derived from the exception with the fixed
                // constant, so clients can match on it.
                error.ErrorCode = ERROR_CODE_CACHE_NOT_INITIALIZED;

                // The exception is absorbed here. The call returns normally, with the error
                // carried in the response.
                SoaResponse.Error = error;
            }
            catch (LOBBrokerException ex)
            {
                // Broker errors are audited with the same operation ID as the other failure paths.
                opContext.LogException(operationID, ex.Message);

                ServiceError error = new ServiceError(ex);
                // Passes the broker's own error code through as text so the client sees the
                // specific failure.
                error.ErrorCode = ex.ErrorCode.ToString();

                // Like the cache case, this absorbs the exception and reports it through the
                // response.
                SoaResponse.Error = error;
            }
            catch (Exception ex)
            {
                // Unexpected failures are audited as well, so no exception leaves this method
                // without an audit row.
                opContext.LogException(operationID, ex.Message);
                // A bare throw keeps the original stack trace. Wrapping or throwing ex would lose
                // it.
                throw;
            }
        }

        /// <summary>
        /// Opens or resumes a session and returns its ID. It needs no inputs and does no broker
        /// work.
        /// </summary>
        [ServiceMethod("ConnectByToken")]
        [ServiceParameter("sessionID", true, ServiceParameterDirection.Out)]
        private void ConnectByToken()
        {
            // Get the session so that the system creates/retrieves a session
            Session session = Session;

            // Return the session ID to continue to use for subsequent calls
            SoaResponse.AddParameter("sessionID", session.ID);
        }

        /// <summary>
        /// Converts a list of strings into an element list for SOAP
        /// </summary>
        /// <param name="datasources">a list of datasource names</param>
        /// <returns>an element list</returns>
        private ElementList GetDatasourceList(IEnumerable<string> datasources)
        {
            // The list and element names here are the response format clients parse, so renaming
            // them breaks callers.
            ElementList list = new ElementList("datasources");

            // Names go out in the order the broker enumerates them, with no sorting and no
            // duplicate removal.
            foreach (string datasource in datasources)
            {
                // Each name becomes one "datasource" element carrying a single "name" attribute.
                Element element = new Element("datasource");                
                element["name"] = datasource;
                list.Add(element);
            }
            // An empty input gives an empty "datasources" list.
            return list;
        }

        /// <summary>
        /// Converts a list of strings into an element list for SOAP
        /// </summary>
        /// <param name="operations">a list of operations IDs</param>
        /// <returns>an element list</returns>
        private ElementList GetOperationsList(IEnumerable<string> operations)
        {
            // The list is called "operations" even though the response parameter is
            // "operationList"; clients depend on both names.
            ElementList list = new ElementList("operations");
            
            // Operation IDs are copied in enumeration order, with duplicates kept.
            foreach (string operation in operations)
            {
                // Each ID becomes one "operation" element carrying a single "name" attribute.
                Element element = new Element("operation");
                element["name"] = operation;
                list.Add(element);
            }

            // An empty input gives an empty "operations" list.
            return list;
        }            
    }
}
