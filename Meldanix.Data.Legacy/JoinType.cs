using System;

namespace Meldanix.Data.Legacy
{
	/// <summary>
    /// Represents the join type of the two tables being joined.
    /// </summary>
    [Obsolete("This enum has been deprecated and is replaced by the IJoinType interface in Meldanix.Data")]
    public enum JoinType
    {
        /// <summary>
        /// An Inner join type.  See ANSI documentation for details.
        /// </summary>
		Inner,
        /// <summary>
        /// A Left Outer join.  See ANSI documentation for details.
        /// </summary>
		LeftOuter,
        /// <summary>
        /// A Right Outer join.  See ANSI documentationf or details.
        /// </summary>
		RightOuter,
		// Other names callers give the join types above; Normal is the typical inner join.
		Normal = Inner,
		InnerJoin = Inner,
		Left = LeftOuter,
		LeftOuterJoin = LeftOuter
    }
}
