#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Specifies the behaviors of WorkView Data Presenter components
    /// </summary>
    [Flags]
    public enum ComponentDataPresenterBehaviors : long
    {
        /// <summary>
        /// Display Data Presenter data as a data grid.
        /// </summary>
        DataGrid = 0x1,

        /// <summary>
        /// Display Data Presenter as a data tree.
        /// </summary>
        Tree = 0x1 << 1,

        /// <summary>
        /// This is appropriate in the case of filtering values from a 
        /// association where the data value belongs to the class being filtered.
        /// </summary>
        IsFilterSameClassAssociation = 0x1 << 2,

        /// <summary>
        /// Display Data Presenter as a data list.
        /// </summary>
        List = 0x1 << 3,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AllowContainerActions = 0x10,
        Auto = 0x20,
        BrowseDataPresenter = 0x40,
        Custom = 0x80,
        DisableChildObjectSelection = 0x100,
        DisplayAsFilter = 0x200,
        LinkHierarchyDataPresenter = 0x400,
        ParentPositionIsLast = 0x800,
        PersistParentPosition = 0x1000,
        PreventGoToOnFirstExpand = 0x2000,

        // The names 120's data presenter components read the behaviors above under; the last two
        // have none above, so they take unused bits.
        IsSameClassAssociation = IsFilterSameClassAssociation,
        FilterConstrainedToCurrentClass = IsFilterSameClassAssociation,
        ShowFilter = DisplayAsFilter,
        AutoRun = Auto,
        ReactiveVisibilityFlag = 0x4000,
        SupportsK2DImageViewerPopulate = 0x8000,
    }
}
