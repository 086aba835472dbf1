/*
 * Maps the MailboxImporterServerAddress environment value onto the SERVERADDRESS column of
 * ssaccount for FileImporter migration items.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class MailboxImporterServerAddress : StaticColumnValueDefinition
    {
        /// <summary>
        /// Together with port, username and password, one ssaccount row yields four separate
        /// environment values.
        /// </summary>
        public MailboxImporterServerAddress()
            : base(EnvironmentValueType.MailboxImporterServerAddress, MigrationItemType.FileImporter,
               ssaccount.TableName, ssaccount.Columns.SERVERADDRESS)
        {
        }
    }
}
