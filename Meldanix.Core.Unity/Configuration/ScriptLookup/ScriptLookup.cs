/*
 * Resolves an interface name and script ID to the configuration places that use that script, by
 * picking one strategy per family of interface names and passing the ID to its GetScriptLocations.
 * Strategies are created on first use from the shared Session and kept for the life of this
 * object, so any caches a strategy holds carry over between lookups. Library and imported-assembly
 * lookups skip the name dispatch and build a fresh strategy on every call. The dispatch checks run
 * in a fixed order and the first match wins; names that match nothing fall back to
 * NonScriptStrategy.
 */
using System;
using System.Collections.Generic;

using Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup
{
    public class ScriptLookup
    {
        /// <summary>
        /// Passed to every strategy this class creates, so all lookups read from the same data
        /// source.
        /// </summary>
        private readonly Session _session;
        
        /// <summary>
        /// Backing fields for the lazily built strategies; each stays null until its matching
        /// property below is first read, and from then on holds that one instance.
        /// </summary>
        private ClientScriptStrategy _clientScriptStrategy;
        private DocumentScriptHookStrategy _documentScriptHookStrategy;
        private ScanQueueScriptHookStrategy _scanQueueScriptHookStrategy;
        private BarcodeScriptStrategy _barcodeScriptStrategy;
        private DocCompScriptStrategy _docCompStrategy;
        private ApprovalRoleScriptStrategy _approvalRoleScriptStrategy;
        private ApprovalConditionScriptStrategy _approvalConditionScriptStrategy;
        private WorkviewScriptStrategy _workviewScriptStrategy;
        private UnityFormScriptStrategy _unityFormScriptStrategy;
        private ExternalAutofillKeysetScriptStrategy _externalAutofillKeysetStrategy;
        private ExternalKeywordDataSetScriptStrategy _externalKeywordDataSetScriptStrategy;
        private ECommerceScriptStrategy _eCommerceScriptStrategy;
        private EISScriptStrategy _eisScriptStrategy;
        private EISMessageBrokerEnrichmentScriptStrategy _eisMBEnrichmentStrategy;
        private EISMessageBrokerFaultScriptStrategy _eisMBFaultStrategy;
        private EISMessageBrokerResponseHandlerScriptStrategy _eisMBResponseHandlerStrategy;
        private EISMessageItemNormalizationScriptStrategy _eisMessageItemNormalizationScriptStrategy;
        private CustomProcessingScriptStrategy _customProcessingScriptStrategy;
        private NonScriptStrategy _nonScriptStrategy;
        private SchedulerScriptStrategy _schedulerScriptStrategy;

        /// <summary>
        /// The session is only stored here; each strategy receives it when that strategy is first
        /// created.
        /// </summary>
        public ScriptLookup(Session session)
        {
            _session = session;
        }

        private Session Session => _session;

        /// <summary>
        /// A null interface name is replaced with an empty string so the set and equality checks in
        /// getScriptLookupStrategy receive a string. The sequence is returned as the strategy
        /// produced it, so for iterator-based strategies such as ClientScriptStrategy the queries
        /// run only when the caller enumerates it.
        /// </summary>
        public IEnumerable<Meldanix.Unity.Common.ScriptLookup.ScriptLocation> GetScriptLocations(string interfaceName, long scriptID)
        {
            return getScriptLookupStrategy(interfaceName ?? String.Empty)
                .GetScriptLocations(scriptID);
        }

        /// <summary>
        /// Library IDs are not routed by interface name; a new LibraryStrategy is built for each
        /// call instead of being cached in a field, so nothing it holds survives between calls.
        /// </summary>
        public IEnumerable<Meldanix.Unity.Common.ScriptLookup.ScriptLocation> GetLibraryLocations(long libraryID)
        {
            var strategy = new LibraryStrategy(Session);
            return strategy.GetScriptLocations(libraryID);
        }

        /// <summary>
        /// Same pattern as GetLibraryLocations: an uncached ImportedAssemblyStrategy is created for
        /// each call and given the assembly ID.
        /// </summary>
        public IEnumerable<Meldanix.Unity.Common.ScriptLookup.ScriptLocation> GetImportedAssemblyLocations(long assemblyID)
        {
            var strategy = new ImportedAssemblyStrategy(Session);
            return strategy.GetScriptLocations(assemblyID);
        }

        /// <summary>
        /// Tests the name against each interface family in turn and returns the first strategy
        /// whose family contains it. Order matters where a name could pass more than one test: a
        /// name in AppEnablerScripts returns NonScriptStrategy here even if a later family also
        /// lists it.
        /// </summary>
        private ScriptLookupStrategy getScriptLookupStrategy(string interfaceName)
        {
            // App-enabler names are checked first and map to the same fallback strategy used for
            // unknown names.
            if (Meldanix.Unity.Common.ScriptInterfaceNames.AppEnablerScripts.Contains(interfaceName))
            {
                return NonScriptStrategy;
            }
            else if (Meldanix.Unity.Common.ScriptInterfaceNames.ClientScripts.Contains(interfaceName))
            {
                return ClientScriptStrategy;
            }
            else if (Meldanix.Unity.Common.ScriptInterfaceNames.DocumentScripts.Contains(interfaceName))
            {
                return DocumentScriptHookStrategy;
            }
            else if (Meldanix.Unity.Common.ScriptInterfaceNames.ScanningScripts.Contains(interfaceName) || Meldanix.Unity.Common.ScriptInterfaceNames.IndexingScripts.Contains(interfaceName))
            {
                // Reached for names in either the scanning or the indexing family; both share this
                // one cached instance.
                return ScanQueueScriptHookStrategy;
            }
            else if (Meldanix.Unity.Common.ScriptInterfaceNames.BarcodeScripts.Contains(interfaceName))
            {
                return BarcodeScriptStrategy;
            }
            else if (Meldanix.Unity.Common.ScriptInterfaceNames.CustomProcessingScripts.Contains(interfaceName))
            {
                return CustomProcessingScriptStrategy;
            }
            else if (Meldanix.Unity.Common.ScriptInterfaceNames.DocCompScripts.Contains(interfaceName))
            {
                return DocCompStrategy;
            }
            else if (Meldanix.Unity.Common.ScriptInterfaceNames.SchedulerScripts.Contains(interfaceName))
            {
                return SchedulerScriptStrategy;
            }
            else if (String.Equals(interfaceName, Meldanix.Unity.Common.ScriptInterfaceNames.IWorkflowApprovalRoleMemberScript, StringComparison.Ordinal))
            {
                // The approval role and approval condition interfaces are single names, matched
                // with an exact ordinal comparison rather than a set lookup, so case must match.
                return ApprovalRoleScriptStrategy;
            }
            else if (String.Equals(interfaceName, Meldanix.Unity.Common.ScriptInterfaceNames.IWorkflowApprovalConditionScript, StringComparison.Ordinal))
            {
                return ApprovalConditionScriptStrategy;
            }
            else if (Meldanix.Unity.Common.ScriptInterfaceNames.WorkViewScripts.Contains(interfaceName))
            {
                return WorkviewScriptStrategy;
            }
            else if (Meldanix.Unity.Common.ScriptInterfaceNames.UnityFormScripts.Contains(interfaceName))
            {
                return UnityFormScriptStrategy;
            }
            else if (Meldanix.Unity.Common.ScriptInterfaceNames.ExternalAutofillKeysetScripts.Contains(interfaceName))
            {
                return ExternalAutofillKeysetStrategy;
            }
            else if (Meldanix.Unity.Common.ScriptInterfaceNames.ExternalKeywordDataSetScripts.Contains(interfaceName))
            {
                return ExternalKeywordDataSetScriptStrategy;
            }
            else if (Meldanix.Unity.Common.ScriptInterfaceNames.ECommerceScripts.Contains(interfaceName))
            {
                return ECommerceScriptStrategy;
            }
            else if (String.Equals(interfaceName, Meldanix.Unity.Common.ScriptInterfaceNames.IEISMessageBrokerEnrichmentScript))
            {
                // The four message-broker and normalization names are tested before the general
                // EISScripts set, so each reaches its own strategy even if that set also lists it.
                return EISMBEnrichmentStrategy;
            }
            else if (String.Equals(interfaceName, Meldanix.Unity.Common.ScriptInterfaceNames.IEISMessageBrokerOnMessageFaultScript))
            {
                return EISMBFaultStrategy;
            }
            else if (String.Equals(interfaceName, Meldanix.Unity.Common.ScriptInterfaceNames.IEISMessageBrokerResponseHandlerScript))
            {
                return EISMBResponseHandlerStrategy;
            }
            else if (String.Equals(interfaceName, Meldanix.Unity.Common.ScriptInterfaceNames.IEISMessageItemNormalizationScript))
            {
                return EISMessageItemNormalizationScriptStrategy;
            }
            else if (Meldanix.Unity.Common.ScriptInterfaceNames.EISScripts.Contains(interfaceName))
            {
                return EISScriptStrategy;
            }
            // Reached when no family matched, so an unknown interface name gets the same strategy
            // as an app-enabler name rather than an error.
            return NonScriptStrategy;
        }
        
        /// <summary>
        /// Each property below creates its strategy on first read, stores it, and returns the
        /// stored instance afterwards. Per-strategy caches, such as the scan queue cache in
        /// CustomProcessingScriptStrategy, therefore persist across all lookups made through this
        /// object.
        /// </summary>
        private ClientScriptStrategy ClientScriptStrategy => _clientScriptStrategy ?? (_clientScriptStrategy = new ClientScriptStrategy(Session));

        private DocumentScriptHookStrategy DocumentScriptHookStrategy => _documentScriptHookStrategy ?? (_documentScriptHookStrategy = new DocumentScriptHookStrategy(Session));

        private ScanQueueScriptHookStrategy ScanQueueScriptHookStrategy => _scanQueueScriptHookStrategy ?? (_scanQueueScriptHookStrategy = new ScanQueueScriptHookStrategy(Session));

        private BarcodeScriptStrategy BarcodeScriptStrategy => _barcodeScriptStrategy ?? (_barcodeScriptStrategy = new BarcodeScriptStrategy(Session));
        
        private DocCompScriptStrategy DocCompStrategy => _docCompStrategy ?? (_docCompStrategy = new DocCompScriptStrategy(Session));
        
        private ApprovalRoleScriptStrategy ApprovalRoleScriptStrategy => _approvalRoleScriptStrategy ?? (_approvalRoleScriptStrategy = new ApprovalRoleScriptStrategy(Session));

        private ApprovalConditionScriptStrategy ApprovalConditionScriptStrategy => _approvalConditionScriptStrategy ?? (_approvalConditionScriptStrategy = new ApprovalConditionScriptStrategy(Session));

        private WorkviewScriptStrategy WorkviewScriptStrategy => _workviewScriptStrategy ?? (_workviewScriptStrategy = new WorkviewScriptStrategy(Session));

        private UnityFormScriptStrategy UnityFormScriptStrategy => _unityFormScriptStrategy ?? (_unityFormScriptStrategy = new UnityFormScriptStrategy(Session));

        private ExternalAutofillKeysetScriptStrategy ExternalAutofillKeysetStrategy => _externalAutofillKeysetStrategy ?? (_externalAutofillKeysetStrategy = new ExternalAutofillKeysetScriptStrategy(Session));

        private ExternalKeywordDataSetScriptStrategy ExternalKeywordDataSetScriptStrategy => _externalKeywordDataSetScriptStrategy ?? (_externalKeywordDataSetScriptStrategy = new ExternalKeywordDataSetScriptStrategy(Session));

        private ECommerceScriptStrategy ECommerceScriptStrategy => _eCommerceScriptStrategy ?? (_eCommerceScriptStrategy = new ECommerceScriptStrategy(Session));

        private EISScriptStrategy EISScriptStrategy => _eisScriptStrategy ?? (_eisScriptStrategy = new EISScriptStrategy(Session));
        
        private EISMessageBrokerEnrichmentScriptStrategy EISMBEnrichmentStrategy => _eisMBEnrichmentStrategy ?? (_eisMBEnrichmentStrategy = new EISMessageBrokerEnrichmentScriptStrategy(Session));

        private EISMessageBrokerFaultScriptStrategy EISMBFaultStrategy => _eisMBFaultStrategy ?? (_eisMBFaultStrategy = new EISMessageBrokerFaultScriptStrategy(Session));

        private EISMessageBrokerResponseHandlerScriptStrategy EISMBResponseHandlerStrategy => _eisMBResponseHandlerStrategy ?? (_eisMBResponseHandlerStrategy = new EISMessageBrokerResponseHandlerScriptStrategy(Session));

        private EISMessageItemNormalizationScriptStrategy EISMessageItemNormalizationScriptStrategy => _eisMessageItemNormalizationScriptStrategy ?? (_eisMessageItemNormalizationScriptStrategy = new EISMessageItemNormalizationScriptStrategy(Session));

        private CustomProcessingScriptStrategy CustomProcessingScriptStrategy => _customProcessingScriptStrategy ?? (_customProcessingScriptStrategy = new CustomProcessingScriptStrategy(Session));

        /// <summary>
        /// Shared by the app-enabler branch and the final fallback, so both return the same
        /// instance.
        /// </summary>
        private NonScriptStrategy NonScriptStrategy => _nonScriptStrategy ?? (_nonScriptStrategy = new NonScriptStrategy(Session));

        private ScriptLookupStrategy SchedulerScriptStrategy => _schedulerScriptStrategy ?? (_schedulerScriptStrategy = new SchedulerScriptStrategy(Session));

    }
}
