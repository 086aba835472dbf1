/*
 * Defines the parsefiledesc FTPPASSWORD column as an environment value that is flagged sensitive.
 * Through IEncryptedValue it also names a CryptoContext and the CRYPTOTYPE column of the same
 * table.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ProcessorFTPPassword : StaticColumnValueDefinition, IEncryptedValue
    {
        /// <inheritdoc />
        public override bool IsSensitiveValue => true;

        /// <summary>
        /// Context and TypeColumn are the two IEncryptedValue members. TypeColumn names a column in
        /// the parsefiledesc table that the constructor binds.
        /// </summary>
        public CryptoContext Context => CryptoContext.ProcessorFTPPassword;

        /// <inheritdoc />
        public Data.DatabaseColumn TypeColumn => parsefiledesc.Columns.CRYPTOTYPE;

        public ProcessorFTPPassword()
            : base(
                EnvironmentValueType.ProcessorFTPPassword,
                ProcessorShared.AllProcessorTypes,
                parsefiledesc.TableName,
                parsefiledesc.Columns.FTPPASSWORD)
        {
        }
    }
}
