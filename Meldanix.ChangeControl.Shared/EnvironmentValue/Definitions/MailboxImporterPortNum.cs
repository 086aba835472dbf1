/*
 * Maps the MailboxImporterPortNum environment value onto the PORTNUM column of ssaccount for
 * FileImporter migration items, restricting it to digits.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class MailboxImporterPortNum : StaticColumnValueDefinition
    {
        public MailboxImporterPortNum()
            : base(EnvironmentValueType.MailboxImporterPortNum, MigrationItemType.FileImporter,
               ssaccount.TableName, ssaccount.Columns.PORTNUM)
        {
        }

        /// <summary>
        /// Length 5 matches the HL7 destination port and fits 65535, the largest TCP port.
        /// </summary>
        public override Restrictions ValueRestrictions => Restrictions.NumericOnly.WithLength(5);
    }
}
