/*
 * Declares four internal environment values over webintegrationsettings columns: server URL, mail
 * account user name, mail account password and redirect URI. Each is tied to the
 * WebIntegrationSettings item type through EnumerableUtils.AsEnumerable. Only MailPassword is
 * flagged sensitive and implements IEncryptedValue, naming the WebintegrationMailPassword context
 * and the table's CRYPTOTYPE column.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    /// <summary>
    /// EV for the server url
    /// </summary>
    internal class ServerURL : StaticColumnValueDefinition
    {
        /// <summary>
        /// Binds the SERVERURL column and keeps every base default.
        /// </summary>
        public ServerURL() : base(
            EnvironmentValueType.ServerURL,
            EnumerableUtils.AsEnumerable(MigrationItemType.WebIntegrationSettings), 
            webintegrationsettings.TableName,
            webintegrationsettings.Columns.SERVERURL)
        {
        }
    }

    internal class MailUserName : StaticColumnValueDefinition
    {
        public MailUserName() : base(
            EnvironmentValueType.MailUserName,
            EnumerableUtils.AsEnumerable(MigrationItemType.WebIntegrationSettings), 
            webintegrationsettings.TableName,
            webintegrationsettings.Columns.MAILACCTUSERNAME)
        {
        }
    }

    /// <summary>
    /// MailPassword is the only one of the four that overrides IsSensitiveValue. MailUserName, from
    /// the same table, stays at the base default.
    /// </summary>
    internal class MailPassword : StaticColumnValueDefinition, IEncryptedValue
    {
        public MailPassword() : base(
            EnvironmentValueType.MailPassword,
            EnumerableUtils.AsEnumerable(MigrationItemType.WebIntegrationSettings), 
            webintegrationsettings.TableName,
            webintegrationsettings.Columns.MAILACCTPASSWORD)
        {
        }

        /// <inheritdoc />
        public override bool IsSensitiveValue => true;

        /// <summary>
        /// TypeColumn names CRYPTOTYPE in the same webintegrationsettings table that the
        /// constructor binds.
        /// </summary>
        public CryptoContext Context => CryptoContext.WebintegrationMailPassword;

        /// <inheritdoc />
        public Data.DatabaseColumn TypeColumn => webintegrationsettings.Columns.CRYPTOTYPE;
    }

    internal class RedirectURI : StaticColumnValueDefinition
    {
        /// <summary>
        /// Binds REDIRECTURI with the same single item type as the other three definitions.
        /// </summary>
        public RedirectURI() : base(
            EnvironmentValueType.RedirectURI,
            EnumerableUtils.AsEnumerable(MigrationItemType.WebIntegrationSettings), 
            webintegrationsettings.TableName,
            webintegrationsettings.Columns.REDIRECTURI)
        {
        }
    }
}
