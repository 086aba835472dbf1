using System;

namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a column type which can be projected upon such as a table column or SQL function. 
    /// Implementers must match Equals and GetHashCode.
    /// </summary>
    public interface IProjectedColumn : IEquatable<IProjectedColumn> {
        /// <summary>
        /// Accepts a projected column visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="projectedColumnVisitor">Projected column visitor to accept</param>
        void Accept(IProjectedColumnVisitor projectedColumnVisitor);
    } // end interface: IProjectedColumn
}
