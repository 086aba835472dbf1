using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository;
using Meldanix.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;

using Meldanix.Common.Core.WorkView;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// This class represents a Column Collection component that is on the WorkView Design and can be modified in the Repository Properties Editor.
    /// </summary>
    public class WVColumnCollectionComponent : WVComponentBase, IConfigColumnCollection<WVColumnComponent>
    {
        /// <summary>
        /// Constructor for the <see cref="WVColumnCollectionComponent"/> class.
        /// </summary>
        /// <param name="repository">The repository <see cref="RepositoryObject"/>.</param>
        /// <param name="itemType">The item type for this column collection component.</param>
        /// <param name="itemData">The repository item data <see cref="IRepositoryItemSummary"/> for this column collection component.</param>
        public WVColumnCollectionComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData) { }

        /// <inheritdoc />
        public override Task<MessageBoxErrorInfo> GetDirectDeleteErrorAsync()
        {
            // The collection always refuses direct deletion; it is removed only together with the
            // table that holds it.
            return Task.FromResult(new MessageBoxErrorInfo(Strings.GetString("STR_WVD_CANNOT_DEL_COL_COLLECTION"), "", null));
        }

        /// <summary>
        /// Returns the columns contained in this column collection.
        /// </summary>
        /// <returns>The columns contained in this column collection.</returns>
        public async Task<IReadOnlyList<WVColumnComponent>> GetColumnsAsync(System.Threading.CancellationToken cancellation = default)
        {
            // Only children of type Column are returned, in the order the repository keeps them,
            // which is the order IndexOfAsync and GetColumnAtIndexAsync use.
            return await GetChildComponentsAsync<WVColumnComponent>(ComponentType.Column, cancellation);
        }

        /// <summary>
        /// Returns the column index of the given column in this column collection.
        /// </summary>
        /// <param name="column">The column to get the index of.</param>
        /// <param name="cancellation"><see cref="CancellationToken"/> to respond to a cancellationToken request.</param>
        /// <returns>The index of the column.</returns>
        public Task<int> IndexOfAsync(WVColumnComponent column, CancellationToken cancellation = default)
        {
            // The index is looked up over all ChildComponent relations, not just columns, so it
            // lines up with GetColumnsAsync only while every child is a column.
            return Repository.RelationshipManager.IndexOfAsync(this, column, RelationshipKeys.WorkView.Component.ChildComponent, cancellation);
        }

        /// <summary>
        /// Returns the column at the requested index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="cancellation"><see cref="CancellationToken"/> to respond to a cancellationToken request.</param>
        /// <returns>The <see cref="WVColumnComponent"/>.</returns>
        public async Task<WVColumnComponent> GetColumnAtIndexAsync(int index, CancellationToken cancellation = default)
        {
            // The whole column list is fetched just to pick one item, so calling this inside a
            // loop fetches the list once per call.
            var columns = await GetColumnsAsync(cancellation).ConfigureAwait(false);

            // ElementAt throws ArgumentOutOfRangeException for a negative index or one at or past
            // the column count; it never returns null.
            return columns.ElementAt(index);
        }

        async Task<IReadOnlyList<WVColumnComponent>> IConfigColumnCollection<WVColumnComponent>.GetColumnsAsync(CancellationToken cancellation)
        {
            // ToList makes a copy, so the caller gets a separate list it can hold on to apart from
            // the one returned by GetColumnsAsync.
            return (await GetColumnsAsync(cancellation).ConfigureAwait(false)).ToList();
        }

        Task IConfigColumnCollection<WVColumnComponent>.MoveColumnToIndexAsync(WVColumnComponent component, int toIndex, CancellationToken cancellation)
        {
            // Reordering goes through the generic child move, so only the relationship order
            // changes; any matching reorder of cells is not handled here.
            return MoveChildToIndexAsync(component, toIndex, cancellation);
        }

        async Task<WVColumnComponent> IConfigColumnCollection<WVColumnComponent>.AddColumnAsync(CancellationToken cancellation)
        {
            // New columns are made by the parent table, not by the collection, so that the table
            // can build the matching cells; this throws if no parent table is found.
            return await (await GetTableAsync(cancellation).ConfigureAwait(false)).AddNewColumnAsync(cancellation).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the table that contains this column collection.
        /// </summary>
        /// <param name="cancellation"><see cref="CancellationToken"/> to respond to a cancellationToken request.</param>
        /// <returns>The parent <see cref="WVTableComponent"/>.</returns>
        public async Task<WVTableComponent> GetTableAsync(CancellationToken cancellation = default)
        {
            // Only the first parent table is used; if the collection had more than one table as
            // parent, the rest would be ignored.
            var firstOrDefault = (await GetParentsAsync<WVTableComponent>(cancellation,
                RepositoryItemType.WorkViewTableComponent)).FirstOrDefault();
            // A collection with no parent table is treated as broken state and throws, rather than
            // returning null to the caller.
            if (firstOrDefault == null)
                throw new Exception($@"Could not get parent table for this collection ({this}).");
            return firstOrDefault;
        }

        /// <inheritdoc />
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            // An empty dictionary means the collection itself has no styles to edit in the
            // Property Window.
            return new SortedDictionary<string, WVStyleDisplayer>();
        }
    }
}
