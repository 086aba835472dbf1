/*
 * Registers the DailyTaskStepAltPath environment value as the ALTERNATEPATH column of the atstep
 * table and ties it to the DailyTask migration item type.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class DailyTaskStepAltPath : Helpers.StaticColumnValueDefinition
    {
        public DailyTaskStepAltPath() : base(EnvironmentValueType.DailyTaskStepAltPath, MigrationItemType.DailyTask, atstep.TableName, atstep.Columns.ALTERNATEPATH)
        {
        }
    }
}
