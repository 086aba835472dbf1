/*
 * Flat facade of methods and properties, most named in a Prefix_Member form, covering automation
 * URIs, configuration, licensing, session caching and state, workflow, report publishing, script
 * descriptors, purging, XML and WCF calls, serialization and email. Context arrives as either an
 * ISession or a data source name string, and several members offer both as overloads. Many
 * parameters and return values are typed object, so the compiler checks none of them: callers must
 * pass and cast to the concrete types the implementation expects. ILegacyCoreAccess.WorkView hands
 * out this interface.
 */
namespace Meldanix.WorkView
{
    public interface ILegacyWorkView
    {
        /// <summary>
        /// Each of the five Automation_*_GetUri members returns a plain string rather than
        /// System.Uri; all take only long IDs except the filter form, which adds a constraint
        /// string, and the attribute form, which takes an attribute name and value instead of an
        /// object ID.
        /// </summary>
        string Automation_OpenWorkviewFilterAction_GetUri(long filterID, string constraint);
        string Automation_OpenWorkviewObjectByAttributeAction_GetUri(long clsID, string attrName, string attrValue);
        string Automation_OpenWorkviewObjectByIdAction_GetUri(long classID, long itemID);
        string Automation_OpenWorkflowLifecycleAction_GetUri(long lcid, long queueid);
        string Automation_ShowDocumentAction_GetUri(long docid);
        /// <summary>
        /// Typed long, the same key type that SessionCache_TryGetItem, SessionCache_AddItem and
        /// SessionCache_RemoveItem accept.
        /// </summary>
        long CacheKey_WVmapClassIDToWFLifeCycles { get; }
        string Config_GetErpDateFormat();
        string Config_WebServerBaseUrl { get; }
        /// <summary>
        /// Both this and CoreUtility_GetTempFileStorage return object, so callers cast to the type
        /// they need and a wrong cast fails only at run time.
        /// </summary>
        object ConverterFactory_GetConverter(Meldanix.IFileType fileType);
        object CoreUtility_GetTempFileStorage(Meldanix.ISession session);
        /// <summary>
        /// Takes the same rmmobilecomponentprop data object type that IMobileComponentProp wraps
        /// through IDataObjectContainer, plus the data source it belongs to.
        /// </summary>
        IMobileComponentProp CreateMobileComponentProp(string dataSourceName, FenteLor.rmmobilecomponentprop dObj);
        /// <summary>
        /// Returns a single byte array for the path, so any content it returns is held in memory at
        /// once.
        /// </summary>
        byte[] Public_Utility_ReadFile(string filepath);
        System.DateTime GetEpochToDateTime(long columnValue);
        string GetLocalizedAutoName(string dataSourceName, ConfigurationItemType itemType, long itemId, string fallbackValue);
        /// <summary>
        /// The two overloads differ only in how context is named, an ISession or a data source
        /// string; both take the same SessionLoggingType.
        /// </summary>
        Meldanix.WorkView.Fake.ISessionDiagnosticsHelper GetSessionDiagnosticsHelper(Meldanix.ISession session, Meldanix.WorkView.Fake.SessionLoggingType loggingType);
        Meldanix.WorkView.Fake.ISessionDiagnosticsHelper GetSessionDiagnosticsHelper(string dataSourceName, Meldanix.WorkView.Fake.SessionLoggingType loggingType);
        bool GetShouldCheckForLogging();
        Meldanix.ICoreObjectList<Meldanix.WorkView.IDocTypeAssociation> GetFormsForClass(Meldanix.ISession session, Meldanix.WorkView.IClass cls);
        void FullText_Insert(string dataSourceName, object ftPendingItem);
        bool LicenseManager_IsProductLicensed(string dataSourceName, ServerProductCode productCode);
        /// <summary>
        /// Pairs with ElementList_GetXmlString: one reads IFilterUserOverrideModel items from an
        /// XML string, the other writes a sequence of them back to one.
        /// </summary>
        Meldanix.ICoreObjectList<Meldanix.WorkView.IFilterUserOverrideModel> ElementList_CreateUserOverridesFromXml(string xml);
        string ElementList_GetXmlString(System.Collections.Generic.IEnumerable<IFilterUserOverrideModel> models);
        /// <summary>
        /// Both form creators return a long and report through ref string error; because it is ref,
        /// the caller must assign error before the call and can read it afterwards.
        /// </summary>
        long DocTypeAssociation_CreateEForm(Meldanix.WorkView.IDocTypeAssociation docTypeAssociation, Meldanix.ISession session, Meldanix.WorkView.IObject wvObject, ref string error);
        long DocTypeAssociation_CreateUnityForm(Meldanix.WorkView.IDocTypeAssociation docTypeAssociation, Meldanix.ISession session, Meldanix.WorkView.IObject wvObject, ref string error);
        string WorkViewUtilities_EscapeDBNamePartsIfNecessary(string nameToCheck);
        Meldanix.IUserInfo GetUser(string dataSourceName, string username);
        /// <summary>
        /// Takes the same three arguments as the widest ILicenseManager.AcquireLicense overload, in
        /// the same order, and likewise returns bool.
        /// </summary>
        bool WorkViewContext_AquireLicense(Meldanix.ISession session, bool consumeDeferredClientLicense, bool throwOnUnableToAcquireLicense);
        bool SecurityResolver_IsFilterAttachedToAnAutoFillKeywordSet(string dataSourceName, Meldanix.WorkView.IFilter filter);
        bool Session_Authentication_SignedProperties_ServiceLogin(Meldanix.ISession session);
        System.Collections.Generic.List<long> Module_GetObjectIDsByValue(Meldanix.ISession session, Meldanix.WorkView.IAttribute attribute, string userName, long maxResults);
        void Module_EnsureSessionDisconnectEventIsRegistered(Meldanix.ISession session);
        Meldanix.Workflow.Portfolios.IRelatedItemQueryOptions Workflow_CreateRelatedItemQueryOptions();
        Meldanix.Workflow.WorkItemQuery.Results.IRelatedWorkItemResults ReportProcessor_IteratePortfolioRelations_Setup(Meldanix.ISession session, string portfolioName, Meldanix.WorkView.IObject obj);
        object Document_GetMetadataValue(Meldanix.IDocument doc, string metaName);
        /// <summary>
        /// The revision form takes every argument of PublishAsNew plus the previous IDocument,
        /// placed before the document type; both return an IDocument.
        /// </summary>
        Meldanix.IDocument ReportProcessor_PublishAsNew(Meldanix.WorkView.IReportProcessor rptProcessor, Meldanix.IPageData data, Meldanix.IFileType fileType, Meldanix.IDocumentType documentType);
        Meldanix.IDocument ReportProcessor_PublishAsRevision(Meldanix.WorkView.IReportProcessor rptProcessor, Meldanix.IPageData data, Meldanix.IFileType fileType, Meldanix.IDocument previousDocument, Meldanix.IDocumentType documentType);
        /// <summary>
        /// Try pattern: the bool tells whether the long key was found and out objout carries the
        /// entry typed as object; the generic SessionCache_TryGetItem&lt;T&gt; avoids the cast.
        /// </summary>
        bool SessionCache_TryGetItem(Meldanix.ISession session, long key, out object objout);
        /// <summary>
        /// Two AddItem forms: this one returns a bool, the next returns nothing and adds a
        /// removeExisting flag.
        /// </summary>
        bool SessionCache_AddItem(Meldanix.ISession session, long key, object obj);
        void SessionCache_AddItem(Meldanix.ISession session, long key, object obj, bool removeExisting);
        /// <summary>
        /// Returns the removed entry as object; shouldDispose lets the caller choose disposal at
        /// removal.
        /// </summary>
        object SessionCache_RemoveItem(Meldanix.ISession session, long key, bool shouldDispose);
        /// <summary>
        /// Maps each ILifeCycle to a LifeCycleAssociatedItemType for a class ID; the dictionary is
        /// read-only to callers.
        /// </summary>
        System.Collections.Generic.IReadOnlyDictionary<Meldanix.Workflow.ILifeCycle, Meldanix.Workflow.LifeCycleAssociatedItemType> WorkflowModule_GetLifeCyclesForWorkItemTypeWithAssociations(Meldanix.ISession session, long classID);
        bool WorkflowModule_RemoveDocumentFromLifeCycle(Meldanix.ISession session, Meldanix.Workflow.IWorkItem item, Meldanix.Workflow.ILifeCycle lifeCycle);
        bool WorkflowModule_IsThereWFEventForItem(Meldanix.ISession session, long wfEventSource, long eventType, long ID);
        System.Collections.Generic.List<Meldanix.Workflow.Tasks.ExecutionResult> WorkflowModule_ExecuteSystemEventForSourceCategoryAndID(Meldanix.ISession session, Meldanix.Workflow.IWorkItem item, Meldanix.Workflow.Tasks.TaskExecutorSettings settings, long wfEventSource, long eventType, long itemTypeID);
        string WorkviewWorkItemQuery_GetSQLForObjectIDsInWFQueue(Meldanix.ISession session, Meldanix.Workflow.IQueue queue);
        System.Collections.Generic.List<Meldanix.Workflow.IWorkItem> WorkflowUtility_GetWorkItemCollectionForWorkflow(Meldanix.ISession session, Meldanix.Workflow.IWorkItem source, object collectionInfo);
        /// <summary>
        /// First of two PostLoad overloads: this one reads from an IDataReader, the other from
        /// IDisposableResults; the remaining arguments match.
        /// </summary>
        void WorkViewWorkItem_WorkItemResultsUtils_PostLoad(Meldanix.ISession session, IPropertyContainer workItem, System.Data.IDataReader reader, Meldanix.Workflow.IQueue queue, bool retrieveassignments);
        System.Collections.Generic.List<long> WorkflowUtility_GetAllSystemTaskIDsForWorkview(Meldanix.ISession session);
        Meldanix.ICoreObjectList<Meldanix.WorkView.IScreenAction> ScreenAction_GetScreenActionsByAction(string DataSourceName, long actionID);
        Meldanix.Keywords.IKeyword KeywordType_CreateKeyword(Meldanix.ISession session, Meldanix.Keywords.IKeywordType keytypeOfNewKey);
        /// <summary>
        /// Both Lob conversions take the System.Type explicitly, so a round trip must pass the same
        /// type in each direction.
        /// </summary>
        string Lob_ConvertObjectToXml(object obj, System.Type objType);
        object Lob_ConvertXmlToObject(string xml, System.Type objType);
        System.Net.NetworkCredential Wcf_GetNetworkCredential(string userName, string plainTextPassword);
        /// <summary>
        /// Wcf_GetProxyAssembly returns an AssemblyAndEndPoints for the same IWcfServiceProperties
        /// type this call takes; this call needs an Assembly and a ServiceEndpoint, the method XML
        /// and a service client name, and returns a WVInvokeResult.
        /// </summary>
        Meldanix.Common.Core.OnDemandDiagnostics.WVInvokeResult Wcf_Execute(System.Xml.XmlDocument methodXMLDoc, System.ServiceModel.Description.ServiceEndpoint endPoint, System.Reflection.Assembly assembly, string serviceClient, Meldanix.WorkView.XmlDataMapping.IWcfServiceProperties serviceProperties);
        Meldanix.Common.Core.AssemblyAndEndPoints Wcf_GetProxyAssembly(string dataSourceName, Meldanix.WorkView.XmlDataMapping.IWcfServiceProperties properties);
        void UnityScriptServices_LegacyExecuteScript(Meldanix.ISession session, long operationId, object descriptor);
        /// <summary>
        /// The four Serialize overloads accept an object, an object with a chosen set of attribute
        /// values, a value list alone, or one value; all return object, and
        /// DeserializeAttributeValueList takes an object elementList back with a session and class.
        /// </summary>
        object UnitySerializer_Serialize(Meldanix.WorkView.IObject wvObject);
        object UnitySerializer_Serialize(Meldanix.WorkView.IObject wvObject, System.Collections.Generic.IEnumerable<Meldanix.WorkView.IAttributeValue> attributeValues);
        object UnitySerializer_Serialize(System.Collections.Generic.IEnumerable<Meldanix.WorkView.IAttributeValue> attributeValueList);
        object UnitySerializer_Serialize(Meldanix.WorkView.IAttributeValue attrValue);
        Meldanix.WorkView.IAttributeValueList UnitySerializer_DeserializeAttributeValueList(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, object elementList);
        /// <summary>
        /// Fourteen script descriptor kinds follow, each with a _GetParameters and a _SetResults
        /// member taking the descriptor and the parameters or results as object, so their types are
        /// checked only at run time.
        /// </summary>
        void WorkViewAfterExecuteFilterScriptDescriptor_GetParameters(object descriptor, object parameters);
        void WorkViewAfterExecuteFilterScriptDescriptor_SetResults(object descriptor, object results);
        void WorkViewBeforeDeleteObjectScriptDescriptor_GetParameters(object descriptorObject, object parametersObject);
        void WorkViewBeforeDeleteObjectScriptDescriptor_SetResults(object descriptorObject, object resultsObject);
        void WorkViewBeforeExecuteFilterScriptDescriptor_GetParameters(object descriptorObject, object parametersObject);
        void WorkViewBeforeExecuteFilterScriptDescriptor_SetResults(object descriptorObject, object resultsObject);
        void WorkViewBeforeOpenObjectScriptDescriptor_GetParameters(object descriptorObject, object parametersObject);
        void WorkViewBeforeOpenObjectScriptDescriptor_SetResults(object descriptorObject, object resultsObject);
        void WorkViewBeforeSaveObjectScriptDescriptor_GetParameters(object descriptorObject, object parametersObject);
        void WorkViewBeforeSaveObjectScriptDescriptor_SetResults(object descriptorObject, object resultsObject);
        void WorkViewCreateObjectScriptDescriptor_GetParameters(object descriptorObject, object parametersObject);
        void WorkViewCreateObjectScriptDescriptor_SetResults(object descriptorObject, object resultsObject);
        void WorkViewExecuteActionButtonScriptDescriptor_GetParameters(object descriptorObject, object parametersObject);
        void WorkViewExecuteActionButtonScriptDescriptor_SetResults(object descriptorObject, object resultsObject);
        void WorkViewGetExtendOnCreateClassesScriptDescriptor_GetParameters(object descriptorObject, object parametersObject);
        void WorkViewGetExtendOnCreateClassesScriptDescriptor_SetResults(object descriptorObject, object resultsObject);
        void WorkViewGetTransformClassesScriptDescriptor_GetParameters(object descriptorObject, object parametersObject);
        void WorkViewGetTransformClassesScriptDescriptor_SetResults(object descriptorObject, object resultsObject);
        void WorkViewGetExternalObjectScriptDescriptor_GetParameters(object descriptorObject, object parametersObject);
        void WorkViewGetExternalObjectScriptDescriptor_SetResults(object descriptorObject, object resultsObject);
        void OnWorkViewPopulateExternalFilterResultsScriptDescriptor_GetParameters(object descriptorObject, object parametersObject);
        void OnWorkViewPopulateExternalFilterResultsScriptDescriptor_SetResults(object descriptorObject, object resultsObject);
        void WorkViewLoadApplicationGlobalScriptDescriptor_GetParameters(object descriptorObject, object parametersObject);
        void WorkViewLoadApplicationGlobalScriptDescriptor_SetResults(object descriptorObject, object resultsObject);
        void WorkViewLoadApplicationSessionScriptDescriptor_GetParameters(object descriptorObject, object parametersObject);
        void WorkViewLoadApplicationSessionScriptDescriptor_SetResults(object descriptorObject, object resultsObject);
        void WorkViewPopulateDocumentFolderScriptDescriptor_GetParameters(object descriptorObject, object parametersObject);
        void WorkViewPopulateDocumentFolderScriptDescriptor_SetResults(object descriptorObject, object resultsObject);
        /// <summary>
        /// The session overload narrows by class IDs and a long count and returns a long; the data
        /// source overload takes only the query and its parameters and returns nothing.
        /// </summary>
        long PurgeObjects(Meldanix.ISession session, System.Collections.Generic.IEnumerable<long> classIDs, Meldanix.Data.StaticQuery.IQuery objectIDQuery, object[] queryParams, long count);
        void PurgeObjects(string dataSourceName, Meldanix.Data.StaticQuery.IQuery objectIDQuery, object[] queryParams);
        long purgeObjectHistory(Meldanix.ISession session, System.Collections.Generic.IEnumerable<long> classIDList, System.DateTime transcationDate, Meldanix.Data.StaticQuery.IQuery queryObjectHistory, long totalObjectsToPurge);
        bool UserSettings_InstitutionalSuperUser(string dataSourceName, long userId);
        System.Collections.Hashtable SessionStateService_GetHashtable(Meldanix.ISession session, string cacheKey);
        /// <summary>
        /// Takes a Func&lt;T&gt; factory rather than a ready value, and returns any existing entry
        /// through out T together with a bool.
        /// </summary>
        bool SessionStateService_TryAddItem<T>(Meldanix.ISession session, long key, System.Func<T> value, out T existingValue);
        bool SessionCache_TryGetItem<T>(Meldanix.ISession session, long key, out T objout);
        /// <summary>
        /// ItemCacher keys on string, unlike the long keys of SessionCache and
        /// SessionStateService_TryAddItem.
        /// </summary>
        void ItemCacher_SetItem(Meldanix.ISession session, string key, object obj);
        object ItemCacher_GetItem(Meldanix.ISession session, string key);
        /// <summary>
        /// attachments and flags are optional, so a call may pass only session, sender, recipient,
        /// subject and body; the next overload takes a whole request typed object.
        /// </summary>
        bool EmailRequest_Enqueue(Meldanix.ISession session, string from, string to, string subject, string body, string attachments = "", long flags = 0L);
        bool EmailRequest_Enqueue(Meldanix.ISession session, object request);
        void WorkViewWorkItem_WorkItemResultsUtils_PostLoad(Meldanix.ISession session, IPropertyContainer workItem, Meldanix.Data.IDisposableResults result, Meldanix.Workflow.IQueue queue, bool retrieveassignments);
        bool User_GetDocumentTypePrivileges(Meldanix.ISession session, Meldanix.DocumentPrivilege privType, long docTypeID);
        Meldanix.IPageData DocumentDataProvider_GetDocument(Meldanix.ISession session, Meldanix.IRendition rendition, object ContentType);
    }
}
