/*
 * Binds the WFREPPROPVALUE column of wfrepositoryproperty for Repository items. It overrides
 * ClearIfNoDestinationValue to return false and inherits everything else from
 * StaticColumnValueDefinition.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    internal class WFRepositoryValueDefinition : StaticColumnValueDefinition
    {
        /// <inheritdoc />
        public override bool ClearIfNoDestinationValue => false;

        /// <summary>
        /// The false override replaces whatever the base class would otherwise return for
        /// ClearIfNoDestinationValue.
        /// </summary>
        public WFRepositoryValueDefinition() : base(
            EnvironmentValueType.WFRepositoryValueDefinition,
            MigrationItemType.Repository, 
            wfrepositoryproperty.TableName,
            wfrepositoryproperty.Columns.WFREPPROPVALUE)
        {
        }
    }
}
