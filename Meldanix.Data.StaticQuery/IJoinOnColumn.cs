using System.ComponentModel;
using Meldanix.Data.Database;

namespace Meldanix.Data.StaticQuery
{
    /// <summary>
    /// The left column of a join condition written in the short form, On(column).Equals(column);
    /// Equals with a column argument completes the condition as On.Column(left).Equals.Column(right)
    /// does.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IJoinOnColumn
    {
        IPostRHSJoin Equals(DatabaseColumn column);

        /// <summary>
        /// T names the table of the right column; the column itself carries its table.
        /// </summary>
        IPostRHSJoin Equals<T>(DatabaseColumn column) where T : DataObject;
    }
}
