/*
 * Models a window title as a repository item backed by a windowtitle row, in which titlenum serves
 * as the ID and titletext serves as the item name. CreateAsync allocates an ID, wraps the row in
 * item data, builds the item through RepositoryItemFactory and adds it to the repository. Every
 * change to an existing title sends an UpdateWindowTitleCommand. The static lookups return null
 * when no item matches.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands.Workflow;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.WindowTitle)]
    public class WFWindowTitle : RepositoryItem<windowtitle>
    {
        /// <summary>
        /// Direct construction is a compile error. The base class uses the column names and the
        /// static delegates to read and write the ID and text generically.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WFWindowTitle(
            Repository repository,
            RepositoryItemType itemType,
            RepositoryItemData itemData)
            : base(repository, itemType, itemData, windowtitle.Columns.TITLENUM, windowtitle.Columns.TITLETEXT, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            return Repository.ExecuteCommandAsync(new UpdateWindowTitleCommand(this), cancellation);
        }

        #region Creation and Retrieval

        /// <summary>
        /// The given name is stored as the title text itself, because titletext is the column the
        /// base class treats as the name.
        /// </summary>
        internal static async Task<WFWindowTitle> CreateAsync(Repository repository, string name, CancellationToken cancellation)
        {
            var dbItem = new windowtitle
            {
                titlenum = repository.AllocateNewID(RepositoryItemType.WindowTitle),
                titletext = name,
            };

            var item_data = new RepositoryItemData();
            item_data.AddDataObject(dbItem, string.Empty);

            var windowTitle = await RepositoryItemFactory.CreateAsync<WFWindowTitle>(repository, RepositoryItemType.WindowTitle, item_data, cancellation);
            windowTitle.OnCreated();

            await repository.AddRepositoryItemAsync(windowTitle);

            return windowTitle;
        }

        internal static Task DeleteAsync(WFWindowTitle windowTitle)
        {
            return windowTitle.Repository.RemoveRepositoryItemAsync(windowTitle);
        }

        #endregion

        #region Data access functions (delegates)

        /// <summary>
        /// As static readonly fields, these delegates are set when the type is first used, so they
        /// are ready before any constructor passes them to the base class.
        /// </summary>
        private static readonly Func<windowtitle, long> fnGetID = o => o.titlenum;
        private static readonly Action<windowtitle, long> fnSetID = (o, v) => o.titlenum = v;

        private static readonly Func<windowtitle, string> fnGetName = o => o.titletext;
        private static readonly Action<windowtitle, string> fnSetName = (o, v) => o.titletext = v;

        #endregion

        #region Helper Methods

        public static Task<RepositoryItemList<WFWindowTitle>> GetWindowTitlesAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<WFWindowTitle>(RepositoryItemType.WindowTitle);
        }

        public static WFWindowTitle FromID(Repository repository, ItemID id)
        {
            if (repository.TryGetRepositoryItem<WFWindowTitle>(id, out var item))
                return item;
            return null;
        }

        public static WFWindowTitle FromName(Repository repository, string name)
        {
            // Matches on the title text. If several titles share the same text, the result is
            // whichever one the repository yields first.
            if (repository.TryGetFirstItem<WFWindowTitle>(name, RepositoryItemType.WindowTitle, out var item))
                return item;
            return null;
        }

        #endregion
    }
}
