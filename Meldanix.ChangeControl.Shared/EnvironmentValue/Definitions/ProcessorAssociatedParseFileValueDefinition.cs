/*
 * Maps the AssociatedParseFile environment value onto the ASSOCPARSEFILE column of parsefiledesc,
 * applying to every processor type in ProcessorShared.AllProcessorTypes.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ProcessorAssociatedParseFileValueDefinition : StaticColumnValueDefinition
    {
        /// <summary>
        /// The item-type argument here is a whole collection rather than one MigrationItemType.
        /// </summary>
        public ProcessorAssociatedParseFileValueDefinition()
            : base(EnvironmentValueType.AssociatedParseFile, ProcessorShared.AllProcessorTypes,
               parsefiledesc.TableName, parsefiledesc.Columns.ASSOCPARSEFILE)
        {
        }
    }
}
