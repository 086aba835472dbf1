/*
 * Holds the DLL name and function name for a rule that calls out to a DLL, moving them between the
 * rule table's DLLNAME and FUNCTIONNAME columns and the studio configuration's "DLLName" and
 * "FunctionName" keys. ReadOverride and WriteOverride use the internal reader and writer for the
 * columns, while the two studio conversion methods use the string keys. Both write paths store a
 * null name as an empty string.
 */
using System;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.DLLExitCall
{
    /// <summary>
    /// Provides a configuration class for DLLExitCall rule meldanix tasks.
    /// </summary>
    public class TaskConfiguration :
        TaskConfigurationBase
    {
        #region constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion constructors

        /// <summary>
        /// Key names that match the literals the studio conversion methods pass to TryGetValue and
        /// Set.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string DLLName = "DLLName";
            public const string FunctionName = "FunctionName";
        }

        #region properties

        private string _dllName;

        /// <summary>
        /// The name of the DLL that contains the function to call when the rule is evaluated.
        /// </summary>
        public string DLLName
        {
            get { return _dllName; }
            set { SetField(ref _dllName, value); }
        }

        private string _functionName;

        /// <summary>
        /// The name of the function to call in the DLL specified.
        /// </summary>
        public string FunctionName
        {
            get { return _functionName; }
            set { SetField(ref _functionName, value); }
        }

        #endregion properties

        #region Task Configuration Methods

        /// <inheritdoc />
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            // Column access needs the internal reader interface, so the public reader is converted
            // to it only after the null check.
            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Both values come straight from their columns with no defaulting here, so whatever a
            // column holds replaces the current name.
            DLLName = internalReader.ReadColumn<string>(ruletable.Columns.DLLNAME);
            FunctionName = internalReader.ReadColumn<string>(ruletable.Columns.FUNCTIONNAME);
        }

        /// <inheritdoc />
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            ITaskTypeConfigurationInternalWriter internalWriter =
                GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // A null name is stored as an empty string, so reading back after writing yields ""
            // rather than null.
            internalWriter.WriteColumn(ruletable.Columns.DLLNAME, DLLName ?? String.Empty);
            internalWriter.WriteColumn(ruletable.Columns.FUNCTIONNAME, FunctionName ?? String.Empty);
        }

        /// <inheritdoc />
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Each key is applied only when it is present; a missing key leaves the property as it
            // was, so converting a partial configuration keeps earlier values.
            if (configuration.TryGetValue("DLLName", out string dllName))
            {
                DLLName = dllName;
            }

            if (configuration.TryGetValue("FunctionName", out string functionName))
            {
                FunctionName = functionName;
            }
        }

        /// <inheritdoc />
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Both keys are always written, with null as an empty string, so a round trip through
            // the studio form turns a null name into "".
            configuration.Set("DLLName", DLLName ?? String.Empty);
            configuration.Set("FunctionName", FunctionName ?? String.Empty);
        }

        #endregion Task Configuration Methods
    }
}
