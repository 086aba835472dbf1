/*
 * Maps the SocketNumberValue environment value onto the SOCKETNUM column of parsefiledesc for all
 * processor types, restricting it to digits.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ProcessorSocketNumber : StaticColumnValueDefinition
    {
        public ProcessorSocketNumber()
            : base(EnvironmentValueType.SocketNumberValue, ProcessorShared.AllProcessorTypes,
               parsefiledesc.TableName, parsefiledesc.Columns.SOCKETNUM)
        {
        }

        /// <summary>
        /// Allows length 9, wider than the five used for the port definitions.
        /// </summary>
        public override Restrictions ValueRestrictions => Restrictions.NumericOnly.WithLength(9);
    }
}
