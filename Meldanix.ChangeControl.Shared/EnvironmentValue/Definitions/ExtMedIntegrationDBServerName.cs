/*
 * Maps the DbServerName environment value type onto the DBSERVERNAME column of extmedintegration,
 * again for PmedEz migration items.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    internal class ExtMedIntegrationDBServerName : StaticColumnValueDefinition
    {
        /// <summary>
        /// Same table and item type as the connect-string definition; only the column and value
        /// type differ.
        /// </summary>
        public ExtMedIntegrationDBServerName()
            : base(EnvironmentValueType.DbServerName, MigrationItemType.PmedEz, extmedintegration.TableName,
               extmedintegration.Columns.DBSERVERNAME)
        {
        }
    }
}
