/*
 * Maps the ParseDirectoryName environment value onto the TEMPPARSEPATH column of parsefiledesc for
 * all types in ProcessorShared.AllProcessorTypes.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ProcessorTemporaryParsePath : StaticColumnValueDefinition
    {
        /// <summary>
        /// Like the other parsefiledesc path definitions, it sets no value restriction.
        /// </summary>
        public ProcessorTemporaryParsePath()
            : base(EnvironmentValueType.ParseDirectoryName, ProcessorShared.AllProcessorTypes,
               parsefiledesc.TableName, parsefiledesc.Columns.TEMPPARSEPATH)
        {
        }
    }
}
