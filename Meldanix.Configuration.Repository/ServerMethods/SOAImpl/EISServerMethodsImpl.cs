/*
 * Turns each message broker, message item, line-of-business broker and web service publishing call
 * into a Request with a fixed service provider and an operation name. It adds the caller's
 * arguments as named parameters, sends the request through the shared app server connection and
 * reads one named value back from the Response. Most operations come in synchronous and async
 * pairs that build the same request and differ only in ExecuteRequest versus an awaited
 * ExecuteRequestAsync with ConfigureAwait(false). ExecuteServiceRequest instead takes the service
 * client and session from the server methods object and sends a raw request list. Archiving a blob
 * is a three-call sequence of begin upload, stream the bytes, then archive, and the synchronous
 * archive method throws InvalidOperationException.
 */
using Meldanix.Services.Client;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.ServerMethods.SOAImpl {
    /// <summary>
    /// Keeps no state beyond the two references given at construction, so every call runs against
    /// the connection's service client and session ID as they are when the call is made.
    /// </summary>
    public class EISServerMethodsImpl : IEISServerMethods {
        #region Private fields

        /// <summary>
        /// Sends almost every request here, and supplies the service client and session ID for the
        /// blob upload.
        /// </summary>
        private Server.AppServerConnection _connection = null;
        /// <summary>
        /// Used only by ExecuteServiceRequest, to obtain the service client and session ID.
        /// </summary>
        private ServerMethodsImpl _serverMethods = null;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Internal, so instances are created only inside this assembly. Neither argument is
        /// checked, and a null one fails at the first call that uses it.
        /// </summary>
        internal EISServerMethodsImpl(Server.AppServerConnection connection, ServerMethodsImpl serverMethods) {
            _connection = connection;
            _serverMethods = serverMethods;
        }

        #endregion Constructors

        #region IEISServerMethods

        /// <summary>
        /// Replaces any authentication token already on the request with one that carries only the
        /// current session ID. It sends the request as the sole member of a RequestList, calls
        /// Validate on the first response, then casts and returns it. The cast to ResponseList and
        /// the index 0 both rely on the service returning a list with at least one entry.
        /// </summary>
        public Response ExecuteServiceRequest(Request request) {
            _serverMethods.GetServiceClientAndSessionId(out var serviceClient, out var sessionID);

            AuthenticationToken authToken = new AuthenticationToken();
            authToken.AddParameter("sessionID", sessionID);
            request.AuthenticationToken = authToken;

            RequestList requestList = new RequestList();
            requestList.Add(request);

            ResponseList responseList = (ResponseList)serviceClient.Execute(requestList);

            responseList[0].Validate();
            return (Response)responseList[0];
        }

        /// <summary>
        /// Wraps contents in a StreamedFile whose Id links the three server calls. BeginUploadFile
        /// announces the file, then the upload process pushes the stream's bytes under that Id
        /// through a 10240-byte buffer. Finally ArchiveBlobData names the same file together with
        /// existingBlobNum, so it comes after the bytes have been sent. The resulting blob number
        /// is read from the blobnum parameter.
        /// </summary>
        public async Task<long> ArchiveBlobDataAsync(long existingBlobNum, Stream contents) {
            StreamedFile sf = new StreamedFile(contents);
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "Repository\\BeginUploadFile";
            request.AddParameter("file", sf);
            await _connection.ExecuteLongRunningRequestAsync(request).ConfigureAwait(false);
            // The upload runs synchronously between the two awaited calls, and the using block
            // disposes the process even when Process throws.
            using (FileUploadProgressProcess uploadProcess = new FileUploadProgressProcess(sf.Id, contents, new Byte[10240], null)) {
                uploadProcess.Process(_connection.ServiceClient, _connection.SessionID);
            }
            request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageBroker\\ArchiveBlobData";
            request.AddParameter("file", sf);
            request.AddParameter("existingblobnum", existingBlobNum);
            Response mbackResponse = await _connection.ExecuteRequestAsync(request).ConfigureAwait(false);
            return Convert.ToInt64(mbackResponse["blobnum"]);
        }

        /// <summary>
        /// Throws InvalidOperationException on every call, so ArchiveBlobDataAsync is the form that
        /// actually archives.
        /// </summary>
        public long ArchiveBlobData(long existingBlobNum, Stream contents) {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Returns the blob's data as the string held in the response's result parameter, and
        /// GetBlobDataAsync sends the identical request.
        /// </summary>
        public string GetBlobData(long blobNum) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageBroker\\GetBlobData";
            request.AddParameter("blobnum", blobNum);
            var polResponse = _connection.ExecuteRequest(request);
            return Convert.ToString(polResponse["result"]);
        }

        public async Task<string> GetBlobDataAsync(long blobNum) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageBroker\\GetBlobData";
            request.AddParameter("blobnum", blobNum);
            var polResponse = await _connection.ExecuteRequestAsync(request).ConfigureAwait(false);
            return Convert.ToString(polResponse["result"]);
        }

        public string GetMessageSchema(long msgTypeID) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageBroker\\GetMessageSchema";
            request.AddParameter("msgTypeID", msgTypeID);
            var polResponse = _connection.ExecuteRequest(request);
            return Convert.ToString(polResponse["result"]);
        }

        /// <summary>
        /// Whatever the parameter's name, the value is sent as msgTypeID, so this returns the same
        /// schema as GetMessageSchema given the same number.
        /// </summary>
        public async Task<string> GetMessageSchemaAsync(long blobNum) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageBroker\\GetMessageSchema";
            request.AddParameter("msgTypeID", blobNum);
            var polResponse = await _connection.ExecuteRequestAsync(request).ConfigureAwait(false);
            return Convert.ToString(polResponse["result"]);
        }

        /// <summary>
        /// Asks the message broker to reset its cache and returns the result parameter converted to
        /// bool. The async twin below sends the same request.
        /// </summary>
        public bool ResetMessageBrokerCache() {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageBroker\\ResetCache";
            var polResponse = _connection.ExecuteRequest(request);
            return Convert.ToBoolean(polResponse["result"]);
        }

        public async Task<bool> ResetMessageBrokerCacheAsync() {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageBroker\\ResetCache";
            var polResponse = await _connection.ExecuteRequestAsync(request).ConfigureAwait(false);
            return Convert.ToBoolean(polResponse["result"]);
        }

        /// <summary>
        /// Sends the IDs as the element list built by convertToElementList and returns result as
        /// bool. The synchronous overload below builds the identical request.
        /// </summary>
        public async Task<bool> CheckMsgInstanceAvailabilityForMsgTypesAsync(List<long> msgType) {
            ElementList eList = convertToElementList(msgType);
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageBroker\\CheckMsgInstanceAvailabilityForMsgTypes";
            request.AddParameter("msgTypeIDList", eList);
            var polResponse = await _connection.ExecuteRequestAsync(request).ConfigureAwait(false);
            return Convert.ToBoolean(polResponse["result"]);
        }

        public bool CheckMsgInstanceAvailabilityForMsgTypes(List<long> msgTypeList) {
            ElementList eList = convertToElementList(msgTypeList);
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageBroker\\CheckMsgInstanceAvailabilityForMsgTypes";
            request.AddParameter("msgTypeIDList", eList);
            var polResponse = _connection.ExecuteRequest(request);
            return Convert.ToBoolean(polResponse["result"]);
        }

        /// <summary>
        /// Builds an ElementList named msgTypeIDList with one msgtypeid element per input value, in
        /// list order and keeping duplicates, each value stored under id. For example, [5, 9]
        /// yields two elements whose id fields are 5 and 9. An empty list yields an empty
        /// ElementList, and a null list throws NullReferenceException at the foreach.
        /// </summary>
        private static ElementList convertToElementList(List<long> msgTypeList) {
            ElementList eList = new ElementList("msgTypeIDList");
            foreach (long msgType in msgTypeList) {
                Element element = new Element("msgtypeid");
                element["id"] = msgType;
                eList.Add(element);
            }
            return eList;
        }

        /// <summary>
        /// Lists the data source names configured on the line-of-business broker at LOBBUri by
        /// turning each entry of the response's datasources list into its string form.
        /// </summary>
        public async Task<IEnumerable<string>> GetDataSourceNameListAsync(string LOBBUri) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "LOBBroker\\GetConfiguredDatasources";
            request.AddParameter("remoteLOBBUri", LOBBUri);
            var polResponse = await _connection.ExecuteRequestAsync(request).ConfigureAwait(false);
            Meldanix.Public.IElementList responseElement = polResponse.Parameters.AccessList("datasources");
            return ElementListToList(responseElement);
        }

        /// <summary>
        /// Returns the operationList parameter. The as cast yields null if the returned list is not
        /// an ElementList.
        /// </summary>
        public async Task<ElementList> GetOperationsInfoAsync(string LOBBUri, string datasourceName) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "LOBBroker\\GetOperationsInfoForDatasource";
            request.AddParameter("remoteLOBBUri", LOBBUri);
            request.AddParameter("datasource", datasourceName);
            var polResponse = await _connection.ExecuteRequestAsync(request).ConfigureAwait(false);
            return polResponse.Parameters.AccessList("operationList") as ElementList;
        }

        /// <summary>
        /// Returns the operationInfo element for one operation of one data source, or null when
        /// that value is not an Element.
        /// </summary>
        public async Task<Element> GetOperationRequestAndResponseXsdAsync(string LOBBUri, string datasourceName, string operationName) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "LOBBroker\\GetOperationRequestAndResponseXsd";
            request.AddParameter("remoteLOBBUri", LOBBUri);
            request.AddParameter("datasource", datasourceName);
            request.AddParameter("operationName", operationName);
            var polResponse = await _connection.ExecuteRequestAsync(request).ConfigureAwait(false);
            return polResponse.Parameters.AccessElement("operationInfo") as Element;
        }

        /// <summary>
        /// operationID goes out under the operationName parameter, the same parameter name
        /// GetOperationRequestAndResponseXsdAsync fills. The result is the ToString form of the
        /// whole lobbResponse element, not a value read from inside it.
        /// </summary>
        public async Task<string> ExecuteLOBBrokerOperationAsync(string lobUrl, string dataSourceName, string operationID, string requestMessage) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "LOBBroker\\ExecuteOperation";
            request.AddParameter("remoteLOBBUri", lobUrl);
            request.AddParameter("datasource", dataSourceName);
            request.AddParameter("operationName", operationID);
            request.AddParameter("requestMessage", requestMessage);
            var polResponse = await _connection.ExecuteRequestAsync(request).ConfigureAwait(false);
            return polResponse.Parameters.AccessElement("lobbResponse").ToString();
        }

        /// <summary>
        /// Copies eagerly into a new List, adding each entry's ToString result in enumeration
        /// order. A null list throws at the foreach.
        /// </summary>
        private static IEnumerable<string> ElementListToList(Meldanix.Public.IElementList responseElement) {
            List<string> result = new List<string>();
            foreach (object o in responseElement) {
                result.Add(o.ToString());
            }
            return result;
        }

        /// <summary>
        /// Returns the configuration blob as a schema string from result, and
        /// GetConfigBlobAsSchemaAsync is the awaited twin.
        /// </summary>
        public string GetConfigBlobAsSchema(long blobNum) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageItem\\GetConfigBlobAsSchema";
            request.AddParameter("blobnum", blobNum);
            var polResponse = _connection.ExecuteRequest(request);
            return Convert.ToString(polResponse["result"]);
        }

        public async Task<string> GetConfigBlobAsSchemaAsync(long blobNum) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageItem\\GetConfigBlobAsSchema";
            request.AddParameter("blobnum", blobNum);
            var polResponse = await _connection.ExecuteRequestAsync(request).ConfigureAwait(false);
            return Convert.ToString(polResponse["result"]);
        }

        public async Task<bool> CheckMsgInstanceAvailabilityForMsgItemTypeAsync(long msgItemTypeID) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageItem\\CheckMsgInstanceAvailabilityForMsgItemType";
            request.AddParameter("msgItemTypeID", msgItemTypeID);
            var polResponse = await _connection.ExecuteRequestAsync(request).ConfigureAwait(false);
            return Convert.ToBoolean(polResponse["result"]);
        }

        /// <summary>
        /// Sends the root node name, its namespace and the message item type ID as three separate
        /// parameters, and returns result as bool.
        /// </summary>
        public async Task<bool> CheckAvailabilityXSDRootNodeandNameSpaceAsync(string rootNodeName, string rootNameSpace, long eismsgItemTypeID) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageItem\\CheckXSDRootNodeandNameSpaceAvailability";
            request.AddParameter("rootNodeName", rootNodeName);
            request.AddParameter("rootNameSpace", rootNameSpace);
            request.AddParameter("eismsgItemTypeID", eismsgItemTypeID);
            var polResponse = await _connection.ExecuteRequestAsync(request).ConfigureAwait(false);
            return Convert.ToBoolean(polResponse["result"]);
        }

        /// <summary>
        /// Sends no parameters, and the as cast returns null when result is not an ElementList.
        /// </summary>
        public async Task<ElementList> GetMsgItemTypesXsdInfoAsync() {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageItem\\GetMsgItemTypesXsdInfo";
            return (await _connection.ExecuteRequestAsync(request).ConfigureAwait(false))["result"] as ElementList;
        }

        public async Task<string> GetSerializationTypeSchemaAsync(long serializationTypeId) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageItem\\GetSerializationTypeSchema";
            request.AddParameter("serializationTypeId", serializationTypeId);
            var polResponse = await _connection.ExecuteRequestAsync(request).ConfigureAwait(false);
            return Convert.ToString(polResponse["result"]);
        }

        public async Task<string> GetOffRampConfigAsync(long blobNum) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "MessageItem\\GetOffRampConfig";
            request.AddParameter("blobnum", blobNum);
            var polResponse = await _connection.ExecuteRequestAsync(request).ConfigureAwait(false);
            return Convert.ToString(polResponse["result"]);
        }

        /// <summary>
        /// Unlike the other calls here, this one reads the wsdlString parameter rather than result.
        /// </summary>
        public async Task<string> GetSoapServiceWSDLAsync(string projectVirtualDirectoryName, string serviceVirtualDirectoryName) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "WebServicesPublishing\\GetSoapServiceWSDL";
            request.AddParameter("webProjName", projectVirtualDirectoryName);
            request.AddParameter("webServiceName", serviceVirtualDirectoryName);
            var polResponse = await _connection.ExecuteRequestAsync(request).ConfigureAwait(false);
            return Convert.ToString(polResponse["wsdlString"]);
        }

        #endregion IEISServerMethods
    }
}
