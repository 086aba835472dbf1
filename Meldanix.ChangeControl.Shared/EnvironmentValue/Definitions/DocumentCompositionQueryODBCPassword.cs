/*
 * Registers the ODBC password of document composition bulk queries as the odbcpassword column of
 * dcodbcinput for DocCompBulkQuery items, marked both sensitive and encrypted.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class DocumentCompositionQueryODBCPassword : Helpers.StaticColumnValueDefinition, IEncryptedValue
    {
        public DocumentCompositionQueryODBCPassword() : base(EnvironmentValueType.DocumentCompositionQueryODBCPassword, MigrationItemType.DocCompBulkQuery, dcodbcinput.TableName, "odbcpassword")
        {
        }

        public override bool IsSensitiveValue
        {
            get { return true; }
        }

        /// <summary>
        /// IEncryptedValue member that fixes the crypto context to CryptoContext.Sensitive.
        /// </summary>
        public CryptoContext Context
        {
            get { return CryptoContext.Sensitive; }
        }

        /// <summary>
        /// IEncryptedValue member that points at the ENCRYPTIONTYPE column of dcodbcinput, the same
        /// table as the password column.
        /// </summary>
        public DatabaseColumn TypeColumn
        {
            get { return dcodbcinput.Columns.ENCRYPTIONTYPE; }
        }
    }
}
