/*
 * Holds the three on/off options of the 'Display Form for Input' action and stores all of them as
 * bits of one long under the "Flags" key. ReadOverride unpacks that long into the three bool
 * properties. WriteOverride starts from zero and sets or clears one bit per property, so a read
 * followed by a write keeps the same three options. Each property setter goes through SetField
 * from the base class.
 */
using System;
using Meldanix.Common;
using Meldanix.Localization;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayFormforInput
{
    /// <summary>
    /// Configuration for the 'Display Form for Input' action.
    /// </summary>
    public class Configuration : TaskConfigurationBase
    {
        #region Constants
        /// <summary>
        /// The same key name is used as a literal in this action's ConfigurationReportService, so
        /// the two must stay in step.
        /// </summary>
        private const string FLAGSPROPERTYNAME = "Flags";
        #endregion

        #region Members

        private bool _allowDiscardAndCancel;
        private bool _cancelAllForms;
        private bool _allowDiscardAndContinue;

        #endregion //Members

        #region Public Properties

        public bool AllowDiscardAndCancel
        {
            get => _allowDiscardAndCancel;
            set => SetField(ref _allowDiscardAndCancel, value);
        }

        public bool CancelAllForms
        {
            get => _cancelAllForms;
            set => SetField(ref _cancelAllForms, value);
        }

        public bool AllowDiscardAndContinue
        {
            get => _allowDiscardAndContinue;
            set => SetField(ref _allowDiscardAndContinue, value);
        }

        #endregion //Public Properties

        #region Public Methods
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            long flags;
            // The result of TryGetValue is ignored, so flags is whatever the reader assigns to the
            // out argument when the key is missing. All three properties are derived from that
            // value, and none is left at its previous state.
            reader.TryGetValue(FLAGSPROPERTYNAME, out flags);

            AllowDiscardAndCancel = FlagUtility.IsFlagSet(flags, DisplayFormForInputActionFlags.AllowDiscardAndCancel);
            AllowDiscardAndContinue = FlagUtility.IsFlagSet(flags, DisplayFormForInputActionFlags.AllowDiscardAndContinue);
            CancelAllForms = FlagUtility.IsFlagSet(flags, DisplayFormForInputActionFlags.CancelAllForms);
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // Starting from zero means only the three known bits can be set. Any other bit from an
            // earlier read is not carried over.
            long flags = 0;

            // SetFlag returns the updated word and does not modify flags in place, so each result
            // is assigned back. For example, with only AllowDiscardAndCancel true, only that one
            // bit ends up set.
            flags = FlagUtility.SetFlag(flags, DisplayFormForInputActionFlags.AllowDiscardAndCancel, AllowDiscardAndCancel);
            flags = FlagUtility.SetFlag(flags, DisplayFormForInputActionFlags.AllowDiscardAndContinue, AllowDiscardAndContinue);
            flags = FlagUtility.SetFlag(flags, DisplayFormForInputActionFlags.CancelAllForms, CancelAllForms);

            writer.Set(FLAGSPROPERTYNAME, flags);
        }
        #endregion //Public Methods
    }
}
