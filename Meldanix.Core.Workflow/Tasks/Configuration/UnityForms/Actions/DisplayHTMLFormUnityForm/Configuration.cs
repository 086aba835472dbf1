/*
 * Holds the settings of the 'Display HTML Form (UnityForm)' action: three options packed as bits
 * of one long under "Flags", plus the form ID stored as an item ID of type Form under
 * "UnityFormID". ReadOverride unpacks the flags and takes the numeric ID out of the stored item
 * ID. WriteOverride packs the flags from zero and writes the form key only for a nonzero ID. Zero
 * therefore means no form is chosen.
 */
using System;
using Meldanix.Common;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayHTMLFormUnityForm
{
    /// <summary>
    /// Configuration for the 'Display HTML Form (UnityForm)' action.
    /// </summary>
    public class Configuration : TaskConfigurationBase
    {
        #region Members

        private bool _populateFields;
        private bool _allowDiscardAndCancel;
        private bool _allowDiscardAndContinue;
        /// <summary>
        /// Plain numeric ID of the form type. Zero means none is set.
        /// </summary>
        private long _formID;

        #endregion //Members

        #region Public Properties

        public bool PopulateFields
        {
            get => _populateFields;
            set => SetField(ref _populateFields, value);
        }

        public bool AllowDiscardAndCancel
        {
            get => _allowDiscardAndCancel;
            set => SetField(ref _allowDiscardAndCancel, value);
        }

        public bool AllowDiscardAndContinue
        {
            get => _allowDiscardAndContinue;
            set => SetField(ref _allowDiscardAndContinue, value);
        }

        public long FormID
        {
            get => _formID;
            set => SetField(ref _formID, value);
        }

        #endregion //Public properties

        #region Public Methods

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            long flags;
            // The TryGetValue result is not checked, so all three flags are always overwritten
            // from whatever value the reader supplies.
            reader.TryGetValue("Flags", out flags);

            PopulateFields = FlagUtility.IsFlagSet(flags, DisplayHTMLFormUnityFormActionFlags.PopulateFields);
            AllowDiscardAndCancel = FlagUtility.IsFlagSet(flags, DisplayHTMLFormUnityFormActionFlags.AllowDiscardAndCancel);
            AllowDiscardAndContinue = FlagUtility.IsFlagSet(flags, DisplayHTMLFormUnityFormActionFlags.AllowDiscardAndContinue);

            IItemID formID;
            // Unlike the flags, the form ID changes only when the key is present. A missing key
            // leaves FormID as it was, which is 0 on a new instance.
            if (reader.TryGetValue("UnityFormID", out formID))
            {
                FormID = formID.ID;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // Built from zero, so only the three known bits can end up set.
            long flags = 0;

            flags = FlagUtility.SetFlag(flags, DisplayHTMLFormUnityFormActionFlags.PopulateFields, PopulateFields);
            flags = FlagUtility.SetFlag(flags, DisplayHTMLFormUnityFormActionFlags.AllowDiscardAndCancel, AllowDiscardAndCancel);
            flags = FlagUtility.SetFlag(flags, DisplayHTMLFormUnityFormActionFlags.AllowDiscardAndContinue, AllowDiscardAndContinue);

            writer.Set("Flags", flags);

            // With no form chosen the key is left out entirely. For example, FormID 42 is written
            // as an item ID of type Form with ID 42, and FormID 0 writes nothing.
            if (FormID != 0)
            {
                writer.Set("UnityFormID", Meldanix.Workflow.IDType.Form, FormID);
            }
        }

        #endregion //Public Methods
    }
}
