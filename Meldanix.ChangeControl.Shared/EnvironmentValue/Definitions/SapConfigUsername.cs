/*
 * Declares the sapconfig user name setting as a ConditionalGlobalValueDefinition with
 * NotConfigured as its item type.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class SapConfigUsername : ConditionalGlobalValueDefinition
    {
        /// <summary>
        /// Passes the lower-case literal "username" with the PROPERTY column. The value is not
        /// flagged sensitive.
        /// </summary>
        public SapConfigUsername() : base(
            EnvironmentValueType.SAPConfigUsername,
            MigrationItemType.NotConfigured,
            sapconfig.TableName,
            sapconfig.Columns.PROPVALUE,
            sapconfig.Columns.PROPERTY, 
            "username")
        {
        }
    }
}
