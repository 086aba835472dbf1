/*
 * Registers the default sender display name as the emaildisplayname column of
 * distributionsvcsettings, with no migration item type; the column is a string literal, so a
 * rename is not caught at compile time.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class DistributionServiceSettingsDefaultSenderDisplayName : Helpers.StaticGlobalValueDefinition
    {
        public DistributionServiceSettingsDefaultSenderDisplayName() : 
            base(EnvironmentValueType.DistributionServiceSettingsDefaultSenderDisplayName, distributionsvcsettings.TableName, "emaildisplayname")
        {
        }
    }
}
