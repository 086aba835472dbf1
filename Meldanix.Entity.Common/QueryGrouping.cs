using System;

namespace Meldanix.Entity.Common
{
    /// <summary>
    /// The parentheses a query constraint opens before it or closes after it; Both does each.
    /// </summary>
    [Flags]
    public enum QueryGrouping
    {
        None = 0,
        LeadingParen = 1,
        TrailingParen = 2,
        Both = LeadingParen | TrailingParen,
        Begin = LeadingParen,
        End = TrailingParen
    }
}
