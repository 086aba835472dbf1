/*
 * Registers the Check21FilePath environment value as the FULLFILEPATH column of the
 * check21fileconfig table and ties it to the CheckWriterIndexFile migration item type.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class Check21FilePath : Helpers.StaticColumnValueDefinition
    {
        public Check21FilePath() : base(EnvironmentValueType.Check21FilePath, MigrationItemType.CheckWriterIndexFile, check21fileconfig.TableName, check21fileconfig.Columns.FULLFILEPATH)
        {
        }
    }
}
