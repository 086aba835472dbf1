/*
 * Ties an environment value to the SAPSERVERADDRESS column of sapserver for ScriptPro items.
 * Reading and writing are left to StaticColumnValueDefinition.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class SAPServerAddress : StaticColumnValueDefinition
    {
        /// <summary>
        /// Nothing is overridden, so sensitivity and restrictions come from the base class
        /// defaults.
        /// </summary>
        public SAPServerAddress() : base(
            EnvironmentValueType.SAPServerAddress,
            MigrationItemType.ScriptPro,
            sapserver.TableName,
            sapserver.Columns.SAPSERVERADDRESS)
        {
        }
    }
}
