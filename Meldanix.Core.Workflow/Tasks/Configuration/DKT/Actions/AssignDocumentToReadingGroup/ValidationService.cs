/*
 * Checks the reading-group action's configuration and reports which suspended task types it needs.
 * Both methods read the Flags value first. Validation inspects the task only when the
 * AdministrativeTask bit is set, and the suspended-type query asks for WorkView only when that bit
 * is clear, so the two methods react in opposite ways to the same flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Actions.AssignDocumentToReadingGroup
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        { }

        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            var flags = 0L;
            args.Configuration.TryGetValue("Flags", out flags);
            // Non-administrative configurations skip every check below and return an empty result.
            if (Meldanix.Common.FlagUtility.IsFlagSet(flags, ActionFlags.AdministrativeTask))
            {
                ItemID readingGroupID;

                // A missing reading group id is an error tied to the ReadingGroupID field, and
                // nothing else is checked in that case.
                if (!args.Configuration.TryGetValue("ReadingGroupID", out readingGroupID))
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_WF_READING_GROUP_IS_NOT_CONFIGURED"),
                          ValidationIssueSeverity.Error,
                          "ReadingGroupID");
                }
                else
                {
                    // Loads the reading group through the concrete Repository type. The cast
                    // throws InvalidCastException if args.Repository is some other implementation.
                    var readingGroup = await ((Meldanix.Configuration.Repository.Repository)args.Repository).TryGetRepositoryItemAsync<ReadingGroup>(readingGroupID, cancellation).ConfigureAwait(false);

                    // If no reading group is found, no issue is added here.
                    if (readingGroup != null)
                    {
                        if (readingGroup.IsApprovalRequired)
                        {
                            ItemID firstApprovalGroupID, secondApprovalGroupID;
                            args.Configuration.TryGetValue("FirstApprovalGroupID", out firstApprovalGroupID);
                            args.Configuration.TryGetValue("SecondApprovalGroupID", out secondApprovalGroupID);

                            // An id counts as unset when it is null, equals ItemID.None, or has a
                            // DatabaseID of 0 or below. The error fires only when both approval
                            // groups are unset, so one configured group is enough: a first group
                            // that is unset and a second with DatabaseID 12 passes.
                            if ((firstApprovalGroupID == null || firstApprovalGroupID == ItemID.None || firstApprovalGroupID.DatabaseID <= 0) &&
                                (secondApprovalGroupID == null || secondApprovalGroupID == ItemID.None || secondApprovalGroupID.DatabaseID <= 0))
                            {
                                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                                    Strings.GetString("STR_RC_WF_MUST_SELECT_APPR_GROUP"),
                                          ValidationIssueSeverity.Error,
                                          "FirstApprovalGroupID");
                            }
                        }
                    }
                }
            }

            return result;
        }

        public override async Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            List<SuspendedTaskType> suspendedTaskTypes = new List<SuspendedTaskType>();
            long flags = 0L;
            args.Configuration.TryGetValue("Flags", out flags);

            // Administrative tasks get an empty list; all others need WorkView.
            if (!Meldanix.Common.FlagUtility.IsFlagSet(flags, ActionFlags.AdministrativeTask))
            {
                suspendedTaskTypes.Add(SuspendedTaskType.WorkView);
            }
            return suspendedTaskTypes;

        }
    }
}
