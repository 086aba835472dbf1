/*
 * Registers the DailyTaskStepDestinationPath environment value as the DESTPATH column of the
 * atstep table, under the same DailyTask migration item type as DailyTaskStepAltPath.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class DailyTaskStepDestinationPath : Helpers.StaticColumnValueDefinition
    {
        public DailyTaskStepDestinationPath() : base(EnvironmentValueType.DailyTaskStepDestinationPath, MigrationItemType.DailyTask, atstep.TableName, atstep.Columns.DESTPATH)
        {
        }
    }
}
