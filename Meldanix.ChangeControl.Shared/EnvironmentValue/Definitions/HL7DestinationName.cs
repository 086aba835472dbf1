/*
 * Maps the DestinationName environment value type onto the HL7DESTNAME column of hl7destination
 * for OutputRouter migration items.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    internal class HL7DestinationName : StaticColumnValueDefinition
    {
        /// <summary>
        /// Shares table and item type with HL7DestinationPort, which adds a value restriction this
        /// class lacks.
        /// </summary>
        public HL7DestinationName()
            : base(EnvironmentValueType.DestinationName, MigrationItemType.OutputRouter, hl7destination.TableName,
               hl7destination.Columns.HL7DESTNAME)
        {
        }
    }
}
