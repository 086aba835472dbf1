/*
 * Holds the updated-approvers action's five string settings as typed properties and moves them to
 * and from stored configuration. ReadOverride copies each key present in the reader into its
 * property, leaving properties with absent keys as they were. WriteOverride writes all five values
 * plus the property bag type under the same keys. The nested constants class names the keys that
 * the report, defaults and validation services use as well, so they all agree on where each value
 * lives.
 */
using Meldanix.Common;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyUpdatedApprovers
{
    /// <summary>
    /// Each setter goes through the base class's SetField instead of assigning the field directly.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        private string _idpIssuer;
        private string _idpTenant;
        private string _idpClientId;
        private string _apServiceEndpoint;
        private string _approverListPropertyName;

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

        public string ApproverListPropertyName
        {
            get { return _approverListPropertyName; }
            set { this.SetField(ref _approverListPropertyName, value); }
        }

        /// <summary>
        /// Fills the properties from the reader in the same key order that WriteOverride uses.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            // Throws for a null reader before any property is changed.
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
                
            // A key the reader does not have leaves its property unchanged, which is null on a
            // fresh instance.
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

            // The approver list property name is taken as plain text; nothing here checks that it
            // names a real property.
            if (reader.TryGetValue(TaskConfigurationConstants.ApproverListPropertyName, out string approverListPropertyName))
            {
                this.ApproverListPropertyName = approverListPropertyName;
            }

            // Read unconditionally, after the settings, so the bag type always matches the reader.
            this.PropertyBagType = reader.GetPropertyBagType();
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            // Throws for a null writer before anything is written.
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // Every key is written even when its property is null; how null is stored is left to
            // the writer.
            writer.Set(TaskConfigurationConstants.IdpIssuer, this.IdpIssuer);
            writer.Set(TaskConfigurationConstants.IdpTenant, this.IdpTenant);
            writer.Set(TaskConfigurationConstants.IdpClientID, this.IdpClientID);
            writer.Set(TaskConfigurationConstants.APServiceEndpoint, this.APServiceEndpoint);
            writer.Set(TaskConfigurationConstants.ApproverListPropertyName, this.ApproverListPropertyName);
            // Mirrors GetPropertyBagType in ReadOverride so that a write followed by a read keeps
            // the bag type.
            writer.SetPropertyBagType(this.PropertyBagType);
        }

        /// <summary>
        /// These strings are the stored key names; changing one leaves values saved under the old
        /// name unreachable.
        /// </summary>
        internal static class TaskConfigurationConstants
        {
            public const string IdpIssuer = "IdpIssuer";
            public const string IdpTenant = "IdpTenant";
            public const string IdpClientID = "IdpClientID";
            public const string APServiceEndpoint = "APServiceEndpoint";
            public const string ApproverListPropertyName = "ApproverListPropertyName";
        }
    }
}
