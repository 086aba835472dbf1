/*
 * Resolves repository inputs for one community from the values of configured IHE rules: the
 * document type ID, keywords, the MIME type and the document date. It also collects rule values
 * from registry objects through the injected parser and registers them with the caller's
 * validation provider. Every configuration lookup takes the transaction root's data access root
 * and, where scoped, the community ID from the injected properties. Before throwing, a missing
 * MIME type rule, an unconfigured MIME type or an unresolved default document type each writes its
 * error onto the shared transaction and logs an IHE event.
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
using System.Globalization;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;


namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    /// <summary>
    /// Keeps no state beyond the injected properties and parser, and caches nothing. Each call
    /// passes the data access root to static lookups again.
    /// </summary>
    public class RepositoryProcessor : IRepositoryProcessor
    {
        public IRepositoryProcessorProperties Properties => _properties;

        #region Fields

        private readonly IRegistryObjectParser _registryObjectParser;
        private readonly IRepositoryProcessorProperties _properties;

        #endregion



        #region Constructor

        /// <summary>
        /// Neither argument is checked for null, so a null shows up only when a member first uses
        /// it.
        /// </summary>
        public RepositoryProcessor(IRepositoryProcessorProperties properties, IRegistryObjectParser parser)
        {
            _properties = properties;
            _registryObjectParser = parser;
        }
        #endregion

        #region IRepositoryProcessor Members

        /// <summary>
        /// Uses the community's inbound default in every case except one: exactly one coded value
        /// must match both the code and the coding scheme, ignoring case. For example, if types A
        /// and B map to coded values that both equal code "X" in scheme "S", a warning is written
        /// and the default is returned instead of A or B.
        /// </summary>
        public long GetDocumentTypeID(ICodeRuleValueSet set)
        {
            IEnumerable<ItemTypeXIHECommunity> itemTypes = ItemTypeXIHECommunity.GetInboundDocumentTypes(_properties.TransactionRoot.DataAccessRoot, _properties.Community.ID);

            // Make sure to set the default item type first
            ItemTypeXIHECommunity defaultItemType = itemTypes.FirstOrDefault(i => i.IsInboundDefaultDocumentType);

            // The default is checked only when a fallback is taken, so a community with no default
            // can still resolve a uniquely matched code. If the default is missing or has ID zero,
            // the error is logged and DefaultDocumentTypeNotResolvedException is thrown.
            Func<long> getInboundDefaultDocumentType = () =>
            {
                IHEWriter.WriteDebug($"Attempting to use default document type for community: {_properties.Community.ID}.");

                if (defaultItemType is null || defaultItemType.ItemTypeID == 0)
                {
                    string error = FormattableString.Invariant($"No default inbound document type configured for community: [{_properties.Community.ID}].");
                    LogError(error, IHEStatusType.RepositoryError);
                    throw new DefaultDocumentTypeNotResolvedException(error);
                }

                IHEWriter.WriteDebug($"Found default document type with ID: {defaultItemType.ItemTypeID} for community: {_properties.Community.ID}.");
                return defaultItemType.ItemTypeID;
            };

            // Without both a code and a coding scheme there is nothing to match, so the other
            // types are not examined.
            if (set is null || set.Code is null || set.CodingScheme is null)
            {
                IHEWriter.WriteDebug($"Document Type Code and Scheme components not found for community: {_properties.Community.ID}.");

                return getInboundDefaultDocumentType();
            }

            // The default is removed from the candidates so that a code match cannot select it; it
            // is reached only through the fallback.
            IEnumerable<ItemTypeXIHECommunity> itemTypesMinusDefault = itemTypes.ExcludeItems(defaultItemType);

            if (!itemTypesMinusDefault.Any())
            {
                IHEWriter.WriteDebug($"No document types configured for community: {_properties.Community.ID}.");
                return getInboundDefaultDocumentType();
            }

            // Coded values are looked up by the DefaultContentType ID of each remaining item type.
            IEnumerable<ICodedValue> codedValues = IHECodedValue.FromID(_properties.TransactionRoot.DataAccessRoot, itemTypesMinusDefault.Select(i => i.DefaultContentType));
            if (!codedValues.Any())
            {
                IHEWriter.WriteDebug($"No coded values mapped to a document type for community: {_properties.Community.ID}.");
                return getInboundDefaultDocumentType();
            }

            IEnumerable<ICodedValue> matchedCodedValues =
                codedValues.Where(c => c.CodeValue.Equals(set.Code.Value, StringComparison.InvariantCultureIgnoreCase)
                    && c.CodingScheme.Equals(set.CodingScheme.Value, StringComparison.InvariantCultureIgnoreCase));

            if (!matchedCodedValues.Any())
            {
                IHEWriter.WriteDebug($"No coded values matched any document type for community: {_properties.Community.ID}.");
                return getInboundDefaultDocumentType();
            }

            // HasLessThan(2) being false means two or more matches. The code treats that as
            // ambiguous and falls back with a warning, not an error.
            if (!matchedCodedValues.HasLessThan(2))
            {
                IHEWriter.WriteWarning(string.Format("More than one coded value matched a document type for community: {0}.", _properties.Community.ID));
                return getInboundDefaultDocumentType();
            }

            ICodedValue matchedCodedValue = matchedCodedValues.First();

            // If several non-default types share the matched content type, the first one in the
            // enumeration wins.
            return itemTypesMinusDefault.First(i => i.DefaultContentType == matchedCodedValue.ID).ItemTypeID;
        }

        /// <summary>
        /// Adds one keyword per keyword-rule value. Duplicates are kept and order follows the
        /// input, and input with no keyword rules gives an empty collection.
        /// </summary>
        public IEnumerable<IKeywordData> GetKeywords(IEnumerable<IRuleValue> ruleValues)
        {
            ICollection<IKeywordData> keywordDatas = new Collection<IKeywordData>();

            foreach (IRuleValue ruleValue in ruleValues.Where(r => r.Rule.IsKeywordRule))
            {
                keywordDatas.Add(new KeywordData
                {
                    KeywordTypeID = ruleValue.Rule.KeywordTypeID,
                    Value = ruleValue.Value,
                });
            }

            return keywordDatas;
        }

        /// <summary>
        /// Only the first MIME type rule value is used. A missing rule is reported with
        /// RepositoryError and RepositoryException. A value not configured for the community is
        /// reported with InvalidMimeType and UnsupportedMimeTypeException. Both cases go through
        /// LogError first.
        /// </summary>
        public IMimeType GetMimeType(IEnumerable<IRuleValue> ruleValues)
        {
            IRuleValue ruleValue = ruleValues.FirstOrDefault(rv => rv.Rule.IsMimeTypeRule);

            if (ruleValue is null)
            {
                string error = FormattableString.Invariant($"MimeType rule not found in community: [{_properties.Community.CommunityName}] ({_properties.Community.ID}).");
                LogError(error, IHEStatusType.RepositoryError);
                throw new RepositoryException(error, IHEStatusType.RepositoryError);
            }

            IMimeType mimeType = IHEMimeType.GetMimeTypeByValue(
                dar: _properties.TransactionRoot.DataAccessRoot,
                ruleValue: ruleValue,
                communityId: _properties.Community.ID);

            if (mimeType is null)
            {
                string error = FormattableString.Invariant($"Mime type: [{ruleValue.Value}] not configured for community [{_properties.Community.CommunityName}] ({_properties.Community.ID}).");
                LogError(error, IHEStatusType.InvalidMimeType);
                throw new UnsupportedMimeTypeException(error);
            }

            return mimeType;
        }

        /// <summary>
        /// The formatter chooses the format from the value itself, and the value must then match it
        /// exactly under the invariant culture. A missing date rule returns BelviZaEmptyTime.Value
        /// rather than failing.
        /// </summary>
        public DateTime GetDocumentDate(IEnumerable<IRuleValue> ruleValues, IDateFormatter formatter)
        {
            IRuleValue rv = ruleValues.FirstOrDefault(r => r.Rule.IsDocumentDateRule);

            if (rv is null)
            {
                return BelviZaEmptyTime.Value;
            }

            if (DateTime.TryParseExact(s: rv.Value, format: formatter.GetDateFormat(rv.Value), provider: CultureInfo.InvariantCulture, style: DateTimeStyles.None, result: out DateTime result))
            {
                return result;
            }

            // Unlike the MIME type and default document type errors, this throw does not call
            // LogError, so the transaction's error fields are left unchanged.
            throw new InvalidDateFormatException(FormattableString.Invariant($"The entered date [{rv.Value}] does not have a supported format."), IHEStatusType.InvalidDate);
        }

        /// <summary>
        /// Each rule's attribute must sit directly under an attribute of type Attribute. The first
        /// one that does not throws InvalidConfigurationException inside the loop, before the
        /// provider receives any values. If no rule maps to an attribute, an empty collection is
        /// returned and the provider is not called.
        /// </summary>
        public IEnumerable<IRuleValue> FindStandaloneRuleValues(IRegistryObject parentRegistryObject, IEnumerable<IRule> rules, IValidationProvider provider)
        {
            IDictionary<IRule, IAttribute> ruleAttributeMap = IHEAttribute.MapRulesToAttributes(_properties.TransactionRoot.DataAccessRoot, rules, _properties.Community.ID);
            ICollection<IRuleValue> ruleValues = new Collection<IRuleValue>();

            if (!ruleAttributeMap.Any())
            {
                return ruleValues;
            }

            foreach (KeyValuePair<IRule, IAttribute> kvp in ruleAttributeMap)
            {
                IAttribute parentAttribute = IHEAttribute.FromID(_properties.TransactionRoot.DataAccessRoot, kvp.Value.ParentAttributeID);

                if (parentAttribute.AttributeType != IHEAttributeType.Attribute)
                {
                    throw new InvalidConfigurationException(
                        FormattableString.Invariant($"Rule [{kvp.Key.ID}] with attribute [{kvp.Value.AttributeName}] of type [{kvp.Value.AttributeType}] is a direct child of [{parentAttribute.AttributeType}]. Standalone rule attributes must be direct children of registryObjects."));
                }

                ruleValues.AddRange(_registryObjectParser.GetValueFromParent(parentRegistryObject, kvp.Value, kvp.Key));
            }

            provider.AddRuleValues(ruleValues);
            return ruleValues;
        }

        /// <summary>
        /// Each rule set is handled on its own. The parent type of the location rule's attribute
        /// decides whether values are read from a classification or from an external identifier.
        /// Any other parent type yields no values, and that set is skipped.
        /// </summary>
        public IRuleValueResults FindRuleSetValues(IRegistryObject parentRegistryObject, IEnumerable<ILocationRuleSet> ruleSets,
            IValidationProvider provider)
        {
            IRuleValueResults results = new RuleValueResults();

            foreach (ILocationRuleSet ruleSet in ruleSets)
            {
                // Rule sets whose child rules map to no attributes for this community are skipped
                // before the location rule is looked up.
                IDictionary<IRule, IAttribute> childRules = IHEAttribute.MapRulesToAttributes(_properties.TransactionRoot.DataAccessRoot, ruleSet.ChildRules, _properties.Community.ID);

                if (!childRules.Any())
                {
                    continue;
                }

                // WARN: Location rule may not be unique, so this could find multiple matching rules. This should be impossible, but the schema doesn't guarantee it
                IAttribute attribute = childRules.Values.FirstOrDefault(a => a.ID == ruleSet.LocationRule.AttributeID);
                IAttribute locationRuleElementNameAttribute = IHEAttribute.FromID(_properties.TransactionRoot.DataAccessRoot, attribute.ParentAttributeID);
                ICollection<IRuleValue> ruleValues = new Collection<IRuleValue>();

                if (locationRuleElementNameAttribute.AttributeType is IHEAttributeType.ClassificationElement)
                {
                    IClassificationType parent = _registryObjectParser.FindClassificationTypeParent(parentRegistryObject, attribute);
                    ruleValues.AddRange(_registryObjectParser.GetValuesFromParent(parent, childRules));
                }
                else if (locationRuleElementNameAttribute.AttributeType is IHEAttributeType.ExternalIdentifierElement)
                {
                    IExternalIdentifier parent = _registryObjectParser.FindExternalIdentifierParent(parentRegistryObject, attribute);
                    ruleValues.AddRange(_registryObjectParser.GetValuesFromParent(parent, childRules));
                }

                // A set that produced no values is skipped, so its default rule is never given to
                // the provider.
                if (!ruleValues.Any())
                {
                    continue;
                }

                // The provider records the default rule, the discovered rules keyed by the default
                // rule's ID, and the values themselves, once per set that produced values.
                provider.AddDefaultRule(ruleSet.DefaultRule);
                provider.AddDiscoveredSetRules(ruleSet.DefaultRule.ID, ruleValues.Select(r => r.Rule));
                provider.AddRuleSetRuleValues(ruleValues);

                results.AllRuleValues.AddRange(ruleValues);

                // Only code rule sets are grouped as CodeRuleValueSet. That is the shape taken by
                // GetDocumentTypeID and GetKeywordsFromCodedValues.
                if (ruleSet.IsCodeRuleSet)
                {
                    results.CodeRuleValueSets.Add(new CodeRuleValueSet(ruleSet, ruleValues));
                }
            }

            return results;
        }

        /// <summary>
        /// The enumerable registered with the provider is the same one returned to the caller.
        /// </summary>
        public IEnumerable<IRuleValue> FindDirectAddressRuleValues(IRegistryObjectList registryObjectList, IValidationProvider provider, IDirectAddressRules rules)
        {
            IEnumerable<IRuleValue> ruleValues = _registryObjectParser.GetDirectAddressRuleValues(registryObjectList, rules);
            provider.AddRuleValues(ruleValues);
            return ruleValues;
        }

        /// <summary>
        /// Builds a new translation provider, escaper and parser on each call. Values are
        /// translated through HL7TableMapValue.BuildRepositoryValueTranslation and escaped by
        /// RepositoryEscaper.
        /// </summary>
        public IEnumerable<IKeywordData> GetKeywordsFromHL7Fields(FieldValueValidation validation, IEnumerable<IRuleValue> ruleValues)
        {
            IValueTranslationProvider translationProvider = new ValueTranslationProvider(_properties.TransactionRoot.DataAccessRoot, HL7TableMapValue.BuildRepositoryValueTranslation);
            IEscaper escaper = new RepositoryEscaper();
            RepositoryKeywordValueParser keywordProcessor = new RepositoryKeywordValueParser(_properties.TransactionRoot, validation, ruleValues, translationProvider, escaper);
            return keywordProcessor.Parse();
        }

        /// <summary>
        /// A new translator is built on each call, scoped to this community and its data access
        /// root.
        /// </summary>
        public IEnumerable<IKeywordData> GetKeywordsFromCodedValues(IEnumerable<ICodeRuleValueSet> codeRuleSets)
        {
            CodedValueKeywordTranslator translator = new CodedValueKeywordTranslator(_properties.TransactionRoot.DataAccessRoot, _properties.Community);
            return translator.GetKeywordValues(codeRuleSets);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets ErrorMessage and ErrorType on the shared transaction before logging so that the
        /// event carries them. They stay set on the transaction after the caller throws.
        /// </summary>
        private void LogError(string error, IHEStatusType eventSubAction)
        {
            _properties.TransactionRoot.Transaction.ErrorMessage = error;
            _properties.TransactionRoot.Transaction.ErrorType = eventSubAction;
            IHEEventLog.LogIHEEvent(_properties.TransactionRoot);
        }

        #endregion
    }
}
