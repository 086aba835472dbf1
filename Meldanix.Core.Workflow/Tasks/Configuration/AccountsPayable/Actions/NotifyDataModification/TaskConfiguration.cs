/*
 * Holds the settings of the data modification notification action: four string settings and a
 * DataModificationOperationType, each in a private field behind a property that stores through
 * SetField. ReadOverride copies only the keys the reader holds, casting the stored long back to
 * the enum, and then reads the property bag type. WriteOverride writes all five keys, the enum as
 * a long, plus the property bag type.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyDataModification
{
    /// <summary>
    /// Notify the Accounts Payable service that data has been modified.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Task configuration constants

        /// <summary>
        /// Internal rather than private, so other types in the assembly can use these key names.
        /// Each nameof names the constant itself, giving fixed text such as "OperationType".
        /// ValidationService looks keys up by nameof of the public properties, so each constant
        /// must keep its property's name.
        /// </summary>
        internal static class TaskConfigurationConstants
        {
            public const string IdpIssuer = nameof(IdpIssuer);
            public const string IdpTenant = nameof(IdpTenant);
            public const string IdpClientID = nameof(IdpClientID);
            public const string APServiceEndpoint = nameof(APServiceEndpoint);
            public const string OperationType = nameof(OperationType);
        }

        #endregion

        #region Private fields

        private string _idpIssuer;
        private string _idpTenant;
        private string _idpClientId;
        private string _apServiceEndpoint;
        /// <summary>
        /// Holds the enum value 0 until ReadOverride finds an OperationType key or the property is
        /// set.
        /// </summary>
        private DataModificationOperationType _operationType;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a <see cref="TaskConfiguration"/> with default values.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The IDP (Identity Provider) Issuer.
        /// </summary>
        public string IdpIssuer
        {
            get
            {
                return _idpIssuer;
            }
            set
            {
                SetField(ref _idpIssuer, value);
            }
        }

        /// <summary>
        /// The IDP (Identity Provider) Tenant.
        /// </summary>
        public string IdpTenant
        {
            get
            {
                return _idpTenant;
            }
            set
            {
                SetField(ref _idpTenant, value);
            }
        }

        /// <summary>
        /// The IDP (Identity Provider) Client ID.
        /// </summary>
        public string IdpClientID
        {
            get
            {
                return _idpClientId;
            }
            set
            {
                SetField(ref _idpClientId, value);
            }
        }

        /// <summary>
        /// The AP (Accounts Payable) Service Endpoint.
        /// </summary>
        public string APServiceEndpoint
        {
            get
            {
                return _apServiceEndpoint;
            }
            set
            {
                SetField(ref _apServiceEndpoint, value);
            }
        }

        /// <summary>
        /// The operation type.
        /// </summary>
        public DataModificationOperationType OperationType
        {
            get
            {
                return _operationType;
            }
            set
            {
                SetField(ref _operationType, value);
            }
        }

        #endregion

        #region TaskConfigurationBase overrides

        /// <summary>
        /// A missing key leaves its property unchanged; on a new instance that means null for the
        /// strings and 0 for OperationType.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(reader, nameof(reader));

            if (reader.TryGetValue(TaskConfigurationConstants.IdpIssuer, out string idpIssuer))            
            {
                IdpIssuer = idpIssuer;
            }            

            if (reader.TryGetValue(TaskConfigurationConstants.IdpTenant, out string idpTenant))
            {
                IdpTenant = idpTenant;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.IdpClientID, out string idpClientId))
            {
                IdpClientID = idpClientId;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.APServiceEndpoint, out string apServiceEndpoint))
            {
                APServiceEndpoint = apServiceEndpoint;
            }
            
            // The enum is stored as a long, and a C# cast to an enum does no range check, so any
            // stored number converts; for example, 5 becomes (DataModificationOperationType)5.
            if (reader.TryGetValue(TaskConfigurationConstants.OperationType, out long operationType))
            {
                OperationType = (DataModificationOperationType)operationType;
            }                    

            // Read on every call, after the optional keys.
            PropertyBagType = reader.GetPropertyBagType();
        }

        /// <summary>
        /// Writes every key whatever its value, so each is present for the next ReadOverride.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(writer, nameof(writer));                        

            writer.Set(TaskConfigurationConstants.IdpIssuer, IdpIssuer);
            writer.Set(TaskConfigurationConstants.IdpTenant, IdpTenant);
            writer.Set(TaskConfigurationConstants.IdpClientID, IdpClientID);
            writer.Set(TaskConfigurationConstants.APServiceEndpoint, APServiceEndpoint);
            // Cast to long so the stored type matches the long that ReadOverride reads.
            writer.Set(TaskConfigurationConstants.OperationType, (long)OperationType);            

            writer.SetPropertyBagType(PropertyBagType);
        }

        #endregion
    }
}
