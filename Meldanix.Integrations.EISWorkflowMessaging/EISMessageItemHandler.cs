/*
 * Moves message items through the integration gateway. It creates, validates and stores message
 * items, then either places them in a workflow lifecycle or fires an on-ramp system event whose
 * actions are expected to store a response. Handlers are per data source and come from
 * GetMessageItemHandler, which passes the private loader to a per-data-source object store. Most
 * submission paths go through CreateMessageItem (schema check for XML types, then save) and then
 * AddDataItemToWorkflow or AddDataItemToSystemEvent. The class also applies XPath queries,
 * expressions and XSLT transforms to stored items, and wraps data-access calls for blobs, status,
 * retries and completion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using Meldanix.Common.Core;



using Meldanix.Data.Legacy;
using Meldanix.Integrations.Server;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Integrations;
using KeysetData = Meldanix.Core.KeysetData;
using Meldanix.Integrations.EISWorkflowMessaging.BusinessObjects;
using Meldanix.Core.Audit;

using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Types;
using Meldanix.Common.Core.Keywords;
using Meldanix.Expressions;
using System.Xml.XPath;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using Microsoft.Extensions.Logging;
using Meldanix.Expressions.Extensions.Workflow;
using Guard = Meldanix.Common.Guard;
using Meldanix.Expressions.Extensions.EISWorkflowMessaging;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Each instance is bound to one data source name, set at construction. Most data-access
    /// helpers open a fresh EISMessageItemDataAccess against that name on every call.
    /// </summary>
    public class EISMessageItemHandler
    {
        const string AutofillKeysetRootNode = "AutofillKeyset";
        const string PrimaryKeyNode = "PrimaryKey";
        /// <summary>
        /// Namespace of the autofill request and response documents. CreateKeysetData binds it to
        /// the prefix ns0 when querying the response, so response elements outside this namespace
        /// are not matched.
        /// </summary>
        const string TargetNamespace = "http://meldanix.integrations.his.afks";
        /// <summary>
        /// SecondaryKeysNode and SecondaryKeyRecordNode are joined under the message type's root
        /// element to form the record path used by CreateKeysetData.
        /// </summary>
        const string SecondaryKeysNode = "SecondaryKeys";
        const string SecondaryKeyRecordNode = "SecondaryKeyRecord";

        /// <summary>
        /// Placeholders: {0} is the root element, {1} is the primary key element name and {2} is
        /// the already escaped key value. For example, root "CustLookup", key "AcctNo" and value
        /// "A&amp;1" give &lt;CustLookup
        /// xmlns="..."&gt;&lt;PrimaryKey&gt;&lt;AcctNo&gt;A&amp;amp;1&lt;/AcctNo&gt;&lt;/PrimaryKey&gt;&lt;/CustLookup&gt;.
        /// </summary>
        const string MessageContent = "<{0} xmlns=\"" + TargetNamespace + "\"><PrimaryKey><{1}>{2}</{1}></PrimaryKey></{0}>";

        /// <summary>
        /// Snapshot of the on-ramp options taken when the handler is constructed. The lookup
        /// methods below call GetOnRampOptions again instead of reading this field.
        /// </summary>
        private EISGatewayOnRampOptionsList _onrampOptionsList;

        private readonly ILifeCycleProvider _lifeCycleProvider;
        /// <summary>
        /// Data source for lifecycle lookups and data access. It can differ from
        /// session.DataSourceName, which some methods use instead.
        /// </summary>
        private string _datasourceName = string.Empty;
        /// <summary>
        /// Built on first use by GetExpressionLanguage and then shared by every evaluator this
        /// handler creates.
        /// </summary>
        private ILanguage _expressionLanguage;
        /// <summary>
        /// Guards the one-time construction of _expressionLanguage.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Private, so callers obtain instances through GetMessageItemHandler. Resolves the
        /// lifecycle provider and loads the on-ramp options once here.
        /// </summary>
        private EISMessageItemHandler(string datasourcename)
        {
            _lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
            _datasourceName = datasourcename;
            _onrampOptionsList = GetOnRampOptions();
        }

        /// <summary>
        /// Returns the handler that the persistent object store keeps for this data source name.
        /// The store is given loader as the factory for building one.
        /// </summary>
        public static EISMessageItemHandler GetMessageItemHandler(string dataSourceName)
        {
            return Meldanix.Core.PersistentDataSourceObjects.GetObject<EISMessageItemHandler>(dataSourceName, loader);
        }

        private static EISMessageItemHandler loader(string datasourceName)
        {
            return new EISMessageItemHandler(datasourceName);
        }

        /// <summary>
        /// Reloads all on-ramp options from the database on each call before searching by ID. The
        /// result is whatever Find yields when no match exists.
        /// </summary>
        public EISGatewayOnRampOptions GetOnRampOptionsFromID(long onRampOptionsId)
        {
            return GetOnRampOptions().Find(onRampOptionsId);
        }

        /// <summary>
        /// Searches a fresh load of the options for the first entry whose OperationNum equals the
        /// given web operation ID.
        /// </summary>
        public EISGatewayOnRampOptions GetOnRampOptionsFromOperationID(long wspWebOperationId)
        {
            return GetOnRampOptions().Find(or => or.OperationNum == wspWebOperationId);
        }

        /// <summary>
        /// Loads every on-ramp option and attaches its operation definition. Options whose
        /// OperationNum is zero or negative are returned without an operation. The operation list
        /// is fetched again for each item that has an operation.
        /// </summary>
        private EISGatewayOnRampOptionsList GetOnRampOptions()
        {
            EISMessageItemDataAccess eismessageaccess = new EISMessageItemDataAccess(_datasourceName);
            EISGatewayOnRampOptionsList onrampList = eismessageaccess.GetOnRampOptions();
            foreach (var item in onrampList)
            {
                if (item.OperationNum > 0)
                {
                    var operation = eismessageaccess.GetOperations().Find(item.OperationNum);
                    item.SetOperation(operation);
                }
            }
            return onrampList;
        }

        /// <summary>
        /// Only options tied to an operation (OperationNum &gt; 0) are supported; any other options
        /// throw. HTTP properties are built only when the options allow message properties and a
        /// headers element is given; otherwise the on-ramp is created with null properties.
        /// </summary>
        public EisOnRamp CreateEisOnRamp(Element headersElement, EISGatewayOnRampOptions onRampOptions)
        {
            Guard.VerifyArgumentNotNull(onRampOptions, "EISGatewayOnRampOptions");

            EisOnRamp eisOnRamp = null;

            if (onRampOptions.OperationNum > 0)
            {
                HttpOnRampProperties headersProp = null;

                if (onRampOptions.IsMsgPropertiesSupported && headersElement != null)
                {
                    headersProp = new HttpOnRampProperties();
                    // The headers element must carry "verb" and "onrampname" entries. The query,
                    // header and URL parameter lists that follow are optional.
                    headersProp.HttpVerb = headersElement["verb"].ToString();
                    headersProp.OnRampName = headersElement["onrampname"].ToString();

                    // The as cast yields null when the entry is missing or is not an ElementList,
                    // and that part is then skipped. Each list entry contributes its "name" and
                    // "val" values.
                    ElementList queryList = headersElement["queryList"] as ElementList;
                    if (queryList != null)
                    {
                        foreach (Element queryItem in queryList)
                        {
                            headersProp.QueryParameters.Add(queryItem["name"].ToString(), queryItem["val"].ToString());
                        }
                    }

                    ElementList headerList = headersElement["headerList"] as ElementList;
                    if (headerList != null)
                    {
                        foreach (Element headerItem in headerList)
                        {
                            headersProp.Headers.Add(headerItem["name"].ToString(), headerItem["val"].ToString());
                        }
                    }

                    ElementList urlParams = headersElement["urlParams"] as ElementList;
                    if (urlParams != null)
                    {
                        foreach (Element headerItem in urlParams)
                        {
                            headersProp.UrlParameters.Add(headerItem["name"].ToString(), headerItem["val"].ToString());
                        }
                    }
                }

                eisOnRamp = new WebServicePublishingOnRamp(onRampOptions, headersProp);
            }
            else
            {
                throw new Exception("OnRamp type not supported.");
            }
            return eisOnRamp;
        }

        /// <summary>
        /// Stores the submitted stream as a new message item and places its work item in the
        /// on-ramp's lifecycle, returning the new item ID. The lifecycle is resolved against the
        /// session's data source. If the item type is not among the lifecycle's associated item
        /// types, it throws before anything is stored.
        /// </summary>
        public long SubmitMessageItem(Core.Session session, SubmitOnRampMessageItemArgs submitArgs)
        {
            Guard.VerifyArgumentNotNull(submitArgs, "SubmitOnRampMessageItemArgs cannot be null");

            long mlcID = submitArgs.EisOnRamp.OnRampOptions.MessageLifeCycleID;

            var Lifecycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, submitArgs.EisOnRamp.OnRampOptions.MessageLifeCycleID);

            // Throws, reporting the lifecycle ID, when the on-ramp's lifecycle cannot be found.
            EISServiceUtil.VerifyArgumentNotNull(Lifecycle, "LifeCycle", mlcID);

            // Verify that the submitted message item is applicable to the lifecycle in the on-ramp
            if (Lifecycle.AssociatedItemTypeIDs.FirstOrDefault(it => it.ItemTypeID == submitArgs.EisMessageItemType.ID) != null)
            {
                EISMessageItem messageItem = CreateMessageItem(session, submitArgs);

                // CreateMessageItem has already saved the item, so an exception while adding it to
                // the workflow leaves that saved item in place.
                AddDataItemToWorkflow(session, messageItem, mlcID);

                var logger = new CreateMessageItemLoggingContext(CreateMessageItemLoggingContext.Source.OnRamp, submitArgs.EisOnRamp.OnRampOptionsID);
                logger.LogCreateMessageItem(session, messageItem.ID, submitArgs.EisMessageItemType.ID);

                return messageItem.ID;
            }

            throw new Exception(string.Format("MessageItemType '{0}' is not assigned to the On-Ramp Lifecycle '{1}'.", submitArgs.EisMessageItemType.Name, Lifecycle.Name));
        }

        /// <summary>
        /// Copies the item's data blob and its Request-usage properties into a new item of the same
        /// type, with the original as the source. The new item's work item is then added to the
        /// destination lifecycle. The original item is not modified here.
        /// </summary>
        public MessageItemWorkItem TransitionMessageItem(Core.Session session, EISMessageItem messageItem, long destinationLifecycleID)
        {
            EISMessageItemDataAccess eisDAO = new EISMessageItemDataAccess(session);
            EisMessageItemProperties messageItemProperties = eisDAO.GetPropertyList(messageItem.ID, EisMessageItemProperty.MessageItemPropertyUsage.Request);

            // The properties travel with the arguments so that CreateMessageItem can save them
            // with the copy when StoreMessageItemProperties is set.
            CreateMessageItemArgsWithProps createMsgItemArgs = new CreateMessageItemArgsWithProps(messageItem.MessageItemType, GetBlobDataAsStream(messageItem.DataBlobNum), messageItem.ID, messageItemProperties);

            EISMessageItem transitionedMessageItem = CreateMessageItem(session, createMsgItemArgs);

            var logger = new CreateMessageItemLoggingContext(CreateMessageItemLoggingContext.Source.Transition, messageItem.ID);
            logger.LogCreateMessageItem(session, transitionedMessageItem.ID, transitionedMessageItem.MessageItemType.ID);

            MessageItemWorkItem mw = MessageItemWorkItem.CreateNewMessageItemWorkItem(session, transitionedMessageItem, ContainerItemSource.OnRamp);
            // As in AddDataItemToWorkflow, the container is stored before the work item joins the
            // lifecycle.
            mw.Container.StoreContainer(session);

            var workflowService = ServiceProvider.GetRequiredService<IWorkflowService>();
            // The destination lifecycle is resolved against the handler's data source, not the
            // session's.
            workflowService.AddWorkItemToLifeCycle(session, mw, _lifeCycleProvider.GetLifeCycle(_datasourceName, destinationLifecycleID), null);
            return mw;
        }

        /// <summary>
        /// Stores the raw payload as its own item, then normalizes it into zero or more strings.
        /// Each string is submitted through SubmitMessageItem as a NormalizedMessageItemType item,
        /// with the raw item as its source. The returned IDs follow normalization order. The raw
        /// item is marked completed in the finally block, whether normalization succeeds or throws.
        /// </summary>
        public List<long> SubmitNonXmlMessageItem(Core.Session session, SubmitNonXmlMessageItemArgs nonXmlSubmitArgs)
        {
            Guard.VerifyArgumentNotNull(nonXmlSubmitArgs, "SubmitNonXmlMessageItemArgs cannot be null");

            EISMessageItem submittedMessageItem = CreateMessageItem(session, nonXmlSubmitArgs);

            var logContext = new CreateMessageItemLoggingContext(CreateMessageItemLoggingContext.Source.NonXml, null);
            logContext.LogCreateMessageItem(session, submittedMessageItem.ID, nonXmlSubmitArgs.EisMessageItemType.ID);

            try
            {
                List<long> normalizedMessageItemIds = new List<long>();
                string nonXmlMessageItemString = MessagingUtilities.GenerateStringFromStream(nonXmlSubmitArgs.XmlMessageStream);
                MessageItemNormalizationService service = new MessageItemNormalizationService(session, nonXmlSubmitArgs);
                foreach (var normalizedMessageItemString in service.NormalizeMessageItem(nonXmlMessageItemString))
                {
                    SubmitOnRampMessageItemArgs submitOnRampArgs = new SubmitOnRampMessageItemArgs(nonXmlSubmitArgs.NormalizedMessageItemType,
                                                                                                    MessagingUtilities.GenerateStreamFromString(normalizedMessageItemString, false, false),
                                                                                                    nonXmlSubmitArgs.EisOnRamp,
                                                                                                    submittedMessageItem.ID);
                    // Each normalized item must pass SubmitMessageItem's lifecycle item-type
                    // check. A failure stops the loop, and items submitted before it remain
                    // stored.
                    normalizedMessageItemIds.Add(SubmitMessageItem(session, submitOnRampArgs));
                }
                return normalizedMessageItemIds;
            }
            finally
            {
                submittedMessageItem.MarkCompleted(session);
            }
        }

        /// <summary>
        /// Synchronous submission: stores the item, fires the on-ramp's system event and returns
        /// the response that the event's workflow actions stored. If no response blob was set, it
        /// throws after the item was stored and the event ran, and the creation is not logged.
        /// </summary>
        public long SubmitMessageItemtoSystemEvent(Core.Session session, SubmitOnRampMessageItemArgs submitArgs, out string response)
        {
            Guard.VerifyArgumentNotNull(submitArgs, "SubmitOnRampMessageItemArgs cannot be null");

            EISMessageItem messageItem = CreateMessageItem(session, submitArgs);

            AddDataItemToSystemEvent(session, messageItem, submitArgs.EisOnRamp.OnRampOptionsID);

            // Reloaded so that ResponseBlobNum reflects what the event's actions recorded on the
            // stored item.
            messageItem = EISMessageItem.FromID(session, messageItem.ID);

            if (messageItem.ResponseBlobNum > 0)
            {
                response = GetBlobData(messageItem.ResponseBlobNum);
            }
            else
            {
                throw new Exception("The response was not configured using the set response Workflow Action.");
            }

            var logContext = new CreateMessageItemLoggingContext(CreateMessageItemLoggingContext.Source.OnRamp, submitArgs.EisOnRamp.OnRampOptionsID);
            logContext.LogCreateMessageItem(session, messageItem.ID, messageItem.MessageItemTypeId);

            return messageItem.ID;
        }

        /// <summary>
        /// Finds the on-ramp registered for this keyset under the AutofillKeyset category and sends
        /// a request carrying the primary value. It runs the request through the system event and
        /// parses the stored response into KeysetData records. Any exception, including a missing
        /// on-ramp or response, is logged and rethrown.
        /// </summary>
        public IEnumerable<KeysetData> SubmitMessageToExternalAutofillOnRamp(Core.Session session, Core.Keyset keyset, string primaryValue)
        {
            try
            {
                // The keyset's first keyword type is treated as the primary key. Its name becomes
                // the request element and its ID the primary keyword's type.
                KeywordType primaryKeywordType = keyset.KeywordTypes[0];

                EISGatewayOnRampOptions keysetReceiverOnRamp = GetOnRampOptions().Find(or => or.ObjectID == keyset.ID && or.ObjectType == EISCategory.AutofillKeyset);

                if (keysetReceiverOnRamp != null)
                {
                    EISMessageItemType MsgItemType = EISMessageItemType.FromID(session, keysetReceiverOnRamp.MessageItemTypeID);

                    // A null keyword type name is replaced by an empty string before it is turned
                    // into a valid XML element name.
                    string contentToMessageItem = createMessageItemContent(MsgItemType.XsdRootName, EISServiceUtil.GetValidXMLName(primaryKeywordType.Name ?? ""), primaryValue, keyset.ID);

                    CreateMessageItemArgs createMsgItemArgs = new CreateMessageItemArgs(MsgItemType, MessagingUtilities.GenerateStreamFromString(contentToMessageItem, false, false), 0);

                    EISMessageItem messageItem = CreateMessageItem(session, createMsgItemArgs);

                    AddDataItemToSystemEvent(session, messageItem, keysetReceiverOnRamp.ID);

                    messageItem = EISMessageItem.FromID(session, messageItem.ID);

                    string autofillKeysetData = string.Empty;

                    if (messageItem.ResponseBlobNum > 0)
                    {
                        autofillKeysetData = GetBlobData(messageItem.ResponseBlobNum);
                    }
                    else
                    {
                        throw new Exception("The response was not configured using the set response Workflow Action.");
                    }

                    // The operation's items map response element names (CanonicalName) to keyword
                    // type IDs (ObjectID) in CreateKeysetData.
                    var opItemsList = GetOpItems(keysetReceiverOnRamp.OperationNum);

                    return CreateKeysetData(session, keyset, opItemsList, primaryValue, primaryKeywordType.ID, MsgItemType.XsdRootName, autofillKeysetData);
                }
                else
                {
                    throw new Exception($"Cannot find HIS On-Ramp for External Autofill Keyset '{keyset.Name}'");
                }

            }
            catch (Exception ex)
            {
                Logger.ILogger.LogErrorProfile(LogLevel.Error, ex, null);
                // A bare throw rethrows the same exception with its original stack trace after
                // logging.
                throw;
            }
        }

        /// <summary>
        /// Only the value is escaped with SecurityElement.Escape, turning &lt;, &gt;, &amp;, quotes
        /// and apostrophes into entities. The root and key names are inserted as given, and
        /// autofillKeysetID is not used in the content.
        /// </summary>
        private static string createMessageItemContent(string rootNode, string primaryKeyName, string primarykeyValue, long autofillKeysetID)
        {
            return string.Format(MessageContent, rootNode, primaryKeyName, System.Security.SecurityElement.Escape(primarykeyValue)) ;
        }

        /// <summary>
        /// Produces one KeysetData per SecondaryKeyRecord element in the response; no matching
        /// records give an empty list. Each record's keywords start with the primary keyword. A
        /// keyword is then added for each child with non-empty text whose local name matches an
        /// operation item; unmatched children are dropped.
        /// </summary>
        private static List<KeysetData> CreateKeysetData(Core.Session session, Core.Keyset keyset, EISGatewayOpItemList opItemsList, string primaryValue, long primaryKeytypeid,
            string rootNode, string autofillKeysetData)
        {
            // One primary keyword instance is created here and added to every record's keyword
            // list.
            var primaryKeyword = EISServiceUtil.CreateKeywordWithValue(primaryValue, session, primaryKeytypeid);

            List<KeysetData> keysetDataToReturn = new List<KeysetData>();

            XmlDocument xDoc = new XmlDocument();
            xDoc.SecureLoadXml(autofillKeysetData);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xDoc.NameTable);
            nsmgr.AddNamespace("ns0", TargetNamespace);
            // With root "CustLookup", the path is
            // //ns0:CustLookup/ns0:SecondaryKeys/ns0:SecondaryKeyRecord, where ns0 is
            // TargetNamespace.
            foreach (XmlNode secondaryKeyRecord in xDoc.SelectNodes(("//ns0:" + rootNode
                                    + ("/ns0:" + (SecondaryKeysNode + ("/ns0:" + SecondaryKeyRecordNode))))
                                    , nsmgr))

            {
                KeywordList keywordList = new KeywordList();
                keywordList.Add(primaryKeyword);

                //Get keyword name and inner text of all XML from the Record to be added to the KeysetData
                foreach (XmlNode child in secondaryKeyRecord.ChildNodes)
                {
                    // InnerText includes descendant text. Children with empty text are skipped so
                    // that they add no blank keywords.
                    if (!string.IsNullOrEmpty(child.InnerText))
                    {
                        // The InvariantCulture comparison is case-sensitive, so an element
                        // "acctno" does not match the canonical name "AcctNo".
                        var op = opItemsList.Find(op => string.Equals(op.CanonicalName, child.LocalName, StringComparison.InvariantCulture));
                        if (op != null)
                        {
                            keywordList.Add(EISServiceUtil.CreateKeywordWithValue(child.InnerText, session, op.ObjectID));
                        }
                    }
                }
                KeysetData ksToReturn = new KeysetData(session, keyset);
                ksToReturn.SetKeysetValuesFromKeywords(keywordList);
                keysetDataToReturn.Add(ksToReturn);

            }

            return keysetDataToReturn;
        }

        /// <summary>
        /// For XML-format types, the stream is validated against the type's schema before any item
        /// exists, so invalid XML throws with nothing created. Other formats skip validation. The
        /// item record is then created through its type and saved with the stream.
        /// </summary>
        public EISMessageItem CreateMessageItem(Core.Session session, CreateMessageItemArgs createArgs)
        {
            Guard.VerifyArgumentNotNull(createArgs, "CreateMessageItemArgs cannot be null");

            if (createArgs.EisMessageItemType.FormatType == Configuration.Repository.EISMessageItemTypeFormat.XML)
            {
                EISWorkflowMessagingUtility.ValidateXmlAgainstSchema(session, createArgs.XmlMessageStream,
                    createArgs.EisMessageItemType);
            }

            EISMessageItem messageItem = createArgs.EisMessageItemType.CreateMessageItem(session, createArgs.TransformSourceMessageItemID);

            // Properties are passed to Save only when the arguments request storing them;
            // otherwise null is passed.
            var msgItemProperties = createArgs.StoreMessageItemProperties ? createArgs.MessageItemProperties : null;
            messageItem.Save(createArgs.XmlMessageStream, msgItemProperties);

            return messageItem;
        }

        /// <summary>
        /// Resolves the lifecycle against the handler's data source. The work item's container is
        /// stored before the work item is added to the lifecycle.
        /// </summary>
        private void AddDataItemToWorkflow(Core.Session session, EISMessageItem messageItem, long lifeCycleID)
        {
            var workflowService = ServiceProvider.GetRequiredService<IWorkflowService>();
            var lifeCycle = _lifeCycleProvider.GetLifeCycle(_datasourceName, lifeCycleID);

            MessageItemWorkItem mw = MessageItemWorkItem.CreateNewMessageItemWorkItem(session, messageItem, ContainerItemSource.OnRamp);

            mw.Container.StoreContainer(session);
            workflowService.AddWorkItemToLifeCycle(session, mw, lifeCycle, null);
        }

        /// <summary>
        /// DeferStore is set while the system event runs. The finally block clears it and stores
        /// the container once, whether or not the event throws.
        /// </summary>
        private void AddDataItemToSystemEvent(Core.Session session, EISMessageItem messageItem, long OnRampOptionsId)
        {
            MessageItemWorkItem mw = MessageItemWorkItem.CreateNewMessageItemWorkItem(session, messageItem, ContainerItemSource.OnRamp);
            mw.Container.DeferStore = true;
            try
            {
                // Firing a 'System Event' triggers WFActions tied to the OnRamp which do the actual workflow submission.
                Meldanix.Workflow.Core.Module.ExecuteSystemEventForSourceCategoryAndID(session, mw, new TaskExecutorSettings(),
                    Meldanix.Workflow.WorkflowEventSource.EISOnRamp, (long)Meldanix.Workflow.WorkflowSourceCategory.OnRamp, OnRampOptionsId);
            }
            finally
            {
                mw.Container.DeferStore = false;
                mw.Container.StoreContainer(session);
            }
        }

        /// <summary>
        /// Returns the database server's current time, which MarkMessageItemasComplete uses for
        /// completion dates.
        /// </summary>
        public DateTime GetCurrentDateTime(string dataSourceName)
        {
            EISMessageItemDataAccess eisDAO = new EISMessageItemDataAccess(dataSourceName);
            return eisDAO.GetDatabaseTime();
        }
        #region Blob retrieval
        /// <summary>
        /// Each blob helper opens a new data-access object on the handler's data source and returns
        /// its result unchanged.
        /// </summary>
        public string GetConfigBlobData(long blobnum)
        {
            EISMessageItemDataAccess eisDAO = new EISMessageItemDataAccess(_datasourceName);
            return eisDAO.GetConfigBlobDataAsString(blobnum);
        }

        public string GetBlobData(long blobnum)
        {
            EISMessageItemDataAccess eisDAO = new EISMessageItemDataAccess(_datasourceName);
            return eisDAO.GetBlobDataAsString(blobnum);
        }

        public EISGatewayOpItemList GetOpItems(long operationNum)
        {
            EISMessageItemDataAccess eisDAO = new EISMessageItemDataAccess(_datasourceName);
            return eisDAO.GetOpItemsByOperationID(operationNum);
        }

        public string GetOffRampConfigBlobData(long blobnum)
        {
            EISMessageItemDataAccess eisDAO = new EISMessageItemDataAccess(_datasourceName);
            return eisDAO.GetOffRampConfigBlobAsString(blobnum);
        }

        public Stream GetBlobDataAsStream(long blobnum)
        {
            EISMessageItemDataAccess eisDAO = new EISMessageItemDataAccess(_datasourceName);
            return eisDAO.GetBlobDataAsStream(blobnum);
        }
        #endregion

        #region Message management

        /// <summary>
        /// Wraps the response string in a stream, hands it to the stream overload, and disposes the
        /// stream once that call returns.
        /// </summary>
        public long SetMessageItemResponse(EISMessageItem messageItem, string responseMessageString)
        {
            using (Stream stream = Meldanix.Integrations.MessagingUtilities.GenerateStreamFromString(responseMessageString, false, false))
                return SetMessageItemResponse(messageItem, stream);
        }
        /// <summary>
        /// This method is the companion to the SubmitMessageItem. Together, these methods are 
        /// used to submit a message item and store a response for the submitting application/service/onramp.
        /// </summary>
        public long SetMessageItemResponse(EISMessageItem messageItem, Stream responseMessageStream)
        {
            EISMessageItemDataAccess eisDAO = new EISMessageItemDataAccess(_datasourceName);
            return eisDAO.SetMessageItemResponse(messageItem, responseMessageStream);
        }

        public long UpdateMessageItem(EISMessageItem messageItem)
        {
            EISMessageItemDataAccess eisDAO = new EISMessageItemDataAccess(_datasourceName);
            return eisDAO.UpdateMessageItem(messageItem);
        }

        /// <summary>
        /// Stamps the completion date with database time. Returns true only when the update reports
        /// exactly one affected row.
        /// </summary>
        public bool MarkMessageItemasComplete(Core.Session session, EISMessageItem messageItem)
        {
            messageItem.CompletedDate = GetCurrentDateTime(session.DataSourceName);
            return (this.UpdateMessageItem(messageItem) == 1);
        }

        /// <summary>
        /// Returns an empty string when the archived item has no data blob (DataBlobNum 0);
        /// otherwise it returns the blob's text.
        /// </summary>
        public string GetArchivedMessageItemBlobData(Core.Session session, long msgItemID)
        {
            EISMessageItemDataAccess eisDAO = new EISMessageItemDataAccess(_datasourceName);
            string bResponse = string.Empty;
            if (ArchivedMessageItem.FromID(session, msgItemID).DataBlobNum != 0)
            {
                bResponse = GetBlobData(ArchivedMessageItem.FromID(session, msgItemID).DataBlobNum);
            }
            return bResponse;
        }

        #endregion

        /// <summary>
        /// XML types check for stored message instances and JSONXML types check for instance
        /// references. Any other format returns false.
        /// </summary>
        public bool CheckMsgInstanceAvailabilityForMsgItemType(Core.Session session, long msgItemTypeID)
        {
            EISMessageItemDataAccess eisDAO = new EISMessageItemDataAccess(_datasourceName);
            EISMessageItemType msgItemType = EISMessageItemType.FromID(session.DataSourceName, msgItemTypeID);
            if (msgItemType.FormatType == Configuration.Repository.EISMessageItemTypeFormat.XML)
            {
                return eisDAO.CheckMessageInstanceExists(msgItemTypeID);
            }
            else if (msgItemType.FormatType == Configuration.Repository.EISMessageItemTypeFormat.JSONXML)
            {
                return eisDAO.CheckMsgInstanceReferenceExists(msgItemTypeID);
            }

            return false;
        }



        /// <summary>
        /// True when the data layer reports at least one updated row.
        /// </summary>
        public bool IncrementMessageItemRetryCount(EISMessageItem msgItem)
        {
            EISMessageItemDataAccess eisDAO = new EISMessageItemDataAccess(_datasourceName);
            return eisDAO.IncrementRetryCount(msgItem) > 0;
        }

        /// <summary>
        /// True when the status update reports at least one affected row.
        /// </summary>
        public bool SetMessageItemStatus(EISMessageItem msgItem, EISMessageItem.MessageItemStatus status)
        {
            EISMessageItemDataAccess eisDAO = new EISMessageItemDataAccess(_datasourceName);
            return eisDAO.UpdateMessageItemStatus(msgItem, status) > 0;
        }

        /// <summary>
        /// Evaluates one XPath against the item's stored blob with DTDs ignored, stripping
        /// namespaces first when the XPath asks for it. If an expression is configured, each match
        /// is replaced by its result; a null result becomes an empty string. A match whose
        /// evaluation fails keeps its original value.
        /// </summary>
        public List<object> ApplyXPathToMessageItem(Core.Session session, EISMessageItem messageItem,
            EISMessageItemXPath msgItemXPath, IPropertyBag wfProps, CallerTrace callerTrace)
        {
            Stream msgItemData = messageItem.GetMessageBlob(session);
            // Throws, reporting the blob number, when the item has no stored message data.
            MessagingUtilities.VerifyArgumentNotNull(msgItemData, "EISMessageItem.DataBlobNum", messageItem.DataBlobNum);
            List<object> xPathMatches;

            XmlReaderSettings xmlSettings = new XmlReaderSettings();
            xmlSettings.DtdProcessing = DtdProcessing.Ignore;
            using (var reader = XmlReader.Create(new StreamReader(msgItemData), xmlSettings))
            {
                if (msgItemXPath.IgnoreNamespaces)
                {
                    using (var noNSreader = MessagingUtilities.RemoveAllXmlNamespaces(reader))
                    {
                        xPathMatches = MessagingUtilities.EvalulateXPath(new XPathDocument(noNSreader), msgItemXPath.XPathExpression);
                    }
                }
                else
                {
                    xPathMatches = MessagingUtilities.EvalulateXPath(new XPathDocument(reader), msgItemXPath.XPathExpression);
                }
            }

            if (!string.IsNullOrWhiteSpace(msgItemXPath.Expression))
            {
                MessageItemExpressionEvaluator evaluator = new MessageItemExpressionEvaluator(session, GetExpressionLanguage(), callerTrace);
                evaluator.AddPropertyBagContext(wfProps);
                // For example, with matches ["5", "7"] where the second evaluation throws, the
                // list becomes [result1, "7"]. EvaluateExpression returns false for the failure,
                // so that entry is left alone.
                for (int i = 0; i < xPathMatches.Count; i++)
                {
                    object result = null;
                    if(evaluator.EvaluateExpression(msgItemXPath.Expression, xPathMatches[i], out result))
                    {
                        if (result == null)
                        {
                            callerTrace(session, "Deleting match value due to null expression result. {0}", xPathMatches[i]);
                            // If expression result is Null, then we return Empty 
                            xPathMatches[i] = string.Empty;
                        }
                        else
                        {
                            callerTrace(session, "Setting property {0} to '{1}'", xPathMatches[i], result);
                            xPathMatches[i] = result;
                        }
                    }
                }
            }

            EISWorkflowMessagingLogger.LogMessageItemXPathApplied(session, messageItem.ID, msgItemXPath.ID);
            return xPathMatches;
        }

        /// <summary>
        /// Reads the blob once and evaluates namespace-ignoring XPaths against a single
        /// namespace-stripped document. It then rewinds and evaluates the remaining XPaths against
        /// a namespace-aware document. Results are keyed by XPath ID, so two entries with the same
        /// ID throw from Dictionary.Add. An empty list returns an empty dictionary without reading
        /// the blob.
        /// </summary>
        public Dictionary<long, List<object>> ApplyMultipleXPathsToMessageItem(Core.Session session, EISMessageItem messageItem, List<EISMessageItemXPath> msgItemXPathList,
            IPropertyBag wfProps, CallerTrace callerTrace)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Common.Guard.VerifyArgumentNotNull(messageItem, nameof(messageItem));

            Dictionary<long, List<object>> resultDictionary = new Dictionary<long, List<object>>();

            if (msgItemXPathList.Count > 0)
            {
                Stream msgItemData = messageItem.GetMessageBlob(session);
                MessagingUtilities.VerifyArgumentNotNull(msgItemData, "EISMessageItem.DataBlobNum", messageItem.DataBlobNum);
                XmlReaderSettings xmlSettings = new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Ignore,
                };
                using (StreamReader stream = new StreamReader(msgItemData))
                {
                    using (XmlReader reader = XmlReader.Create(stream, xmlSettings))
                    {
                        var ignoreNS = msgItemXPathList.FindAll(xp => xp.IgnoreNamespaces);

                        if (ignoreNS.Count > 0)
                        {
                            using (var noNSreader = MessagingUtilities.RemoveAllXmlNamespaces(reader))
                            {
                                XPathDocument doc = new XPathDocument(noNSreader);
                                foreach (var xp in ignoreNS)
                                {
                                    var xPathMatches = MessagingUtilities.EvalulateXPath(doc, xp.XPathExpression);
                                    // A whitespace-only expression passes this check, but
                                    // applyExpression then leaves the matches unchanged.
                                    if (!string.IsNullOrEmpty(xp.Expression))
                                    {
                                        applyExpression(session, callerTrace, xPathMatches, xp.Expression, wfProps);
                                    }
                                    resultDictionary.Add(xp.ID, xPathMatches);

                                    EISWorkflowMessagingLogger.LogMessageItemXPathApplied(session, messageItem.ID, xp.ID);
                                }
                            }
                        }
                    }
                    // Evaluate XPaths that don't ignore namespaces
                    msgItemData.Position = 0;
                    // Position was reset on the underlying stream just above, which requires the
                    // stream to be seekable. DiscardBufferedData drops the StreamReader's buffered
                    // characters so that the second reader starts from the beginning.
                    stream.DiscardBufferedData();

                    // XmlReader.Create over a TextReader leaves the input open by default, so
                    // disposing the first reader does not close the StreamReader reused here.
                    using (XmlReader reader = XmlReader.Create(stream, xmlSettings))
                    {
                        var respectNS = msgItemXPathList.FindAll(xp => !xp.IgnoreNamespaces);

                        if (respectNS.Count > 0)
                        {
                            var doc = new XPathDocument(reader);
                            foreach (var xp in respectNS)
                            {
                                var xPathMatches = MessagingUtilities.EvalulateXPath(doc, xp.XPathExpression);
                                if (!string.IsNullOrEmpty(xp.Expression))
                                {
                                    applyExpression(session, callerTrace, xPathMatches, xp.Expression, wfProps);
                                }
                                resultDictionary.Add(xp.ID, xPathMatches);

                                EISWorkflowMessagingLogger.LogMessageItemXPathApplied(session, messageItem.ID, xp.ID);
                            }
                        }
                    }
                }
            }

            return resultDictionary;
        }

        /// <summary>
        /// Shared post-processing for ApplyMultipleXPathsToMessageItem. It uses the same
        /// null-to-empty and keep-on-failure rules as ApplyXPathToMessageItem and changes the
        /// matches list in place.
        /// </summary>
        private void applyExpression(Core.Session session, CallerTrace callerTrace, List<object> matches, string expression, IPropertyBag wfProps)
        {
            MessageItemExpressionEvaluator evaluator = new MessageItemExpressionEvaluator(session, GetExpressionLanguage(), callerTrace);
            evaluator.AddPropertyBagContext(wfProps);

            if (!string.IsNullOrWhiteSpace(expression))
            {
                for (int i = 0; i < matches.Count; i++)
                {
                    object result = null;
                    if (evaluator.EvaluateExpression(expression, matches[i], out result))
                    {
                        if (result == null)
                        {
                            callerTrace(session, "Deleting match value due to null expression result. {0}", matches[i]);
                            // If expression result is Null, then we return Empty 
                            matches[i] = string.Empty;
                        }
                        else
                        {
                            callerTrace(session, "Setting property {0} to '{1}'", matches[i], result);
                            matches[i] = result;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the transformation's XSLT to the item's blob, with workflow properties available
        /// to the transform. The output is stored as a new item of the target type, with the
        /// original as its source. Going through CreateMessageItem means XML-format targets are
        /// schema-validated.
        /// </summary>
        public EISMessageItem ApplyTransformationToMessageItem(Core.Session session, EISMessageItem messageItem, EISMessageItemTransformation msgItemTransform, IPropertyBag wfProps)
        {
            System.Xml.Xsl.XslCompiledTransform xslTransform = msgItemTransform.Transformation;

            // Throws, reporting the transformation ID, when no compiled transform is available.
            EISServiceUtil.VerifyArgumentNotNull(xslTransform, "XslCompiledTransform", msgItemTransform.ID);

            Stream transformedMessageItemStream = MessagingUtilities.ApplyTransformation(messageItem.GetMessageBlob(session),
                xslTransform,
                wfProps);
            CreateMessageItemArgs createMsgItemArgs = new CreateMessageItemArgs(msgItemTransform.TargetMessageItemType, transformedMessageItemStream, messageItem.ID);

            EISMessageItem transformedMessageItem = CreateMessageItem(session, createMsgItemArgs);

            var logContext = new CreateMessageItemLoggingContext(CreateMessageItemLoggingContext.Source.TransFormation, msgItemTransform.ID);
            logContext.LogCreateMessageItem(session, transformedMessageItem.ID, msgItemTransform.TargetMessageItemTypeId);

            return transformedMessageItem;
        }

        /// <summary>
        /// Double-checked locking builds the language once per handler. The outer check avoids the
        /// lock after construction, and the inner check stops a second thread from rebuilding it.
        /// The language includes the property bag and message item extensions.
        /// </summary>
        public ILanguage GetExpressionLanguage()
        {
            if (_expressionLanguage == null)
            {
                lock (_lock)
                {
                    if (_expressionLanguage == null)
                    {
                        var languageDefinition = ServiceProvider.GetRequiredService<Meldanix.Expressions.ILanguageDefinitionProvider>().CreateLanguageDefinition();
                        languageDefinition.AddLanguageExtension(WFPropertyBagExtension.Instance);
                        languageDefinition.AddLanguageExtension(MessageItemExpressionExtension.Instance);

                        _expressionLanguage = languageDefinition.CreateLanguage();
                    }
                }
            }
            return _expressionLanguage;
        }

        public string GetSerializationTypeSchema(Core.Session session, long serializationTypeId)
        {
            // Throws, reporting the ID, when no serialization rule matches. The schema comes from
            // the type object built for that rule.
            EISSerializationRule serializationRule = EISSerializationRule.GetEISSerializationRules(session.DataSourceName).Find(serializationTypeId);
            EISServiceUtil.VerifyArgumentNotNull(serializationRule, "SerializationRule", serializationTypeId);

            return OnBaseObjectFactory.GetOnBaseType(session, serializationRule).GetMessageSchema();
        }

        public string GetMessageItemTypeSchema(Core.Session session, EISMessageItemType msgItemType)
        {
            return GetSerializationTypeSchema(session, msgItemType.SerializationRuleID);
        }

        /// <summary>
        /// Requires a positive serialization rule ID and a matching rule. Writes the object's
        /// content into a MemoryStream using the rule's format and returns it rewound to position
        /// 0. The caller then owns the stream. On failure the stream is disposed before the
        /// exception is rethrown.
        /// </summary>
        public Stream SerializeMessageItemType(Core.Session session, EISMessageItemType msgItemType, long objectID, SerializerOptions serializerOptions)
        {
            long serializationRule = msgItemType.SerializationRuleID;
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(msgItemType.SerializationRuleID, "Serialization Rule");

            EISSerializationRule os = EISSerializationRule.GetEISSerializationRules(session.DataSourceName).Find(serializationRule);
            MessagingUtilities.VerifyArgumentNotNull(os, "Serialization Rule", serializationRule);

            IMessageContent content = OnBaseObjectFactory.GetOnBaseObjectFactory(os.Operation.ObjectType)
                .GetObject(session, os, objectID).GetMessageContent(session, os, serializerOptions);

            Stream serializedContent = new MemoryStream();
            try
            {
                // The writer is disposed before Position is reset to 0.
                using (IFormatWriter writer = EISServiceUtil.CreateFormatWriter(os.Format, serializedContent))
                    content.FormatData(writer);

                serializedContent.Position = 0;
            }
            catch
            {
                serializedContent.Close();
                serializedContent.Dispose();
                throw;
            }

            return serializedContent;
        }

        #region Expression Evaluator
        /// <summary>
        /// Receives a composite format message and its arguments for tracing expression evaluation.
        /// </summary>
        public delegate void CallerTrace(Core.Session session, string msg, params object[] args);

        /// <summary>
        /// Wraps an evaluator created from the shared language, with its trace output routed to the
        /// caller's CallerTrace. Property bag contexts added to an instance are kept for all of its
        /// later evaluations.
        /// </summary>
        public class MessageItemExpressionEvaluator : IEISExpressionEvaluator
        {
            private List<IModuleEvaluateContext> _defaultContexts = new List<IModuleEvaluateContext>();
            private IEvaluator _evaluator;
            private CallerTrace _callerTrace;
            private Core.Session _session;

            public MessageItemExpressionEvaluator(Core.Session session, ILanguage language, CallerTrace callerTrace)
            {
                Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));
                Meldanix.Common.Guard.VerifyArgumentNotNull(language, nameof(language));
                Meldanix.Common.Guard.VerifyArgumentNotNull(callerTrace, nameof(callerTrace));

                _callerTrace = callerTrace;
                _session = session;

                var opt = ServiceProvider.GetRequiredService<IEvaluatorOptionsProvider>().CreateEvaluatorOptions();

                // Trace messages from the evaluator are forwarded as the format string, with no
                // arguments.
                opt.Trace =
                    delegate (string msg)
                    {
                        callerTrace(session, msg);
                        return;
                    };

                _evaluator = language.CreateEvaluator(opt);
            }

            public void AddPropertyBagContext(IPropertyBag propertyBag)
            {
                _defaultContexts.Add(WFPropertyBagExtension.Instance.CreateContext(propertyBag));
            }

            /// <summary>
            /// Returns true whenever evaluation completes, even with a null result. An exception is
            /// traced and gives false with a null result.
            /// </summary>
            public bool EvaluateExpression(string expression, object inValue, out object result)
            {
                //The value is passed as the message item context; the property bag contexts follow it.
                IEnumerable<IModuleEvaluateContext> contexts = CreateExpressionLanguageContexts(inValue);

                try
                {
                    result = _evaluator.Evaluate(expression, contexts);
                    return true;
                }
                catch (Exception ee)
                {
                    _callerTrace(_session, "Failed to evaluate expression " + ee.Message);
                }
                result = null;
                return false;
            }

            /// <summary>
            /// A lazy iterator that yields the message item context for the value first, then each
            /// property bag context in the order added.
            /// </summary>
            private IEnumerable<IModuleEvaluateContext> CreateExpressionLanguageContexts(object value)
            {
                yield return MessageItemExpressionExtension.Instance.CreateContext(value);

                foreach (IModuleEvaluateContext context in _defaultContexts)
                {
                    yield return context;
                }
            }
        }
        #endregion Expression Evaluator
    }
}
