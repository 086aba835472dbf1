using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Commands;
using FenteLor;
using System;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Provides a means of accessing and updating Web Service Info stored in the Repository.
    /// </summary>
    [RepositoryItem(RepositoryItemType.WebServiceInfo)]
    public class WebServiceInfo : RepositoryItem<wfwebserviceinfo>, IWebServiceInfo
    {
        #region Constructors

        /// <summary>
        /// The constructor is an obsolete error so that instances come only from
        /// RepositoryItemFactory.CreateAsync. The suppression keeps the signature, including the
        /// unused parameter, unchanged for existing callers.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Avoid breaking change.")]
        public WebServiceInfo(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, wfwebserviceinfo.Columns.WEBSERVICENUM,
                  wfwebserviceinfo.Columns.WEBSERVICENAME, fnGetID, fnSetID, fnGetName, fnSetName) { }

        #endregion

        #region Public members

        /// <summary>
        /// Gets or sets the path or URI to the WSDL file for this integration.
        /// </summary>
        public string WsdlLocation
        {
            get => dataObject.wsdllocation;
            set
            {
                // Ordinal comparison means a change in letter case alone counts as a change.
                SetDataObjectProperty(dataObject.wsdllocation, value, StringComparison.Ordinal,
                    v => dataObject.wsdllocation = v, BindingEventArgs.WsdlLocation);
            }
        }

        #endregion

        #region Internal members

        /// <summary>
        /// Lazily filled cache of the parsed WSDL and XSD data. It is cleared whenever the data
        /// object is refreshed.
        /// </summary>
        private WsdlAndXsdInfo _wsdlAndXsdInfo;

        #endregion

        #region Public Static Members

        /// <summary>
        /// Attempts to retrieve the <see cref="WebServiceInfo"/> with the specified ID from the <see cref="Repository"/>
        /// </summary>
        /// <param name="repository">The <see cref="Repository"/> from which to return the <see cref="WebServiceInfo"/>.</param>
        /// <param name="id">The <see cref="ItemID"/> of the <see cref="WebServiceInfo"/> to return.</param>
        /// <returns>Returns the <see cref="WebServiceInfo"/> if the specified ID represents a valid instance, otherwise null.</returns>
        public static Task<WebServiceInfo> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
        {
            return repository.TryGetRepositoryItemAsync<WebServiceInfo>(id, cancellation);
        }

        /// <summary>
        /// Gets the <see cref="WsdlAndXsdInfo"/> for this item.
        /// </summary>
        public WsdlAndXsdInfo GetWsdlAndXsdInfo()
        {
            // The first call loads from WsdlLocation, and later calls reuse the result. There is
            // no locking, so concurrent first calls may each load. A failing Load leaves the cache
            // empty, so the next call tries again.
            if (_wsdlAndXsdInfo == null)
            {
                var wsdlAndXsdInfo = new WsdlAndXsdInfo();
                wsdlAndXsdInfo.Load(WsdlLocation);
                // The cache field is assigned only after Load returns, so a half-loaded object is
                // never cached.
                _wsdlAndXsdInfo = wsdlAndXsdInfo;
            }
            return _wsdlAndXsdInfo;
        }

        public static Task<RepositoryItemList<WebServiceInfo>> GetWebServiceInfosAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<WebServiceInfo>(RepositoryItemType.WebServiceInfo);
        }

        #endregion

        #region Internal Static Members

        internal static async Task<WebServiceInfo> CreateAsync(
            Repository repository, string name, CancellationToken cancellation)
        {
            var newWebServiceInfo = new wfwebserviceinfo
            {
                webservicenum = repository.AllocateNewID(RepositoryItemType.WebServiceInfo),
                webservicename = name,
            };
            var itemData = new RepositoryItemData();
            itemData.AddDataObject(newWebServiceInfo);
            var webServiceInfo =
                await RepositoryItemFactory.CreateAsync<WebServiceInfo>(repository,
                    RepositoryItemType.WebServiceInfo, itemData, cancellation);

            // OnCreated runs before the item is added to the repository, so its effects are in
            // place by the time other code can find the item.
            webServiceInfo.OnCreated();
            await repository.AddRepositoryItemAsync(webServiceInfo);

            return webServiceInfo;
        }

        internal static Task DeleteAsync(WebServiceInfo webServiceInfo)
        {
            // This only removes the item from the repository. Unlike
            // WebIntegrationSettings.DeleteAsync, no delete command is queued here.
            return webServiceInfo.Repository.RemoveRepositoryItemAsync(webServiceInfo);
        }

        #endregion

        #region Overrides

        private static readonly Func<wfwebserviceinfo, long> fnGetID = o => o.webservicenum;
        private static readonly Action<wfwebserviceinfo, long> fnSetID = (o, v) => o.webservicenum = v;
        /// <summary>
        /// The item's name maps to the webservicename column, which is set once at creation.
        /// </summary>
        private static readonly Func<wfwebserviceinfo, string> fnGetName = o => o.webservicename;
        private static readonly Action<wfwebserviceinfo, string> fnSetName = (o, v) => o.webservicename = v;

        protected override Task OnModifiedExistingItemOverrideAsync(
            ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Every change issues the same full-row update command, regardless of which property
            // changed.
            return Repository.ExecuteCommandAsync(new UpdateWebServiceInfoCommand(this), cancellation);
        }

        internal override async Task RefreshDataObjectAsync(RepositoryItemData itemData)
        {
            await base.RefreshDataObjectAsync(itemData);
            // The cache is cleared after the base refresh, so the next GetWsdlAndXsdInfo call
            // reloads from the refreshed WsdlLocation instead of returning stale data.
            _wsdlAndXsdInfo = null;
        }

        #endregion

        #region Binding event args

        /// <summary>
        /// Provides constant PropertyChangedEventArgs for this type.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// The backing property for the WsdlLocation property.
            /// </summary>
            public static readonly PropertyChangedEventArgs WsdlLocation =
              PropertyHelper.CreateEventArg<WebServiceInfo, string>(o => o.WsdlLocation);
        }

        #endregion
    }
}
