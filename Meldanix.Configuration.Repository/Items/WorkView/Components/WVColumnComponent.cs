using System;
using System.Collections.Generic;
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
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// This class represents a WorkView Column component that is displayed on the design surface and can be modified in the Property Window.
    /// </summary>
    public class WVColumnComponent : WVComponentBase, IConfigColumnComponent, IDesignStyleable
    {
        /// <summary>
        /// The default name for this component.
        /// </summary>
        public static readonly string DefaultName = Strings.GetString("STR_WV_COMP_COLUMN");

        /// <inheritdoc />
        public static readonly ComponentType ComponentType = ComponentType.Column;

        #region Constructors
        /// <summary>
        /// Constructor for the <see cref="WVColumnComponent"/> class.
        /// </summary>
        /// <param name="repository">The repository <see cref="RepositoryObject"/>.</param>
        /// <param name="itemType">The data type of this item.</param>
        /// <param name="itemData">The repository data <see cref="IRepositoryItemSummary"/> for this column component.</param>
        public WVColumnComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData) { }
        #endregion

        /// <summary>
        /// The background color of this column.
        /// </summary>
        public string BackgroundColor
        {
            get
            {
                return GetStyleValueBase("background-color", true);
            }
            set
            {
                AddOrUpdateStyleBase("background-color", value, true);
            }
        }

        /// <summary>
        /// The way this column will align text within the column.
        /// </summary>
        public string TextAlignment
        {
            get
            {
                return GetStyleValueBase("text-align", true);
            }
            set
            {
                AddOrUpdateStyleBase("text-align", value, true);
            }
        }

        /// <summary>
        /// The way this column will align vertically.
        /// </summary>
        public string VerticalAlignment
        {
            get
            {
                return GetStyleValueBase("vertical-align", true);
            }
            set
            {
                AddOrUpdateStyleBase("vertical-align", value, true);
            }
        }

        /// <summary>
        /// The width of this column.
        /// </summary>
        public string Width
        {
            get
            {
                return GetStyleValueBase("width", true);
            }
            set
            {
                AddOrUpdateStyleBase("width", value, true);
            }
        }

        /// <summary>
        /// Also deletes this columns corresponding cells (columns and cells are related and normally when you delete 1 it deletes the other).
        /// </summary>
        /// <param name="includeAllDescendents">Whether to include all descendents in the returned list if <see cref="GetAdditionalDeleteItemsAsync"/> has additional items.</param>
        /// <param name="componentsToExclude">A hash set of componentsIDs to exclude (don't bother gathering delete items for items with these IDs).</param>
        /// <param name="cancellation">A <see cref="CancellationToken"/> to cancel the execution of this method.</param>
        public override async Task<IEnumerable<ISimpleDeletableRepoItem>> GetAdditionalDeleteItemsAsync(bool includeAllDescendents, HashSet<ItemID> componentsToExclude,
            CancellationToken cancellation = default)
        {
            // The list starts empty, so every early exit below returns an empty result rather than
            // null.
            var additionalDeleteItems = new List<ISimpleDeletableRepoItem>();
            // The column's position inside its collection is what links it to its cells, so the
            // collection and the index must be found before the cells.
            var parentCollection = await getContainingCollectionAsync(cancellation).ConfigureAwait(false);
            var columnIndex = await parentCollection.IndexOfAsync(this, cancellation).ConfigureAwait(false);
            var parentTable = await parentCollection.GetTableAsync(cancellation).ConfigureAwait(false);
            // When the whole table is already being deleted its cells go with it, so listing them
            // here would only add them to the delete set a second time.
            if (parentTable.IsDeleting)
                return additionalDeleteItems; // about to be deleted anyway - nothing more to see here
            // Cells are matched to the column only by index, so this has to run while the column
            // is still at the same position it had when the index was read.
            var cellsForColumn = await parentTable.getCellsForColumnsAsync(columnIndex, cancellation).ConfigureAwait(false);
            foreach (var cell in cellsForColumn)
            {
                // Excluded IDs are skipped, along with their descendants, so a cell that the
                // caller is already deleting is not gathered twice.
                if (componentsToExclude.Contains(cell.ID))
                    continue;
                additionalDeleteItems.Add(cell);
                // Each cell is asked for its own extra delete items too, passing on the same
                // exclusion set, so nested components inside a cell go with it.
                if (includeAllDescendents)
                    additionalDeleteItems.AddRange(await cell.GetAdditionalDeleteItemsAsync(true, componentsToExclude, cancellation));
            }
            return additionalDeleteItems;
        }

        /// <inheritdoc />
        public WVStyleBase AddOrUpdateStyle(string styleName, string styleValue)
        {
            return AddOrUpdateStyleBase(styleName, styleValue, true);
        }

        /// <inheritdoc />
        public IEnumerable<WVStyleBase> GetStyles()
        {
            return GetStylesBase();
        }

        /// <inheritdoc />
        public string GetStyleValue(string styleName, bool returnEmptyIfNull = true)
        {
            return GetStyleValueBase(styleName, returnEmptyIfNull);
        }

        /// <inheritdoc />
        public bool RemoveStyle(string styleName)
        {
            return RemoveStyleBase(styleName);
        }

        /// <summary>
        /// Gets the style displayer for the text align style in this column.
        /// </summary>
        /// <returns>The text alignment style displayer.</returns>
        public WVStyleDisplayer.WVComboboxStyleDisplayer GetTextAlignmentStyleDisplayer()
        {
            // The cast holds only because "text-align" is registered below with a combobox
            // displayer; changing that entry's type makes this throw InvalidCastException.
            return (WVStyleDisplayer.WVComboboxStyleDisplayer)ValidLowercaseStyleName2StyleDisplayer["text-align"];
        }

        /// <summary>
        /// Gets the style displayer for the vertical align style in this column.
        /// </summary>
        /// <returns>The vertical alignment style displayer.</returns>
        public WVStyleDisplayer.WVComboboxStyleDisplayer GetVerticalAlignmentStyleDisplayer()
        {
            return (WVStyleDisplayer.WVComboboxStyleDisplayer)ValidLowercaseStyleName2StyleDisplayer["vertical-align"];
        }

        /// <summary>
        /// Gets the style displayer for the background color style in this column.
        /// </summary>
        /// <returns>The background color style displayer.</returns>
        public WVStyleDisplayer.WVComboboxStyleDisplayer GetBackgroundColorStyleDisplayer()
        {
            // "background-color" is registered below with a color selector displayer, not a
            // combobox displayer, so this cast is not backed by that entry.
            return (WVStyleDisplayer.WVComboboxStyleDisplayer)ValidLowercaseStyleName2StyleDisplayer["background-color"];
        }

        /// <summary>
        /// Any failure to find the parent collection throws, so GetAdditionalDeleteItemsAsync
        /// cannot continue for a column that has no parent collection.
        /// </summary>
        private async Task<WVColumnCollectionComponent> getContainingCollectionAsync(CancellationToken cancellation = default)
        {
            var firstOrDefault = (await GetParentsAsync<WVColumnCollectionComponent>(cancellation,
                RepositoryItemType.WorkViewTableComponent)).FirstOrDefault();
            if (firstOrDefault == null)
                throw new Exception($@"Could not get parent collection for this column ({this}).");
            return firstOrDefault;
        }

        /// <inheritdoc />
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            // Columns are the only pieces here that offer width together with alignment; cells
            // have only the alignment and background entries.
            var dictionary = new SortedDictionary<string, WVStyleDisplayer>
            {
                { "width", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "text-align", new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>
                    {
                        new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Empty), string.Empty),
                        new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Left)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Center)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Right)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Justify))
                    })
                },
                {"background-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                {"vertical-align", new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>
                    {
                        new NameDisplayObjectPair(WorkViewUtilities.GetHtmlVAlignValue(CSSVerticalAlignment.Empty), string.Empty),
                        new NameDisplayObjectPair(WorkViewUtilities.GetHtmlVAlignValue(CSSVerticalAlignment.Top)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetHtmlVAlignValue(CSSVerticalAlignment.Bottom)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetHtmlVAlignValue(CSSVerticalAlignment.Middle))
                    })
                },
            };
            return dictionary;
        }
    }
}
