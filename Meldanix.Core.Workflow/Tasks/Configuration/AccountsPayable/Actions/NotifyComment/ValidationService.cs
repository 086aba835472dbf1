/*
 * Checks a comment notification task's settings before use. ValidateAsync reads five keys from the
 * configuration and adds one TaskConfigurationIssue for each value that is null, empty or only
 * whitespace, tagging the issue with the property's name. It does not stop at the first failure,
 * so a configuration can get up to five issues. CommentPropertyName is not checked. With the empty
 * strings that ConfigurationService sets as defaults, all five checks fail.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyComment
{
    internal class ValidationService : ValidationServiceBase
    {
        #region Constructors

        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        #endregion

        #region ValidationServiceBase overrides       

        /// <summary>
        /// Contains no await, so the task it returns has already completed when the method returns.
        /// </summary>
        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = this.Create<IValidationResult>();

            string idpIssuer = string.Empty;
            string idpTenant = string.Empty;
            string idpClientId = string.Empty;
            string apServiceEndpoint = string.Empty;
            string userPropertyName = string.Empty;

            // TryGetValue must assign its out argument, so the string.Empty starting values above
            // are overwritten even when a key is missing. If the value written for a missing key
            // is null or empty, the blank tests below catch it.
            args.Configuration.TryGetValue(nameof(TaskConfiguration.IdpIssuer), out idpIssuer);            
            args.Configuration.TryGetValue(nameof(TaskConfiguration.IdpTenant), out idpTenant);
            args.Configuration.TryGetValue(nameof(TaskConfiguration.IdpClientID), out idpClientId);
            args.Configuration.TryGetValue(nameof(TaskConfiguration.APServiceEndpoint), out apServiceEndpoint);
            args.Configuration.TryGetValue(nameof(TaskConfiguration.UserPropertyName), out userPropertyName);           

            // The second test catches whitespace that IsNullOrEmpty lets through: "  " is not
            // empty, but Trim gives "" of length 0, so an issue is added.
            if (string.IsNullOrEmpty(idpIssuer) || ((idpIssuer?.Trim().Length ?? 0) == 0))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                                Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_IDP_ISSUER_VAL_ERR),
                                nameof(TaskConfiguration.IdpIssuer));
            }

            if (string.IsNullOrEmpty(idpTenant) || ((idpTenant?.Trim().Length ?? 0) == 0))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                                Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_IDP_TENANT_VAL_ERR),
                                nameof(TaskConfiguration.IdpTenant));
            }

            if (string.IsNullOrEmpty(idpClientId) || ((idpClientId?.Trim().Length ?? 0) == 0))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                                Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_IDP_CLIENT_ID_VAL_ERR),
                                nameof(TaskConfiguration.IdpClientID));
            }

            if (string.IsNullOrEmpty(apServiceEndpoint) || ((apServiceEndpoint?.Trim().Length ?? 0) == 0))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                                Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_ENDPOINT_VAL_ERR),
                                nameof(TaskConfiguration.APServiceEndpoint));
            }

            if (string.IsNullOrEmpty(userPropertyName) || ((userPropertyName?.Trim().Length ?? 0) == 0))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                                Strings.GetString(FrameworkStringKeys.RC_AP_USER_PROP_NAME_VAL_ERR),
                                nameof(TaskConfiguration.UserPropertyName));
            }

            // If every check passes, the result carries no issues.
            return result;
        }

        #endregion
    }
}
