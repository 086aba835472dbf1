/*
 * Registers the user part of the default sender address as the emailuserpart column of
 * distributionsvcsettings, with no migration item type, naming the column by a literal string.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class DistributionServiceSettingsDefaultSenderEmailAddressUserPart : Helpers.StaticGlobalValueDefinition
    {
        public DistributionServiceSettingsDefaultSenderEmailAddressUserPart() : 
            base(EnvironmentValueType.DistributionServiceSettingsDefaultSenderEmailAddressUserPart, distributionsvcsettings.TableName, "emailuserpart")
        {
        }
    }
}
