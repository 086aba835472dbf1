/*
 * Defines the global environment value for the object pop base URL, which is the
 * SYSTEMPROPERTYVALUE from the rmsystemproperties row whose SYSTEMPROPERTYNAME is
 * "objectpopbaseurl". It uses the same table and columns as WorkViewIdpEndpoint and differs only
 * in that filter text.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class WorkViewObjectPopBaseUrl : ConditionalGlobalValueDefinition
    {
        public WorkViewObjectPopBaseUrl()
            : base(
                EnvironmentValueType.WV_BASE_URL,
                MigrationItemType.None,
                rmsystemproperties.TableName,
                rmsystemproperties.Columns.SYSTEMPROPERTYVALUE,
                rmsystemproperties.Columns.SYSTEMPROPERTYNAME,
                "objectpopbaseurl")
        {
        }
    }
}
