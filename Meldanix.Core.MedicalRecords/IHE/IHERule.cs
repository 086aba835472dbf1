using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Base;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// An IHE Rule Model object.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("RuleID = {ID}, AttributeID = {AttributeID}")]
    public class IHERule : CardinalityDataObjectContainerBase<iherule>, IRule
    {
        #region Static Creation Methods

        /// <summary>
        /// Create the Association rules.
        /// </summary>
        /// <param name="root">The DataAccessRoot.</param>
        /// <param name="context">The attribute context for which you want to retrieve IHE rules.</param>
        /// <param name="communityID">The community ID for which you want to retrieve IHE rules.</param>
        /// <returns>Returns an association rules object.</returns>
        public static IAssociationRules CreateAssociationRules(
            IDataAccessRoot root, AttributeContextType context, long communityID)
        {
            // Association rules use only system-flagged rules, both standalone and in sets, for
            // the given context.
            var standaloneRules = GetStandaloneSystemRules(root, context, communityID);
            var ruleSets = GetSystemRuleSets(root, context, communityID);
            return new AssociationRules(standaloneRules, ruleSets);
        }

        /// <summary>
        /// Create the Document Entry rules.
        /// </summary>
        /// <param name="root">The DataAccessRoot.</param>
        /// <param name="communityID">The community ID for which you want to retrieve IHE rules.</param>
        /// <returns>Returns a document entry rules object.</returns>
        public static IDocumentEntryRules CreateDocumentEntryRules(IDataAccessRoot root, long communityID)
        {
            // Document entry rules are always built from the DocumentEntry context and only from
            // system-flagged rules.
            var standaloneRules = GetStandaloneSystemRules(root, AttributeContextType.DocumentEntry, communityID);
            var ruleSets = GetSystemRuleSets(root, AttributeContextType.DocumentEntry, communityID);
            return new DocumentEntryRules(standaloneRules, ruleSets);
        }

        /// <summary>
        /// Create the Submission Set rules.
        /// </summary>
        /// <param name="root">The DataAccessRoot.</param>
        /// <param name="community">The community.</param>
        /// <returns>Returns a submission set rules object.</returns>
        public static ISubmissionSetRules CreateSubmissionSetRules(IDataAccessRoot root, ICommunity community)
        {
            // The community is dereferenced for its ID and XDR flag, so null is rejected up front.
            Guard.VerifyArgumentNotNull(community, "community");

            var standaloneRules = GetStandaloneSystemRules(root, AttributeContextType.SubmissionSet, community.ID);
            var ruleSets = GetSystemRuleSets(root, AttributeContextType.SubmissionSet, community.ID);
            return new SubmissionSetRules(root, standaloneRules, ruleSets, community);
        }

        #endregion

        /// <summary>
        /// Creates an IHE rule from its data object.
        /// </summary>
        /// <param name="rule">The rule data object.</param>
        public IHERule(iherule rule) : base(rule)
        {
        }

        #region IRule Members

        ///<summary>Represents whether the member selection is restricted to a single value or multiple values or permitted to be empty.</summary>
        public override CardinalityType Cardinality { get { return (CardinalityType)DataObject.ihecardinality; } }

        ///<summary>Represents the rule number</summary>
        public long ID { get { return DataObject.iherulenum; } }

        ///<summary>Represents the rule set number</summary>
        public long RuleSetID { get { return DataObject.iherulesetnum; } }

        ///<summary>Represents the community number</summary>
        public long CommunityID { get { return DataObject.ihecommunitynum; } }

        ///<summary>Represents the attribute number</summary>
        public long AttributeID { get { return DataObject.iheattributenum; } }

        /// <summary>Represents the order in which the rules should be processed.</summary>
        public long Sequence { get { return DataObject.seqnum; } }

        ///<summary>Represents the method used by the rule to determine the configured value</summary>
        public MethodType MethodType { get { return (MethodType)DataObject.methodtype; } }

        ///<summary>Represents the keyword type used by the rule to determine the configured value</summary>
        public long KeywordTypeID { get { return DataObject.keytypenum; } }

        ///<summary>Represents the coded value used by the rule to determine the configured value</summary>
        public long CodedValueID { get { return DataObject.ihecodedvaluenum; } }

        ///<summary>Represents the coded value set used by the rule to determine the configured value</summary>
        public long CodedValueSetID { get { return DataObject.ihecodedvaluesetnum; } }

        /// <summary>
        /// The raw bit field behind the Inbound, Outbound, System and MustCodedValueExist flags.
        /// One rule can carry several direction flags at once.
        /// </summary>
        private long Flags { get { return DataObject.flags; } }

        ///<summary>Represents the HL7 Template ID</summary>
        public long TemplateID { get { return DataObject.hl7fldtemplatenum; } }

        ///<summary>Represents the static value</summary>
        public string StaticValue { get { return DataObject.ihestaticvalue; } }

        #endregion

        /// <summary>
        /// Determines if the rule was configured for the inbound direction.
        /// </summary>
        public bool IsInboundRule { get { return Flags.IsFlagSet(IHERuleFlags.Inbound); } }

        /// <summary>
        /// Determines if the rule was configured for the outbound direction.
        /// </summary>
        public bool IsOutboundRule { get { return Flags.IsFlagSet(IHERuleFlags.Outbound); } }

        /// <summary>
        /// Determines if the rule is a standard IHE rule.
        /// </summary>
        public bool IsSystemRule { get { return Flags.IsFlagSet(IHERuleFlags.System); } }

        /// <summary>
        /// Determines if the rule is a keyword rule.
        /// </summary>
        public bool IsKeywordRule { get { return KeywordTypeID != 0; } }

        /// <summary>
        /// Determines if the coded value must exist in order to use the default value.
        /// </summary>
        public bool MustCodedValueExist { get { return Flags.IsFlagSet(IHERuleFlags.MustCodedValueExist); } }

        /// <summary>
        /// Determines if this rule is a standalone rule (not part of a rule set).
        /// </summary>
        public bool IsStandaloneRule { get { return RuleSetID == 0; } }

        /// <summary>
        /// Determines if this rule is a coded value rule.
        /// </summary>
        public bool IsCodeRule { get { return MethodType == MethodType.Code; } }

        /// <summary>
        /// Determines if this rule is a coding scheme rule.
        /// </summary>
        public bool IsCodingSchemeRule { get { return MethodType == MethodType.CodingScheme; } }

        /// <summary>
        /// Determines if this rule is a display name rule.
        /// </summary>
        public bool IsDisplayNameRule { get { return MethodType == MethodType.DisplayName; } }

        /// <summary>
        /// Determines if this rule is a any default rule.
        /// </summary>
        public bool IsDefaultRule { get { return MethodType == MethodType.Default || IsDocumentTypeCodedValueDefaultRule || IsCodedValueMapDefaultRule || IsStaticCodedValueDefaultRule; } }

        /// <summary>
        /// Determines if this rule is a default rule.
        /// </summary>
        public bool IsDocumentTypeCodedValueDefaultRule { get { return MethodType == MethodType.DocumentTypeCodedValueDefault; } }

        /// <summary>
        ///  Determines if the rule applies a default coded value.
        /// </summary>
        public bool IsStaticCodedValueDefaultRule { get { return MethodType == MethodType.StaticCodedValueDefault; } }

        /// <summary>
        /// Determines if this rule is a static attribute rule.
        /// </summary>
        public bool IsStaticAttributeRule { get { return MethodType == MethodType.StaticValue; } }

        /// <summary>
        /// Determines if this rule is a template rule.
        /// </summary>
        public bool IsTemplateRule { get { return MethodType == MethodType.Template; } }

        /// <summary>
        /// Determines if this rule is a coded value map rule.
        /// </summary>
        public bool IsCodedValueMapDefaultRule { get { return MethodType == MethodType.CodedValueMapDefault; } }

        /// <summary>
        /// Determines if this rule is an mimeType rule.
        /// </summary>
        public bool IsMimeTypeRule { get { return AttributeID == 253; } }

        /// <summary>
        /// Determines if this rule is a hash rule.
        /// </summary>
        public bool IsHashRule { get { return AttributeID == 237; } }

        /// <summary>
        /// Determines if this rule is a size rule.
        /// </summary>
        public bool IsSizeRule { get { return AttributeID == 272; } }

        /// <summary>
        /// Determines if this rule is a repositoryUniqueId rule.
        /// </summary>
        public bool IsRepositoryUniqueIdRule { get { return AttributeID == 269; } }

        /// <summary>
        /// Determines if this rule is a document date rule.
        /// </summary>
        public bool IsDocumentDateRule { get { return AttributeID == 220; } }

        /// <summary>
        /// Determines if this rule is an association type rule.
        /// </summary>
        public bool IsAssociationTypeRule
        {
            get
            {
                // Either of these two attribute numbers counts as an association type rule.
                return AttributeID == 311 ||
                    AttributeID == 294;
            }
        }

        /// <summary>
        /// Determines if this rule is a limited metadata rule.
        /// </summary>
        public bool IsLimitedMetadataRule
        {
            get
            {
                return AttributeID == 249 ||
                    AttributeID == 129;
            }
        }

        /// <summary>
        /// Determines if this rule is an availability status rule.
        /// </summary>
        public bool IsAvailabilityStatusRule
        {
            get
            {
                // Any of these four attribute numbers counts as an availability status rule.
                return AttributeID == 204 ||
                    AttributeID == 112 ||
                    AttributeID == 295 ||
                    AttributeID == 312;
            }
        }

        /// <summary>
        /// Determines if this rule is a document availability rule.
        /// </summary>
        public bool IsDocumentAvailabilityRule { get { return AttributeID == 221; } }

        /// <summary>
        /// Determines if this rule is an object type rule.
        /// </summary>
        public bool IsObjectTypeRule { get { return AttributeID == 254; } }

        /// <summary>
        /// Determines if this rule is a logical id rule.
        /// </summary>
        public bool IsLogicalIdRule { get { return AttributeID == 252; } }

        /// <summary>
        /// Determines if this rule is a home community id rule.
        /// </summary>
        public bool IsHomeCommunityIdRule
        {
            get
            {
                return AttributeID == 245 ||
                    AttributeID == 126;
            }
        }

        /// <summary>
        /// Determines if the availability status translation should be applied.
        /// </summary>
        public bool MustTranslateValue
        {
            get
            {
                // Translation applies only to standalone rules. A rule inside a rule set never
                // translates, even when its attribute is an availability status, document
                // availability or object type attribute.
                return IsStandaloneRule && (IsAvailabilityStatusRule || IsDocumentAvailabilityRule || IsObjectTypeRule);
            }
        }

        /// <summary>
        /// Determines whether this instance is direct address rule.
        /// </summary>
        public bool IsDirectAddressRule
        {
            get { return IsDirectToRule || IsDirectFromRule; }
        }

        /// <summary>
        /// Determines whether this instance is direct to rule.
        /// </summary>
        public bool IsDirectToRule
        {
            get { return AttributeID == 102; }
        }

        /// <summary>
        /// Determines whether this instance is direct from rule.
        /// </summary>
        public bool IsDirectFromRule
        {
            get { return AttributeID == 101; }
        }

        /// <summary>
        /// Determines if this rule is a patient ID rule.
        /// </summary>
        public bool IsPatientIdRule
        {
            get
            {
                return AttributeID == 260 ||
                    AttributeID == 137;
            }
        }
        #region Helper Methods
        /// <summary>
        /// Gets the IHE rule for a given community ID.
        /// </summary>
        /// <param name="root">The data access root.</param>
        /// <param name="communityID">The community ID.</param>
        /// <returns>All IHE rules for the given community ID.</returns>
        private static IEnumerable<IRule> getRules(IDataAccessRoot root, long communityID)
        {
            IEnumerable<IRule> rules;
            // Rules for all communities are loaded once through the datasource cache under
            // RuleDataCache, keyed by community ID. The loader runs only when the cache has no
            // entry for this data source name.
            if (CoreUtility.GetDatasourceCollection(root.Session.DataSourceName,
                new DatasourceLoader<IDictionary<long, IEnumerable<IRule>>>(dsn => { return root.RuleDataAccess.GetRules(); }),
                CacheKey.RuleDataCache).TryGetValue(communityID, out rules))
            {
                return rules;
            }
            // A community with no configured rules yields an empty sequence rather than null.
            return Enumerable.Empty<IRule>();
        }

        /// <summary>
        /// Gets the community and attribute context-keyed IHE rule sets for the given community ID.
        /// </summary>
        /// <param name="root">The data access root.</param>
        /// <param name="communityID">The community ID.</param>
        /// <returns>The community and attribute context-keyed IHE rules for the given community ID.</returns>
        public static IReadOnlyDictionary<AttributeContextType, IEnumerable<IRule>> GetOutboundRuleSets(IDataAccessRoot root, long communityID)
        {
            // The sorted dictionary is keyed by attribute context, so enumerating the result
            // yields ExtrinsicObject rule sets last. Two rule sets whose first rules resolve to
            // the same context make Add throw an ArgumentException.
            var result = new SortedDictionary<AttributeContextType, IEnumerable<IRule>>(new RuleContextComparer());
            var setIds = IHERuleSet.GetAllSetIDs(root);
            // Only rules flagged Outbound are kept. System and inbound rules are ignored here
            // unless they also carry the Outbound flag.
            var rules = getRules(root, communityID).Where(r => r.IsOutboundRule);
            foreach (var setID in setIds)
            {
                var ruleSet = rules.Where(r => r.RuleSetID == setID);
                if (ruleSet.Any())
                {
                    // Only the first rule's attribute decides which context the whole set is filed
                    // under. The other rules in the set are not checked against that context.
                    IAttribute setAttribute = IHEAttribute.FromID(root, ruleSet.First().AttributeID);
                    if (setAttribute != null)
                    {
                        // The value is a deferred OrderBy over a deferred Where. The sort by
                        // Sequence runs again each time a caller enumerates it.
                        result.Add(setAttribute.Context, ruleSet.OrderBy(r => r.Sequence));
                    }
                    else
                    {
                        // A set whose first attribute cannot be resolved is skipped with a warning
                        // rather than failing the whole load.
                        IHEWriter.WriteWarning(FormattableString.Invariant($"Attribute ID: {ruleSet.First().AttributeID} was not found for configured rule: {ruleSet.First().ID} and community: {communityID}."));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Orders attribute contexts so that ExtrinsicObject always sorts after every other
        /// context. Any other pair keeps the enum's own order. Equal values return 0, which
        /// SortedDictionary needs to detect duplicate keys.
        /// </summary>
        private class RuleContextComparer : Comparer<AttributeContextType>
        {
            public override int Compare(AttributeContextType x, AttributeContextType y)
            {
                if (x == y)
                {
                    return 0;
                }
                else if (x == AttributeContextType.ExtrinsicObject)
                {
                    return 1;
                }
                else if (y == AttributeContextType.ExtrinsicObject)
                {
                    return -1;
                }
                else
                {
                    return x.CompareTo(y);
                }
            }
        }

        /// <summary>
        /// Gets the location-based rule sets for a given community ID, rule
        /// direction, and attribute context.
        /// </summary>
        /// <param name="root">The data access root.</param>
        /// <param name="context">The attribute context.</param>
        /// <param name="communityID">The community ID.</param>
        /// <returns>The location-based rule sets for the given parameters.</returns>
        public static IEnumerable<ILocationRuleSet> GetInboundRuleSets(
            IDataAccessRoot root, AttributeContextType context, long communityID)
        {
            return getRuleSets(root, r => r.IsInboundRule, context, communityID);
        }

        /// <summary>
        /// Gets the location-based standalone rules for a given community ID,
        /// rule direction, and attribute context.
        /// </summary>
        /// <param name="root">The data access root.</param>
        /// <param name="context">The attribute context.</param>
        /// <param name="communityID">The community ID.</param>
        /// <returns>The location-based standalone rules for the given
        /// parameters.</returns>
        public static IEnumerable<IRule> GetStandaloneInboundRules(
            IDataAccessRoot root, AttributeContextType context, long communityID)
        {
            return getStandaloneRules(root, r => r.IsInboundRule, context, communityID);
        }

        /// <summary>
        /// Gets the system-sourced location-based rule sets for a given
        /// community ID, rule direction, and attribute context.
        /// </summary>
        /// <param name="root">The data access root.</param>
        /// <param name="context">The attribute context.</param>
        /// <param name="communityID">The community ID.</param>
        /// <returns>The system-sourced location-based rule sets for the
        /// given parameters.</returns>
        public static IEnumerable<ILocationRuleSet> GetSystemRuleSets(
            IDataAccessRoot root, AttributeContextType context, long communityID)
        {
            return getRuleSets(root, r => r.IsSystemRule, context, communityID);
        }

        /// <summary>
        /// Gets the system-sourced location-based stanadlone rules for a given
        /// community ID, rule direction, and attribute context.
        /// </summary>
        /// <param name="root">The data access root.</param>
        /// <param name="context">The attribute context.</param>
        /// <param name="communityID">The community ID.</param>
        /// <returns>The system-sourced location-based standalone rules for the
        /// given parameters.</returns>
        public static IEnumerable<IRule> GetStandaloneSystemRules(
            IDataAccessRoot root, AttributeContextType context, long communityID)
        {
            return getStandaloneRules(root, r => r.IsSystemRule, context, communityID);
        }

        /// <summary>
        /// Gets the location-based standalone rules for a given community ID,
        /// rule direction, and attribute context according to the given rule filter.
        /// </summary>
        /// <param name="root">The data access root.</param>
        /// <param name="which">The rule filter.</param>
        /// <param name="context">The attribute context.</param>
        /// <param name="communityID">The community ID.</param>
        /// <returns>The location-based standalone rules for the given
        /// parameters.</returns>
        private static IEnumerable<IRule> getStandaloneRules(
            IDataAccessRoot root, Func<IRule, bool> which, AttributeContextType context, long communityID)
        {
            // Standalone rules (RuleSetID 0) that pass the filter are paired with their
            // attributes. Only those whose attribute has the requested context are returned. A
            // rule whose attribute is not returned by MapRulesToAttributes is left out.
            return IHEAttribute.MapRulesToAttributes(root, getRules(root, communityID)
                .Where(which).Where(r => r.IsStandaloneRule), communityID).Where(
                kvp => kvp.Value.Context == context).Select(kvp => kvp.Key);
        }

        /// <summary>
        /// Gets the location-based rule sets for a given community ID, rule
        /// direction, and attribute context according to the given rule filter.
        /// </summary>
        /// <param name="root">The data access root.</param>
        /// <param name="which">The rule filter.</param>
        /// <param name="context">The attribute context.</param>
        /// <param name="communityID">The community ID.</param>
        /// <returns>The location-based rule sets for the given
        /// parameters.</returns>
        private static IEnumerable<ILocationRuleSet> getRuleSets(
            IDataAccessRoot root, Func<IRule, bool> which, AttributeContextType context, long communityID)
        {
            // Every known set ID is scanned against the community's filtered rules. Sets with no
            // matching rules for this community and filter are skipped.
            var setIds = IHERuleSet.GetAllSetIDs(root);
            var rules = getRules(root, communityID).Where(which);
            ICollection<ILocationRuleSet> results = new Collection<ILocationRuleSet>();
            foreach (var setID in setIds)
            {
                // The filtered rules are deferred, so this Where and the Any below re-walk the
                // community's rules for every set ID. The cost grows with sets × rules.
                var ruleSet = rules.Where(r => r.RuleSetID == setID);
                if (ruleSet.Any())
                {
                    // A rule set is kept only if every rule that maps to an attribute maps to the
                    // requested context. One rule in another context excludes the whole set. A set
                    // whose rules map to no attribute passes this check.
                    if (!IHEAttribute.MapRulesToAttributes(root, ruleSet, communityID).Any(
                        kvp => kvp.Value.Context != context))
                    {
                        results.Add(new LocationRuleSet(ruleSet, setID, communityID));
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Attempts to find a rule in the IHE cache for a given community and
        /// attribute that satisfies the given rule filter.
        /// </summary>
        /// <param name="root">The data access root.</param>
        /// <param name="communityID">The community ID.</param>
        /// <param name="attributeID">The attribute ID.</param>
        /// <param name="filter">The rule filter.</param>
        /// <returns>The configured rule, if the community, attribute, and filter
        /// combination can be satisfied; otherwise, null.</returns>
        internal static IRule FindRule(IDataAccessRoot root, long communityID, long attributeID, Func<IRule, bool> filter)
        {
            // When several rules share the attribute and pass the filter, the first one in cached
            // order wins. The result is null when none match.
            return getRules(root, communityID).Where(r => r.AttributeID == attributeID).FirstOrDefault(filter);
        }

        /// <summary>
        /// Attempts to find a rule in the IHE cache for a given community that
        /// satisfies the given rule filter.
        /// </summary>
        /// <param name="root">The data access root.</param>
        /// <param name="communityID">The community ID.</param>
        /// <param name="filter">The rule filter.</param>
        /// <returns>The configured rule, if the community and filter combination
        /// can be satisfied; otherwise, null.</returns>
        internal static IRule FindRule(IDataAccessRoot root, long communityID, Func<IRule, bool> filter)
        {
            // Returns the first cached rule for the community that passes the filter, or null when
            // none does.
            return getRules(root, communityID).FirstOrDefault(filter);
        }

        #endregion

        #region Rule Groupings

        /// <summary>
        /// The rules that apply to associations.
        /// </summary>
        private sealed class AssociationRules : IAssociationRules
        {
            public IEnumerable<IRule> AllRules { get; }

            public IEnumerable<ILocationRuleSet> AllRuleSets { get; }

            public IRule AssociationTypeRule { get; }

            public IEnumerable<ILocationRuleSet> CodeRuleSets { get; }

            public IEnumerable<ILocationRuleSet> OtherRuleSets { get; }

            public IEnumerable<IRule> SystemRules { get; }

            public AssociationRules(IEnumerable<IRule> allRules, IEnumerable<ILocationRuleSet> allRuleSets)
            {
                AllRules = allRules;
                AllRuleSets = allRuleSets;
                // Only the first association type rule is singled out. Any further ones stay in
                // SystemRules.
                AssociationTypeRule = AllRules.FirstOrDefault(r => r.IsAssociationTypeRule);
                // SystemRules holds every rule except the singled-out association type rule. The
                // lookup may be null when no such rule exists, and that null is passed to
                // ExcludeItems as well.
                SystemRules = AllRules.ExcludeItems(new IRule[] { AssociationTypeRule });
                CodeRuleSets = AllRuleSets.Where(set => set.IsCodeRuleSet);
                // OtherRuleSets holds every rule set that is not a code rule set. Both sequences
                // are deferred over AllRuleSets.
                OtherRuleSets = AllRuleSets.Except(CodeRuleSets);
            }
        }

        /// <summary>
        /// The rules that apply to document entries.
        /// </summary>
        private sealed class DocumentEntryRules : IDocumentEntryRules
        {
            public IEnumerable<IRule> AllStandaloneRules { get; }

            public IEnumerable<ILocationRuleSet> AllRuleSets { get; }

            public IEnumerable<ILocationRuleSet> CodeRuleSets { get; }

            public IRule HomeCommunityIdRule { get; }

            public ILocationRuleSet LimitedMetadataRuleSet { get; }

            public IRule MimeTypeRule { get; }

            public IEnumerable<ILocationRuleSet> OtherRuleSets { get; }

            public ILocationRuleSet PatientIdRuleSet { get; }

            public IEnumerable<IRule> SystemRules { get; }

            public DocumentEntryRules(IEnumerable<IRule> allStandaloneRules, IEnumerable<ILocationRuleSet> allRuleSets)
            {
                AllStandaloneRules = allStandaloneRules;
                AllRuleSets = allRuleSets;
                MimeTypeRule = AllStandaloneRules.FirstOrDefault(r => r.IsMimeTypeRule);
                HomeCommunityIdRule = AllStandaloneRules.FirstOrDefault(r => r.IsHomeCommunityIdRule);
                // The first mime type rule and the first home community ID rule are pulled out.
                // Everything else, including any duplicates of those two, stays in SystemRules.
                // Either lookup may be null.
                SystemRules = AllStandaloneRules.ExcludeItems(new IRule[] { MimeTypeRule, HomeCommunityIdRule });
                CodeRuleSets = AllRuleSets.Where(set => set.IsCodeRuleSet);
                PatientIdRuleSet = AllRuleSets.FirstOrDefault(set => set.IsPatientIdRuleSet);
                LimitedMetadataRuleSet = AllRuleSets.FirstOrDefault(set => set.IsLimitedMetadataRuleSet);
                // A rule set that is a code set and also the patient ID or limited metadata set is
                // removed by Except first. The remaining sets go to OtherRuleSets only when they
                // are none of those three kinds.
                OtherRuleSets = AllRuleSets.Except(CodeRuleSets).ExcludeItems(new ILocationRuleSet[] { PatientIdRuleSet, LimitedMetadataRuleSet });
            }
        }

        /// <summary>
        /// The rules that apply to submission sets.
        /// </summary>
        private sealed class SubmissionSetRules : ISubmissionSetRules
        {
            public IEnumerable<ILocationRuleSet> AllRuleSets { get; }

            public IEnumerable<IRule> AllStandaloneRules { get; }

            public IEnumerable<ILocationRuleSet> CodeRuleSets { get; }

            public IRule HomeCommunityIdRule { get; }

            public ILocationRuleSet LimitedMetadataRuleSet { get; }

            public IEnumerable<ILocationRuleSet> OtherRuleSets { get; }

            public ILocationRuleSet PatientIdRuleSet { get; }

            public IEnumerable<IRule> SystemRules { get; }

            public IDirectAddressRules DirectRules { get; }

            public SubmissionSetRules(IDataAccessRoot root, IEnumerable<IRule> allStandaloneRules, IEnumerable<ILocationRuleSet> allRuleSets, ICommunity community)
            {
                AllStandaloneRules = allStandaloneRules;
                AllRuleSets = allRuleSets;
                HomeCommunityIdRule = AllStandaloneRules.FirstOrDefault(r => r.IsHomeCommunityIdRule);
                SystemRules = AllStandaloneRules.ExcludeItems(new IRule[] { HomeCommunityIdRule });
                CodeRuleSets = AllRuleSets.Where(set => set.IsCodeRuleSet);
                PatientIdRuleSet = AllRuleSets.FirstOrDefault(set => set.IsPatientIdRuleSet);
                LimitedMetadataRuleSet = AllRuleSets.FirstOrDefault(set => set.IsLimitedMetadataRuleSet);
                // Same split as for document entries: code sets and the first patient ID and
                // limited metadata sets are taken out of OtherRuleSets.
                OtherRuleSets = AllRuleSets.Except(CodeRuleSets).ExcludeItems(new ILocationRuleSet[] { PatientIdRuleSet, LimitedMetadataRuleSet });
                // Direct address rules are loaded only for XDR communities. For any other
                // community, DirectRules stays null.
                if (community.IsXDRCommunity)
                {
                    DirectRules = DirectAddressRulesFactory.GetSystemDirectAddressRules(root, community.ID);
                }
            }
        }

        #endregion
    }
}
