namespace Meldanix.Common.Core
{
    /// <summary>
    /// The exclusion code of a document tracking exception row. Ordered: a checklist item takes
    /// the highest code on the document, and NonCompliant always wins.
    /// </summary>
    public enum ExclusionCode
    {
        NotExcluded = 0,
        None = NotExcluded,
        Exception = 1,
        Permanent = 2,
        NonCompliant = 3,
    }
}
