/*
 * Holds the invoice-state-transition action's five string settings as typed properties and moves
 * them to and from stored configuration. ReadOverride copies each key the reader has into its
 * property and leaves properties whose keys are absent unchanged. WriteOverride writes all five
 * values under the same keys, together with the property bag type. The nested constants class
 * supplies the key names that the report and validation services also use, so all three read the
 * same keys.
 */
using Meldanix.Common;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyInvoiceStateTransition
{
    /// <summary>
    /// Each property setter goes through the base class's SetField instead of assigning the backing
    /// field directly.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        private string _idpIssuer;
        private string _idpTenant;
        private string _idpClientId;
        private string _apServiceEndpoint;
        private string _invoiceState;

        public TaskConfiguration()
        {
        }

        public string IdpIssuer
        {
            get { return _idpIssuer; }
            set { this.SetField(ref _idpIssuer, value); }
        }

        public string IdpTenant
        {
            get { return _idpTenant; }
            set { this.SetField(ref _idpTenant, value); }
        }

        public string IdpClientID
        {
            get { return _idpClientId; }
            set { this.SetField(ref _idpClientId, value); }
        }

        public string APServiceEndpoint
        {
            get { return _apServiceEndpoint; }
            set { this.SetField(ref _apServiceEndpoint, value); }
        }

        public string InvoiceState
        {
            get { return _invoiceState; }
            set { this.SetField(ref _invoiceState, value); }
        }

        /// <summary>
        /// Called with a reader over stored values; the properties are filled in the same order
        /// that WriteOverride writes them.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            // Throws for a null reader before any property changes.
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
                
            // Each key is optional: when TryGetValue fails, the property keeps its current value,
            // which is null on a new instance.
            if(reader.TryGetValue(TaskConfigurationConstants.IdpIssuer, out string idpIssuer))
            {
                this.IdpIssuer = idpIssuer;
            }

            if(reader.TryGetValue(TaskConfigurationConstants.IdpTenant, out string idpTenant))
            {
                this.IdpTenant = idpTenant;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.IdpClientID, out string idpClientID))
            {
                this.IdpClientID = idpClientID;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.APServiceEndpoint, out string apServiceEndpoint))
            {
                this.APServiceEndpoint = apServiceEndpoint;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.InvoiceState, out string invoiceState))
            {
                this.InvoiceState = invoiceState;
            }

            // Read unconditionally, after the settings, so the bag type always follows what the
            // reader holds.
            this.PropertyBagType = reader.GetPropertyBagType();
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            // Throws for a null writer before anything is written.
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // All five keys are written, even when a property is null, so what gets stored for
            // null depends on the writer.
            writer.Set(TaskConfigurationConstants.IdpIssuer, this.IdpIssuer);
            writer.Set(TaskConfigurationConstants.IdpTenant, this.IdpTenant);
            writer.Set(TaskConfigurationConstants.IdpClientID, this.IdpClientID);
            writer.Set(TaskConfigurationConstants.APServiceEndpoint, this.APServiceEndpoint);
            writer.Set(TaskConfigurationConstants.InvoiceState, this.InvoiceState);
            // Mirrors GetPropertyBagType in ReadOverride, so a write followed by a read keeps the
            // bag type.
            writer.SetPropertyBagType(this.PropertyBagType);
        }

        /// <summary>
        /// These strings are the stored key names; renaming one leaves values saved under the old
        /// name unreadable through the new key.
        /// </summary>
        internal static class TaskConfigurationConstants
        {
            public const string IdpIssuer = "IdpIssuer";
            public const string IdpTenant = "IdpTenant";
            public const string IdpClientID = "IdpClientID";
            public const string APServiceEndpoint = "APServiceEndpoint";
            public const string InvoiceState = "InvoiceState";
        }
    }
}
