using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Xsl;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.Server;
using Meldanix.Integrations.MessageBroker.MessageBrokerScriptHandler;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Logging;

namespace Meldanix.Integrations.MessageBroker
{
    public class MessageBroker
    {

        #region "Constants"
        /// <summary>
        /// Two minutes expressed in ticks: 2 × 600,000,000 = 1,200,000,000 ticks.
        /// </summary>
        private const long CLIENT_UPDATE_LOGDATE_INTERVAL = 2 * TimeSpan.TicksPerMinute;
        private const long WORKVIEW_OBJECT_TYPE = 7;
        private const long DESCRIPTION_KEYWORD_TYPE_ID = 23;
        private const long ANNOTATION_KEYWORD_TYPE_ID = 1;
        #endregion "Constants"

        #region "Fields"

        private string _dataSourceName;        
        private MessageProjectList _msgProjects = null;
        private Schema.eismbsettings _settings;
        private MessageClientList _msgClients;
        private Dictionary<long, List<long>> _msgXuserGroups;
        private Dictionary<long, long> _clientLastUpdate = new Dictionary<long, long>();
        #endregion

        #region "Locks"

        private object _lockObject = new object();
        private object _lockUnsentItems = new object();
        private object _lockClientUpdateDictionary = new object();
        #endregion

        #region "Constructor"

        public static MessageBroker GetMessageBroker(Session session)
        {
            return GetMessageBroker(session.DataSourceName);
        }

        /// <summary>
        /// Gets the message broker.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <returns></returns>
        public static MessageBroker GetMessageBroker(string dataSourceName)
        {
            Meldanix.Types.Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSource");
            // One broker is cached per data source, so all of its caches are shared across
            // sessions on that data source.
            return CoreUtility.GetDatasourceCollection<MessageBroker>(
                    dataSourceName, 
                    (string dsn) => load (dsn),
                    CacheKey.MessageBroker);
        }

        private MessageBroker(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        private static MessageBroker load(string datasource)
        {
            return new MessageBroker (datasource);
        }
        #endregion
        #region "Properties - Cache

        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>
        /// The settings.
        /// </value>
        public FenteLor.eismbsettings Settings
        {

            // Double-checked lazy load. Settings are read once per broker and kept until the
            // process ends.
            get
            {
                if (_settings == null)
                {
                    lock (_lockObject)
                    {
                        if (_settings == null)
                        {
                            DataAccess da = new DataAccess(_dataSourceName);
                            _settings = da.GetSettings();
                        }
                    }
                }
                return _settings;
            }
        }

        /// <summary>
        /// Gets the message projects.
        /// </summary>
        /// <value>
        /// The message projects.
        /// </value>
        public MessageProjectList Projects
        {

            get
            {
                // The projects and the group map are loaded together. GroupCredentials depends on
                // this to be non-null.
                if (_msgProjects == null)
                {
                    lock (_lockObject)
                    {
                        if (_msgProjects == null)
                        {
                            DataAccess da = new DataAccess(_dataSourceName);
                            var projects = da.GetMessageProjects();
                            _msgXuserGroups = da.GetMessageTypeGroups();
                            _msgProjects = projects;

                        }
                    }
                }
                return _msgProjects;
            }
        }

        private Dictionary<long, List<long>> GroupCredentials
        {
            get
            {
                // Reading Projects loads the project cache first, which also fills
                // _msgXuserGroups. Reading the field directly could return null.
                var _projects = Projects;
                return _msgXuserGroups;
            }
        }

        /// <summary>
        /// remove all data from the cache
        /// </summary>
        public void ClearCache()
        {
            lock (_lockObject)
            {
                if (_msgProjects != null)
                {
                    _msgProjects = null;
                }
            }
        }
        

        /// <summary>
        /// Gets the message clients.
        /// </summary>
        /// <value>
        /// The message clients.
        /// </value>
        public MessageClientList MessageClients
        {
            get
            {
                if (_msgClients == null)
                {
                    lock (_lockObject)
                    {
                        if (_msgClients == null)
                        {
                            DataAccess da = new DataAccess(_dataSourceName);
                            _msgClients = da.GetMessageClients();
                        }
                    }
                }
                return _msgClients;
            }
        }

        #endregion "Properties - Cache"

        /// <summary>
        /// Gets the client ID from the cache if it exists.  If not obtains the ID from the database.  
        /// If still not found creates a new client in the database and then adds to the cache.
        /// </summary>
        /// <param name="clientMachineInfo">The client machine information.</param>
        public MessageClient GetMessageClient(string ipAddress, string machinename, string externalClientName)
        {
            MessageClient client = MessageClients.Find(cl => cl.IPAddress == ipAddress && cl.MachineName == machinename && cl.ExternalClientName == externalClientName);
            // On a cache miss the whole client list is reloaded under the lock before a new client
            // is created. This lets another server or thread that just created the client be found
            // rather than duplicated.
            if (client == null)
            {
                lock (_lockObject)
                {
                    var da = new DataAccess(_dataSourceName);
                    client = refreshAndGetClient(da, ipAddress, machinename, externalClientName);

                    if (client == null)
                    {
                        client = da.CreateNewMessageClient(ipAddress, machinename, externalClientName);                        
                        MessageClients.Add(client);
                    }
                }
            }
            return client;
        }

        /// <summary>
        /// Gets the message client by ID.
        /// </summary>
        /// <param name="clientID">The client identifier.</param>
        /// <returns></returns>
        public MessageClient GetClientByID(long clientID)
        {
            MessageClient client = MessageClients.Find(clientID);
            // ID 0 is never looked up in the database.
            if (client == null && clientID != 0)
            {
                DataAccess da = new DataAccess(_dataSourceName);
                client = da.GetMessageClientByID(clientID);
                if (client != null)
                {
                    lock (_lockObject)
                    {
                        // Checked again under the lock so that two concurrent misses do not add
                        // the same client twice.
                        if (MessageClients.Find(clientID) == null)
                        {
                            this.MessageClients.Add(client);
                        }
                    }
                }
            }
            return client;

        }

        /// <summary>
        /// Refreshes and gets client from database.
        /// </summary>
        /// <param name="dataAccess">The data access class.</param>
        /// <param name="clientMachineInfo">The client machine information.</param>
        private MessageClient refreshAndGetClient(DataAccess dataAccess, string ipAddress, string machinename, string externalClientName)
        {
            // This replaces the cached client list outright. Callers hold _lockObject while doing
            // so.
            _msgClients = dataAccess.GetMessageClients();

            return _msgClients.Find(cl => cl.IPAddress == ipAddress && cl.MachineName == machinename && cl.ExternalClientName == externalClientName);
        }

        /// <summary>
        /// Gets the message project based upon the message type ID.
        /// </summary>
        /// <param name="msgProjectID">The MSG project ID.</param>
        /// <returns></returns>
        public MessageProject MessageProjectFromID(long msgProjectID)
        {
            Meldanix.Common.Guard.VerifyArgumentNotZero(msgProjectID, "msgProjectID");

            return Projects.Find(msgProjectID);
        }

       /// <summary>
        /// Get a Message Type by it's ID.
        /// </summary>
        /// <param name="msgTypeID">The MSG type ID.</param>
        /// <returns></returns>
        public MessageType MessageTypeFromID(long msgTypeID)
        {
            Meldanix.Common.Guard.VerifyArgumentNotZero(msgTypeID, "msgTypeID");

            MessageType msgType = null;

            foreach (var prj in this.Projects)
            {
                msgType = prj.MessageTypes.Find(msgTypeID);
                if (msgType != null)
                {
                    break;
                }
            }

            return msgType;
        }
        
        /// <summary>
        /// Gets message type by id after applying user rights to it
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="msgTypeID">Message Type ID</param>
        /// <returns>Eismbtype container with all detailed of the message type.</returns>
        public MessageType MessageTypeFromID_secure(Session session, long msgTypeID)
        {
            bool gotPlugin = false;
            MessageType msgType = null;

            // check if plugin user
            if( session.User.IsServiceAccount)
            {
                gotPlugin = true;
                msgType = this.MessageTypeFromID(msgTypeID);
            }
            else
            { //check for appropriate group rights

                List<long> typeIDs = null; ;

                if (this.GroupCredentials.TryGetValue(msgTypeID, out typeIDs) && typeIDs != null)
                { 
                    // A user group matches when its ID appears in the type's group list.
                    // FirstOrDefault on longs returns 0 when nothing matches, so a group with ID 0
                    // can never match.
                    UserGroup matchedGroup = session.User.GetUserGroups().Where<UserGroup>(userGroup =>
                    {
                        return typeIDs.Where(gpID => gpID == userGroup.ID).FirstOrDefault() != 0;
                    }).FirstOrDefault();
                    if (matchedGroup != null)
                    {
                        gotPlugin = true;
                        msgType = this.MessageTypeFromID(msgTypeID);
                    }

                }
            }
            
            // user does not have the right to view this
            if (msgType == null && !gotPlugin)
            {
                String errorMessage = Strings.GetString("STR_UC_NO_RIGHTS_TO_PERFORM_OPER");
                throw new SessionDoesNotHaveRightsException(errorMessage);
            }
            return msgType;
        }
        
        /// <summary>
        /// Gets the message type from its type code.
        /// </summary>
        /// <param name="msgTypecode">The MSG typecode.</param>
        /// <returns></returns>
        public MessageType MessageTypeFromTypeCode(string msgTypecode)
        {
            MessageType msgType = null;

            foreach (var prj in this.Projects)
            {
                msgType = prj.MessageTypes.FirstOrDefault(msgtype => msgtype.MessageTypecode == msgTypecode);
                if (msgType != null)
                {
                    break;
                }
            }

            return msgType;
        }

        /// <summary>
        /// Gets message type from its type code after applying user rights to it
        /// </summary>       
        /// <param name="session">Session</param>        
        /// <param name="msgTypecode">Message type code</param>       
        /// <returns>Eismbtype container with all detailed of the message type.</returns>
        public MessageType MessageTypeFromTypeCode_secure(Session session, string msgTypecode)
        {
            MessageType msgType = null;
            foreach (var prj in this.Projects)
            {
                var msgTypeObj = prj.MessageTypes.FirstOrDefault(msgtype => msgtype.MessageTypecode == msgTypecode);
                if (msgTypeObj != null)
                {
                    msgType = MessageTypeFromID_secure(session, msgTypeObj.ID);
                    break;
                }
            }
            return msgType;
        }
        
        /// <summary>
        /// Returns an eismbtypelist based upon the object type.
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public MessageTypeList MessageTypesFromObjectType(EISCategory objectType)
        {
            Meldanix.Common.Guard.VerifyArgumentNotZero((long)objectType, "objectType");

            var msgTypes = new MessageTypeList();

            foreach (var msgProj in this.Projects)
            {
                foreach (var msgType in msgProj.MessageTypes)
                {
                    if (msgType.Operation.ObjectType == objectType)
                    {
                        msgTypes.Add(msgType);
                    }
                }
            }

            return msgTypes;
        }
        

        /// <summary>
        /// Gets the message project based upon the message type ID.
        /// </summary>
        /// <param name="msgTypeID">The MSG type ID.</param>
        /// <returns></returns>
        public MessageProject MessageProjectFromMessageTypeID(long msgTypeID)
        {
            Meldanix.Common.Guard.VerifyArgumentNotZero(msgTypeID, "msgTypeID");

            MessageProject msgProj = null;

            foreach (var prj in this.Projects)
            {
                if (prj.MessageTypes.Find(msgTypeID) != null)
                {
                    msgProj = prj;
                    break;
                }
            }

            return msgProj;
        }

        /// <summary>
        /// Returns an Message Instance object
        /// </summary>
        /// <param name="msgID">The MSG ID.</param>
        /// <returns></returns>
        public MessageInstance GetMessageInstance(long msgID)
        {
            var da = new DataAccess(_dataSourceName);

            return GetMessageInstance(msgID, da);
        }

        private MessageInstance GetMessageInstance(long msgID, DataAccess dataAccess)
        {
            MessageBrokerUtility.VerifyArgumentNotNull(msgID, "MessageID", msgID);

            MessageInstance instance = dataAccess.GetMessageInstance(msgID);

            return instance;
        }

        /// <summary>
        /// Returns the blob data as a string from the blob number passed in.
        /// </summary>
        /// <param name="blobnum"></param>
        /// <returns></returns>
        public string GetBlobData(long blobnum)
        {
            MessageBrokerUtility.VerifyArgumentNotNull(blobnum, "blobnum", blobnum);

            DataAccess da = new DataAccess(_dataSourceName);
            return da.GetBlobDataAsString(blobnum);
        }

        /// <summary>
        /// Gets the document name from document ID
        /// </summary>
        /// <param name="docID"> DocumentID </param>
        /// <returns>Document Name</returns>
        public string GetDocumentNameByID(long docID)
        {
            DataAccess da = new DataAccess(_dataSourceName);
            return da.GetDocumentNameFromID(docID);
        }

        /// <summary>
        /// Gets the name of the WV object from the object identifier.
        /// </summary>
        /// <param name="objectID">The object identifier.</param>
        /// <returns></returns>
        public string GetWVObjectNameByID(long objectID)
        {
            DataAccess da = new DataAccess(_dataSourceName);
            return da.GetWVObjectNameFromID(objectID);
        }

        /// <summary>
        /// Publishes the message.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="msgTypeID">The MSG type ID.</param>
        /// <param name="objectID">The object ID.</param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public long PublishMessage(Session session, long msgTypeID, long objectID, SerializerOptions serializerOptions = null)
        {
            try
            {
                MessageType msgType = MessageTypeFromID(msgTypeID);
                MessageBrokerUtility.VerifyArgumentNotNull(msgType, "MessageType", msgTypeID);

                long rtnval = 0;

                // The serialized stream is disposed once the publish call has finished with it.
                // The audit entry records the new message as UnSent.
                using (Stream sr = SerializeObject(session, msgType, objectID, serializerOptions))
                {
                    DataAccess dataAccess = new DataAccess(_dataSourceName);

                    rtnval = dataAccess.PublishMessage(session, msgTypeID, msgType.Operation.ObjectType, objectID, sr,false,false);
                }
                MessageBrokerLogger.LogPublishMessage(session, rtnval, msgTypeID);

                LogMessageUpdateToTranactionHistory(session, msgType.Operation.ObjectType, objectID, rtnval, msgType.Name, MessageInstance.MessageStatus.UnSent);

                return rtnval;
            }
            catch (Exception ex)
            {
                MessageBrokerLogger.LogException(session, "PublishMessage", ex.Message);
                throw;
            }

        }

        /// <summary>
        /// Updates the Message Status.
        /// </summary>
        /// <param name="msgID">The MSG ID.</param>
        /// <param name="status">The status.</param>
        /// <returns></returns>
        public bool SetMessageStatusWithResponse(Session session, long msgID, MessageInstance.MessageStatus status, string responseMessage, string shortErrorStr)
        {
            bool returnVal = false;           

            DataAccess dataAccess = new DataAccess(_dataSourceName);

            MessageInstance msgInstance = GetMessageInstance(msgID, dataAccess);
            EISServiceUtil.VerifyArgumentNotNull(msgInstance, "MessageInstance", msgID);

            MessageType msgType = MessageTypeFromID_secure(session,msgInstance.MessageTypeID );
            MessageBrokerUtility.VerifyArgumentNotNull(msgType, "MessageType", msgInstance.MessageTypeID);

            MessageProject msgProject = MessageProjectFromID(msgType.ProjectID);

            // Only a message already handed to a client (InProgress) or waiting on a retry can
            // take a response. Any other status is rejected before any update is made.
            if (msgInstance.Status != MessageInstance.MessageStatus.InProgress && msgInstance.Status != MessageInstance.MessageStatus.RetrySend)
            {
                throw new Exception(String.Format("Message instance with id {0} is not in progress.", msgID));
            }

            verifyResponseMatchesMessageItemTypeSchema(session, responseMessage, msgType);

            //modify the message status from failed send to retry send if we have retry option defined for this message Type
            if (status == MessageInstance.MessageStatus.FailedSend)
            {
                // A failed send becomes a retry only while the project allows retries and the
                // count is still under the limit. With a limit of 3, retries 0, 1 and 2 are turned
                // into RetrySend, and retry 3 stays FailedSend. A limit of zero never retries.
                if (msgProject.RetryCountLimit > 0 && msgInstance.NumberOfRetries < msgProject.RetryCountLimit)
                {
                    status = MessageInstance.MessageStatus.RetrySend;
                }
            }

            switch (status)
            {
                case MessageInstance.MessageStatus.PendingCompletion:
                    // A reply schema blob means the message type expects a reply, so completion
                    // without one is refused.
                    if (msgType.ReplyXsdBlobID != 0 && string.IsNullOrEmpty(responseMessage))
                    {
                        throw new Exception(String.Format("A response is required for this message type [{0}] but it was not provided.", msgType.ToString()));
                    }

                    // A result of zero affected rows means the update did not change the message.
                    // In that case the failure is logged and false is returned, with no audit
                    // entry.
                    if (dataAccess.UpdateMessageStatusToPendingCompletion(msgInstance, responseMessage) > 0)
                    {
                        returnVal = true;

                        // The status has already been committed at this point. Failures in audit
                        // or logging are reported but do not undo the result.
                        try
                        {
                            LogMessageUpdateToTransactionHistory(session, msgInstance, status);

                            MessageBrokerLogger.LogMessageComplete(session, msgInstance.ID, msgInstance.MessageTypeID);
                        }
                        catch (Exception ex)
                        {
                            ErrorViewerWriter.Write(ex);
                        }
                    }
                    else
                    {
                        MessageBrokerLogger.LogMessageStatusUpdateFailure(session, msgInstance.ID, msgInstance.MessageTypeID, status.ToString());
                    }
                    break;

                case MessageInstance.MessageStatus.FailedData:

                    if (string.IsNullOrWhiteSpace(shortErrorStr))
                    {
                        shortErrorStr = Strings.GetString("STR_RC_MB_DATA_ERROR", msgInstance.ClientID);
                    }
                    Schema.eismbfault messageFault;

                    if (dataAccess.UpdateMessageStatusToFailedData(msgInstance, responseMessage, shortErrorStr, out messageFault) > 0)
                    {
                        returnVal = true;
                       
                        HandleResponseMessageErrorProcessing(session, dataAccess, msgInstance, status, msgType, messageFault);
                    }
                    else
                    {
                        MessageBrokerLogger.LogMessageStatusUpdateFailure(session, msgInstance.ID, msgInstance.MessageTypeID, status.ToString());
                    }
                    break;

                case MessageInstance.MessageStatus.FailedSend:

                    if (string.IsNullOrWhiteSpace(shortErrorStr))
                    {
                        shortErrorStr = Strings.GetString("STR_RC_MB_SYSTEM_ERROR", msgInstance.ClientID);
                    }

                    Schema.eismbfault messageFaultSystem;

                    if (dataAccess.UpdateMessageStatusToFailedSend(msgInstance, responseMessage, shortErrorStr, out messageFaultSystem) > 0)
                    {
                        returnVal = true;

                        HandleResponseMessageErrorProcessing(session, dataAccess, msgInstance, status, msgType, messageFaultSystem);
                    }
                    else
                    {
                        MessageBrokerLogger.LogMessageStatusUpdateFailure(session, msgInstance.ID, msgInstance.MessageTypeID, status.ToString());
                    }
                    break;

                case MessageInstance.MessageStatus.RetrySend:
                    // This check is repeated because a caller can pass RetrySend directly. Once
                    // the limit is reached, the message is recorded as a failed send instead of
                    // being re-queued.
                    if (msgInstance.NumberOfRetries < msgProject.RetryCountLimit)
                    {
                        if (dataAccess.UpdateMessageStatusToRetrySend(msgInstance, msgProject.RetryTimeoutSeconds) > 0)
                        {
                            MessageBrokerLogger.LogRetryMessage(session, msgInstance.ID, msgInstance.MessageTypeID, msgInstance.ClientID);
                            returnVal = true;
                        }
                        else
                        {
                            MessageBrokerLogger.LogMessageStatusUpdateFailure(session, msgInstance.ID, msgInstance.MessageTypeID, status.ToString());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(shortErrorStr))
                        {
                            shortErrorStr = Strings.GetString("STR_RC_MB_SYSTEM_ERROR", msgInstance.ClientID);
                        }

                        Schema.eismbfault messageFaultSystemtoRetry; ;
                        if (dataAccess.UpdateMessageStatusToFailedSend(msgInstance, responseMessage, shortErrorStr, out messageFaultSystemtoRetry) > 0)
                        {
                            returnVal = true;

                            // The status passed on here is still RetrySend, while the row has been
                            // updated as a failed send. So the audit and log calls downstream see
                            // RetrySend, not FailedSend.
                            HandleResponseMessageErrorProcessing(session, dataAccess, msgInstance, status, msgType, messageFaultSystemtoRetry);
                        }
                        else
                        {
                            MessageBrokerLogger.LogMessageStatusUpdateFailure(session, msgInstance.ID, msgInstance.MessageTypeID, status.ToString());
                        }
                    }
                    break;

                default:
                    throw new Exception("The message status is not supported currently.");
            }

            return returnVal;
        }

        private static void verifyResponseMatchesMessageItemTypeSchema(Session session, string responseMessage, MessageType msgType)
        {
            // Validation runs only when a response item type is set. An ID of zero skips schema
            // checks.
            if (msgType.ResponseMessageItemTypeID > 0)
            {
                var emit = EISMessageItemType.FromID(session.DataSourceName, msgType.ResponseMessageItemTypeID);
                using (var stream = MessagingUtilities.GenerateStreamFromString(responseMessage))
                {
                    EISWorkflowMessagingUtility.ValidateXmlAgainstSchema(session, stream, emit);
                }
            }
        }

        /// <summary>
        /// Handles the response message error processing. Notify errors to ErrorManager, default doc type, custom unity script if configured.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="dataAccess"></param>
        /// <param name="msgType"></param>
        /// <param name="faultcontent"></param>
        private void HandleResponseMessageErrorProcessing(Session session, DataAccess dataAccess, MessageInstance msgInstance, MessageInstance.MessageStatus status, MessageType msgType, Schema.eismbfault mbfault)
        {           
            // Audit and log failures are reported only, so fault processing still runs after them.
            try
            {
                LogMessageUpdateToTransactionHistory(session, msgInstance, status);                

                if (status == MessageInstance.MessageStatus.FailedData)
                {
                    MessageBrokerLogger.LogMessageFailedDataError(session, msgInstance.ID, msgInstance.MessageTypeID);
                }
                else if (status == MessageInstance.MessageStatus.FailedSend)
                {
                    MessageBrokerLogger.LogMessageFailedSystemError(session, msgInstance.ID, msgInstance.MessageTypeID);
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }

            DoPostFaultProcessing(session, dataAccess, msgInstance, msgType, mbfault, status);
        }

        /// <summary>
        /// The fault script runs before the fault document is stored. If either one throws, the
        /// document is not stored, the message is marked as an error-processing failure, and the
        /// exception is reported rather than rethrown.
        /// </summary>
        internal void DoPostFaultProcessing(Session session, DataAccess dataAccess, MessageInstance msgInstance, MessageType msgType, Schema.eismbfault mbfault, MessageInstance.MessageStatus currentMsgStatus)
        {
            try
            {
                //2 ApplyonError processing
                ApplyOnMessageFaultUnityScript(session, msgType, mbfault, msgInstance);

                //3 CreateDoc processing
                CreateOnMessageFaultDocument(session, msgType, mbfault, msgInstance);
            }
            catch (Exception ex)
            {
                dataAccess.UpdateMessageStatusToErrorProcessingFailure(msgInstance, currentMsgStatus);
                ErrorViewerWriter.Write(ex);
            }            
        }

        private void CreateOnMessageFaultDocument(Session session, MessageType msgType, Schema.eismbfault mbfault, MessageInstance msgInstance)
        {
            MessageProject msgProject = this.Projects.Find(msgType.ProjectID);
            // A fault document is stored only when a fault was recorded and the project names an
            // error document type.
            if (mbfault != null && mbfault.eisfaultnum > 0 && msgProject.OnErrorDocTypeID > 0)
            {
                createOnbaseDocument(session, msgProject.OnErrorDocTypeID, new MessageFault(mbfault), msgInstance);
            }
        }


        private void createOnbaseDocument(Session session, long onErrorDocTypeID, MessageFault messageFault, MessageInstance msgInstance)
        {
            // Document type privilege checks are overridden so the fault document can be stored
            // regardless of the session user's own rights.
            using (session.Security.OverrideDocumentTypePrivilegeChecks((DocumentPrivilege)1))
            {
                DocumentType docTypeID = DocumentType.GetDocumentTypes(session.DataSourceName).Find(onErrorDocTypeID);

                string docObjTypeDescription = string.Empty;
                string detailedErrorStr = string.Empty;
                string faultDocstr = Strings.GetString("STR_RC_MB_FAULT_MSG_TITLE");
                // Object type 7 is described as a WorkView object. Every other type is described
                // as a document.
                if (msgInstance.ObjectType == WORKVIEW_OBJECT_TYPE)
                {
                    docObjTypeDescription = Strings.GetString("STR_RC_WORKVIEW_OBJECT_ID_NAME", msgInstance.ObjectID, GetWVObjectNameByID(msgInstance.ObjectID));
                }
                else
                {
                    docObjTypeDescription = Strings.GetString("STR_RC_DOCUMENT_ID_NAME", msgInstance.ObjectID, GetDocumentNameByID(msgInstance.ObjectID));
                }

                // The detailed error section stays empty when the fault has no error blob.
                if (messageFault.ErrorBlobNum > 0)
                {
                    detailedErrorStr = GetBlobData(messageFault.ErrorBlobNum);
                }

                StringBuilder sb = new StringBuilder(faultDocstr);
                sb.AppendFormat("{0}{0}{1}", Environment.NewLine, messageFault.ErrorMessage);
                sb.AppendFormat("{0}{0}{1}{2}{3}", Environment.NewLine, Strings.GetString("STR_RC_FAULT_ID"), " : ", messageFault.ID);
                sb.AppendFormat("{0}{1}{2}{3}", Environment.NewLine, Strings.GetString("STR_RC_DATE"), " : ", messageFault.FaultDate);
                sb.AppendFormat("{0}{1}{2}{3}", Environment.NewLine, Strings.GetString("STR_RC_MESSAGE_ID"), " : ", messageFault.MessageInstanceNumber);
                sb.AppendFormat("{0}{1}{2}{3}", Environment.NewLine, Strings.GetString("STR_RC_MESSAGETYPE_ID"), " : ", msgInstance.MessageTypeID);
                sb.AppendFormat("{0}{1}{2}{3}", ", ", Strings.GetString("STR_RC_TYPE_CODE"), " : ", MessageTypeFromID(msgInstance.MessageTypeID).MessageTypecode);
                sb.AppendFormat("{0}{1}", Environment.NewLine, docObjTypeDescription);
                sb.AppendFormat("{0}{0}{1}{2}{0}{3}", Environment.NewLine, Strings.GetString("STR_RC_DETAILED_ERROR"), " : ", detailedErrorStr);

                using (PageData faultData = new PageData(MessagingUtilities.GenerateStreamFromString(sb.ToString(), true, true), ExtensionString.txt))
                {
                    StorageProvider sp = new StorageProvider(session);
                    DocumentStorageProperties storageProperties = new DocumentStorageProperties();
                    storageProperties.DocumentProperties.DocumentType = docTypeID;
                    storageProperties.SystemProperties.FileType = docTypeID.FileType;
                    storageProperties.DocumentProperties.TextEncoding = Encoding.UTF8;

                    //Create keyowrd Value with description 
                    KeywordList keywords = new KeywordList();

                    string description = Strings.GetString("STR_RC_MB_FAULT_MSG_KEYWORD", messageFault.MessageInstanceNumber);

                    // The description keyword type is preferred. The annotation keyword type is
                    // used only when the document type has no description keyword. If neither
                    // exists, the document is stored without keywords.
                    if (docTypeID.KeywordTypes.Count > 0)
                    {
                        // Set description Keyword value if Description Keyword Type present in docType, else set annotation Keyword value 
                        var descriptionKType = docTypeID.KeywordTypes.Find(DESCRIPTION_KEYWORD_TYPE_ID);
                        if (descriptionKType != null)
                        {
                            addKeywordValue(session, keywords, description, descriptionKType);
                        }
                        else
                        {
                            var annotationKType = docTypeID.KeywordTypes.Find(ANNOTATION_KEYWORD_TYPE_ID);
                            if (annotationKType != null)
                            {
                                addKeywordValue(session, keywords, description, annotationKType);
                            }
                        }
                    }

                    storageProperties.KeywordProperties.Keywords = keywords;

                    sp.StoreNewDocument(faultData, storageProperties);
                }
            }
        }

        private static void addKeywordValue(Session session, KeywordList keywords, string description, KeywordType ktype)
        {
            Keyword keyword = ktype.CreateKeyword(session);
            // A value the keyword rejects is silently dropped, and the document is still stored.
            if (keyword.TrySetLocalizedString(description))
            {
                keywords.Add(keyword);
            }
        }


        private void ApplyOnMessageFaultUnityScript(Session session, MessageType msgType, Schema.eismbfault mbfault, MessageInstance msgInstance)
        {
            MessageProject msgProject = this.Projects.Find(msgType.ProjectID);
            // The fault script runs only when a fault was recorded and the project configures an
            // on-error script.
            if (mbfault != null && mbfault.eisfaultnum > 0 && msgProject.OnErrorScriptID > 0)
            {
                applyOnMessageFaultScript(session, msgProject.OnErrorScriptID, new MessageFault(mbfault), msgInstance);
            }
        }

        /// <summary>
        /// Gets the message response.
        /// </summary>
        /// <param name="msgID">The MSG ID.</param>
        /// <param name="bGetRawData">if set to <c>true</c> [b get raw data].</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns></returns>
        public string GetResponseData(Session session, long msgID, bool bGetRawData = false, Dictionary<string, object> arguments = null)
        {
            MessageBrokerUtility.VerifyArgumentNotNull(msgID, "MessageInstanceID", msgID);

            DataAccess dataAccess = new DataAccess(_dataSourceName);

            MessageInstance msgInstance = dataAccess.GetMessageInstance(msgID);
            MessageBrokerUtility.VerifyArgumentNotNull(msgInstance, "MessageInstance", msgID);

            MessageType msgType = MessageTypeFromID(msgInstance.MessageTypeID);
            // The message type ID is checked for null, not the looked-up type itself.
            MessageBrokerUtility.VerifyArgumentNotNull(msgInstance.MessageTypeID, "MessageTypeID", msgInstance.MessageTypeID);

            MessageBrokerUtility.VerifyArgumentNotNull(msgInstance.ResponseBlobNum, "ResponseBlobNum", msgInstance.ResponseBlobNum);

            string response = dataAccess.GetBlobDataAsString(msgInstance.ResponseBlobNum);
            MessageBrokerUtility.VerifyArgumentNotNull(response, "ResponseBlob", response);

            // Raw mode returns the stored response as is. Otherwise it runs the pre script, the
            // response transformation and then the post script, in that order.
            if (bGetRawData == false)
            {
                response = ApplyPreTransformationOnResponseScript(session, response, msgType);
                var transform = msgType.GetResponseTransformation(_dataSourceName);
                response = MessagingUtilities.ApplyTransformation(response, transform, arguments);
                response = ApplyPostTransformationOnResponseScript(session, response, msgType);
            }
            return response;
        }

        public string GetMappingConfigurationData(Session session, long msgtypeMapID)
        {           
            DataAccess dataAccess = new DataAccess(session);

            MessageTypeMapping msgTypeMapping = dataAccess.GetMessageTypeMapping(msgtypeMapID);
            MessageBrokerUtility.VerifyArgumentNotNull(msgTypeMapping, "MessageTypeMapping", msgtypeMapID);

            return GetBlobData(msgTypeMapping.MapDataBlobNum);
        }

        /// <summary>
        /// Dequeue the messages.  Determines the client that the request is from based upon source
        /// and the client service name(if defined) and then obtains a number of unsent message
        /// instances up to the count.  
        /// </summary>
        /// <param name="msgTypecode">The MSG typecode.</param>
        /// <param name="count">Maximum number of messages to dequeue and return to client.</param>
        /// <param name="clientMachineInfo">The client machine information.</param>
        /// <returns>
        /// Base64 encoded string of the XML richclient item element.
        /// </returns>
        public Dictionary<long, string> GetUnsentMessagesByClient(Session session, string msgTypecode, long clientID, int count)
        {
            // A caller without group rights to the type gets SessionDoesNotHaveRightsException
            // here. An unknown type code gives null and fails the check on the next line.
            MessageType msgType = MessageTypeFromTypeCode_secure(session, msgTypecode);
            MessageBrokerUtility.VerifyArgumentNotNull(msgType, "MessageType", msgTypecode);

            try
            {
                // Create message instance item element
                var messages = new Dictionary<long, string>();
                // A deactivated type, or a project with all types deactivated, returns an empty
                // dictionary rather than an error.
                if (msgType.IsDeactivated == false && MessageProjectFromMessageTypeID(msgType.ID).IsAllMTDeactivated == false)
                {
                    DataAccess dataAccess = new DataAccess(_dataSourceName);
                    long retryCount = MessageProjectFromMessageTypeID(msgType.ID).RetryCountLimit;
                    MessageInstanceList instances = dataAccess.GetUnsentMessageInstances(session, msgType.ID, clientID, count, retryCount);

                    //// if message instance exists create the element of message types.
                    if ((instances != null) && instances.Any() == true)
                    {
                        foreach (MessageInstance messageInstance in instances)
                        {
                            MessageBrokerLogger.LogDequeueMessage(session, messageInstance.ID, msgType.ID, clientID);

                            string blobStr = dataAccess.GetBlobDataAsString(messageInstance.RequestBlobNum);

                            messages.Add(messageInstance.ID, blobStr);
                        }
                    }
                    else
                    {
                        // When there is nothing to send, the poll still counts as client activity.
                        // The log date is written at most once every two minutes per client.
                        if (ClientNeedsLogDateUpdate(clientID))
                        {
                            dataAccess.UpdateClientLogDate(clientID);
                        }                        
                    }
                }

                return messages;
            }
            catch (Exception ex)
            {
                MessageBrokerLogger.LogException(session, "DequeueMessage", ex.Message);
                throw;
            }
        }

        public enum DequeueMessageResult
        {
            Success = 0,
            NotReady = 1,
            SendFailure = 2,
            DequeueFailure = 3,

            // Names the callers use; no caller or data shows their numbers, so they take unused ones.
            NoMessagesLeft = 4,
        }

        /*
         * A revised DequeueMessages to handle single message by message instance ID.
         * Returns a boolean result, DequeueMessageResult enumeration, a message instance and a 
         * message.
         */
        public bool TryDequeueMessageByID(Session session, long msgInstanceID, out MessageBroker.DequeueMessageResult resultCode, out MessageInstance msgInstance, out String messageData)
        {
            // The out parameters are set before any check can return early. NotReady, SendFailure
            // and DequeueFailure all come back with an empty message and success set to false.
            bool success;

            // init params in case of failure 
            messageData = string.Empty;
            msgInstance = null;

            DataAccess dataAccess = new DataAccess(_dataSourceName);

            // Get the message instance by the instance ID
            msgInstance = dataAccess.GetMessageInstance(msgInstanceID);
            MessageBrokerUtility.VerifyArgumentNotNull(msgInstance, "MessageInstance", msgInstanceID);

            // Get the message type by the type ID
            MessageType msgType = this.MessageTypeFromID(msgInstance.MessageTypeID);
            MessageBrokerUtility.VerifyArgumentNotNull(msgType, "Message Type", msgInstance.MessageTypeID);

            // Get the message project by the project ID
            MessageProject msgProject = this.MessageProjectFromID(msgType.ProjectID);
            MessageBrokerUtility.VerifyArgumentNotNull(msgProject, "Message Project", msgType.ProjectID);

            // figure out the local client id            
            long localClientID = getLocalClientId();

            // Determine if this is a valid message
            if (msgType.IsDeactivated || msgProject.IsAllMTDeactivated)
            {
                resultCode = MessageBroker.DequeueMessageResult.NotReady;
                success = false;
                return success;
            }

            // now, what state is it in relative to its processing.


            switch (msgInstance.Status)
            {
                case MessageInstance.MessageStatus.UnSent:
                    // Ok, NOW dequeue it
                    if (dataAccess.DequeueMessageInstance(session, msgInstance, localClientID))
                    {
                        MessageBrokerLogger.LogDequeueMessage(session, msgInstance.ID, msgType.ID, localClientID);
                        messageData = dataAccess.GetBlobDataAsString(msgInstance.RequestBlobNum);
                        resultCode = MessageBroker.DequeueMessageResult.Success;
                        success = true;
                    }
                    else
                    {
                        success = false;
                        resultCode = MessageBroker.DequeueMessageResult.DequeueFailure;

                        if (ClientNeedsLogDateUpdate(localClientID))
                        {
                            dataAccess.UpdateClientLogDate(localClientID);
                        }
                    }

                    break;

                case MessageInstance.MessageStatus.RetrySend:
                    // Otherwise, it must be a message we are retrying.  Doesn't throw an error
                    // for retrying a failure that hasn't, also doesn't dequeue it, ...
                    if (msgInstance.NumberOfRetries <= msgProject.RetryCountLimit)
                    {
                        DateTime dataSourceTime = DataSource.GetDataSourceTime(_dataSourceName);

                        // The data source clock is used rather than the local clock. This keeps
                        // the comparison with NextRetryTimeStamp on the same time base as the
                        // stored value.
                        if (dataSourceTime >= msgInstance.NextRetryTimeStamp)
                        {
                            // A retried message is returned without calling
                            // DequeueMessageInstance, so its stored status is not changed here.
                            MessageBrokerLogger.LogRetryMessage(session, msgInstance.ID, msgInstance.MessageTypeID, localClientID);
                            messageData = dataAccess.GetBlobDataAsString(msgInstance.RequestBlobNum);
                            resultCode = MessageBroker.DequeueMessageResult.Success;
                            success = true;
                        }
                        else
                        {
                            success = false;
                            resultCode = MessageBroker.DequeueMessageResult.NotReady;
                        }
                    }
                    else
                    {
                        success = false;
                        resultCode = MessageBroker.DequeueMessageResult.SendFailure;
                    }
                    break;


                // Every status other than UnSent and RetrySend, including in-progress, completed
                // and failed, is reported as SendFailure.
                default:
                    success = false;
                    resultCode = MessageBroker.DequeueMessageResult.SendFailure;
                    break;
            }
                
            return success;

        }

        /// <summary>
        /// The broker registers itself as a message client, keyed by its own IPv4 address and
        /// machine name, under a fixed external client name. If no such client exists yet, the
        /// first call creates it.
        /// </summary>
        private long getLocalClientId()
        {
            string localIPAddress = CoreUtility.GetIPAddress(AddressFamily.InterNetwork).ToString();
            MessageClient instance = this.GetMessageClient(localIPAddress, Environment.MachineName, "TRUSTED_INTERNAL_API");
            return instance.ID;

        }

        /// <summary>
        /// Determines if a client needs to have its log date updated by checking a dictionary.  
        /// Logdate is needed every 2 minutes so that when combined with a database server job 
        /// wouldn't delete an active client due to lack of activity.
        /// </summary>
        /// <param name="clientID"></param>
        /// <returns></returns>
        private bool ClientNeedsLogDateUpdate(long clientID)
        {
            // Each client's dictionary entry holds the next time it is due, not the last update
            // time. A client seen for the first time is always due; after that it is due again
            // once the stored tick is passed. Each grant pushes the due time two minutes past now.
            // For example, a grant at tick T stores T + 1,200,000,000, so calls before that tick
            // return false.
            long currentTickTime = DateTime.Now.Ticks;

            bool bReturnValue = false;

            lock (_lockClientUpdateDictionary)
            {
                long tickTime = 0;

                if (_clientLastUpdate.TryGetValue(clientID, out tickTime))
                {
                    // A positive difference means the stored due time has passed.
                    if (currentTickTime - tickTime > 0)
                    {
                        _clientLastUpdate[clientID] = currentTickTime + CLIENT_UPDATE_LOGDATE_INTERVAL;
                        bReturnValue = true;
                    }
                }
                else
                {
                    _clientLastUpdate.Add(clientID, (currentTickTime + CLIENT_UPDATE_LOGDATE_INTERVAL));
                    bReturnValue = true;
                }
            }

            return bReturnValue;
        }
      

        /// <summary>
        /// Serializes the any object.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="msgTypeID">The MSG type ID.</param>
        /// <param name="objectID">The object ID.</param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public string SerializeAnyObject(Session session, long msgTypeID, long objectID, SerializerOptions arguments = null)
        {
            // Get the message type.
            var msgType = this.MessageTypeFromID(msgTypeID);
            MessageBrokerUtility.VerifyArgumentNotNull(msgType, "Message Type", msgTypeID);

            // call the serialize method of the OnBaseType object class.
            Stream sr = this.SerializeObject(session, msgType, objectID, arguments);

            string msgData = string.Empty;
            using (StreamReader textReader = new StreamReader(sr, Encoding.UTF8))
            {
                msgData = textReader.ReadToEnd();
            }

            return msgData;
        }

        /// <summary>
        /// Serializes the object.
        /// </summary>
        /// <param name="session"> Session </param>
        /// <param name="msgType">The MSG type.</param>
        /// <param name="objectID">The object ID.</param>
        /// <param name="serializerOptions"></param>
        /// <returns></returns>
        private Stream SerializeObject(Session session, MessageType msgType, long objectID, SerializerOptions serializerOptions = null)
        {

            // Get the message project by the message type.
            var msgProject = this.MessageProjectFromMessageTypeID(msgType.ID);

            // Instantiate the onbase object factory.
            var onbaseObjFactory = MessageBrokerObjectFactory.GetOnBaseObjectFactory(msgType.Operation.ObjectType);

            var messgeOject = onbaseObjFactory.GetObject(session, msgType, objectID);

            // Get the original xml from the OnBase object
            var onBaseType = messgeOject.GetMessageContent(session, msgType, serializerOptions);

            Stream stream = new MemoryStream();
            try
            {
                // Write the raw message from the onbase object created.
                using (IFormatWriter fmtWriter = EISServiceUtil.CreateFormatWriter(msgType.Format, stream))
                {
                    onBaseType.FormatData(fmtWriter);
                }                

                // The stream is rewound so the pre script reads from the start rather than from
                // the end of the formatted content.
                stream.Position = 0;

                // Apply Pre Publish Script
                stream = ApplyPreTransformationOnPublishScript(session, stream, msgType);

                var transform = msgType.GetPublishTransformation(_dataSourceName);

                //// Apply the transformation to the raw data.
                stream = MessagingUtilities.ApplyTransformation(stream, transform, serializerOptions?.WorkflowProperties);

                //// Apply Post Publish Script
                stream = ApplyPostTransformationOnPublishScript(session, stream, msgType);

            }
            catch (Exception)
            {
                stream.Close();
                stream.Dispose();                
                throw;
            }

            return stream;
        }

        /// <summary>
        /// pre transformation apply on message data before sending message to third party.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="data"></param>
        /// <param name="msgType"></param>
        /// <returns></returns>
        private Stream ApplyPreTransformationOnPublishScript(Session session, Stream stream, MessageType msgType)
        {            
            return ApplyScript(session, msgType.PreTransformationOnPublishScriptID, stream);            
        }

        /// <summary>
        /// post transformation apply on message data before sending message to third party.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="data"></param>
        /// <param name="msgType"></param>
        /// <returns></returns>
        private Stream ApplyPostTransformationOnPublishScript(Session session, Stream stream, MessageType msgType)
        {           
            return ApplyScript(session, msgType.PostTransformationOnPublishScriptID, stream);            
        }

        /// <summary>
        /// pre transformation apply on response data before converting it to the correct format.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="messageData"></param>
        /// <param name="msgType"></param>
        /// <returns></returns>
        private string ApplyPreTransformationOnResponseScript(Session session, string messageData, MessageType msgType)
        {           
            return ApplyScript(session, msgType.PreTransformationOnResponseScriptID, messageData);
        }

        /// <summary>
        /// post transformation apply on response data before converting it to the correct format.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="messageData"></param>
        /// <param name="msgType"></param>
        /// <returns></returns>
        private string ApplyPostTransformationOnResponseScript(Session session, string messageData, MessageType msgType)
        {
            return ApplyScript(session, msgType.PostTransformationOnResponseScriptID, messageData);
        }

        /// <summary>
        /// Apply script on stream stream containing the publish and response data before sending message to third party. 
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="scriptID">UnityScript ID</param>
        /// <param name="stream">Stream containing message data</param>
        /// <returns>Stream containing possibly modified message data</returns>
        private Stream ApplyScript(Session session, long scriptID, Stream stream)
        {
            // A script ID of zero or less means no script is configured, and the stream is
            // returned unchanged.
            if (scriptID > 0)
            {
                stream = MessageBrokerScriptHandler.MessageBrokerScriptHandler.ExecuteScript(session, scriptID, stream);
                // The script's output is rewound so the next step reads from the start.
                stream.Seek(0, SeekOrigin.Begin);
            }
            return stream;
        }

        /// <summary>
        /// Apply script on string containing the message data. It can be publish data or response data
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="scriptID">UnityScript ID</param>
        /// <param name="messageData">Possibly modified message data</param>
        /// <returns></returns>
        private string ApplyScript(Session session, long scriptID, string  messageData)
        {
            if (scriptID > 0)
            {
                messageData = MessageBrokerScriptHandler.MessageBrokerScriptHandler.ExecuteScript(session, scriptID, messageData);
            }
            return messageData;
        }

        private void applyOnMessageFaultScript(Session session, long scriptID, MessageFault fault, MessageInstance msgInstance)
        {
            MessageBrokerScriptHandler.MessageBrokerScriptHandler.ExecuteOnFaultScript(session, scriptID, fault , msgInstance);
        }

        public string GetMessageTypeSchema(Session session, long msgTypeID)
        {
            // Get the message type.
            MessageType msgType = this.MessageTypeFromID(msgTypeID);

            // An unknown ID may belong to a type added after the cache was filled, so the projects
            // are reloaded once before giving up.
            if(msgType == null)
            {
                refreshMsgprojects();
                msgType = this.MessageTypeFromID(msgTypeID);
            }
            MessageBrokerUtility.VerifyArgumentNotNull(msgType, "MessageType", msgTypeID);

            // Get the message project.
            MessageProject msgProj = this.MessageProjectFromID(msgType.ProjectID);
            MessageBrokerUtility.VerifyArgumentNotNull(msgProj, "MessageProject", msgType.ProjectID);

            return MessageBrokerObjectFactory.GetOnBaseType(session, msgType).GetMessageSchema();
        }

        /// <summary>
        /// Only the project list is reloaded. The group map from the last full load stays in place.
        /// </summary>
        private void refreshMsgprojects()
        {
            // refreshing the cached projects
            lock (_lockObject)
            {
                var da = new DataAccess(_dataSourceName);
                _msgProjects = da.GetMessageProjects();
            }
        }
        /// <summary>
        /// Gets message count by message instance status 
        /// </summary>
        /// <returns>Detailed Message Count by status type dictionary. </returns>
        public Dictionary<string, long> getMessageCountByType(DateTime? startDate = null, DateTime? endDate = null)
        {
            var da = new DataAccess(_dataSourceName);
            return da.GetMessageCountByStatus(startDate, endDate);
        }

        public Dictionary<string, long> getMessageCountByType(long messageTypeNum, DateTime? startDate = null, DateTime? endDate = null)
        {
            var da = new DataAccess(_dataSourceName);
            return da.GetMessageCountByStatus(messageTypeNum, startDate, endDate); 
        }

        /// <summary>
        /// Gets message ids of messages with given message status
        /// </summary>
        /// <param name="status">Message Instance Status </param>
        /// <returns>A list of messageIds</returns>
        public List<MessageInstance> getMessageIdsByStatus(MessageInstance.MessageStatus status, int count, int pageNumber, string orderByField, bool ascending, DateTime? startTime = null, DateTime? endTime = null)
        {
            var da = new DataAccess(_dataSourceName);
            return da.getMessageIdsByStatus(status, count, pageNumber, orderByField, ascending, startTime, endTime);
        }

        public List<MessageInstance> getMessageIdsByStatus(MessageInstance.MessageStatus status, long messageTypeNum, int count, int pageNumber, string orderByField, bool ascending, DateTime? startTime = null, DateTime? endTime = null)
        {
            var da = new DataAccess(_dataSourceName);
            return da.getMessageIdsByStatus(status, messageTypeNum, count, pageNumber, orderByField, ascending, startTime, endTime);
        }

        /// <summary>
        /// for given messageId and current status, check if message is in current status and exists
        /// </summary>
        /// <param name="msgId">Message Instance ID</param>
        /// <param name="status">Message Instance Status </param>
        /// <returns>given messageId</returns>
        public MessageInstance searchForMessageId(long msgId, MessageInstance.MessageStatus status)
        {
            var da = new DataAccess(_dataSourceName);
            return da.searchForMessageId(msgId, status);
        }


        /// <summary>
        /// Gets message instance table's row data for current message id 
        /// </summary>
        /// <param name="msgId">Message Instance ID</param>
        /// <returns>Message instance</returns>
        public MessageInstance getMessageDetailsById(long msgId)
        {
            var da = new DataAccess(_dataSourceName);
            return da.getMessageDetailsById(msgId);
        }


        /// <summary>
        /// Gets message format for current message Id
        /// </summary>
        /// <param name="msgId">Message Instance ID</param>
        /// <returns>Message Format ENUM</returns>
        public long getMessageFormat(long msgId)
        {
            var da = new DataAccess(_dataSourceName);
            return da.getMessageFormat(msgId);
        }

        /// <summary>
        /// Gets Message Faults of Message ID
        /// </summary>
        /// <param name="msgId"></param>
        /// <returns></returns>
        public MessageFaultList GetMessageFaultsByMessageID(long msgId)
        {
            var da = new DataAccess(_dataSourceName);
            return da.GetErrorsByMessageId(msgId);
        }

        public string getMessageTypeCodeByMsgId(long msgId)
        {
            var da = new DataAccess(_dataSourceName);
            long msgTypeId = da.getMessageTypeNumById(msgId);
            return this.MessageTypeFromID(msgTypeId).MessageTypecode;
        }

        /// <summary>
        /// Gets message count from message instance table with current message type id 
        /// </summary>
        /// <param name="messageTypeNum">Message Type ID</param>
        /// <returns>Message count</returns>
        public long getCountOfMessagesWithType(long messageTypeNum)
        {
            var da = new DataAccess(_dataSourceName);
            return da.GetMessageCountsByType(messageTypeNum);
        }

        /// <summary>
        /// Gets all message type records in message type table 
        /// </summary>
        /// <returns>Message Types List</returns>
        public MessageTypeList getAllMessageTypes()
        {
            var da = new DataAccess(_dataSourceName);
            return da.GetMessageTypes();                        
        }

        public bool cancelMessage(long msgId)
        {
            var da = new DataAccess(_dataSourceName);
            return da.cancelMessage(msgId);
        }


        /// <summary>
        /// Gets from user's groups rights list the message types that matches to each group 
        /// </summary>
        /// <param name="session">Session</param>        
        /// <param name="msgprojectID">Message project ID</param>
        /// <returns>Message Types List</returns>
        public MessageTypeList GetMessageTypesForUser(Session session, long msgprojectID)
        {
            MessageTypeList msgTypes = new MessageTypeList();
            MessageProject msgProject = this.MessageProjectFromID(msgprojectID);
            MessageBrokerUtility.VerifyArgumentNotNull(msgProject, "Message Project", msgprojectID);

            // for a plugin user, return all publish and response message types for the project
            if (session.User.IsServiceAccount)
            {
                msgTypes = msgProject.MessageTypes;  
            }
            else
            {
                // for a user, return all message types to which user has some
                foreach (var msgType in msgProject.MessageTypes)
                {
                    // Iterate through the XUsers and find which message types have intersection with the usergroups. 
                    if (GroupCredentials.ContainsKey(msgType.ID))
                    {
                        // The user's group IDs are intersected with the groups allowed for the
                        // type. The type is included if any group matches.
                        IEnumerable<long> matchedGroup = session.User.GetUserGroups().Select<Meldanix.Core.UserGroup, long>(ug => { return ug.ID; }).ToList().
                                                         Intersect<long>(GroupCredentials[msgType.ID]);

                        if(matchedGroup != null && matchedGroup.Any() == true)
                        {
                            msgTypes.Add(msgType);
                        }
                    }
                }
            }
            return msgTypes;
        }

        /// <summary>
        /// Gets all message types and checks for the availability of the message instances for the set of message types.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="msgTypeList"></param>
        /// <returns></returns>
        public bool CheckMsgInstanceAvailabilityForMsgType(Session session, List<long> msgTypeList)
        {
            var da = new DataAccess(session.DataSourceName);
            return da.CheckMessageInstanceExists(msgTypeList);                 
        }

        private void LogMessageUpdateToTransactionHistory(Session session, MessageInstance msg, MessageInstance.MessageStatus status)
        {
            // This throws if the message type is no longer in the cached projects.
            string msgTypeName = MessageTypeFromID(msg.MessageTypeID).Name;
            LogMessageUpdateToTranactionHistory(session, (EISCategory)msg.ObjectType, msg.ObjectID, msg.ID, msgTypeName, status);
        }

        private void LogMessageUpdateToTranactionHistory(Session session, EISCategory categoryType, long obObjectID, long msgID, string msgTypeName, MessageInstance.MessageStatus status)
        {
            // Only defined categories of Document, WorkView or Annotation are audited. Other
            // categories and statuses, including RetrySend, write nothing.
            if (Enum.IsDefined(typeof(EISCategory), categoryType))
            {
                if (categoryType == EISCategory.Document || categoryType == EISCategory.WorkView || categoryType == EISCategory.Annotation)
                {
                    switch (status)
                    {
                        case MessageInstance.MessageStatus.UnSent:
                            DocumentProcessMessageBrokerPublished pubLoggingItem = AuditEntry.NewEntry<DocumentProcessMessageBrokerPublished>(session);
                            pubLoggingItem.MsgTypeName = msgTypeName;
                            pubLoggingItem.ObjectID = obObjectID;
                            pubLoggingItem.MsgID = msgID;
                            pubLoggingItem.Save();
                            break;

                        case MessageInstance.MessageStatus.PendingCompletion:
                            DocumentProcessMessageBrokerResponseCompleted reSuccessLoggingItem = AuditEntry.NewEntry<DocumentProcessMessageBrokerResponseCompleted>(session);
                            reSuccessLoggingItem.MsgTypeName = msgTypeName;
                            reSuccessLoggingItem.ObjectID = obObjectID;
                            reSuccessLoggingItem.MsgID = msgID;
                            reSuccessLoggingItem.Save();
                            break;

                        case MessageInstance.MessageStatus.FailedData:
                            DocumentProcessMessageBrokerDataError failedDataLoggingItem = AuditEntry.NewEntry<DocumentProcessMessageBrokerDataError>(session);
                            failedDataLoggingItem.MsgTypeName = msgTypeName;
                            failedDataLoggingItem.ObjectID = obObjectID;
                            failedDataLoggingItem.MsgID = msgID;
                            failedDataLoggingItem.Save();
                            break;

                        case MessageInstance.MessageStatus.FailedSend:
                            DocumentProcessMessageBrokerSystemError failedSendLoggingItem = AuditEntry.NewEntry<DocumentProcessMessageBrokerSystemError>(session);
                            failedSendLoggingItem.MsgTypeName = msgTypeName;
                            failedSendLoggingItem.ObjectID = obObjectID;
                            failedSendLoggingItem.MsgID = msgID;
                            failedSendLoggingItem.Save();
                            break;

                        default:
                            break;
                    }
                }
            }
        }
    }
}
