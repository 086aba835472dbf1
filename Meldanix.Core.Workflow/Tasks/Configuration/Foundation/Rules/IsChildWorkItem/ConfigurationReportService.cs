/*
 * Reports the is-child-work-item rule's single setting as a check box row.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.IsChildWorkItem
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {

        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems( ConfigurationArgs args )
        {
            // The typed wrapper over args.Configuration returns UseParentItemForTasks as a bool,
            // so the row needs no key lookup or cast here.
            IsChildWorkItemConfiguration configuration = new IsChildWorkItemConfiguration( args.Configuration );

            yield return new ConfigReportSettingCheckBox( Strings.GetString( "STR_OS_USE_PARENT_ITEM_FOR_TASKS" ), configuration.UseParentItemForTasks );
        }

    }
}
