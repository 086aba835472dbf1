/*
 * Wraps one webintegrationsettings row as a repository item. Each property reads straight from
 * dataObject and writes through SetDataObjectProperty, which receives the current value, the new
 * value, a setter and a matching BindingEventArgs entry. CreateAsync builds a new row with a
 * freshly allocated ID and blank secret fields, then has RepositoryItemFactory wrap it before
 * registering the item with the repository. DeleteAsync unregisters the item and then queues a
 * delete command. Later edits to an existing item reach the repository through
 * OnModifiedExistingItemOverrideAsync as an update command. The server URL column doubles as the
 * item's name.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Provides a means of accessing and updating Web Integration Settings stored in the OnBase repository.
    /// </summary>
    [RepositoryItem(RepositoryItemType.WebIntegrationSettings)]
    public class WebIntegrationSettings : RepositoryItem<webintegrationsettings>
    {
        #region Constructors

        /// <summary>
        /// The error flag on Obsolete makes direct construction a compile error, so instances come
        /// from RepositoryItemFactory. The base receives the ID and name columns plus the static
        /// accessor delegates declared further down. Those static initializers run before any
        /// instance is built, so their position in the file does not matter.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WebIntegrationSettings(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, webintegrationsettings.Columns.WEBINTSETTINGSNUM,
                webintegrationsettings.Columns.SERVERURL, fnGetID, fnSetID, fnGetName, fnSetName) { }

        #endregion

        #region Public members

        /// <summary>
        /// The service type (EIPaaS, EIP, or CIP) for the Web Integration Settings.
        /// </summary>
        public WebIntegrationsServiceType ServiceType
        {
            // The stored long is cast straight to the enum. C# does not check enum casts, so a
            // stored number with no matching member comes back as an unnamed enum value.
            get => (WebIntegrationsServiceType)dataObject.servicetype;
            set
            {
                // The enum is widened back to long to match the column type. The event arg
                // identifies the servicetype column to the base helper.
                SetDataObjectProperty(dataObject.servicetype, (long)value, v => dataObject.servicetype = v,
                    BindingEventArgs.ServiceType);
            }
        }

        /// <summary>
        /// The integration type (CIP or CIS) for the Web Integration Settings.
        /// </summary>
        public WebIntegrationsIntegrationType IntegrationType
        {
            get => (WebIntegrationsIntegrationType)dataObject.integrationtype;
            set
            {
                // Same pattern as ServiceType: the enum is stored as its long value and reported
                // with the IntegrationType event arg.
                SetDataObjectProperty(dataObject.integrationtype, (long)value, v => dataObject.integrationtype = v,
                    BindingEventArgs.IntegrationType);
            }
        }

        /// <summary>
        /// The ClientID used for authentication for the Web Integration Settings.
        /// </summary>
        public string ClientID
        {
            get => dataObject.clientid;
            set
            {
                // String properties pass a comparison to the helper. Here it is culture-sensitive,
                // so the old and new values are compared with current-culture rules.
                SetDataObjectProperty(dataObject.clientid, value, StringComparison.CurrentCulture,
                    v => dataObject.clientid = v, BindingEventArgs.ClientId);
            }
        }

        /// <summary>
        /// The URL/endpoint used for Web Integration authentication.
        /// </summary>
        public string ServerURL
        {
            get => dataObject.serverurl;
            set
            {
                // serverurl is also the name column (see fnGetName and fnSetName), so setting
                // ServerURL also changes the item's name.
                SetDataObjectProperty(dataObject.serverurl, value, StringComparison.CurrentCulture,
                    v => dataObject.serverurl = v, BindingEventArgs.ServerUrl);
            }
        }

        /// <summary>
        /// The type of authentication used for the Web Integration Settings.
        /// </summary>
        public long AuthenticationType
        {
            // Unlike ServiceType and IntegrationType, this value is exposed as a raw long with no
            // enum mapping.
            get => dataObject.authenticationtype;
            set
            {
                SetDataObjectProperty(dataObject.authenticationtype, value, v => dataObject.authenticationtype = v,
                    BindingEventArgs.AuthenticationType);
            }
        }

        /// <summary>
        /// The username associated with the mail account used for Web Integration authentication.
        /// </summary>
        public string MailAccountUserName
        {
            get => dataObject.mailacctusername;
            set
            {
                SetDataObjectProperty(dataObject.mailacctusername, value, StringComparison.CurrentCulture,
                    v => dataObject.mailacctusername = v, BindingEventArgs.MailAccountUserName);
            }
        }

        #endregion

        #region Internal members

        internal static async Task<WebIntegrationSettings> CreateAsync(Repository repository,
            WebIntegrationsServiceType serviceType, WebIntegrationsIntegrationType integrationType,
            string clientId, string serverUrl, long authenticationType, string mailAccountUserName,
            CancellationToken cancellation)
        {
            // The ID is allocated before the factory runs, so the wrapped item already has its
            // key. The client secret, mail password, both init-vector strings and both crypto
            // types have no public property in this class, so a new row always starts with these
            // set to empty or default.
            var newWebIntegrationSettings = new webintegrationsettings
            {
                webintsettingsnum = repository.AllocateNewID(RepositoryItemType.WebIntegrationSettings),
                servicetype = (long)serviceType,
                integrationtype = (long)integrationType,
                clientid = clientId,
                clientsecret = String.Empty,
                serverurl = serverUrl,
                authenticationtype = authenticationType,
                mailacctusername = mailAccountUserName,
                mailacctpassword = String.Empty,
                initvectordata = String.Empty,
                cryptotype = default,
                secretcryptotype = default,
                secretinitvectordata = String.Empty
            };
            // The row goes into a RepositoryItemData container because the factory builds items
            // from item data rather than from a bare row.
            var itemData = new RepositoryItemData();
            itemData.AddDataObject(newWebIntegrationSettings);
            var webIntegrationSettings =
                await RepositoryItemFactory.CreateAsync<WebIntegrationSettings>(repository,
                        RepositoryItemType.WebIntegrationSettings, itemData, cancellation);
            // Registration happens only after construction succeeds. The cancellation token
            // reaches the factory call but not this one.
            await repository.AddRepositoryItemAsync(webIntegrationSettings);

            return webIntegrationSettings;
        }

        /// <summary>
        /// Removal from the repository comes first. The delete command is then queued through the
        /// item's own helper, so the persisted delete follows the in-memory removal.
        /// </summary>
        internal static async Task DeleteAsync(WebIntegrationSettings webIntegrationSettings)
        {
            await webIntegrationSettings.Repository.RemoveRepositoryItemAsync(webIntegrationSettings);
            await webIntegrationSettings.AddDeleteItemRepositoryCommandAsync(webIntegrationSettings);
        }

        #endregion

        #region Public Static Members

        /// <summary>
        /// The repository task is returned directly rather than awaited, so any fault surfaces to
        /// the caller's await.
        /// </summary>
        public static Task<RepositoryItemList<WebIntegrationSettings>> GetWebIntegrationSettingsAsync(
            Repository repository, CancellationToken cancellation)
        {
            return repository.GetAllItemsAsync<WebIntegrationSettings>(
                RepositoryItemType.WebIntegrationSettings, cancellation);
        }

        /// <summary>
        /// A synchronous lookup that turns a failed TryGetRepositoryItem into a null result instead
        /// of throwing.
        /// </summary>
        public static WebIntegrationSettings FromID(Repository repository, ItemID id)
        {
            return repository.TryGetRepositoryItem(id, out WebIntegrationSettings instance) ? instance : null;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// These delegates let the generic base read and write the key and name columns without
        /// knowing the row type. The name pair maps to serverurl rather than a separate name
        /// column.
        /// </summary>
        private static readonly Func<webintegrationsettings, long> fnGetID = o => o.webintsettingsnum;
        private static readonly Action<webintegrationsettings, long> fnSetID = (o, v) => o.webintsettingsnum = v;
        private static readonly Func<webintegrationsettings, string> fnGetName = o => o.serverurl;
        private static readonly Action<webintegrationsettings, string> fnSetName = (o, v) => o.serverurl = v;

        /// <summary>
        /// changeType and propertyName are ignored. Every modification to an existing item issues
        /// one UpdateWebIntegrationSettingsCommand built from the whole item.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync(
            ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            return Repository.ExecuteCommandAsync(new UpdateWebIntegrationSettingsCommand(this), cancellation);
        }

        #endregion

        #region Binding event args

        /// <summary>
        /// Provides constant PropertyChangedEventArgs for this type.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// The backing property for the ServiceType property.
            /// </summary>
            public static readonly PropertyChangedEventArgs ServiceType =
                PropertyHelper.CreateEventArg<webintegrationsettings, long>(o => o.servicetype);

            /// <summary>
            /// The backing property for the IntegrationType property.
            /// </summary>
            public static readonly PropertyChangedEventArgs IntegrationType =
                PropertyHelper.CreateEventArg<webintegrationsettings, long>(o => o.integrationtype);

            /// <summary>
            /// The backing property for the ClientID property.
            /// </summary>
            public static readonly PropertyChangedEventArgs ClientId =
                PropertyHelper.CreateEventArg<webintegrationsettings, string>(o => o.clientid);

            /// <summary>
            /// The backing property for the ServerURL property.
            /// </summary>
            public static readonly PropertyChangedEventArgs ServerUrl =
              PropertyHelper.CreateEventArg<webintegrationsettings, string>(o => o.serverurl);

            /// <summary>
            /// The backing property for the AuthenticationType property.
            /// </summary>
            public static readonly PropertyChangedEventArgs AuthenticationType =
                PropertyHelper.CreateEventArg<webintegrationsettings, long>(o => o.authenticationtype);

            /// <summary>
            /// The backing property for the MailAccountUserName property.
            /// </summary>
            public static readonly PropertyChangedEventArgs MailAccountUserName =
                PropertyHelper.CreateEventArg<webintegrationsettings, string>(o => o.mailacctusername);
        }
        #endregion
    }
}
