/*
 * Describes a user's session: its ID, user, data source, context and providers, plus permission
 * checks against client privileges and configuration rights. Security exposes the
 * ISecurityOverride that scopes exemptions from those checks.
 */
using Meldanix.Keywords;

namespace Meldanix
{
    public partial interface ISession
    {
        string ID { get; }

        string DataSourceName { get; }

        long UserID { get; }

        IUser User { get; }

        IDataSource DataSource { get; }

        ISecurityManager SecurityManager { get; }

        ICoreContext Context { get; }

        IPrivilegeProvider PrivilegeProvider { get; }
       
        ICurrencyFormatProvider CurrencyFormatProvider { get; }

        string DateTimeFormat { get; }

        ISecurityOverride Security { get; }

        bool HasPermission(ClientPrivilege privilege);
        bool HasPermission(ConfigurationRight privilege);
        bool IsClientPrivilegeOverridden(ClientPrivilege privilege);
        /// <summary>
        /// Returns the same type T it is given, so callers need no cast; the keyword type and
        /// encryption mode are passed in with the value.
        /// </summary>
        T EncryptValueIfNecessary<T>(
            T unencryptedValue,
            IKeywordType keywordType,
            KeywordEncryption encryptionMode);
        bool DisconnectIfRevoked();
    }
}
