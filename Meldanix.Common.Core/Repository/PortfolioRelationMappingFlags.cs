using System;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// The flags of a portfolio relation mapping row. No code or data gives the bits; the
    /// configuration repository stores a common keyword's "search multiple values independently"
    /// setting as MatchAnyValue, so the two names are the same bit.
    /// </summary>
    [Flags]
    public enum PortfolioRelationMappingFlags : long
    {
        None = 0,
        MatchAnyValue = 0x0001,
        SearchMultipleValuesIndependently = MatchAnyValue,
    }
}
