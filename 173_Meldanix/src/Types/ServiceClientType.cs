namespace Meldanix.Types
{
    /// <summary>
    /// The explicit values identify each client type.
    /// </summary>
    internal enum ServiceClientType
    {
        Standard = 0,
        Optimized = 1
    }
}
