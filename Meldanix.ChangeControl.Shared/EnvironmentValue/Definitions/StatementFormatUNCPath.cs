/*
 * Binds the UNCPATH column of stmtformat for Statement items, with all behaviour inherited.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class StatementFormatUNCPath : StaticColumnValueDefinition
    {
        /// <summary>
        /// Shares table and item type with the backup path definition and keeps base defaults.
        /// </summary>
        public StatementFormatUNCPath() : base(
            EnvironmentValueType.StatementFormatUNCPath,
            MigrationItemType.Statement,
            stmtformat.TableName,
            stmtformat.Columns.UNCPATH)
        {
        }
    }
}
