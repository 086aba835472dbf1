/*
 * Wraps stored coded-value rows (code, coding scheme, description, set ID) and resolves or creates
 * them through a per-data-source cache. Every lookup goes through getCachedProvider, whose
 * CodedValueProvider loads all rows once and indexes them by set ID. The rule-driven GetCodedValue
 * picks the code, scheme and display-name rule values. It then either demands a code and scheme
 * already known in the set, or looks for an exact three-way match and may create a new value. New
 * values are inserted through the data access layer first and then added to the cache, which swaps
 * in copied collections rather than editing them.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.Healthcare;
using IRule = Meldanix.Core.MedicalRecords.IHE.Interfaces.IRule;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE
{
    public class IHECodedValue : ICodedValue
    {
        /// <summary>
        /// The wrapped row; every property below reads and writes its fields directly, so a setter
        /// changes this row object itself.
        /// </summary>
        internal ihecodedvalue CodedValue { get; }

        public long ID
        {
            get => CodedValue.ihecodedvaluenum;
            set { CodedValue.ihecodedvaluenum = value; }
        }

        public string CodeValue
        {
            get => CodedValue.hl7code;
            set { CodedValue.hl7code = value; }
        }

        public string CodingScheme
        {
            get => CodedValue.hl7root;
            set { CodedValue.hl7root = value; }
        }

        public string LocalizedValue
        {
            get => CodedValue.description;
            set { CodedValue.description = value; }
        }

        public long CodedValueSetID
        {
            get => CodedValue.ihecodedvaluesetnum;
            set { CodedValue.ihecodedvaluesetnum = value; }
        }

        public IHECodedValue(ihecodedvalue codedValue)
        {
            CodedValue = codedValue;
        }

        /// <summary>
        /// Builds a new, unsaved row; it is neither stored nor cached until createNewCodedValue
        /// passes it to insertCodedValue and addCodedValueToCache.
        /// </summary>
        public IHECodedValue(string codeValue, string codingScheme, string localizedValue, long codedValSetID)
        {
            CodedValue = new ihecodedvalue();
            CodeValue = codeValue;
            CodingScheme = codingScheme;
            LocalizedValue = localizedValue;
            CodedValueSetID = codedValSetID;
        }

        /// <summary>
        /// Filters only the given set, comparing code and scheme with invariant-culture
        /// case-insensitive rules, unlike codedValueComponentsEqual, which compares ordinally; the
        /// localized value is ignored here. An unknown set yields an empty sequence.
        /// </summary>
        public static IEnumerable<IHECodedValue> GetCodedValues(IDataAccessRoot root, string code, string scheme, long setID)
        {
            return getCachedProvider(root).GetCodedValuesBySetID(setID)
                .Where(c => c.CodeValue.Equals(code, StringComparison.InvariantCultureIgnoreCase)
            && c.CodingScheme.Equals(scheme, StringComparison.InvariantCultureIgnoreCase));
        }

        public static IHECodedValue FromID(IDataAccessRoot root, long ID)
        {
            // Linear scan over every cached value; returns null when no value has the ID.
            return getCachedProvider(root).AllCodedValues.FirstOrDefault(c => c.ID == ID);
        }

        /// <summary>
        /// Returns a collection of coded values based on their IDs
        /// </summary>
        public static IEnumerable<IHECodedValue> FromID(IDataAccessRoot root, IEnumerable<long> IDs)
        {
            // The result keeps the order of IDs; IDs with no cached value are dropped, and a
            // repeated ID gives a repeated entry.
            ICollection<IHECodedValue> returnList = new Collection<IHECodedValue>();

            // The list is read once, so values added to the cache while the loop runs are not
            // seen.
            var cachedValues = getCachedProvider(root).AllCodedValues;

            foreach (long ID in IDs)
            {
                IHECodedValue codedValue = cachedValues.FirstOrDefault(c => c.ID == ID);

                if (codedValue != null)
                {
                    returnList.Add(codedValue);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Strict lookup: code and scheme must already exist together in the set, or a
        /// RepositoryException with StoreFailure is thrown. When they exist but no match has the
        /// given name (ordinal, case ignored), a new value with that name is inserted and cached.
        /// For example, with set 5 holding code A, scheme S and name Alpha, asking for a, s, Beta
        /// creates a new value, while asking for B, S, Beta throws.
        /// </summary>
        public static IHECodedValue GetCodedValue(IDataAccessRoot dataAccessRoot,string code, string scheme, string name, long codedValueSetID)
        {
            IHECodedValue returnCodedValue = null;

            var matches = GetCodedValues(dataAccessRoot, code, scheme, codedValueSetID);

            if (matches.Any())
            {
                returnCodedValue = matches.FirstOrDefault(c => c.LocalizedValue.Equals(name, StringComparison.OrdinalIgnoreCase));
                if (returnCodedValue == null)
                {
                    returnCodedValue = createNewCodedValue(dataAccessRoot, code, scheme, name, codedValueSetID);
                }
            }
            else
            {
                throw new RepositoryException(FormattableString.Invariant($"No matches could be found for a coded value with HL7Code: [{code}] and HL7Root: [{scheme}] in Coded Value Set: [{codedValueSetID}]."),
                    IHEStatusType.StoreFailure);
            }

            return returnCodedValue;
        }

        /// <summary>
        /// Searches every set, requiring code, scheme and name to match with case ignored; the
        /// query runs lazily over the list as it stood when this call read it.
        /// </summary>
        public static IEnumerable<ICodedValue> MatchCodedValues(IDataAccessRoot root, string code, string scheme, string name)
        {
            return getCachedProvider(root).AllCodedValues
                .Where(c => codedValueComponentsEqual(c, code, scheme, name));
        }

        /// <summary>
        /// Resolves the coded value described by a rule set's values. Only the first rule value for
        /// each of the code, scheme and display-name rules is used. If any of the three is absent,
        /// an InvalidConfigurationException is thrown instead of a lookup.
        /// </summary>
        public static IHECodedValue GetCodedValue(IDataAccessRoot root, IEnumerable<IRuleValue> ruleValues, IRule defaultRule)
        {
            Guard.VerifyArgumentNotNull(defaultRule, nameof(defaultRule));

            IRuleValue codeRuleValue = ruleValues.FirstOrDefault(r => r.Rule.IsCodeRule);
            IRuleValue schemeRuleValue = ruleValues.FirstOrDefault(r => r.Rule.IsCodingSchemeRule);
            IRuleValue displayNameRuleValue = ruleValues.FirstOrDefault(r => r.Rule.IsDisplayNameRule);
            // Holds the three picked values only so the first empty one can be found, checked in
            // the order code, scheme, display name.
            ICollection<IRuleValue> ruleValueList = new List<IRuleValue>();

            // The set to search and add to comes from defaultRule, not from the rule values.
            var codedValueSetID = defaultRule.CodedValueSetID;
            IHECodedValue foundCodedValue = null;

            if (codeRuleValue != null && schemeRuleValue != null && displayNameRuleValue != null)
            {
                ruleValueList.Add(codeRuleValue);
                ruleValueList.Add(schemeRuleValue);
                ruleValueList.Add(displayNameRuleValue);
                
                // When the rule demands an existing value, the strict overload applies: code and
                // scheme must already be present in the set.
                if(defaultRule.MustCodedValueExist)
                {
                    foundCodedValue = GetCodedValue(root, codeRuleValue.Value, schemeRuleValue.Value, displayNameRuleValue.Value, codedValueSetID);
                }
                else
                {
                    // Otherwise an exact code, scheme and name match within the set is reused.
                    foundCodedValue = findCodedValuedWithSetID(root, codeRuleValue.Value, schemeRuleValue.Value, displayNameRuleValue.Value, codedValueSetID);

                    if (foundCodedValue == null)
                    {
                        // A new value is created only when all three parts are non-empty. For
                        // example, code X, scheme S and an empty display name throw rather than
                        // store a value with no name.
                        IRuleValue emptyRuleValue = ruleValueList.FirstOrDefault(r => string.IsNullOrEmpty(r.Value));

                        if (emptyRuleValue == null)
                        {
                            foundCodedValue = createNewCodedValue(root, codeRuleValue.Value, schemeRuleValue.Value, displayNameRuleValue.Value, codedValueSetID);
                        }
                        else
                        {
                            IHEAttribute emptyAttribute = IHEAttribute.FromID(root, emptyRuleValue.Rule.AttributeID);

                            // If the empty part's attribute cannot be found, the message falls
                            // back to defaultRule's attribute ID instead of an attribute name.
                            if (emptyAttribute == null)
                            {
                                throw new RepositoryException(
                                    FormattableString.Invariant($"Coded Value for rule set ID: [{defaultRule.RuleSetID}] with attribute ID: [{defaultRule.AttributeID}] and coded value set ID: [{codedValueSetID}] cannot be created ") +
                                    FormattableString.Invariant($"if the following attributes are empty: HL7Code: [{codeRuleValue.Value}], HL7Root: [{schemeRuleValue.Value}], Display Name: [{displayNameRuleValue.Value}]"),
                                    IHEStatusType.StoreFailure);
                            }

                            string attributeName = emptyAttribute.AttributeName;

                            throw new RepositoryException(
                                FormattableString.Invariant($"Coded Value for rule set ID: [{defaultRule.RuleSetID}] with attribute name: [{attributeName}] and coded value set ID: [{codedValueSetID}] cannot be created ") +
                                FormattableString.Invariant($"if the following attributes are empty: HL7Code: [{codeRuleValue.Value}], HL7Root: [{schemeRuleValue.Value}], Display Name: [{displayNameRuleValue.Value}]"),
                                IHEStatusType.StoreFailure);
                        }
                    }
                }
            }
            else
            {
                // The rule set is loaded only to put its name in the message; both branches throw.
                IHERuleSet rulSet = IHERuleSet.GetRuleSet(root, defaultRule.RuleSetID);

                if (rulSet != null)
                {
                    throw new InvalidConfigurationException(FormattableString.Invariant($"Missing required static attribute rule values for Code, Scheme or Display Name from Rule Set: [{rulSet.Name}] with ID: [{defaultRule.RuleSetID}]. Unable to find coded values."));
                }
                else
                {
                    throw new InvalidConfigurationException($"Missing required static attribute rule values for Code, Scheme or Display Name.");
                }
            }

            return foundCodedValue;
        }

        /// <summary>
        /// Inserts before caching, so a failing insert leaves the cache without the value.
        /// </summary>
        private static IHECodedValue createNewCodedValue(IDataAccessRoot root, string code, string scheme, string name, long codedValueSetID)
        {
            IHECodedValue newCodedValue = new IHECodedValue(code, scheme, name, codedValueSetID);
            insertCodedValue(root, newCodedValue);
            addCodedValueToCache(root, newCodedValue);

            return newCodedValue;
        }

        private static void insertCodedValue(IDataAccessRoot root, IHECodedValue newCodedValue)
        {
            root.CodedValueDataAccess.Insert(newCodedValue);
        }

        private static void addCodedValueToCache(IDataAccessRoot root, IHECodedValue codedValue)
        {
            getCachedProvider(root).AddNewCodedValue(codedValue);
        }

        private static IHECodedValue findCodedValuedWithSetID(IDataAccessRoot root, string code, string scheme, string name, long codedValueSetID)
        {
            return findCodedValueFromList(getCachedProvider(root).GetCodedValuesBySetID(codedValueSetID), code, scheme, name);
        }

        private static IHECodedValue findCodedValueFromList(IEnumerable<IHECodedValue> codedValueList, string code, string scheme, string name)
        {
            return codedValueList.FirstOrDefault(c => codedValueComponentsEqual(c, code, scheme, name));
        }

        private static CodedValueProvider getCachedProvider(IDataAccessRoot root)
        {
            // The provider is fetched from CoreUtility by the session's data source name and the
            // IHECodedValueDictionary key. When a new one is needed, the lambda builds it from
            // root, which loads all coded values.
            return CoreUtility.GetDatasourceCollection(root.Session.DataSourceName, l => new CodedValueProvider(root), CacheKey.IHECodedValueDictionary);
        }

        private static bool codedValueComponentsEqual(ICodedValue codedValue, string code, string scheme, string name)
        {
            // All three parts are compared ordinally with case ignored, so Alpha and ALPHA match.
            return codedValue.CodeValue.Equals(code, StringComparison.OrdinalIgnoreCase) &&
                codedValue.CodingScheme.Equals(scheme, StringComparison.OrdinalIgnoreCase) &&
                codedValue.LocalizedValue.Equals(name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// By caching the map of ddlists to coded names, we can make a fast cached look-up.
        /// </summary>
        private class CodedValueProvider
        {
            /// <summary>
            /// Its setter is used only inside the provider; AddNewCodedValue replaces the list
            /// rather than changing it.
            /// </summary>
            public List<IHECodedValue> AllCodedValues { get; set; }

            /// <summary>
            /// Maps a set ID to its values, holding the same objects as AllCodedValues.
            /// </summary>
            private IDictionary<long, ICollection<IHECodedValue>> CodedValuesBySetID { get; set; }

            /// <summary>
            /// Serialises writers in AddNewCodedValue; readers do not take it.
            /// </summary>
            private readonly object addLock = new object();

            public CodedValueProvider(IDataAccessRoot root)
            {
                initializeAllCodedValues(root);
            }

            public void AddNewCodedValue(IHECodedValue newCodedValue)
            {
                long codedValueSetID = newCodedValue.CodedValueSetID;
                // Without the lock, two concurrent adds could each copy the same old dictionary
                // and list, and the later assignment would drop the other's value.
                lock (addLock)
                {
                    ICollection<IHECodedValue> newListCodedValuesForSetID = new Collection<IHECodedValue>();
                    // Copies the set's current values, or starts empty for a set not yet in the
                    // dictionary, so a caller still enumerating the old collection sees it
                    // unchanged.
                    newListCodedValuesForSetID.AddRange(GetCodedValuesBySetID(codedValueSetID));
                    newListCodedValuesForSetID.Add(newCodedValue);

                    var newCodedValuesBySetID = new Dictionary<long, ICollection<IHECodedValue>>(CodedValuesBySetID);
                    newCodedValuesBySetID[codedValueSetID] = newListCodedValuesForSetID;
                    // AllCodedValues is replaced by a copy rather than added to in place, and must
                    // be kept in step with CodedValuesBySetID by hand.
                    var newAllCodedValues = new List<IHECodedValue>(AllCodedValues);
                    newAllCodedValues.Add(newCodedValue);

                    CodedValuesBySetID = newCodedValuesBySetID;
                    AllCodedValues = newAllCodedValues;
                }
            }

            /// <summary>
            /// Retreives provider's coded values based on the ID of a coded value set.
            /// </summary>
            public IEnumerable<IHECodedValue> GetCodedValuesBySetID(long setID)
            {
                ICollection<IHECodedValue> codeValueSet;

                // Returns the stored collection itself, not a copy; an unknown set gives an empty
                // sequence, never null.
                if (CodedValuesBySetID.TryGetValue(setID, out codeValueSet))
                {
                    return codeValueSet;
                }

                return Enumerable.Empty<IHECodedValue>();
            }

            private void initializeAllCodedValues(IDataAccessRoot root)
            {
                // Loads every coded value once, when the provider is built; afterwards values
                // reach the cache only through AddNewCodedValue.
                AllCodedValues = root.CodedValueDataAccess.GetAllCodedValues().ToList();

                // Groups by set ID, so a set with no loaded values has no entry until
                // AddNewCodedValue creates one.
                CodedValuesBySetID = AllCodedValues.GroupBy(c => c.CodedValueSetID)
                    .ToDictionary(p => p.Key, e => (ICollection<IHECodedValue>)e);
            }
        }
    }
}
