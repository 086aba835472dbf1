namespace Meldanix.TypeLoader
{
    /// <summary>
    /// How the type loader hands out a registered class.
    /// </summary>
    public enum InstantiationMethod
    {
        Interface
    }
}
