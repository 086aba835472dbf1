/*
 * Defines an environment value over the FTPFILEPATH column of the parsefiledesc table. Reading and
 * writing are inherited unchanged from StaticColumnValueDefinition.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ProcessorFTPFilePath : StaticColumnValueDefinition
    {
        /// <summary>
        /// The item types come from ProcessorShared.AllProcessorTypes, the same set the FTP user
        /// name and password definitions pass.
        /// </summary>
        public ProcessorFTPFilePath()
            : base(
                EnvironmentValueType.ProcessorFTPFilePath,
                ProcessorShared.AllProcessorTypes,
                parsefiledesc.TableName,
                parsefiledesc.Columns.FTPFILEPATH)
        {
        }
    }
}
