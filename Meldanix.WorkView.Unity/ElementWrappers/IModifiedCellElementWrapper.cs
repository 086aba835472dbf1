namespace Meldanix.WorkView.Unity.ElementWrappers
{
    /// <summary>
    /// Interface defining a modified cell in the data-grid
    /// </summary>
    public interface IModifiedCellElementWrapper
    {
        /// <summary>
        /// Row of the grid whose cell got modified
        /// </summary>
        int Row { get; }

        /// <summary>
        /// Name of the column whose cell got modified
        /// </summary>
        string ColumnName { get; }

        /// <summary>
        /// New modified value of the cell
        /// </summary>
        object ColumnValue { get; }
    }
}
