/*
 * Registers the mail server address as the serveraddress column of distributionsvcsettings, with
 * no migration item type, naming the column by a literal string.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class DistributionServiceSettingsServerAddress : Helpers.StaticGlobalValueDefinition
    {
        public DistributionServiceSettingsServerAddress() :
            base(EnvironmentValueType.DistributionServiceSettingsServerAddress, distributionsvcsettings.TableName, "serveraddress")
        {
        }
    }
}
