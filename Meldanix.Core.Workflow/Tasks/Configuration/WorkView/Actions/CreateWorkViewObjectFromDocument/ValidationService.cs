/*
 * Validates a create-object-from-document configuration against the repository and reports which
 * suspended task types it needs. When the WorkView schema is absent, only the upgrade issue is
 * reported and no other setting is checked. Otherwise every configured document type association
 * is looked up, and each missing association or missing document type adds a warning. A missing
 * property name adds a warning when saving the object ID is enabled. Every issue raised here is a
 * warning, never the invalid level.
 */
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateWorkViewObjectFromDocument
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public async override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = this.Create<IValidationResult>();
            // The cast requires the concrete repository type; any other implementation throws
            // InvalidCastException here.
            var repository = (Meldanix.Configuration.Repository.Repository)args.Repository;

            if (!repository.WorkViewGlobals.IsWorkViewSchemaPresent)
                result.AddIssue(new WorkViewSchemaUpgradeRequiredIssue());
            else
            {
                // A missing value, or one that is not an item ID array, is treated as empty and
                // raises the not-configured warning.
                var docTypeAssocs = args.Configuration["RMDocTypeAssocs"] as ItemID[] ?? new ItemID[0];
                if (docTypeAssocs.Length == 0)
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                              Strings.GetString("STR_RC_DOCTYPE_ASSOC_NOT_CONFIGURED"),
                              ValidationIssueSeverity.Warning,
                              "RMDocTypeAssocs");
                }
                else
                {
                    foreach (var dtaID in docTypeAssocs)
                    {
                        // Each association is looked up separately; a missing one is reported by
                        // its database ID and skipped, since its document type cannot be checked.
                        var dta = await repository.TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.WVDocTypeAssociation>(dtaID, cancellation);
                        if (dta == null)
                        {
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                                Strings.GetString("STR_RC_WF_WORKVIEW_DTA_XX_DOES_NOT_EXIST", dtaID.DatabaseID),
                                severity: ValidationIssueSeverity.Warning);
                            continue;
                        }
                        var docType = await dta.GetDocumentTypeAsync(cancellation).ConfigureAwait(false);
                        if (docType == null)
                        {
                            // The document type ID is still read from the association, so the
                            // message can name the ID that no longer resolves along with the
                            // association's name and ID.
                            var docTypeID = await dta.GetDocumentTypeIDAsync(cancellation).ConfigureAwait(false);
                            var error = Strings.GetString("STR_RC_WF_WV_INVALID_DOCTYPE_FOR_DTA", docTypeID.DatabaseID, dta.Name, dta.ID.DatabaseID);
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, error, severity: ValidationIssueSeverity.Warning);
                        }
                    }
                }

                args.Configuration.TryGetValue("SaveObjectIDToProperty", out bool hasObjectIDPropertyNameOption);
                // The name is checked only when the option is on; null, empty or whitespace all
                // count as not configured.
                if (hasObjectIDPropertyNameOption)
                {
                    args.Configuration.TryGetValue("ObjectIDPropertyName", out string objectIDPropertyName);
                    if (string.IsNullOrWhiteSpace(objectIDPropertyName))
                        result.AddIssue(new PropertyNotConfiguredIssue(ValidationIssueSeverity.Warning, "ObjectIDPropertyName"));
                }
            }

            return result;
        }

        public override Task<System.Collections.Generic.IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(
            ValidationArgs args,
            CancellationToken cancellation)
        {
            var list = new System.Collections.Generic.List<Meldanix.Workflow.Tasks.SuspendedTaskType>();

            args.Configuration.TryGetValue("IsWVObjectDisplayed", out bool isWvoDisplayed);
            // The robot automation suspended type is needed only when the object is displayed;
            // otherwise an empty list is returned.
            if (isWvoDisplayed)
                list.Add(Meldanix.Workflow.Tasks.SuspendedTaskType.RobotAutomation);

            return Task.FromResult((System.Collections.Generic.IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType>)list);
        }
    }
}
