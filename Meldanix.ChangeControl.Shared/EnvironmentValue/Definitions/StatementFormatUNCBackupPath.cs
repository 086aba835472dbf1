/*
 * Binds the UNCBACKPATH column of stmtformat for Statement items, with all behaviour inherited
 * from StaticColumnValueDefinition.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class StatementFormatUNCBackupPath : StaticColumnValueDefinition
    {
        /// <summary>
        /// UNCBACKPATH sits in the same stmtformat table as UNCPATH, so changes to one table
        /// definition affect both.
        /// </summary>
        public StatementFormatUNCBackupPath() : base(
            EnvironmentValueType.StatementFormatUNCBackupPath,
            MigrationItemType.Statement,
            stmtformat.TableName,
            stmtformat.Columns.UNCBACKPATH)
        {
        }
    }
}
