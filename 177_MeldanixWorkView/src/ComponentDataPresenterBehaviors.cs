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
    }
}
