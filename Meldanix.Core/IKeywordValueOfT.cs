namespace Meldanix.Core
{
    /// <summary>
    /// A keyword value of a known CLR type.
    /// </summary>
    public interface IKeywordValue<T> : IKeywordValue
    {
        T Value { get; set; }

        /// <summary>Sets the value; on failure throws when the options say so, else returns false.</summary>
        bool TrySetValue(T value, Meldanix.FailureOptions options);
    }
}
