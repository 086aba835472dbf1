/*
 * Maps the BackupDirValue environment value onto the BACKUPDIRNAME column of parsefiledesc for all
 * types in ProcessorShared.AllProcessorTypes.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ProcessorBackupDirectoryValueDefinition : StaticColumnValueDefinition
    {
        /// <summary>
        /// Shares table and processor types with the other parsefiledesc definitions; only value
        /// type and column change.
        /// </summary>
        public ProcessorBackupDirectoryValueDefinition()
            : base(EnvironmentValueType.BackupDirValue, ProcessorShared.AllProcessorTypes,
               parsefiledesc.TableName, parsefiledesc.Columns.BACKUPDIRNAME)
        {
        }
    }
}
