namespace Meldanix.TypeLoader
{
    /// <summary>
    /// The category a class is registered under with the type loader.
    /// </summary>
    public enum MeldanixClassCategory
    {
        Service
    }
}
