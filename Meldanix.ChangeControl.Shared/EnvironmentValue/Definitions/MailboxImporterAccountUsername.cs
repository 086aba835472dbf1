/*
 * Maps the MailboxImporterAccountUsername environment value onto the MAILACCTUSERNAME column of
 * ssaccount for FileImporter migration items.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class MailboxImporterAccountUsername : StaticColumnValueDefinition
    {
        /// <summary>
        /// Not flagged sensitive, unlike the password column of the same ssaccount table.
        /// </summary>
        public MailboxImporterAccountUsername()
            : base(EnvironmentValueType.MailboxImporterAccountUsername, MigrationItemType.FileImporter,
               ssaccount.TableName, ssaccount.Columns.MAILACCTUSERNAME)
        {
        }
    }
}
