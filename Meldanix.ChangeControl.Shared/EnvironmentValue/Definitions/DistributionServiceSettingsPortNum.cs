/*
 * Registers the mail port as the portnum column of distributionsvcsettings, with no migration item
 * type.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class DistributionServiceSettingsPortNum : Helpers.StaticGlobalValueDefinition
    {
        public DistributionServiceSettingsPortNum() : 
            base(EnvironmentValueType.DistributionServiceSettingsPortNum, distributionsvcsettings.TableName, "portnum")
        {
        }

        /// <summary>
        /// Values are restricted to numeric text, and the length of 5 matches the digit count of
        /// the largest TCP port, 65535.
        /// </summary>
        public override Restrictions ValueRestrictions
        {
            get
            {
                return Restrictions.NumericOnly.WithLength(5);
            }
        }
    }
}
