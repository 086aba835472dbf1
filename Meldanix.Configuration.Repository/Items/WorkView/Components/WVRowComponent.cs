using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Configuration.Repository.Items.Helpers;
using static Meldanix.Configuration.Repository.Items.Helpers.WVStyleDisplayer;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// A WVM Row. A table row can only contain <see cref="WVCellComponent"/>.
    /// </summary>
    public class WVRowComponent : WVComponentBase, IConfigRowComponent<WVCellComponent>
    {
        /// <summary>
        /// The default name for <see cref="WVRowComponent"/>.
        /// </summary>
        public static readonly string DefaultName = Strings.GetString("STR_WV_COMP_ROW");

        /// <summary>
        /// The component type for <see cref="WVRowComponent"/>.
        /// </summary>
        public static readonly ComponentType ComponentType = MeldanixComponentType.Row;

        /// <summary>
        /// constructor
        /// </summary>
        public WVRowComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData) { }

        /// <summary>
        /// Gets or sets the background color of the <see cref="WVRowComponent"/>.
        /// </summary>
        public string BackgroundColor
        {
            get => GetStyleValueBase(WVStyle.PropertyNames.BackgroundColor);
            set => AddOrUpdateStyleBase(WVStyle.PropertyNames.BackgroundColor, value);
        }

        /// <summary>
        /// Gets or sets the text alignment of the <see cref="WVRowComponent"/>.
        /// </summary>
        public string TextAlignment
        {
            get => GetStyleValueBase(WVStyle.PropertyNames.TextAlign);
            set => AddOrUpdateStyleBase(WVStyle.PropertyNames.TextAlign, value);
        }

        /// <summary>
        /// Gets or sets the vertical alignment of the <see cref="WVRowComponent"/>.
        /// </summary>
        public string VerticalAlignment
        {
            get => GetStyleValueBase(WVStyle.PropertyNames.VerticalAlign);
            set => AddOrUpdateStyleBase(WVStyle.PropertyNames.VerticalAlign, value);
        }

        /// <summary>
        /// Gets or sets the height of the <see cref="WVRowComponent"/>.
        /// </summary>
        public string Height
        {
            get => GetStyleValueBase(WVStyle.PropertyNames.Height);
            set => AddOrUpdateStyleBase(WVStyle.PropertyNames.Height, value);
        }

        /// <summary>
        /// Adds a style to the <see cref="WVRowComponent"/>, or updates an existing one if it exists.
        /// </summary>
        /// <param name="styleName">The style name to add or update.</param>
        /// <param name="styleValue">The style value to add or update.</param>
        /// <returns>The <see cref="WVStyle"/> added or updated.</returns>
        public WVStyleBase AddOrUpdateStyle(string styleName, string styleValue)
        {
            return AddOrUpdateStyleBase(styleName, styleValue);
        }

        /// <summary>
        /// Gets all styles on the <see cref="WVRowComponent"/>.
        /// </summary>
        public IEnumerable<WVStyleBase> GetStyles()
        {
            return GetStylesBase();
        }

        /// <summary>
        /// Gets the style value of the specific style group and name.
        /// </summary>
        /// <param name="styleName">The style name to get.</param>
        /// <param name="returnEmptyIfNull">If true, returns the empty string if a value cannot be found. Otherwise, returns null.</param>
        /// <returns>
        /// The value of the style.
        /// If <paramref name="returnEmptyIfNull"/> was false and no style value is found, returns null.
        /// </returns>
        public string GetStyleValue(string styleName, bool returnEmptyIfNull = true)
        {
            return GetStyleValueBase(styleName, returnEmptyIfNull);
        }

        /// <summary>
        /// Removes a style by name.
        /// </summary>
        /// <param name="styleName">The style name to remove.</param>
        /// <returns>True if a style was removed, false if not.</returns>
        public bool RemoveStyle(string styleName)
        {
            return RemoveStyleBase(styleName);
        }

        /// <summary>
        /// Gets the text alignment <see cref="WVStyleDisplayer"/> on the control.
        /// </summary>
        /// <returns>The <see cref="WVComboboxStyleDisplayer"/>.</returns>
        public WVComboboxStyleDisplayer GetTextAlignmentStyleDisplayer()
        {
            // Casting to the combobox displayer holds because TextAlign is always registered with
            // a WVComboboxStyleDisplayer below.
            return (WVComboboxStyleDisplayer)ValidLowercaseStyleName2StyleDisplayer[WVStyle.PropertyNames.TextAlign];
        }

        /// <summary>
        /// Gets the vertical alignment <see cref="WVStyleDisplayer"/> on the control.
        /// </summary>
        /// <returns>The <see cref="WVComboboxStyleDisplayer"/>.</returns>
        public WVComboboxStyleDisplayer GetVerticalAlignmentStyleDisplayer()
        {
            // Casting to the combobox displayer holds because VerticalAlign is always registered
            // with a WVComboboxStyleDisplayer below.
            return (WVComboboxStyleDisplayer)ValidLowercaseStyleName2StyleDisplayer[WVStyle.PropertyNames.VerticalAlign];
        }

        /// <summary>
        /// Gets the background color <see cref="WVStyleDisplayer"/> on the control.
        /// </summary>
        /// <returns>The <see cref="WVComboboxStyleDisplayer"/>.</returns>
        public WVComboboxStyleDisplayer GetBackgroundColorStyleDisplayer()
        {
            // BackgroundColor is registered with a WVColorSelectorStyleDisplayer below, so this
            // cast to WVComboboxStyleDisplayer can throw an InvalidCastException when it runs.
            return (WVComboboxStyleDisplayer)ValidLowercaseStyleName2StyleDisplayer[WVStyle.PropertyNames.BackgroundColor];
        }

        /// <inheritdoc/>
        async Task<WVCellComponent> IConfigRowComponent<WVCellComponent>.GetCellAtIndexAsync(int index, CancellationToken cancellation)
        {
            // ElementAt throws when the index is negative or not less than the cell count. Only
            // children of the Cell component type are counted.
            return (await GetCellsAsync(cancellation).ConfigureAwait(false)).ElementAt(index);
        }

        /// <inheritdoc/>
        Task IConfigRowComponent<WVCellComponent>.MoveCellToIndexAsync(WVCellComponent component, int toIndex, CancellationToken cancellation)
        {
            // Cells are reordered among this row's children.
            return MoveChildToIndexAsync(component, toIndex, cancellation);
        }

        /// <summary>
        /// Gets the cells of this row.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>The cells.</returns>
        public Task<IReadOnlyList<WVCellComponent>> GetCellsAsync(CancellationToken cancellation = default)
        {
            return GetChildComponentsAsync<WVCellComponent>(MeldanixComponentType.Cell, cancellation);
        }

        /// <summary>
        /// These are all styles defined by the designer.
        /// </summary>
        /// <returns>A List of WVStyles</returns>
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            // Rows offer height, text alignment, background color and vertical alignment, but no
            // width or border styles. The first entry of each list, Left and Baseline, takes the
            // empty-string second argument.
            return new SortedDictionary<string, WVStyleDisplayer>()
            {
                { WVStyle.PropertyNames.Height, new WVTextFieldStyleDisplayer() },
                {
                    WVStyle.PropertyNames.TextAlign,
                    new WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>()
                    {
                        new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Left), string.Empty),
                        new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Right)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Justified)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Center)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Start)),
                    })
                },
                { WVStyle.PropertyNames.BackgroundColor, new WVColorSelectorStyleDisplayer() },
                {
                    WVStyle.PropertyNames.VerticalAlign,
                    new WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>()
                    {
                        new NameDisplayObjectPair(WorkViewUtilities.GetHtmlVAlignValue(CSSVerticalAlignment.Baseline), string.Empty),
                        new NameDisplayObjectPair(WorkViewUtilities.GetHtmlVAlignValue(CSSVerticalAlignment.Top)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetHtmlVAlignValue(CSSVerticalAlignment.Middle)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetHtmlVAlignValue(CSSVerticalAlignment.Bottom)),
                    })
                },
            };
        }
    }
}
