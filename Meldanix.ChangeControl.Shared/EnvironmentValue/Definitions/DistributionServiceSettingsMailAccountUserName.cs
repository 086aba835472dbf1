/*
 * Registers the mail account user name as the mailacctusername column of distributionsvcsettings,
 * with no migration item type and no sensitivity override.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class DistributionServiceSettingsMailAccountUserName : Helpers.StaticGlobalValueDefinition
    {
        public DistributionServiceSettingsMailAccountUserName() : 
            base(EnvironmentValueType.DistributionServiceSettingsMailAccountUserName, distributionsvcsettings.TableName, "mailacctusername")
        {
        }
    }
}
