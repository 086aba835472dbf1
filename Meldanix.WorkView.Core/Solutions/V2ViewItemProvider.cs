using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Logging;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Core.Providers;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// Provides access to stuff for dealing with view items
    /// </summary>
    internal class V2ViewItemProvider : ProviderBase, IV2ViewItemProvider
    {
        private readonly CoreAbstractions.Meldanix.Localization.ICoreAbsStrings _strings;
        //Static views items - we control this now, so no reason to load it from SM
        private static CoreObjectList<IViewItem> _stockViewItems;

        public V2ViewItemProvider(IDataSourceCacheProvider cacheProvider, CoreAbstractions.Meldanix.Localization.ICoreAbsStrings strings)
            : base(cacheProvider)
        {
            _strings = strings;
        }

        protected override IEnumerable<string> CacheKeysToClear()
        {
            yield return this.DataSourceCollectionCacheKey<IV2ViewItem>();
        }

        /// <summary>
        /// Gets a list of View Items for a given data source.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source to retrieve View Items from.</param>
        /// <returns>A list of View Items for a given data source.</returns>
        public ICoreObjectList<IV2ViewItem> GetViewItems(string dataSourceName) =>
            GetPrivateDataSourceCacheInterface(dataSourceName).GetV2ViewItems();

        /// <summary>
        /// Scans all view items for the data source on every call and returns a new list.
        /// </summary>
        public ICoreObjectList<IV2ViewItem> GetViewItems(string dataSourceName, long viewId) =>
            new CoreObjectList<IV2ViewItem>(GetViewItems(dataSourceName).Where(o => o.ViewID == viewId));
        
        public IV2ViewItem FromID(string dataSourceName, long id)
            => GetViewItems(dataSourceName).Find(id);

        public IViewItem StockItemFromID(long id) => LoadStockViewItems().Find(id);

        //Make these on demand so we don't have to deal with localization incase other items are loaded for things like logging....
        private ICoreObjectList<IViewItem> LoadStockViewItems()
        {
            // Not locked: concurrent first calls can each build a list, and another thread may see
            // the list before its item is added.
            if (_stockViewItems != null)
            {
                return _stockViewItems;
            }
            _stockViewItems = new CoreObjectList<IViewItem>();
            _stockViewItems.Add(new StockViewItemFolder(100L, ItemType.V2ViewData, "DocumentsControl",
                "STR_RC_WV_SVI_DOCUMENTS", Position.Me, "STR_RC_WV_SVI_DOCUMENTS_HELP_TEXT", 0, FolderType.Config, false, _strings)
            {
                Flags = 0,
                SequenceID = -1,
                Styles = new Dictionary<string, string>{
                    {"width", "100%"},
                    {"height", "100%"},
                    {"margin", "0"}}
            });

            return _stockViewItems;
        }
    }
}
