namespace Meldanix.Types
{
    /// <summary>
    /// Implicit values count up from None = 0.
    /// </summary>
    public enum ClientVersion
    {
        None = 0,
        Version1,
        Version2,
        // The Unity document service's name for client version 2.
        V2 = Version2
    }
}
