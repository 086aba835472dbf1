/*
 * Maps the ParseFileName environment value onto the DEFFILENAME column of parsefiledesc for all
 * types in ProcessorShared.AllProcessorTypes.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ProcessorDefaultFileValueDefinition : StaticColumnValueDefinition
    {
        /// <summary>
        /// Adds no restriction, so file names are not length-checked by this class.
        /// </summary>
        public ProcessorDefaultFileValueDefinition()
            : base(EnvironmentValueType.ParseFileName, ProcessorShared.AllProcessorTypes,
               parsefiledesc.TableName, parsefiledesc.Columns.DEFFILENAME)
        {
        }
    }
}
