/*
 * Treats a repository component as the row list of a table, whose children are row components.
 * Rows are read as child components of the Row type. Index lookups and moves work on that child
 * list, the moves through the base class's child reordering. A new row is requested from the
 * nearest parent table of the StandardTable type rather than built here.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using static Meldanix.Configuration.Repository.Items.Helpers.WVStyleDisplayer;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// A WVRowCollectionComponent is used for defining the rows on a <see cref="WVTableComponent"/>.
    /// </summary>
    public class WVRowCollectionComponent : WVComponentBase, IConfigRowCollection<WVRowComponent, WVCellComponent>
    {
        /// <summary>
        /// constructor
        /// </summary>
        public WVRowCollectionComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData) { }

        /// <inheritdoc/>
        public override Task<Helpers.MessageBoxErrorInfo> GetDirectDeleteErrorAsync()
        {
            // Every direct delete request gets this same error info: a localized message with an
            // empty second string.
            return Task.FromResult(new Helpers.MessageBoxErrorInfo(Strings.GetString("STR_WVD_CANNOT_DEL_ROW_COLLECTION"), ""));
        }

        /// <summary>
        /// Gets the rows of this collection.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>The table rows.</returns>
        public async Task<IReadOnlyList<WVRowComponent>> GetRowsAsync(CancellationToken cancellation = default)
        {
            return await GetChildComponentsAsync<WVRowComponent>(MeldanixComponentType.Row, cancellation).ConfigureAwait(false);
        }

        /// <summary>
        /// Explicit interface member that only forwards to the public GetRowsAsync.
        /// </summary>
        async Task<IReadOnlyList<WVRowComponent>> IConfigRowCollection<WVRowComponent, WVCellComponent>.GetRowsAsync(CancellationToken cancellation)
        {
            return await GetRowsAsync(cancellation).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<WVRowComponent> GetRowAtIndexAsync(int index, CancellationToken cancellation = default)
        {
            // ElementAt throws ArgumentOutOfRangeException for a negative or too-large index; with
            // 3 rows, index 3 throws. The full row list is fetched on each call.
            return (await GetRowsAsync(cancellation).ConfigureAwait(false)).ElementAt(index);
        }

        Task IConfigRowCollection<WVRowComponent, WVCellComponent>.MoveRowToIndexAsync(WVRowComponent component, int toIndex, CancellationToken cancellation)
        {
            return MoveChildToIndexAsync(component, toIndex, cancellation);
        }

        async Task<WVRowComponent> IConfigRowCollection<WVRowComponent, WVCellComponent>.AddRowAsync(CancellationToken cancellation)
        {
            // Only the first StandardTable parent is used; further matches are ignored.
            WVTableComponent parentTable = (await GetParentsAsync<WVTableComponent>(
                cancellation,
                MeldanixComponentType.StandardTable)).FirstOrDefault();
            if (parentTable == null)
            {
                // With no such parent there is no table to add to, so this throws, naming this
                // component through its ToString.
                throw new Exception($"Could not get parent table for this row ({this}).");
            }

            // The table's AddNewRowAsync, called with a null first argument, makes the row, and
            // only its CreatedRow is returned.
            return (await parentTable.AddNewRowAsync(null, cancellation).ConfigureAwait(false)).CreatedRow;
        }

        /// <summary>
        /// These are all styles defined by the designer.
        /// </summary>
        /// <returns>A List of WVStyles</returns>
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            // An empty dictionary means this component offers no style names at all.
            return new SortedDictionary<string, WVStyleDisplayer>();
        }
    }
}
