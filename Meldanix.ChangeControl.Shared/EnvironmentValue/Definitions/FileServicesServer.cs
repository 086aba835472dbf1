/*
 * Maps the FileServicesServerValue environment value type onto the SERVERADDRESS column of
 * fileserviceserver for FileServicesServer migration items.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    internal class FileServicesServer : StaticColumnValueDefinition
    {
        /// <summary>
        /// All four base arguments are constants, so any two instances describe the same column.
        /// </summary>
        public FileServicesServer() : base(EnvironmentValueType.FileServicesServerValue,
            MigrationItemType.FileServicesServer, fileserviceserver.TableName, fileserviceserver.Columns.SERVERADDRESS)
        {
        }
    }
}
