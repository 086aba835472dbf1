/*
 * Holds the settings of the approve/reject notification action and converts them to and from the
 * stored key/value form. Seven string settings and an ApprovalActionType enum sit in private
 * fields behind properties whose setters go through SetField. ReadOverride copies only the keys
 * the reader has, so absent keys keep their current values, and then reads the property bag type.
 * WriteOverride writes every key plus the property bag type. The enum travels as a long in both
 * directions, matching the 0L default that ConfigurationService writes.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyApproveReject
{
    /// <summary>
    /// Sends a request to the Accounts Payable service to approve or reject the invoice.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Task configuration constants

        /// <summary>
        /// Storage keys. Each nameof here names the constant itself, so the text is fixed, for
        /// example "IdpIssuer". ConfigurationService keys its defaults by nameof of the public
        /// properties, so a property renamed without its constant would make the two sets of keys
        /// differ.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string IdpIssuer = nameof(IdpIssuer);
            public const string IdpTenant = nameof(IdpTenant);
            public const string IdpClientID = nameof(IdpClientID);
            public const string APServiceEndpoint = nameof(APServiceEndpoint);
            public const string UserPropertyName = nameof(UserPropertyName);
            public const string ReasonPropertyName = nameof(ReasonPropertyName);
            public const string CommentPropertyName = nameof(CommentPropertyName);
            public const string ApprovalActionType = nameof(ApprovalActionType);
        }
        #endregion

        #region Private fields

        private string _idpIssuer;
        private string _idpTenant;
        private string _idpClientId;
        private string _apServiceEndpoint;
        private string _userPropertyName;
        private string _reasonPropertyName;
        private string _commentPropertyName;
        /// <summary>
        /// Kept as the enum here but stored as a long; see ReadOverride and WriteOverride.
        /// </summary>
        private ApprovalActionType _approvalActionType;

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
                // As in every setter of this class, the value goes through SetField rather than
                // straight into the field, and ReadOverride also assigns through these properties.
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
        /// The user property field name.
        /// </summary>
        public string UserPropertyName
        {
            get
            {
                return _userPropertyName;
            }
            set
            {
                SetField(ref _userPropertyName, value);
            }
        }

        /// <summary>
        /// The reason property field name.
        /// </summary>
        public string ReasonPropertyName
        {
            get
            {
                return _reasonPropertyName;
            }
            set
            {
                SetField(ref _reasonPropertyName, value);
            }
        }

        /// <summary>
        /// The comment property field name.
        /// </summary>
        public string CommentPropertyName
        {
            get
            {
                return _commentPropertyName;
            }
            set
            {
                SetField(ref _commentPropertyName, value);
            }
        }

        /// <summary>
        /// The type of approval action.
        /// </summary>
        public ApprovalActionType ApprovalActionType
        {
            get
            {
                return _approvalActionType;
            }
            set
            {
                SetField(ref _approvalActionType, value);
            }
        }

        #endregion

        #region TaskConfigurationBase overrides

        /// <summary>
        /// A fresh instance starts with null strings and the enum at 0, since the constructor sets
        /// nothing. For a stored set holding only IdpIssuer and IdpTenant, those two properties are
        /// set and the other six keep their values.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            // The reader is checked before any key is read.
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

            if (reader.TryGetValue(TaskConfigurationConstants.UserPropertyName, out string userPropertyName))
            {
                UserPropertyName = userPropertyName;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.ReasonPropertyName, out string reasonPropertyName))
            {
                ReasonPropertyName = reasonPropertyName;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.CommentPropertyName, out string commentPropertyName))
            {
                CommentPropertyName = commentPropertyName;
            }

            // The long is cast without a range check, as any C# enum cast is, so a stored 7
            // becomes (ApprovalActionType)7 whether or not a member has that value.
            if (reader.TryGetValue(TaskConfigurationConstants.ApprovalActionType, out long approvalActionType))
            {
                ApprovalActionType = (ApprovalActionType)approvalActionType;
            }
            // Unlike the keys above, this is not guarded by TryGetValue, so it is read on every
            // call, after all the keys.
            PropertyBagType = reader.GetPropertyBagType();
        }

        /// <summary>
        /// Writes all eight keys whatever their values, so a later ReadOverride finds each key
        /// present; a null string is passed to the writer as is.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(writer, nameof(writer));            
            
            writer.Set(TaskConfigurationConstants.IdpIssuer, IdpIssuer);
            writer.Set(TaskConfigurationConstants.IdpTenant, IdpTenant);
            writer.Set(TaskConfigurationConstants.IdpClientID, IdpClientID);
            writer.Set(TaskConfigurationConstants.APServiceEndpoint, APServiceEndpoint);
            writer.Set(TaskConfigurationConstants.UserPropertyName, UserPropertyName);
            writer.Set(TaskConfigurationConstants.ReasonPropertyName, ReasonPropertyName);
            writer.Set(TaskConfigurationConstants.CommentPropertyName, CommentPropertyName);
            // Cast to long so the stored type matches the long that ReadOverride asks for.
            writer.Set(TaskConfigurationConstants.ApprovalActionType, (long)ApprovalActionType);
            writer.SetPropertyBagType(PropertyBagType);
        }

        #endregion
    }
}
