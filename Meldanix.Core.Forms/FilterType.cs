namespace Meldanix.Core.Forms
{
    /// <summary>
    /// The kinds of <see cref="DatasetFilter"/>.
    /// </summary>
    public enum FilterType
    {
        /// <summary>A keyword value of a keyword type.</summary>
        KeywordType = 1,
    }
}
