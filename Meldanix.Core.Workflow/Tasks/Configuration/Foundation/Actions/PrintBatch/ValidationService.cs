/*
 * Checks a print batch action's configuration and reports whether the action can pause a workflow
 * run. ValidateAsync reads the FolderType item ID and adds an Error issue for the FolderType field
 * when the key is absent or its database ID is zero. GetSuspendedTaskTypesImplAsync converts the
 * raw studio configuration into a typed TaskConfiguration. It reports
 * SuspendedTaskType.PrintDocument when a print dialog is shown, when the queue ID is 0 or 1, or
 * when the chosen queue loads from the repository as a local queue. Otherwise it returns an empty
 * list.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PrintBatch;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Strings = Meldanix.Localization.Strings;

using ValidationCategories = Meldanix.Configuration.Repository.ValidationCategories;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PrintBatch
{
    class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task; the cancellation token is not
        /// consulted.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            // Validate configuration.
            long folderType = 0;
            // folderType only changes when the key is found, so a missing key and an item ID with
            // database ID 0 both reach the error below.
            ItemID folderTypeId = null;
            if(args.Configuration.TryGetValue("FolderType", out folderTypeId))
            {
                folderType = folderTypeId.DatabaseID;
            }

            if(folderType == 0)
            {
                // The last argument names FolderType as the field the issue belongs to.
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_INVALID_FOLDER_TYPE"), ValidationIssueSeverity.Error, "FolderType");
            }

            return Task.FromResult(result);
        }

        /// <summary>
        /// Returns either an empty list or a list holding only PrintDocument.
        /// </summary>
        public override async Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = new List<SuspendedTaskType>();

            var config = new TaskConfiguration();
            // The conversion exposes IsPrintDialogShowed and PrintQueueID as typed members instead
            // of raw configuration keys.
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            bool createsSuspendedTask = false;

            // Same rules as the print document action: a shown dialog, queue ID 0 or 1, or a local
            // queue pauses the run.
            if (config.IsPrintDialogShowed)
            {
                createsSuspendedTask = true;
            }
            else
            {
                // The long value is needed to build the ItemID for the repository lookup below.
                var printerID = (long)config.PrintQueueID;

                if (printerID == 0 || printerID == 1)
                {
                    createsSuspendedTask = true;
                }
                else
                {
                    // Determine whether User has printing ability.
                    // This is determined by whether the selected print queue exists locally or not
                    Meldanix.Configuration.Repository.Items.PrintQueue queue = await TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.PrintQueue>(args, new ItemID(RepositoryItemType.PrintQueue, printerID), cancellation);
                    // A queue that cannot be loaded comes back null and counts the same as a
                    // non-local queue. For example, a queue ID of 42 naming a network queue leaves
                    // the flag false and the list empty.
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

            // An empty list means this configuration is not reported as suspending the run for
            // printing.
            return result;
        }
    }
}
