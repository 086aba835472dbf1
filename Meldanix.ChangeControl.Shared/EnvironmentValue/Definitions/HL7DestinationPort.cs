/*
 * Maps the DestinationPort environment value type onto the HL7DESTPORT column of hl7destination
 * for OutputRouter migration items, limiting which values are accepted.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    internal class HL7DestinationPort : StaticColumnValueDefinition
    {
        public HL7DestinationPort()
            : base(EnvironmentValueType.DestinationPort, MigrationItemType.OutputRouter, hl7destination.TableName,
               hl7destination.Columns.HL7DESTPORT)
        {
        }

        /// <summary>
        /// Digits only with a length of 5; five digits are enough for any TCP port, whose largest
        /// is 65535.
        /// </summary>
        public override Restrictions ValueRestrictions => Restrictions.NumericOnly.WithLength(5);
    }
}
