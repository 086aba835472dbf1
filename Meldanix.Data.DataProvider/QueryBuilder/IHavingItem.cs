using System;

namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a base logical operator that may belong in a having clause.
    /// Implementers must match Equals and GetHashCode if they contain values
    /// </summary>
    public interface IHavingItem : IEquatable<IHavingItem> {
        /// <summary>
        /// Accepts a visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        void Accept(IHavingItemVisitor visitor);
    } // end interface: IHavingItem
}
