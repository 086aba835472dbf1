/*
 * Maps the ConnectString environment value type onto one column of the extmedintegration table for
 * PmedEz migration items.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    internal class ExtMedIntegrationConnectString : StaticColumnValueDefinition
    {
        /// <summary>
        /// Adds no members, so every behaviour comes from StaticColumnValueDefinition.
        /// </summary>
        public ExtMedIntegrationConnectString()
            : base(EnvironmentValueType.ConnectString, MigrationItemType.PmedEz, extmedintegration.TableName,
               extmedintegration.Columns.CONNECTSTRING)
        {
        }
    }
}
