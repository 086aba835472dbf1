namespace Meldanix.Common.Core.IDOL {
    public enum HighlightNavigation {
        HighlightCurrentPage = 0,
        HighlightNextHitPage = 1,
        HighlightPreviousHitPage = 2,
        First = 3,
        FirstPage = 4,
        Previous = 5,
        Next = 6,
        Reset = 7,
        Last = 8,
        None = 9,
        NoNavigation = 10,
        NextPage = 11,
        PrevPage = 12,
        LastPage = 13,
        CurrentPage = 14,
        SelectedPage = 15,
        FirstHit = 16,
        PreviousHit = 17,
        NextHit = 18,
        LastHit = 19,
    }
}
