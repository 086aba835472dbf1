/*
 * Holds the six string settings of the comment notification action and converts them to and from
 * the stored key/value form. ReadOverride copies only the keys the reader holds, leaving the
 * others at their current values, and then reads the property bag type. WriteOverride writes all
 * six keys and the property bag type. It has the same keys as the approve/reject configuration
 * minus ReasonPropertyName and ApprovalActionType, so there is no enum to convert.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyComment
{
    /// <summary>
    /// Notify the Accounts Payable service of a comment.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Task configuration constants

        /// <summary>
        /// Storage keys. Each nameof names the constant itself, so the text is fixed, for example
        /// "CommentPropertyName". ConfigurationService and ValidationService look these up by
        /// nameof of the public properties, so each constant must keep the same name as its
        /// property.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string IdpIssuer = nameof(IdpIssuer);
            public const string IdpTenant = nameof(IdpTenant);
            public const string IdpClientID = nameof(IdpClientID);
            public const string APServiceEndpoint = nameof(APServiceEndpoint);
            public const string UserPropertyName = nameof(UserPropertyName);
            public const string CommentPropertyName = nameof(CommentPropertyName);            
        }

        #endregion

        #region Private fields

        private string _idpIssuer;
        private string _idpTenant;
        private string _idpClientId;
        private string _apServiceEndpoint;
        private string _userPropertyName;
        /// <summary>
        /// Not checked by ValidationService, so it may be empty or blank while the other five must
        /// hold text.
        /// </summary>
        private string _commentPropertyName;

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
                // Every setter stores through SetField, and ReadOverride assigns through the
                // properties, so values read from storage take the same path as values set in
                // code.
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

        #endregion

        #region TaskConfigurationBase overrides

        /// <summary>
        /// Starting from a new instance, where every field is null, a stored set holding only
        /// UserPropertyName leaves the other five properties null after the call.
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

            if (reader.TryGetValue(TaskConfigurationConstants.CommentPropertyName, out string commentPropertyName))
            {
                CommentPropertyName = commentPropertyName;
            }

            // Read on every call, unlike the optional keys above, and only after them.
            PropertyBagType = reader.GetPropertyBagType();
        }

        /// <summary>
        /// Writes every key whatever its value, including nulls, so each key is present for the
        /// next ReadOverride.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(writer, nameof(writer));            
            
            writer.Set(TaskConfigurationConstants.IdpIssuer, IdpIssuer);
            writer.Set(TaskConfigurationConstants.IdpTenant, IdpTenant);
            writer.Set(TaskConfigurationConstants.IdpClientID, IdpClientID);
            writer.Set(TaskConfigurationConstants.APServiceEndpoint, APServiceEndpoint);
            writer.Set(TaskConfigurationConstants.UserPropertyName, UserPropertyName);
            writer.Set(TaskConfigurationConstants.CommentPropertyName, CommentPropertyName);

            writer.SetPropertyBagType(PropertyBagType);
        }

        #endregion
    }
}
