/*
 * Collects rule values from one transaction's registry objects into two result sets.
 * Submission-set values persist across documents, and per-document values are cleared after each
 * build. For each registry object, processMetadata loads the community's standalone inbound rules
 * and rule sets for that object's context, finds their values through the processor, validates
 * them and merges them in. Callers seed the submission set once with ProcessSubmissionSet and
 * ProcessDirectAddress, then for each document call ProcessRelatedAssociations and
 * ProcessDocumentEntry before BuildAndClear.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Extensions;
using Meldanix.Core.MedicalRecords.IHE.IHERules;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    internal sealed class RuleValueResultsBuilder
    {
        private readonly IDataAccessRoot _dataAccessRoot;
        private readonly IRegistryObjectList _registryObjectList;

        /// <summary>
        /// Never cleared, so its values appear in every document's built results.
        /// </summary>
        private readonly IRuleValueResults _submissionSetResults = new RuleValueResults();
        /// <summary>
        /// Emptied by each BuildAndClear call.
        /// </summary>
        private readonly IRuleValueResults _documentResults = new RuleValueResults();
        private readonly IRepositoryProcessor _processor;

        public RuleValueResultsBuilder(IDataAccessRoot root, IRepositoryProcessor processor,
            IRegistryObjectList registryObjectList)
        {
            Guard.VerifyArgumentNotNull(root, "root");
            Guard.VerifyArgumentNotNull(processor, "processor");
            Guard.VerifyArgumentNotNull(registryObjectList, "registryObjectList");

            _dataAccessRoot = root;
            _processor = processor;
            _registryObjectList = registryObjectList;
        }

        public void ProcessSubmissionSet()
        {
            // Only registry objects whose context is SubmissionSet are processed here.
            processMetadata(_submissionSetResults, _processor, _dataAccessRoot,
                _registryObjectList.RegistryObjects.Where(r => r.Context == AttributeContextType.SubmissionSet));
        }

        public void ProcessDirectAddress()
        {
            // Only XDR communities contribute direct-address values; other communities return
            // without adding any.
            if (!_processor.Properties.Community.IsXDRCommunity)
            {
                return;
            }

            var directAddressRules = DirectAddressRulesFactory.GetInboundDirectAddressRules(_dataAccessRoot,
                _processor.Properties.Community.ID);

            var validationProvider = new ValidationProvider(_dataAccessRoot, directAddressRules.GetRules(),
                Enumerable.Empty<ILocationRuleSet>(), _processor.Properties.FailedValidation);

            var daRuleValues = _processor.FindDirectAddressRuleValues(_registryObjectList, validationProvider,
                directAddressRules);

            // Validation runs only after the values have been looked up through this same
            // provider.
            validationProvider.ValidateAll();

            // Stored with the submission-set values so every document in the transaction receives
            // them.
            _submissionSetResults.AllRuleValues.AddRange(daRuleValues);
        }

        /// <summary>
        /// Collects HasMember associations that target the entry and document-relationship
        /// associations whose source is the entry, both compared case-insensitively. It then
        /// processes the registry object named by each association's own entry UUID. An association
        /// that passes both filters is added, and processed, twice.
        /// </summary>
        public void ProcessRelatedAssociations(IEntryUUIDContainer docEntry,
            IEnumerable<IAssociation> associations)
        {
            Guard.VerifyArgumentNotNull(docEntry, "docEntry");
            Guard.VerifyArgumentNotNull(associations, "associations");

            var relatedAssociations = new Collection<IAssociation>();

            relatedAssociations.AddRange(associations.Where(a =>
                a.IsHasMemberAssociationType && string.Equals(a.TargetUUID, docEntry.EntryUUID, StringComparison.OrdinalIgnoreCase)));

            relatedAssociations.AddRange(associations.Where(a =>
                a.IsDocumentRelationshipAssociationType && string.Equals(a.SourceUUID, docEntry.EntryUUID, StringComparison.OrdinalIgnoreCase)));

            var registryObjects = relatedAssociations.Select(a =>
                _processor.Properties.AttributeSearch.FindRegistryObjectByEntryUUID(
                    _registryObjectList.RegistryObjects, a.EntryUUID)).ToList();

            processMetadata(_documentResults, _processor, _dataAccessRoot, registryObjects);
        }

        public void ProcessDocumentEntry(IEntryUUIDContainer documentEntry)
        {
            Guard.VerifyArgumentNotNull(documentEntry, "documentEntry");

            var registryObject =
                _processor.Properties.AttributeSearch.FindDocumentEntryRegistryObjectByEntryUUID(
                    _registryObjectList.RegistryObjects, documentEntry.EntryUUID);

            // Processes only the document entry's own registry object, wrapped as a one-item
            // sequence.
            processMetadata(_documentResults, _processor, _dataAccessRoot, registryObject.AsEnumerable());
        }

        /// <summary>
        /// Document results are combined before submission-set results. Only the per-document set
        /// is cleared afterwards, so each call yields one document's values plus the shared
        /// submission-set values.
        /// </summary>
        public IRuleValueResults BuildAndClear()
        {
            var resultSet = new RuleValueResults();
            resultSet.Concat(_documentResults);
            resultSet.Concat(_submissionSetResults);

            clearDocumentResults();

            return resultSet;
        }

        /// <summary>
        /// Both lists are cleared; leaving the code rule sets would carry one document's coded
        /// values into the next document's results.
        /// </summary>
        private void clearDocumentResults()
        {
            _documentResults.AllRuleValues.Clear();
            _documentResults.CodeRuleValueSets.Clear();
        }

        /// <summary>
        /// Rules are reloaded for every registry object because they depend on that object's
        /// context and the community ID.
        /// </summary>
        private static void processMetadata(IRuleValueResults masterResults, IRepositoryProcessor processor,
            IDataAccessRoot root, IEnumerable<IRegistryObject> registryObjects)
        {
            foreach (var registryObj in registryObjects)
            {
                var inboundRules = IHERule.GetStandaloneInboundRules(root, registryObj.Context,
                    processor.Properties.Community.ID);

                var inboundRuleSets = IHERule.GetInboundRuleSets(root, registryObj.Context,
                    processor.Properties.Community.ID);

                var validationProvider = new ValidationProvider(root, inboundRules, inboundRuleSets,
                    processor.Properties.FailedValidation);
                var ruleSetResults = processor.FindRuleSetValues(registryObj, inboundRuleSets, validationProvider);
                var ruleValues = processor.FindStandaloneRuleValues(registryObj, inboundRules, validationProvider);

                // Rule-set and standalone values share one provider and are validated together
                // after both lookups.
                validationProvider.ValidateAll();

                // Standalone values are appended to the rule-set results so they enter
                // masterResults in a single merge.
                ruleSetResults.AllRuleValues.AddRange(ruleValues);
                masterResults.Concat(ruleSetResults);
            }
        }
    }
}
