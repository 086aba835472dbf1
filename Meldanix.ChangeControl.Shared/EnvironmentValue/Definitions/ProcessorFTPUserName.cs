/*
 * Defines an environment value over the FTPUSERNAME column of parsefiledesc. All behaviour is
 * inherited from StaticColumnValueDefinition.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ProcessorFTPUserName : StaticColumnValueDefinition
    {
        /// <summary>
        /// Unlike the password definition, this class leaves IsSensitiveValue at the base default.
        /// </summary>
        public ProcessorFTPUserName()
            : base(
                EnvironmentValueType.ProcessorFTPUserName,
                ProcessorShared.AllProcessorTypes,
                parsefiledesc.TableName,
                parsefiledesc.Columns.FTPUSERNAME)
        {
        }
    }
}
