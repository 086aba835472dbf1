/*
 * Holds the single Reason setting of the Exclude from Document Retention action and moves it
 * between two forms: the stored KEYVALUECHAR column, read and written through the internal reader
 * and writer, and the generic studio ITaskConfiguration keyed by "Reason". Reads and conversions
 * in fill the Reason property. Writes and conversions out take the value back from it, turning
 * null into an empty string so neither store receives null.
 */
using System;

using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Tasks;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Workflow.Shared.Guard;
using TaskConfigurationBase = Meldanix.Workflow.Tasks.TaskConfigurationBase;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.ExcludeFromDocumentRetention
{
    /// <summary>
    /// Strongly-typed configuration of the "Exclude from Document Retention" action task type.
    /// </summary>
    public class Configuration : TaskConfigurationBase
    {
        #region Inner Type(s)

        /// <summary>
        /// Key names shared by both studio conversions, so the two directions use the same string.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string Reason = "Reason";
        }

        #endregion

        #region Public/Protected Properties

        private string _reason = string.Empty;
        public string Reason
        {
            get { return _reason; }
            set { SetField(ref _reason, value); }
        }

        #endregion

        #region Reading/Writing/Conversion

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var result = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            // Reason comes from the KEYVALUECHAR column, the same column WriteOverride fills.
            Reason = result.ReadColumn(action.Columns.KEYVALUECHAR);
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var result = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            result.WriteColumn(action.Columns.KEYVALUECHAR, Reason ?? string.Empty);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            string reason;
            // Only an existing key overwrites Reason; otherwise the current value is kept, which
            // is empty for a new instance.
            if (configuration.TryGetValue(TaskConfigurationConstants.Reason, out reason))
            {
                Reason = reason;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            configuration.Set(TaskConfigurationConstants.Reason, Reason ?? string.Empty);
        }

        #endregion
    }
}
