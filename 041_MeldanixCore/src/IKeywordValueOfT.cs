namespace Meldanix.Core
{
    /// <summary>
    /// A keyword value of a known CLR type.
    /// </summary>
    public interface IKeywordValue<T> : IKeywordValue
    {
        T Value { get; set; }
    }
}
