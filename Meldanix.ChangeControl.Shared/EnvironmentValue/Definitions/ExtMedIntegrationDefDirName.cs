/*
 * Maps the DefDirName environment value type onto the DEFDIRNAME column of extmedintegration for
 * PmedEz migration items.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    internal class ExtMedIntegrationDefDirName : StaticColumnValueDefinition
    {
        /// <summary>
        /// A parameterless constructor fixes all four base arguments, so each instance describes
        /// the same column.
        /// </summary>
        public ExtMedIntegrationDefDirName()
            : base(EnvironmentValueType.DefDirName, MigrationItemType.PmedEz, extmedintegration.TableName,
               extmedintegration.Columns.DEFDIRNAME)
        {
        }
    }
}
