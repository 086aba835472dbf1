/*
 * Holds the settings of the 'Signature is Valid' rule: a form field ID, a flag for checking all
 * signatures, and a form type ID. Each setting is stored under its own key, and the report and
 * validation services reuse those key names. ReadOverride changes only the properties whose keys
 * are present. WriteOverride always writes the field ID but writes the flag only when it is true
 * and the form ID only when it is nonzero. A false flag or a zero ID therefore read back as the
 * untouched defaults.
 */
using Meldanix.Common;
using Meldanix.Localization;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Rules.SignatureIsValid
{
    /// <summary>
    /// Configuration for the 'Signature is Valid' rule.
    /// </summary>
    public class Configuration : TaskConfigurationBase
    {
        /// <summary>
        /// Internal so the report and validation services can name the same keys.
        /// </summary>
        internal static readonly string FORMTYPEPROPERTYNAME = "UnityFormID";
        internal static readonly string FIELDIDPROPERTYNAME = "UnityFormFieldID";
        internal static readonly string ALLSIGNATURESVALIDPROPERTYNAME = "AllSignaturesValid";

        #region Members

        private string _fieldID;
        private bool _allSignaturesValidFlag;
        private long _formID;

        #endregion //Members

        #region Public Properties

        public string FieldID
        {
            get => _fieldID;
            set => SetField(ref _fieldID, value);
        }

        public bool AllSignaturesValidFlag
        {
            get => _allSignaturesValidFlag;
            set => SetField(ref _allSignaturesValidFlag, value);
        }

        public long FormID
        {
            get => _formID;
            set => SetField(ref _formID, value);
        }

        #endregion //Public Properties

        #region Public Methods

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // Each key is optional; any one that is missing leaves its property at its current
            // value.
            if (reader.TryGetValue(FIELDIDPROPERTYNAME, out string fieldID))
            {
                FieldID = fieldID;
            }

            if (reader.TryGetValue(ALLSIGNATURESVALIDPROPERTYNAME, out bool sigValidFlag))
            {
                AllSignaturesValidFlag = sigValidFlag;
            }

            if (reader.TryGetValue(FORMTYPEPROPERTYNAME, out IItemID formID))
            {
                // Only the numeric part of the stored item ID is kept.
                FormID = formID.ID;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // A null field ID is written as an empty string, so it reads back as empty and not as
            // null.
            writer.Set(FIELDIDPROPERTYNAME, FieldID ?? string.Empty);

            // False is never written. On read the missing key leaves the flag false on a new
            // instance.
            if (AllSignaturesValidFlag)
            {
                writer.Set(ALLSIGNATURESVALIDPROPERTYNAME, AllSignaturesValidFlag);
            }

            // A zero form ID means no form; the key is omitted, as in the HTML form action.
            if (FormID != 0)
            {
                writer.Set(FORMTYPEPROPERTYNAME, Meldanix.Workflow.IDType.Form, FormID);
            }
        }

        #endregion //Public Methods
    }
}
