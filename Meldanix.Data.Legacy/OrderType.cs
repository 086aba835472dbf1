using System;

namespace Meldanix.Data.Legacy
{

    /// <summary>
    /// Sort direction for one OrderClause entry; anything other than Ascending is written as DESC.
    /// </summary>
    [Obsolete( "This class has been deprecated. See StaticQuery or DynamicQuery in Meldanix.Data for similar functionality." )]
    public enum OrderType
    {
        Ascending,
        Descending,
        /// <summary>
        /// No direction asked for; like every value other than Ascending it is written as DESC.
        /// </summary>
        None = 2,
        /// <summary>
        /// Descending, under its SQL keyword.
        /// </summary>
        DESC = Descending,
    }
}
