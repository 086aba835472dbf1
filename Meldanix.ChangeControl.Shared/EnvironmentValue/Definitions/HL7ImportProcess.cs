/*
 * Maps the HL7Dump environment value type onto the DUMPPATH column of hl7inputprocess for
 * FileImporterHl7 migration items.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    internal class HL7ImportProcess : StaticColumnValueDefinition
    {
        /// <summary>
        /// No value restriction is overridden, so the path is limited only by what the base allows.
        /// </summary>
        public HL7ImportProcess()
            : base(EnvironmentValueType.HL7Dump, MigrationItemType.FileImporterHl7, hl7inputprocess.TableName,
               hl7inputprocess.Columns.DUMPPATH)
        {
        }
    }
}
