/*
 * Validates the document-was-signed-by-user rule by checking that the setting required by the
 * chosen signer type is present. The user, group and keyword type options each need a stored
 * ItemID with a DatabaseID above 0, and the property option needs a non-blank property name. Any
 * other signer type value gets a general error. The work is synchronous, and the result is wrapped
 * with Task.FromResult.
 */
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Rules.DocumentWasSignedByUser
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        { }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            long signedByType = -1L;
            args.Configuration.TryGetValue("SignedByType", out signedByType);
            // The cast accepts any number, and values that match none of the four types fall
            // through to the final else.
            var signedByEnum = (SignedByType)signedByType;

            if (signedByEnum == SignedByType.User)
            {
                ItemID signingUser;
                // The order of the short-circuit matters: DatabaseID is read only after the key
                // was found, and an id of 0 or below counts as unconfigured.
                if (!args.Configuration.TryGetValue("SigningUser", out signingUser) || signingUser.DatabaseID <= 0)
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_RC_WF_INVALID_USER"),
                              ValidationIssueSeverity.Error,
                              "SigningUser");
                }
            }
            else if (signedByEnum == SignedByType.Group)
            {
                ItemID signingGroup;
                if (!args.Configuration.TryGetValue("SigningUG", out signingGroup) || signingGroup.DatabaseID <= 0)
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_RC_WF_INVALID_USERGROUP"),
                              ValidationIssueSeverity.Error,
                              "SigningUG");
                }
            }
            else if (signedByEnum == SignedByType.KeywordType)
            {
                ItemID keyType;
                // Same check for the keyword type, tied to the KeywordType field so the error can
                // point at it.
                if (!args.Configuration.TryGetValue("KeywordType", out keyType) || keyType.DatabaseID <= 0)
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_RC_WF_INVALID_KEYWORDTYPE"),
                              ValidationIssueSeverity.Error,
                              "KeywordType");
                }
            }
            else if (signedByEnum == SignedByType.Property)
            {
                string userProperty;
                args.Configuration.TryGetValue("UserPropertyName", out userProperty);
                // Null, empty and whitespace-only names are all rejected, using the dedicated
                // PropertyNotConfiguredIssue instead of a message string.
                if (string.IsNullOrWhiteSpace(userProperty))
                {
                    result.AddIssue(new PropertyNotConfiguredIssue("UserPropertyName"));
                }
            }
            else
            {
                // Unlike the other errors, this one names no field.
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                Strings.GetString("STR_RC_WF_INVALID_SIGNEDBY_OPTION"),
                      ValidationIssueSeverity.Error);
            }

            return Task.FromResult(result);
        }
    }
}
