/*
 * Holds one keyword entry for form creation as a multi-value record. The entry has a keyword type
 * ID, a value, and a flag for whether that value is a constant or comes from a property. Every
 * property reads and writes the base indexer under one of three string keys, and every setter
 * raises a change notification so bound lists refresh. The value source is stored as a long and
 * mapped back to the enum on read. Equality compares all three values, and propertyNames reports
 * the same three keys to the base type.
 */
using System;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CreateForm
{
    public class CreateFormKeywordInfo : MultiValueType
    {
        /// <summary>
        /// Keys into the base indexer; propertyNames must list each of them, so a new stored
        /// property needs both a constant here and an entry there.
        /// </summary>
        internal const string PROP_DOC_ADDKEYWORDTYPEID = "AddKeywordTypeID";
        internal const string PROP_DOC_ADDKEYWORDVALUE = "AddKeywordValue";
        internal const string PROP_DOC_KEYWORDVALUESOURCE = "KeywordValueSource";

        #region Public Properties
        public Meldanix.Common.Core.Configuration.ItemID KeywordTypeID
        {
            get => (Meldanix.Common.Core.Configuration.ItemID)base[PROP_DOC_ADDKEYWORDTYPEID];
            set
            {
                base[PROP_DOC_ADDKEYWORDTYPEID] = value;
                OnPropertyChanged(nameof(KeywordTypeID)); // raise property changed event to trigger rebinding of source collection
            }
        }

        public KeywordValueSource ValueSource
        {
            get
            {
                // A record whose source was never set holds null and reads as Constant rather than
                // failing the cast. Otherwise the stored long is turned back into the enum:
                // writing KeywordValueSource.Property stores its numeric value as a long, and
                // reading it returns Property again.
                var val = base[PROP_DOC_KEYWORDVALUESOURCE];
                return val == null
                    ? KeywordValueSource.Constant
                    : (KeywordValueSource)(long)val;
            }
            set
            {
                // Stored as a long so the getter's unbox to long matches what is in the indexer.
                base[PROP_DOC_KEYWORDVALUESOURCE] = (long)value;
                OnPropertyChanged(nameof(ValueSource)); // raise property changed event to trigger rebinding of source collection
                // ValueSourceAsString is computed from ValueSource and has no setter of its own,
                // so its binding has to be told to refresh here as well.
                OnPropertyChanged(nameof(ValueSourceAsString));
            }
        }

        public string KeywordValue
        {
            get => (string)base[PROP_DOC_ADDKEYWORDVALUE];
            set
            {
                base[PROP_DOC_ADDKEYWORDVALUE] = value;
                OnPropertyChanged(nameof(KeywordValue)); // raise property changed event to trigger rebinding of source collection
            }
        }

        public string ValueSourceAsString
        {
            // Only Property gets the property label; Constant, including the default for an unset
            // source, gets the constant label.
            get => ValueSource == KeywordValueSource.Property
                ? Strings.GetString("STR_RC_PROPERTY")
                : Strings.GetString("STR_OS_CONSTANT");
            // No SetString() as it's a read-only, binding-related property
        }
        #endregion

        public override string ToString()
        {
            return $"{KeywordTypeID} => {KeywordValue} ({ValueSource})";
        }

        public override bool Equals(MultiValueType obj)
        {
            // Two entries are equal only when type ID, value and source all match. For any other
            // MultiValueType the cast to object selects the Equals(object) overload instead of
            // re-entering this method.
            var other = obj as CreateFormKeywordInfo;
            return other != null
                ? other.KeywordTypeID == KeywordTypeID && other.KeywordValue == KeywordValue && other.ValueSource == ValueSource
                : base.Equals((object)obj);
        }

        #region MultiValueType overrides
        protected internal override string[] propertyNames()
        {
            // Same three keys as the constants above, in the same order.
            return new[] { PROP_DOC_ADDKEYWORDTYPEID, PROP_DOC_ADDKEYWORDVALUE, PROP_DOC_KEYWORDVALUESOURCE };
        }
        #endregion
    }
}
