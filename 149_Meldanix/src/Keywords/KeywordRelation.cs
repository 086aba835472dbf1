namespace Meldanix.Keywords
{
    /// <summary>
    /// To joins two values into a range.
    /// </summary>
    public enum KeywordRelation : long
    {
        And = 0L,

        Or = 1L,

        To = 2L
    }
}
