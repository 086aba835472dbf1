/*
 * Saves the workflow options by reading four boolean flags from the command data. Each flag is
 * copied into a new WorkflowOptions object and also into the SystemProperties for the session's
 * data source. The options object is then written through the workflow data access.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using System;
using System.Threading;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
    [RepositoryCommand(RepositoryCommandType.SaveWFOptions)]
    internal class WFOptionsHandler : WFRepositoryItemBase
    {
        public WFOptionsHandler() : base(null)
        {
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            // Any other command changes nothing and still returns None.
            if (command == RepositoryCommandType.SaveWFOptions)
            {
                WFRepositoryDataAccess dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();

                SystemProperties systemProperties = SystemProperties.GetSystemProperties(context.Session.DataSourceName);

                WorkflowOptions wfOptions = new WorkflowOptions();

                // false is passed as the default, so a flag left out of the command data is saved
                // as off.
                wfOptions.UseWFConfigRights = commandData.GetProperty("UseWFConfigRights", false);
                // The system properties take each new value before the table update below, so they
                // already hold it if that update throws.
                systemProperties.WorkflowConfigurationRights = wfOptions.UseWFConfigRights;

                wfOptions.AlwaysInitWFOnImport = commandData.GetProperty("AlwaysInitWFOnImport", false);
                systemProperties.ForceInitiateWorkflowOnImport = wfOptions.AlwaysInitWFOnImport;

                wfOptions.AlwaysInitWFOnReindex = commandData.GetProperty("AlwaysInitWFOnReindex", false);
                systemProperties.ForceInitiateWorkflowOnReindex = wfOptions.AlwaysInitWFOnReindex;

                wfOptions.SuppressAutofillInReindex = commandData.GetProperty("SuppressAutofillInReindex", false);
                systemProperties.SuppressPromptForAutofillInWFReIndex = wfOptions.SuppressAutofillInReindex;

                // All four flags are written together in one call.
                dataAccess.UpdateWFOptionsInSystemTableEx(wfOptions);
            }
            return ExecuteCommandResults.None;
        }
    }
}
