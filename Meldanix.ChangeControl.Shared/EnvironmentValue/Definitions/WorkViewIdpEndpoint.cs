/*
 * Defines the global environment value for the WorkView IdP endpoint. It is the
 * SYSTEMPROPERTYVALUE of the rmsystemproperties row whose SYSTEMPROPERTYNAME is
 * "defaultIdpEndpoint", and it has configuration type None.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class WorkViewIdpEndpoint : ConditionalGlobalValueDefinition
    {
        public WorkViewIdpEndpoint()
            : base(
                EnvironmentValueType.WV_IDP_ENDPOINT,
                MigrationItemType.None,
                rmsystemproperties.TableName,
                rmsystemproperties.Columns.SYSTEMPROPERTYVALUE,
                rmsystemproperties.Columns.SYSTEMPROPERTYNAME,
                "defaultIdpEndpoint")
        {
        }
    }
}
