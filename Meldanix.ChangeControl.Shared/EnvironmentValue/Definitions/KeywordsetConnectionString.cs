/*
 * Exposes a keyword set's connect string as an environment value with the password masked. Unlike
 * the keyword type definition, the value comes straight from the config item row with no second
 * lookup. IsEvRow gates both the base and GetSourceValue, and decryption uses the injected
 * provider with this class's Context.
 */
using JetBrains.Annotations;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Models;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class KeywordsetConnectionString
        : ConditionalColumnValueDefinition, IEncryptedValue
    {
        private readonly ICryptoProvider _cryptoProvider;

        /// <summary>
        /// The base receives the literal "connectstring" while decryption reads
        /// keywordset.Columns.CONNECTSTRING.
        /// </summary>
        public KeywordsetConnectionString(ICryptoProvider cryptoProvider)
            : base(EnvironmentValueType.KeywordsetConnectionString, MigrationItemType.Keywordset,
                keywordset.TableName, "connectstring", IsEvRow)
        {
            _cryptoProvider = cryptoProvider;
        }

        /// <summary>
        /// Qualifying rows are keyword sets that are not key-type groups (ISKEYTYPEGROUP 0) and
        /// have KEYWORDSETTYPE 2; null never qualifies.
        /// </summary>
        private static bool IsEvRow(DatabaseRow row)
        {
            return row != null 
                && row.GetColumnAsLong(keywordset.Columns.ISKEYTYPEGROUP) == 0 
                && row.GetColumnAsLong(keywordset.Columns.KEYWORDSETTYPE) == 2;
        }

        [CanBeNull]
        public override ValueWrapper GetSourceValue(MigrationItemType configType, DatabaseRow configItemRow, IEnvironmentValueReader valueReader)
        {
            return IsEvRow(configItemRow) 
                ? new ValueWrapper(GetDecryptedAndSanitizedConnectString(configItemRow))
                : ValueWrapper.NoValue;
        }

        private string GetDecryptedAndSanitizedConnectString(DatabaseRow datasetRow)
        {
            // When CRYPTOTYPE reads as None, the provider is skipped and the column text is used
            // as is.
            var encryptMethod = (ConnectStringEncryptionType)datasetRow.GetColumnAsLong(keywordset.Columns.CRYPTOTYPE);
            var plainTextConnect = datasetRow.GetColumnAsString(keywordset.Columns.CONNECTSTRING);

            if (encryptMethod != ConnectStringEncryptionType.None)
            {
                var initVector = datasetRow.GetColumnAsString(keywordset.Columns.INITVECTORDATA);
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
                // Example: "DSN=a;PWD:pw;UID=b" finds the marker at index 6 and yields
                // "DSN=a;PWD:*******;", dropping the trailing settings.
                return plainTextConnect.Substring(0, idx + substring.Length) + "*******;";
            }

            return plainTextConnect;
        }

        #region IEncryptedValue implementation

        /// <summary>
        /// Differs from the keyword type definition's context, so the two are decrypted under
        /// separate contexts.
        /// </summary>
        public CryptoContext Context => CryptoContext.KeywordSetDataSetConnectStr;
        public DatabaseColumn TypeColumn => keywordset.Columns.CRYPTOTYPE;

        #endregion
    }
}
