using System.Collections.Generic;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.WorkView;



namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// This class represents a WorkView Cell component (TD for html folks) that is displayed on the design surface and can be modified in the Property Window.
    /// </summary>
    public class WVCellComponent : WVComponentBase, IConfigCellComponent
    {
        /// <summary>
        /// The default name for this component.
        /// </summary>
        public static readonly string DefaultName = Strings.GetString("STR_WV_COMP_CELL");

        /// <inheritdoc />
        public static readonly ComponentType ComponentType = ComponentType.Cell;

        #region BindingEventArgs
        /// <inheritdoc />
        public new class BindingEventArgs : WVComponentBase.BindingEventArgs
        {
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for the <see cref="WVCellComponent" /> class.
        /// </summary>
        /// <param name="repository">The repository this component is associated with.</param>
        /// <param name="itemType">The repository type of this item.</param>
        /// <param name="itemData">The data for this component.</param>
        public WVCellComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base (repository, itemType, itemData)
        {

        }
        #endregion

        /// <inheritdoc />
        public override System.Threading.Tasks.Task<MessageBoxErrorInfo> GetDirectDeleteErrorAsync()
        {
            // A cell cannot be deleted on its own; this message is returned whenever a user tries
            // it, since cells go away together with their column.
            return System.Threading.Tasks.Task.FromResult(new MessageBoxErrorInfo(Strings.GetString("STR_WVD_CANNOT_DEL_CELL"), "", null));
        }

        /// <inheritdoc />
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            // Cells offer the same alignment and background choices as columns, but have no width
            // entry, so width is set only on the column.
            var dictionary = new SortedDictionary<string, WVStyleDisplayer>
            {
                {"text-align", new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>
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
            // A new dictionary is built on every call, so the displayers returned are never shared
            // between calls.
            return dictionary;
        }
    }
}
