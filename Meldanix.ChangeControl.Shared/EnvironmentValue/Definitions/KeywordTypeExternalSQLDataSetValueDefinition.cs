/*
 * Exposes a keyword type's external SQL data-set connect string as an environment value with the
 * password masked. Starting from a keytypetable row, GetSourceValue requires a flag, looks up the
 * keyworddataset row with the same KEYTYPENUM and checks its type. That row's connect string is
 * decrypted by the injected provider when CRYPTOTYPE asks for it, then cut off after the password
 * marker.
 */
using JetBrains.Annotations;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Models;
using Meldanix.ChangeControl.Shared.TestSystemCreation;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class KeywordTypeExternalSQLDataSetValueDefinition
        : ConditionalColumnValueDefinition, IRowIdentifier, IEncryptedValue
    {
        private readonly ICryptoProvider _cryptoProvider;

        public KeywordTypeExternalSQLDataSetValueDefinition(ICryptoProvider cryptoProvider)
            : base(EnvironmentValueType.KeywordTypeExternalSQLDataSetValue, MigrationItemType.KeywordDataSetSimple,
                keyworddataset.TableName, keyworddataset.Columns.CONNECTSTRING, IsEvRow)
        {
            _cryptoProvider = cryptoProvider;
        }

        /// <summary>
        /// Passed to the base as the row condition and reused in GetSourceValue; a null row counts
        /// as not matching, and only KEYWORDDATASETTYPE 1 qualifies.
        /// </summary>
        private static bool IsEvRow(DatabaseRow row)
        {
            return row != null && row.GetColumnAsLong(keyworddataset.Columns.KEYWORDDATASETTYPE) == 1;
        }

        /// <summary>
        /// The conditions short-circuit in order, so the reader is queried only when the flag is
        /// set, and the type check runs only on a found row.
        /// </summary>
        [CanBeNull]
        public override ValueWrapper GetSourceValue(MigrationItemType configType, DatabaseRow configItemRow, IEnvironmentValueReader valueReader)
        {
            // If a data set is attached to the keyword type, the data set definition lives in the 
            // keyword dataset table.
            if (configItemRow.GetColumnAsLong(keytypetable.Columns.KEYTYPEFLAGS)
                    .IsFlagSet(KeyTypeOptionFlags.ExternalSQLKeytype_DEPRECATED)
                && valueReader.TryGetSingleRow(
                    keyworddataset.TableName,
                    keyworddataset.Columns.KEYTYPENUM,
                    configItemRow.GetColumnAsLong(keytypetable.Columns.KEYTYPENUM),
                    out DatabaseRow targetRow)
                && IsEvRow(targetRow))
            {
                return new ValueWrapper(GetDecryptedAndSanitizedConnectString(targetRow));
            }

            return ValueWrapper.NoValue;
        }

        private string GetDecryptedAndSanitizedConnectString(DatabaseRow datasetRow)
        {
            // The stored number is cast to the enum; None leaves the string exactly as read.
            var encryptMethod = (ConnectStringEncryptionType)datasetRow.GetColumnAsLong(keyworddataset.Columns.CRYPTOTYPE);
            var plainTextConnect = datasetRow.GetColumnAsString(keyworddataset.Columns.CONNECTSTRING);

            if (encryptMethod != ConnectStringEncryptionType.None)
            {
                var initVector = datasetRow.GetColumnAsString(keyworddataset.Columns.INITVECTORDATA);
                plainTextConnect = _cryptoProvider.DecryptValue(
                    Context,
                    encryptMethod,
                    plainTextConnect,
                    initVector);
            }

            return ReplacePasswordInConnect(plainTextConnect);
        }

        private string ReplacePasswordInConnect(string plainTextConnect)
        {
            var substring = "PWD:";
            var idx = plainTextConnect.IndexOf(substring);
            if (idx > 0)
            {
                // Example: "Server=x;PWD:secret;Db=y" has the marker at index 9, so the result is
                // "Server=x;PWD:*******;", dropping everything after the marker.
                return plainTextConnect.Substring(0, idx + substring.Length) + "*******;";
            }

            return plainTextConnect;
        }

        public long GetRowId(TscRowWrapper row)
        {
            // The value is taken through GetColumn and unboxed, so the column must hold a long.
            return (long)row.GetColumn(keyworddataset.Columns.KEYTYPENUM).GetValue();
        }

        #region IEncryptedValue implementation

        /// <summary>
        /// Passed to DecryptValue above, so changing it changes how stored connect strings are
        /// decrypted.
        /// </summary>
        public CryptoContext Context => CryptoContext.KeywordTypeDataSetConnectStr;
        /// <summary>
        /// Names the same column that the encryption method is read from above.
        /// </summary>
        public DatabaseColumn TypeColumn => keyworddataset.Columns.CRYPTOTYPE;

        #endregion
    }
}
