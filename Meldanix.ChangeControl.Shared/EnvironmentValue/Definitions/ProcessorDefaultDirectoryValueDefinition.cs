/*
 * Maps the DefaultDirValue environment value onto the DEFDIRNAME column of parsefiledesc for all
 * types in ProcessorShared.AllProcessorTypes.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ProcessorDefaultDirectoryValueDefinition : StaticColumnValueDefinition
    {
        /// <summary>
        /// Same column name as the extmedintegration directory definition, but on a different
        /// table.
        /// </summary>
        public ProcessorDefaultDirectoryValueDefinition()
            : base(EnvironmentValueType.DefaultDirValue, ProcessorShared.AllProcessorTypes,
                parsefiledesc.TableName, parsefiledesc.Columns.DEFDIRNAME)
        {
        }
    }
}
