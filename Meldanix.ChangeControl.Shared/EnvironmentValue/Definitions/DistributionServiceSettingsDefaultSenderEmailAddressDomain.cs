/*
 * Registers the default sender address domain as the domain column of distributionsvcsettings,
 * with no migration item type; the column is a literal string rather than a Columns member.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class DistributionServiceSettingsDefaultSenderEmailAddressDomain : Helpers.StaticGlobalValueDefinition
    {
        public DistributionServiceSettingsDefaultSenderEmailAddressDomain() : 
            base(EnvironmentValueType.DistributionServiceSettingsDefaultSenderEmailAddressDomain, distributionsvcsettings.TableName, "domain")
        {
        }
    }
}
