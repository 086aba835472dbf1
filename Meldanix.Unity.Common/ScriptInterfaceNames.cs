/*
 * Turns each script interface type into its full type name string once, when the class is first
 * used, and groups those names into string sets by category. Callers can then test whether a name
 * belongs to a category with Contains instead of repeating literal names. Each category pairs one
 * or more string fields with a set built from exactly those fields. Static field initializers run
 * in textual order, so every string field must stay above the set that lists it. If a field were
 * moved below its set, it would still be null when the set is built, and the set would hold a null
 * entry instead of the name.
 */
using Meldanix.Unity.ApplicationEnabler;
using Meldanix.Unity.DocumentComposition;
using Meldanix.Unity.ECommerce;
using Meldanix.Unity.EnterpriseIntegrationServer;
using Meldanix.Unity.UnityForm;
using Meldanix.Unity.WorkView;
using System;
using System.Collections.Generic;

namespace Meldanix.Unity.Common
{
    /// <summary>
    /// Having a central location where the Script API interface names are defined helps mitigate a number of issues that can arise if they were hard-coded throughout the code.
    /// </summary>
    public static class ScriptInterfaceNames
    {
        /// <summary>
        /// typeof(...).FullName yields the namespace-qualified type name, with nested types joined
        /// by '+'. The '!' only silences the compiler's nullable warning and adds no check at
        /// runtime.
        /// </summary>
        public static readonly string IApplicationEnablerScrapeEventScript = typeof(IApplicationEnablerScrapeEventScript).FullName!;
        /// <summary>
        /// The Ordinal comparer makes lookups case-sensitive and independent of culture, so
        /// Contains succeeds only for the exact spelling of a full name; a lower-cased copy of the
        /// same name returns false. readonly fixes only the field reference: the HashSet behind the
        /// ISet can still be added to or removed from, and any such change is seen by every user of
        /// that category.
        /// </summary>
        public static readonly ISet<string> AppEnablerScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IApplicationEnablerScrapeEventScript,
        };

        /// <summary>
        /// The Barcode, CustomProcessing, Indexing and Scanning sets each take different ScanQueue
        /// interfaces, so a name's category is decided by which set lists it, not by the shared
        /// name prefix.
        /// </summary>
        public static readonly string IScanQueueBarcodeProcessingEventScript = typeof(IScanQueueBarcodeProcessingEventScript).FullName!;
        public static readonly ISet<string> BarcodeScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IScanQueueBarcodeProcessingEventScript,
        };

        /// <summary>
        /// IClientScript and IGlobalClientScript make up ClientScripts. IClientWorkflowScript is
        /// listed only in WorkflowScripts, so ClientScripts.Contains returns false for its name.
        /// </summary>
        public static readonly string IClientScript = typeof(IClientScript).FullName!;
        public static readonly string IGlobalClientScript = typeof(IGlobalClientScript).FullName!;
        /// <summary>
        /// Listing the same field twice in an initializer raises no error: the second Add returns
        /// false and the set keeps a single entry.
        /// </summary>
        public static readonly ISet<string> ClientScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IClientScript,
            IGlobalClientScript,
        };

        /// <summary>
        /// Even a category with one interface gets its own set, so callers can use the same
        /// Contains check for every category.
        /// </summary>
        public static readonly string IScanQueueCustomProcessingScript = typeof(IScanQueueCustomProcessingScript).FullName!;
        public static readonly ISet<string> CustomProcessingScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IScanQueueCustomProcessingScript,
        };

        public static readonly string IDocumentAddModifyKeywordsEventScript = typeof(IDocumentAddModifyKeywordsEventScript).FullName!;
        public static readonly string IDocumentCrossReferenceEventScript = typeof(IDocumentCrossReferenceEventScript).FullName!;
        public static readonly string IDocumentFileImportPostArchiveEventScript = typeof(IDocumentFileImportPostArchiveEventScript).FullName!;
        public static readonly string IDocumentFileImportPostArchiveAsRevisionEventScript = typeof(IDocumentFileImportPostArchiveAsRevisionEventScript).FullName!;
        public static readonly string IDocumentFileImportPreArchiveEventScript = typeof(IDocumentFileImportPreArchiveEventScript).FullName!;
        public static readonly string IDocumentReindexPostArchiveEventScript = typeof(IDocumentReindexPostArchiveEventScript).FullName!;
        public static readonly string IDocumentReindexPreArchiveEventScript = typeof(IDocumentReindexPreArchiveEventScript).FullName!;
        public static readonly string IDocumentSendToCreateNewDocumentEventScript = typeof(IDocumentSendToCreateNewDocumentEventScript).FullName!;
        /// <summary>
        /// DocumentScripts holds the eight document event names declared just above. To add an
        /// event, declare its string field first and then list it here; otherwise the new name
        /// belongs to no category.
        /// </summary>
        public static readonly ISet<string> DocumentScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IDocumentAddModifyKeywordsEventScript,
            IDocumentCrossReferenceEventScript,
            IDocumentFileImportPostArchiveEventScript,
            IDocumentFileImportPostArchiveAsRevisionEventScript,
            IDocumentFileImportPreArchiveEventScript,
            IDocumentReindexPostArchiveEventScript,
            IDocumentReindexPreArchiveEventScript,
            IDocumentSendToCreateNewDocumentEventScript,
        };

        /// <summary>
        /// The document composition, e-commerce and EIS categories below each hold a single name.
        /// </summary>
        public static readonly string IDocCompTemplateEventScript = typeof(IDocCompTemplateEventScript).FullName!;
        public static readonly ISet<string> DocCompScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IDocCompTemplateEventScript,
        };

        public static readonly string IECommerceScript = typeof(IECommerceScript).FullName!;
        public static readonly ISet<string> ECommerceScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IECommerceScript,
        };

        public static readonly string IEISScript = typeof(IEISScript).FullName!;
        public static readonly ISet<string> EISScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IEISScript,
        };

        public static readonly string IEISMessageBrokerEnrichmentScript = typeof(IEISMessageBrokerEnrichmentScript).FullName!;
        public static readonly string IEISMessageBrokerOnMessageFaultScript = typeof(IEISMessageBrokerOnMessageFaultScript).FullName!;
        public static readonly string IEISMessageBrokerResponseHandlerScript = typeof(IEISMessageBrokerResponseHandlerScript).FullName!;
        /// <summary>
        /// EISMessageBrokerScripts holds three names and is separate from EISScripts, so a broker
        /// script name is not found in EISScripts.
        /// </summary>
        public static readonly ISet<string> EISMessageBrokerScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IEISMessageBrokerEnrichmentScript,
            IEISMessageBrokerOnMessageFaultScript,
            IEISMessageBrokerResponseHandlerScript,
        };

        /// <summary>
        /// This name has no matching set and appears in none of the sets here. It can be compared
        /// against directly, but a Contains check on any set returns false for it.
        /// </summary>
        public static readonly string IEISMessageItemNormalizationScript = typeof(IEISMessageItemNormalizationScript).FullName!;

        /// <summary>
        /// The external autofill keyset and external keyword data set names each get a set of their
        /// own.
        /// </summary>
        public static readonly string IExternalAutofillKeysetScript = typeof(IExternalAutofillKeysetScript).FullName!;
        public static readonly ISet<string> ExternalAutofillKeysetScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IExternalAutofillKeysetScript,
        };

        public static readonly string IExternalKeywordDataSetScript = typeof(IExternalKeywordDataSetScript).FullName!;
        public static readonly ISet<string> ExternalKeywordDataSetScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IExternalKeywordDataSetScript,
        };

        public static readonly string IScanQueueIndexAdHocEventScript = typeof(IScanQueueIndexAdHocEventScript).FullName!;
        public static readonly string IScanQueueIndexDocumentIntoExistingEventScript = typeof(IScanQueueIndexDocumentIntoExistingEventScript).FullName!;
        public static readonly string IScanQueueIndexDocumentTypeChangeEventScript = typeof(IScanQueueIndexDocumentTypeChangeEventScript).FullName!;
        public static readonly string IScanQueueKeywordBlurEventScript = typeof(IScanQueueKeywordBlurEventScript).FullName!;
        public static readonly string IScanQueueKeywordFocusEventScript = typeof(IScanQueueKeywordFocusEventScript).FullName!;
        public static readonly string IScanQueuePointAndShootIndexingEventScript = typeof(IScanQueuePointAndShootIndexingEventScript).FullName!;
        public static readonly string IScanQueuePostIndexEventScript = typeof(IScanQueuePostIndexEventScript).FullName!;
        public static readonly string IScanQueuePostReindexEventScript = typeof(IScanQueuePostReindexEventScript).FullName!;
        public static readonly string IScanQueuePostSecondaryIndexEventScript = typeof(IScanQueuePostSecondaryIndexEventScript).FullName!;
        public static readonly string IScanQueuePreIndexEventScript = typeof(IScanQueuePreIndexEventScript).FullName!;
        /// <summary>
        /// IndexingScripts holds ten names: the ad hoc, existing-document and document type change
        /// indexing events, keyword focus and blur, point-and-shoot, and the pre-index, post-index,
        /// post-reindex and post-secondary-index events.
        /// </summary>
        public static readonly ISet<string> IndexingScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IScanQueueIndexAdHocEventScript,
            IScanQueueIndexDocumentIntoExistingEventScript,
            IScanQueueIndexDocumentTypeChangeEventScript,
            IScanQueueKeywordBlurEventScript,
            IScanQueueKeywordFocusEventScript,
            IScanQueuePointAndShootIndexingEventScript,
            IScanQueuePostIndexEventScript,
            IScanQueuePostReindexEventScript,
            IScanQueuePostSecondaryIndexEventScript,
            IScanQueuePreIndexEventScript,
        };

        /// <summary>
        /// The four ScanningScripts names cover pre-scan, post-scan, post-sweep and input file list
        /// processing. The barcode and custom processing interfaces of the same queue stay in their
        /// own sets.
        /// </summary>
        public static readonly string IScanQueuePostScanEventScript = typeof(IScanQueuePostScanEventScript).FullName!;
        public static readonly string IScanQueuePostSweepEventScript = typeof(IScanQueuePostSweepEventScript).FullName!;
        public static readonly string IScanQueuePreScanEventScript = typeof(IScanQueuePreScanEventScript).FullName!;
        public static readonly string IScanQueueProcessInputFileListEventScript = typeof(IScanQueueProcessInputFileListEventScript).FullName!;
        public static readonly ISet<string> ScanningScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IScanQueuePostScanEventScript,
            IScanQueuePostSweepEventScript,
            IScanQueuePreScanEventScript,
            IScanQueueProcessInputFileListEventScript,
        };

        /// <summary>
        /// ISchedulableScript is the only member of SchedulerScripts.
        /// </summary>
        public static readonly string ISchedulableScript = typeof(ISchedulableScript).FullName!;
        public static readonly ISet<string> SchedulerScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            ISchedulableScript,
        };

        /// <summary>
        /// UnityFormScripts holds only the custom action event name.
        /// </summary>
        public static readonly string IUnityFormCustomActionEventScript = typeof(IUnityFormCustomActionEventScript).FullName!;
        public static readonly ISet<string> UnityFormScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IUnityFormCustomActionEventScript,
        };

        public static readonly string IClientWorkflowScript = typeof(IClientWorkflowScript).FullName!;
        public static readonly string IWorkflowApprovalConditionScript = typeof(IWorkflowApprovalConditionScript).FullName!;
        public static readonly string IWorkflowApprovalRoleMemberScript = typeof(IWorkflowApprovalRoleMemberScript).FullName!;
        public static readonly string IWorkflowScript = typeof(IWorkflowScript).FullName!;
        /// <summary>
        /// WorkflowScripts combines the client workflow interface with the approval condition,
        /// approval role member and general workflow interfaces, four names in all.
        /// </summary>
        public static readonly ISet<string> WorkflowScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IClientWorkflowScript,
            IWorkflowApprovalConditionScript,
            IWorkflowApprovalRoleMemberScript,
            IWorkflowScript,
        };

        public static readonly string IWorkViewAfterExecuteFilterScript = typeof(IWorkViewAfterExecuteFilterScript).FullName!;
        public static readonly string IWorkViewBeforeDeleteObjectScript = typeof(IWorkViewBeforeDeleteObjectScript).FullName!;
        public static readonly string IWorkViewBeforeExecuteFilterScript = typeof(IWorkViewBeforeExecuteFilterScript).FullName!;
        public static readonly string IWorkViewBeforeOpenObjectScript = typeof(IWorkViewBeforeOpenObjectScript).FullName!;
        public static readonly string IWorkViewBeforeSaveObjectScript = typeof(IWorkViewBeforeSaveObjectScript).FullName!;
        public static readonly string IWorkViewCreateObjectScript = typeof(IWorkViewCreateObjectScript).FullName!;
        public static readonly string IWorkViewExecuteActionButtonScript = typeof(IWorkViewExecuteActionButtonScript).FullName!;
        public static readonly string IWorkViewLoadApplicationGlobalScript = typeof(IWorkViewLoadApplicationGlobalScript).FullName!;
        public static readonly string IWorkViewLoadApplicationSessionScript = typeof(IWorkViewLoadApplicationSessionScript).FullName!;
        public static readonly string IWorkViewGetExtendOnCreateClassesScript = typeof(IWorkViewGetExtendOnCreateClassesScript).FullName!;
        public static readonly string IWorkViewGetTransformClassesScript = typeof(IWorkViewGetTransformClassesScript).FullName!;
        public static readonly string IWorkViewPopulateDocumentFolderScript = typeof(IWorkViewPopulateDocumentFolderScript).FullName!;
        public static readonly string IWorkViewGetExternalClassDataScript = typeof(IWorkViewGetExternalClassDataScript).FullName!;
        /// <summary>
        /// WorkViewScripts is the largest set, with thirteen names. Its initializer lists the
        /// fields in the same order they are declared above, which makes a missed entry easy to
        /// spot when a field is added.
        /// </summary>
        public static readonly ISet<string> WorkViewScripts = new HashSet<string>(StringComparer.Ordinal)
        {
            IWorkViewAfterExecuteFilterScript,
            IWorkViewBeforeDeleteObjectScript,
            IWorkViewBeforeExecuteFilterScript,
            IWorkViewBeforeOpenObjectScript,
            IWorkViewBeforeSaveObjectScript,
            IWorkViewCreateObjectScript,
            IWorkViewExecuteActionButtonScript,
            IWorkViewLoadApplicationGlobalScript,
            IWorkViewLoadApplicationSessionScript,
            IWorkViewGetExtendOnCreateClassesScript,
            IWorkViewGetTransformClassesScript,
            IWorkViewPopulateDocumentFolderScript,
            IWorkViewGetExternalClassDataScript,
        };
    }
}
