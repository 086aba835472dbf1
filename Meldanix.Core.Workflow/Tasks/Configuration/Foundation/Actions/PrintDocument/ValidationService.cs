/*
 * Validates the page range settings of a print document action and reports whether the action can
 * pause a workflow run. ValidateAsync checks the range only when the PrintSpecificPages bit is set
 * in Flags. It adds one Error issue for the PageRange field when either bound is zero or start
 * exceeds end. GetSuspendedTaskTypesImplAsync makes the same decision as the print batch action: a
 * shown print dialog, queue ID 0 or 1, or a repository queue flagged as local yields
 * PrintDocument, and anything else yields an empty list.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PrintBatch;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Strings = Meldanix.Localization.Strings;

using ValidationCategories = Meldanix.Configuration.Repository.ValidationCategories;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PrintDocument
{
    class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            // Validate configuration.
            long flags;
            args.Configuration.TryGetValue("Flags", out flags);

            // Without the PrintSpecificPages bit, the stored page bounds are not checked at all.
            if ((flags & (long)ActionFlags.PrintSpecificPages) != 0)
            {
                // A bound of 0 counts as unset and fails the check below.
                long pageRangeStart = 0;
                args.Configuration.TryGetValue("PageRangeStart", out pageRangeStart);

                long pageRangeEnd = 0;
                args.Configuration.TryGetValue("PageRangeEnd", out pageRangeEnd);

                // For example, 3 to 7 passes and 5 to 5 passes, while 8 to 2 and 0 to 4 fail. Any
                // failure adds a single issue.
                if(pageRangeStart == 0 || pageRangeEnd == 0 ||
                    pageRangeStart > pageRangeEnd)
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_INVALIDPAGERANGE"), ValidationIssueSeverity.Error, "PageRange");
                }
            }

            return Task.FromResult(result);
        }

        public override async Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = new List<SuspendedTaskType>();

            var config = new TaskConfiguration();
            // Reads the raw studio values into typed members for the checks below.
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            bool createsSuspendedTask = false;

            if (config.IsPrintDialogShowed)
            {
                createsSuspendedTask = true;
            }
            else
            {
                var printerID = (long)config.PrintQueueID;

                // A queue ID of 0 (the default queue) or 1 also counts as pausing, without any lookup.
                if (printerID == 0 || printerID == 1)
                {
                    createsSuspendedTask = true;
                }
                else
                {
                    // Determine whether User has printing ability.
                    // This is determined by whether the selected print queue exists locally or not
                    Meldanix.Configuration.Repository.Items.PrintQueue queue = await TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.PrintQueue>(args, new ItemID(RepositoryItemType.PrintQueue, printerID), cancellation);
                    // A null queue means the ID did not load from the repository, and the action
                    // is then not reported as pausing.
                    if (queue != null && queue.IsLocalQueue)
                    {
                        createsSuspendedTask = true;
                    }
                }
            }

            if (createsSuspendedTask)
            {
                result.Add(SuspendedTaskType.PrintDocument);
            }

            // The list is empty unless one of the three conditions above set the flag.
            return result;
        }
    }
}
