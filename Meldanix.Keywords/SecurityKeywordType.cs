namespace Meldanix.Keywords
{
    /// <summary>
    /// Values are bit masks, not a sequence: Indexing is 0x100 and All is 0xF00.
    /// </summary>
    public enum SecurityKeywordType : long
    {
        Retrieval = 0L,

        Indexing = 256L,

        All = 3840L,
        AllKeywords = 3841,
        Filter = 3842,
        IndexingOnly = 3843,
        NonIndexingOnly = 3844,
        SecurityKeyword = 3845,
        // The Unity API's names: System is the plain (retrieval) rule it adds, Custom the only
        // other kind a stored rule's type bits hold.
        System = Retrieval,
        Custom = Indexing,
        // The Canvas lock administration's name for the rules that limit what a user may view.
        CanView = Retrieval,
    }
}
