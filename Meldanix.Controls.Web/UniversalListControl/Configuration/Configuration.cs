/*
 * Wraps parts of an Infragistics WebDataGrid in the list control's own configuration objects.
 * PagingConfiguration, SortingConfiguration and RowStylesConfiguration keep the paging behavior,
 * sorting behavior or grid given to their internal constructors and forward most properties
 * straight to it, so reads and writes act on that live object. ClientSideHandlerConfiguration only
 * stores handler strings. The two mapper classes translate PagerMode to and from PagingInterface,
 * and SelectType to and from RowSelection, throwing on any value they do not list.
 */
using System;
using Infragistics.Web.UI.GridControls;

namespace Meldanix.Controls.Web.UniversalListControl.Configuration
{
    /// <summary>
    /// Stores client-side handler settings as plain strings; nothing here checks them, and each is
    /// null until assigned.
    /// </summary>
    public class ClientSideHandlerConfiguration
    {
        private string __KeyDown;
        private string __Click;
        private string __DoubleClick;
        private string __MouseOut;
        private string __MouseOver;
        private string __MouseUp;
        private string __RightClick;
        private string __SingleResult;
        private string __Initialize;
        private string __SelectionCleared;

        /// <summary>
        /// Internal, so instances are created only inside this assembly.
        /// </summary>
        internal ClientSideHandlerConfiguration()
        { }

        public string KeyDown
        {
            get { return __KeyDown; }
            set { __KeyDown = value; }
        }

        public string Click
        {
            get { return __Click; }
            set { __Click = value; }
        }

        public string DoubleClick
        {
            get { return __DoubleClick; }
            set { __DoubleClick = value; }
        }

        public string MouseOut
        {
            get { return __MouseOut; }
            set { __MouseOut = value; }
        }

        public string MouseOver
        {
            get { return __MouseOver; }
            set { __MouseOver = value; }
        }

        public string MouseUp
        {
            get { return __MouseUp; }
            set { __MouseUp = value; }
        }

        public string RightClick
        {
            get { return __RightClick; }
            set { __RightClick = value; }
        }

        public string SingleResult
        {
            get { return __SingleResult; }
            set { __SingleResult = value; }
        }

        public string Initialize
        {
            get { return __Initialize; }
            set { __Initialize = value; }
        }

        public string SelectionCleared
        {
            get { return __SelectionCleared; }
            set { __SelectionCleared = value; }
        }
    }

    public class PagingConfiguration
    {
        /// <summary>
        /// Every forwarding property reads through this reference, so a null pager makes them throw
        /// NullReferenceException.
        /// </summary>
        private Paging __Pager;
        /// <summary>
        /// Pattern, HasNextPage and the two tooltips are stored here rather than on the pager;
        /// ULCPagerTemplate reads the pattern, HasNextPage and captions when it renders.
        /// </summary>
        private String _pattern = String.Empty;

        internal PagingConfiguration(Paging pager)
        {
            __Pager = pager;
        }

        /// <summary>
        /// Zero-based, as the pager holds it; the pager template adds one for display.
        /// </summary>
        public int CurrentPageIndex
        {
            get { return __Pager.PageIndex; }
            set { __Pager.PageIndex = value; }
        }

        public bool Enabled
        {
            get { return __Pager.Enabled; }
            set { __Pager.Enabled = value; }
        }

        public PagingInterface Interface
        {
            // Both directions go through PagingInterfaceMapper, so a mode it does not list throws
            // instead of returning a value.
            get { return PagingInterfaceMapper.Map(__Pager.PagerMode); }
            set { __Pager.PagerMode = PagingInterfaceMapper.Map(value); }
        }

        public int NearbyPagesInEachDirection
        {
            get { return __Pager.QuickPages; }
            set { __Pager.QuickPages = value; }
        }

        public string NextCaption
        {
            get { return __Pager.NextPageText; }
            set { __Pager.NextPageText = value; }
        }

        /// <summary>
        /// Read-only here, because the pager supplies the count.
        /// </summary>
        public int PageCount
        {
            get { return __Pager.PageCount; }
        }

        public bool HasNextPage { get; set; }

        public int PageSize
        {
            get { return __Pager.PageSize; }
            set { __Pager.PageSize = value; }
        }

        public String Pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }

        public string PreviousCaption
        {
            get { return __Pager.PreviousPageText; }
            set { __Pager.PreviousPageText = value; }
        }

        public string PreviousTooltip { get;set;}

        public string NextTooltip { get; set; }
    }

    /// <summary>
    /// Four pairs map one to one in each direction; any other value throws a plain Exception
    /// reading "Invalid mapping.".
    /// </summary>
    internal static class PagingInterfaceMapper
    {
        public static PagingInterface Map(PagerMode pagerStyleMode)
        {
            switch (pagerStyleMode)
            {
                case PagerMode.NextPrevious:
                    return PagingInterface.NextPrevious;
                case PagerMode.NextPreviousFirstLast:
                    return PagingInterface.NextPreviousFirstLast;
                case PagerMode.Numeric:
                    return PagingInterface.Numeric;
                case PagerMode.NumericFirstLast:
                    return PagingInterface.NumericFirstLast;
                default:
                    throw new Exception("Invalid mapping.");
            }
        }

        public static PagerMode Map(PagingInterface pagingInterface)
        {
            switch (pagingInterface)
            {
                case PagingInterface.NextPrevious:
                    return PagerMode.NextPrevious;
                case PagingInterface.NextPreviousFirstLast:
                    return PagerMode.NextPreviousFirstLast;
                case PagingInterface.Numeric:
                    return PagerMode.Numeric;
                case PagingInterface.NumericFirstLast:
                    return PagerMode.NumericFirstLast;
                default:
                    throw new Exception("Invalid mapping.");
            }
        }
    }

    /// <summary>
    /// Three pairs map one to one in each direction; any other value throws the same plain
    /// Exception.
    /// </summary>
    internal static class RowSelectionMapper
    {
        public static RowSelection Map(SelectType selectType)
        {
            switch (selectType)
            {
                case SelectType.Multiple:
                    return RowSelection.Multiple;
                case SelectType.None:
                    return RowSelection.None;
                case SelectType.Single:
                    return RowSelection.Single;
                default:
                    throw new Exception("Invalid mapping.");
            }
        }

        public static SelectType Map(RowSelection rowSelection)
        {
            switch (rowSelection)
            {
                case RowSelection.None:
                    return SelectType.None;
                case RowSelection.Single:
                    return SelectType.Single;
                case RowSelection.Multiple:
                    return SelectType.Multiple;
                default:
                    throw new Exception("Invalid mapping.");
            }
        }
    }

    public class RowStylesConfiguration
    {
        private WebDataGrid __Grid;

        internal RowStylesConfiguration(WebDataGrid grid)
        {
            __Grid = grid;
        }

        public string AlternateRowCssClass
        {
            get { return __Grid.AltItemCssClass; }
            set { __Grid.AltItemCssClass = value; }
        }

        public string HeaderCssClass
        {
            get { return __Grid.HeaderCaptionCssClass; }
            set { __Grid.HeaderCaptionCssClass = value; }
        }

        public string FooterCssClass
        {
            get { return __Grid.FooterCaptionCssClass; }
            set { __Grid.FooterCaptionCssClass = value; }
        }

        /// <summary>
        /// Reads Behaviors.Paging on each access rather than keeping the behavior.
        /// </summary>
        public string PagingCssClass
        {
            get { return __Grid.Behaviors.Paging.PagerCssClass; }
            set { __Grid.Behaviors.Paging.PagerCssClass = value; }
        }

        public string RowCssClass
        {
            get { return __Grid.ItemCssClass; }
            set { __Grid.ItemCssClass = value; }
        }

        /// <summary>
        /// Forwards to the selection behavior's selected-cell class, not to a row class on the
        /// grid.
        /// </summary>
        public string SelectedRowCssClass
        {
            get { return __Grid.Behaviors.Selection.SelectedCellCssClass; }
            set { __Grid.Behaviors.Selection.SelectedCellCssClass = value; }
        }
    }

    public class SortingConfiguration
    {
        private Sorting __Sorting;

        internal SortingConfiguration(Sorting sorting)
        {
            __Sorting = sorting;
        }

        public bool Enabled
        {
            get { return __Sorting.Enabled; }
            set { __Sorting.Enabled = value; }
        }

        /// <summary>
        /// Exposes the grid library's SortingMode as it is; unlike the paging interface, nothing
        /// maps it.
        /// </summary>
        public Infragistics.Web.UI.GridControls.SortingMode Mode
        {
            get { return __Sorting.SortingMode; }
            set { __Sorting.SortingMode = value; }
        }

        public string AscendingImageUrl
        {
            get { return __Sorting.AscendingImageUrl; }
            set { __Sorting.AscendingImageUrl = value; }
        }

        public string DescendingImageUrl
        {   get { return __Sorting.DescendingImageUrl; }
            set { __Sorting.DescendingImageUrl = value; }
        }

        /// <summary>
        /// Removes every occurrence of ULC_SortableColumnHeader, then appends it when isSortable,
        /// adding no space. For example "hdr ULC_SortableColumnHeader" gives "hdr " with false and
        /// the same string back with true. A null currentClassValue throws.
        /// </summary>
        public String setSortableColumnHeaderClass(bool isSortable, String currentClassValue)
        {
            String sortableCssClass = "ULC_SortableColumnHeader";
            String outputClasses = currentClassValue;
            if (currentClassValue.Contains(sortableCssClass))
            {
                outputClasses = currentClassValue.Replace(sortableCssClass, "");
            }
            if (isSortable)
            {
                outputClasses += sortableCssClass;
            }
            return outputClasses;
        }
    }
}
