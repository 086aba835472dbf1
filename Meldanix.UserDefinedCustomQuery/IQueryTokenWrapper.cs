namespace Meldanix.UserDefinedCustomQuery
{
    /// <summary>
    /// An interface to encapsulate a core custom query token (a display or sort column of a query).
    /// The core wrapper hands these out and takes them back, reading the token through its own
    /// wrapper class; callers outside the core only pass them along.
    /// </summary>
    public interface IQueryTokenWrapper
    {
    }
}
