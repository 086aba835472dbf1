/*
 * Maps the MailboxImporterAccountPassword environment value onto the MAILACCTPASSWORD column of
 * ssaccount for FileImporter migration items and marks it sensitive.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class MailboxImporterAccountPassword : StaticColumnValueDefinition
    {
        public MailboxImporterAccountPassword()
            : base(EnvironmentValueType.MailboxImporterAccountPassword, MigrationItemType.FileImporter,
               ssaccount.TableName, ssaccount.Columns.MAILACCTPASSWORD)
        {
        }

        /// <summary>
        /// Fixed at true for every instance, unlike the username and address definitions on the
        /// same table.
        /// </summary>
        public override bool IsSensitiveValue => true;
    }
}
