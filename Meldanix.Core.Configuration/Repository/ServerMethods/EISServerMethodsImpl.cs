/*
 * Serves the EIS configuration operations for one session. These cover message blobs and schemas,
 * clearing the message broker cache, XSD root and namespace clash checks, WSDL generation, and
 * listing LOB broker data sources and operations. Each Async-suffixed method hands a synchronous
 * body to the base class RunAsync, so calls on one instance run one after another. The bodies take
 * everything from the stored session: its data source name selects the data access, message broker
 * or message item handler, and the session itself is handed to remote LOB brokers. Every LOB
 * broker lookup makes the same choice: a remote broker when a URL is given, otherwise the local
 * one.
 */
using System;
using Guard = Meldanix.Common.Guard;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Utility;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ServerMethods;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Integrations;
using Meldanix.Integrations.EISWorkflowMessaging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using XsdInfo = Meldanix.Integrations.MessagingUtilities.XsdInfo;

namespace Meldanix.Core.Configuration.Repository.ServerMethods
{
    internal class EISServerMethodsImpl : ServerMethodsBase, IEISServerMethods
    {

        #region Methods
        /// <summary>
        /// Set once by the constructor and never replaced; its DataSourceName and identity feed
        /// every data, broker and handler call below.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Read only by ExecuteServiceRequest, to get a service client together with the session ID
        /// it must run under.
        /// </summary>
        private IServerMethods _serverMethods;

        /// <summary>
        /// The SOAP endpoint path used when generating the service WSDL
        /// </summary>
        public const string SOAPEndpointUri = "api/his/wspsoap/SoapService";

        /// <summary>
        /// Operation IDs handed to PerformOperation, with the operation name as the third argument,
        /// to ask the LOB broker for an operation's request and response XSD.
        /// </summary>
        private const String STR_GETOPERATIONREQUESTXSD = "GetOperationRequestXsd";
        private const String STR_GETOPERATIONRESPONSEXSD = "GetOperationResponseXsd";

        /// <summary>
        /// Maps an <see cref="EISMessageItemTypeXsdInfo"/> object to an element structure.
        /// </summary>
        private static readonly ElementSerializer<EISMessageItemTypeXsdInfo> _xsdInfoSerializer = ElementSerializerFactory.BuildSerializer<EISMessageItemTypeXsdInfo>()
            .AddValue<string>("tn", (xsdInfo) => xsdInfo.TargetNamespace)
            .AddValue<Int64>("id", (xsdInfo) => xsdInfo.EISMessageItemTypeID)
            .AddValue<string>("rn", (xsdInfo) => xsdInfo.SchemaRoots[0])
            .CreateSerializer();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session"></param>
        /// <param name="serverMethods"></param>
        public EISServerMethodsImpl(Session session, IServerMethods serverMethods)
        {
            // Neither argument is checked here; a null shows up only when a method first uses it.
            _session = session;
            _serverMethods = serverMethods;
        }

        /// <summary>
        /// Execute a service request
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Response ExecuteServiceRequest(Request request)
        {
            // The service client and session ID both come from the legacy server methods, so the
            // request runs under that existing session.
            Meldanix.Public.IServiceClient serviceClient;
            string sessionId;
            _serverMethods.GetServiceClientAndSessionId(out serviceClient, out sessionId);

            // Any token already on the request is replaced by one carrying only the "sessionID"
            // parameter.
            AuthenticationToken authenticationToken = new AuthenticationToken();
            authenticationToken.AddParameter("sessionID", sessionId);
            request.AuthenticationToken = authenticationToken;

            // Execute works on lists, so the single request goes into a one-element list and its
            // answer is read back at index 0.
            RequestList requestList = new RequestList();
            requestList.Add(request);

            ResponseList responses = (ResponseList)serviceClient.Execute(requestList);
            // The first response is validated before it is returned; both casts rely on Execute
            // returning a ResponseList holding Response items.
            responses[0].Validate();

            return (Response)responses[0];
        }

        public long ArchiveBlobData(long existingBlobNum, System.IO.Stream stream)
        {
            // A new data access object is built per call from the session's data source; the
            // stream is written over the existing blob number and the call's long result is passed
            // straight back.
            EISGWRepositoryDataAccess dataAccess = new EISGWRepositoryDataAccess(_session.DataSourceName);
            return dataAccess.UpdateMessageTypeBlob(existingBlobNum, stream);
        }

        public Task<long> ArchiveBlobDataAsync(long existingBlobNum, System.IO.Stream stream)
        {
            // Like the other wrappers, this passes CancellationToken.None, so the work cannot be
            // cancelled; CallerMemberName gives RunAsync this method's name for its in-progress
            // error message.
            return this.RunAsync(() => ArchiveBlobData(existingBlobNum, stream), CancellationToken.None);
        }

        public string GetBlobData(long blobNum)
        {
            // The message broker is looked up for the session on every call instead of being held
            // in a field.
            return Integrations.MessageBroker.MessageBroker.GetMessageBroker(_session).GetBlobData(blobNum);
        }

        public Task<string> GetBlobDataAsync(long blobNum)
        {
            return this.RunAsync(() => GetBlobData(blobNum), CancellationToken.None);
        }

        public string GetMessageSchema(long msgTypeNum)
        {
            return Integrations.MessageBroker.MessageBroker.GetMessageBroker(_session).GetMessageTypeSchema(_session, msgTypeNum);
        }

        public Task<string> GetMessageSchemaAsync(long msgTypeNum)
        {
            return this.RunAsync(() => GetMessageSchema(msgTypeNum), CancellationToken.None);
        }

        public bool ResetMessageBrokerCache()
        {
            // The return value is always true and says nothing about how the clear went.
            Integrations.MessageBroker.MessageBroker.GetMessageBroker(_session).ClearCache();
            return true;
        }

        public Task<bool> ResetMessageBrokerCacheAsync()
        {
            return this.RunAsync(() => ResetMessageBrokerCache(), CancellationToken.None);
        }

        /// <summary>
        /// Get Datasource name from the LOBBroker
        /// </summary>
        private IEnumerable<string> GetDataSourceNameList(string lobbUrl)
        {
            // A null, empty or whitespace-only URL selects the local broker; any other URL gets a
            // remote broker that reuses this session.
            ILOBBrokerAPI lobBroker = null;
            if (!String.IsNullOrWhiteSpace(lobbUrl))
            {
                lobBroker = Integrations.Messaging.LOBBroker.LOBBrokerAPIFactory.GetRemoteLOBBrokerWithExistingSession(lobbUrl, this._session);
            }
            else
            {
                lobBroker = Integrations.Messaging.LOBBroker.LOBBrokerAPIFactory.GetLocalLOBBroker();
            }
            // The broker is checked for null before use, since either factory call could yield
            // none.
            Guard.VerifyArgumentNotNull(lobBroker, "LOBBroker");

            return lobBroker.GetDataSourceNameList();
        }

        public Task<IEnumerable<string>> GetDataSourceNameListAsync(string lobbUrl)
        {
            return this.RunAsync(() => GetDataSourceNameList(lobbUrl), CancellationToken.None);
        }

        public Task<string> GetSoapServiceWSDLAsync(string projectVirtualDirectoryName, string serviceVirtualDirectoryName)
        {
            // Both virtual directory names pass through unchanged; the endpoint is always the
            // fixed SOAPEndpointUri path.
            return this.RunAsync(() => Integrations.WebServicesPublishing.Core.WSDLGenerator.GenerateWSDL(_session,
                projectVirtualDirectoryName,
                serviceVirtualDirectoryName,
                EISServerMethodsImpl.SOAPEndpointUri), CancellationToken.None);
        }

        /// <summary>
        /// Returns a string for the requested config blob
        /// </summary>
        public string GetConfigBlobAsSchema(long blobNum)
        {
            // The handler is fetched by data source name on each call.
            EISMessageItemHandler messageHandler = EISMessageItemHandler.GetMessageItemHandler(_session.DataSourceName);
            return messageHandler.GetConfigBlobData(blobNum);
        }

        /// <summary>
        /// Async Wrapper around GetConfigBlobAsSchema
        /// </summary>
        /// <param name="blobNum"></param>
        /// <returns></returns>
        public Task<string> GetConfigBlobAsSchemaAsync(long blobNum)
        {
            return this.RunAsync(() => GetConfigBlobAsSchema(blobNum), CancellationToken.None);
        }

        /// <summary>
        /// Get RampConfig
        /// </summary>
        /// <param name="blobNum"></param>
        /// <returns></returns>
        public Task<string> GetOffRampConfigAsync(long blobNum)
        {
            // Same handler lookup as GetConfigBlobAsSchema, but it reads the off-ramp config blob;
            // the lambda holds the whole body, as there is no synchronous counterpart.
            return this.RunAsync(() => EISMessageItemHandler.GetMessageItemHandler(_session.DataSourceName).GetOffRampConfigBlobData(blobNum), CancellationToken.None);
        }

        /// <summary>
        /// Validate the given root node and name in available list.
        /// </summary>
        /// <param name="rootNodeName">The root node name</param>
        /// <param name="rootNameSpace">The root node name space</param>
        /// <param name="eismsgItemTypeID"></param>
        /// <returns></returns>
        public Task<bool> CheckAvailabilityXSDRootNodeandNameSpaceAsync(string rootNodeName, string rootNameSpace, long eismsgItemTypeID)
        {
            return this.RunAsync(() => CheckAvailabilityXSDRootNodeandNameSpace(rootNodeName, rootNameSpace, eismsgItemTypeID), CancellationToken.None);
        }

        public bool CheckAvailabilityXSDRootNodeandNameSpace(string rootNodeName, string rootNameSpace, long eismsgItemTypeID)
        {
            // When the data source has no XML message item types the list is null, nothing can
            // clash, and the method returns true.
            EISMessageItemTypeList itemTypes = EISMessageItemType.GetMessageItemTypes(_session.DataSourceName).GetXMLMessageItemTypes;

            if (itemTypes != null)
            {
                // Returns false at the first other item type whose target namespace matches
                // case-insensitively, with null treated as empty, and whose schema roots include
                // rootNodeName. The ID check leaves out the item type being edited. Example:
                // asking for "Order" in "urn:a" with ID 5 returns false if ID 7 has namespace
                // "URN:A" and root "Order", but true if only ID 5 does.
                foreach (EISMessageItemTypeXsdInfo outerXsdInfo in itemTypes.GetAllMsgItemTypeXsdInfo(_session))
                {
                    string targetNamespace = outerXsdInfo.TargetNamespace ?? String.Empty;

                    // Lets go all safe and compare with case-insensitive.
                    if ((String.Equals(rootNameSpace, targetNamespace, StringComparison.InvariantCultureIgnoreCase)) && outerXsdInfo.IsSchemaRoot(rootNodeName) && (eismsgItemTypeID != outerXsdInfo.EISMessageItemTypeID))
                    {
                        // Alas! we found one match.
                        return false;
                    }
                }
            }

            // No other item type declares this root in this namespace.
            return true;
        }

        /// <summary>
        /// Async Wrapper around CheckMsgInstanceAvailabilityForMsgTypes
        /// </summary>
        /// <param name="msgTypeList"></param>
        /// <returns></returns>
        public Task<bool> CheckMsgInstanceAvailabilityForMsgTypesAsync(List<long> msgTypeList)
        {
            return this.RunAsync(() => CheckMsgInstanceAvailabilityForMsgTypes(msgTypeList), CancellationToken.None);
        }

        public bool CheckMsgInstanceAvailabilityForMsgTypes(List<long> msgTypeList)
        {
            // The whole list goes to the broker in one call, and its answer is returned as is.
            return Integrations.MessageBroker.MessageBroker.GetMessageBroker(this._session).CheckMsgInstanceAvailabilityForMsgType(this._session, msgTypeList);
        }

        public Task<bool> CheckMsgInstanceAvailabilityForMsgItemTypeAsync(long msgItemTypeID)
        {
            return this.RunAsync(() => CheckMsgInstanceAvailabilityForMsgItemType(msgItemTypeID), CancellationToken.None);
        }

        private bool CheckMsgInstanceAvailabilityForMsgItemType(long msgItemTypeID)
        {
            EISMessageItemHandler messageHandler = EISMessageItemHandler.GetMessageItemHandler(_session.DataSourceName);
            // Unlike the list check above, this asks the message item handler about a single item
            // type.
            return messageHandler.CheckMsgInstanceAvailabilityForMsgItemType(_session, msgItemTypeID);
        }

        /// <summary>
        /// Async wrapper around GetOperationInfo
        /// </summary>
        /// <param name="lobbUrl"></param>
        /// <param name="datasource"></param>
        /// <returns>Element contains ElementList in the result parameter as regular system elements</returns>
        public Task<ElementList> GetOperationsInfoAsync(string lobbUrl, string datasource)
        {
            return this.RunAsync(() => GetOperationsInfo(lobbUrl, datasource), CancellationToken.None);
        }

        private ElementList GetOperationsInfo(string lobbUrl, string datasource)
        {
            ILOBBrokerAPI lobBroker = null;
            if (!String.IsNullOrWhiteSpace(lobbUrl))
            {
                lobBroker = Integrations.Messaging.LOBBroker.LOBBrokerAPIFactory.GetRemoteLOBBrokerWithExistingSession(lobbUrl, this._session);
            }
            else
            {
                lobBroker = Integrations.Messaging.LOBBroker.LOBBrokerAPIFactory.GetLocalLOBBroker();
            }
            Guard.VerifyArgumentNotNull(lobBroker, "LOBBroker");
            // Only operations listed for this data source are examined.
            IEnumerable<string> operationList = lobBroker.GetOperationList(datasource);

            //Now create the list of operations and return to the configuration client.
            ElementList result = new ElementList();

            // Each operation costs up to two broker round trips, one per XSD.
            foreach (String operation in operationList)
            {
                string xsdRequest = lobBroker.PerformOperation(datasource, EISServerMethodsImpl.STR_GETOPERATIONREQUESTXSD, operation);
                // Operations whose request XSD is null, empty or whitespace are left out of the
                // result, and their response XSD is never fetched.
                if (!String.IsNullOrWhiteSpace(xsdRequest))
                {
                    XsdInfo xsdinforequest = MessagingUtilities.ParseXSD(xsdRequest);

                    Element eliInstance = new Element();
                    eliInstance["opname"] = operation;


                    // Only the first schema root is kept, so ParseXSD must yield at least one root
                    // here.
                    eliInstance["reqroot"] = xsdinforequest.SchemaRoots[0];
                    eliInstance["reqns"] = xsdinforequest.TargetNamespace;

                    // The response XSD has no emptiness check; whatever comes back goes straight
                    // to ParseXSD and its first root is read.
                    string xsdResponse = lobBroker.PerformOperation(datasource, EISServerMethodsImpl.STR_GETOPERATIONRESPONSEXSD, operation);
                    XsdInfo xsdinforesponse = MessagingUtilities.ParseXSD(xsdResponse);
                    eliInstance["resroot"] = xsdinforesponse.SchemaRoots[0];
                    eliInstance["resns"] = xsdinforesponse.TargetNamespace;

                    // Each element carries opname, reqroot, reqns, resroot and resns.
                    result.Add(eliInstance);
                }
            }
            return result;
        }

        /// <summary>
        /// Async wrapper around GetOperationRequestAndResponseXsd
        /// </summary>
        /// <param name="lobbUrl"></param>
        /// <param name="datasource"></param>
        /// <returns>Element contains Element in the result parameter as regular system elements</returns>
        public Task<Element> GetOperationRequestAndResponseXsdAsync(string lobbUrl, string datasource, string operationName)
        {
            return this.RunAsync(() => GetOperationRequestAndResponseXsd(lobbUrl, datasource, operationName), CancellationToken.None);
        }

        private Element GetOperationRequestAndResponseXsd(string lobbUrl, string datasource, string operationName)
        {
            ILOBBrokerAPI lobBroker = null;
            if (!String.IsNullOrWhiteSpace(lobbUrl))
            {
                lobBroker = Integrations.Messaging.LOBBroker.LOBBrokerAPIFactory.GetRemoteLOBBrokerWithExistingSession(lobbUrl, this._session);
            }
            else
            {
                lobBroker = Integrations.Messaging.LOBBroker.LOBBrokerAPIFactory.GetLocalLOBBroker();
            }
            Guard.VerifyArgumentNotNull(lobBroker, "LOBBroker");

            // Unlike GetOperationsInfo, the raw XSD text is returned unparsed under reqxsd and
            // resxsd, and neither string is checked for emptiness.
            Element result = new Types.Element();

            string xsdRequest = lobBroker.PerformOperation(datasource, EISServerMethodsImpl.STR_GETOPERATIONREQUESTXSD, operationName);
            result["reqxsd"] = xsdRequest;

            string xsdResponse = lobBroker.PerformOperation(datasource, EISServerMethodsImpl.STR_GETOPERATIONRESPONSEXSD, operationName);
            result["resxsd"] = xsdResponse;

            return result;
        }

        /// <summary>
        /// Async wrapper around GetMsgItemTypesXsdInfo
        /// </summary>
        /// <returns>Element's ElementList contains the mapped EISMessageItemTypeXsdInfo</returns>
        public Task<ElementList> GetMsgItemTypesXsdInfoAsync()
        {
            return this.RunAsync(() => GetMsgItemTypesXsdInfo(), CancellationToken.None);
        }

        private ElementList GetMsgItemTypesXsdInfo()
        {
            // Starts as an empty list, so a data source with no XML item types yields an empty
            // result, not null.
            ElementList result = new ElementList();

            EISMessageItemTypeList itemTypes = EISMessageItemType.GetMessageItemTypes(_session.DataSourceName).GetXMLMessageItemTypes;
            if (itemTypes != null)
            {
                IEnumerable<EISMessageItemTypeXsdInfo> enumerableItemTypes = itemTypes.GetAllMsgItemTypeXsdInfo(_session);
                // Each item type becomes one element through _xsdInfoSerializer: target namespace
                // under "tn", item type ID under "id" and the first schema root under "rn".
                result = _xsdInfoSerializer.CreateElementList(enumerableItemTypes);
            }

            return result;
        }

        /// <summary>
        /// Wrapper around handler to get backend schema using serialization type id
        /// </summary>
        public Task<String> GetSerializationTypeSchemaAsync(long serializationTypeId)
        {
            return this.RunAsync(() => GetSerializationTypeSchema(serializationTypeId), CancellationToken.None);
        }

        /// <summary>
        /// Wrapper around handler to get serialization schema
        /// </summary>
        private string GetSerializationTypeSchema(long serializationTypeId)
        {
            EISMessageItemHandler messageHandler = EISMessageItemHandler.GetMessageItemHandler(_session.DataSourceName);
            // The session is passed along with the ID, and the handler's schema string is returned
            // unchanged.
            return messageHandler.GetSerializationTypeSchema(this._session, serializationTypeId);
        }

        #endregion

        #region IEISServerMethods.ExecuteLOBBrokerOperationAsync
        /// <summary>
        /// An explicit interface implementation, reachable only through IEISServerMethods; the
        /// operation name given to RunAsync is spelled out here instead of left to
        /// CallerMemberName.
        /// </summary>
        Task<string> IEISServerMethods.ExecuteLOBBrokerOperationAsync(string lobUrl, string dataSourceName, string operationID, string requestMessage)
        {
            return this.RunAsync(() => ExecuteLOBBrokerOperation(lobUrl, dataSourceName, operationID, requestMessage), CancellationToken.None, "ExecuteLOBBrokerOperationAsync");
        }

        #endregion


        #region

        /// <summary>
        /// Uses the same remote-or-local broker choice as the methods above, then forwards
        /// operationID and requestMessage unchanged and returns the broker's string result.
        /// </summary>
        private string ExecuteLOBBrokerOperation(string lobbUrl, string dataSourceName, string operationID, string requestMessage)
        {
            ILOBBrokerAPI lobBroker = null;
            if (!String.IsNullOrWhiteSpace(lobbUrl))
            {
                lobBroker = Integrations.Messaging.LOBBroker.LOBBrokerAPIFactory.GetRemoteLOBBrokerWithExistingSession(lobbUrl, this._session);
            }
            else
            {
                lobBroker = Integrations.Messaging.LOBBroker.LOBBrokerAPIFactory.GetLocalLOBBroker();
            }
            Guard.VerifyArgumentNotNull(lobBroker, "LOBBroker");
            return lobBroker.PerformOperation(dataSourceName, operationID, requestMessage);
        }
        #endregion

    }
}
