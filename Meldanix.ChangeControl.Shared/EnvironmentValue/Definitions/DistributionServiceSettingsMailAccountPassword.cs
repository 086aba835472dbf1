/*
 * Registers the mail account password as the mailacctpassword column of distributionsvcsettings,
 * with no migration item type.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class DistributionServiceSettingsMailAccountPassword : Helpers.StaticGlobalValueDefinition
    {
        public DistributionServiceSettingsMailAccountPassword() : 
            base(EnvironmentValueType.DistributionServiceSettingsMailAccountPassword, distributionsvcsettings.TableName, "mailacctpassword")
        {
        }

        /// <summary>
        /// Only this definition and the ODBC password definition override IsSensitiveValue to
        /// return true.
        /// </summary>
        public override bool IsSensitiveValue
        {
            get { return true; }
        }
    }
}
