namespace Meldanix.Conversion
{
    /// <summary>
    /// Sets up and tears down the static environment that keyword text formatting runs in
    /// (workflow's Display URL task resets it before formatting a keyword's value). The keyword
    /// formatters of this code base take their session from the keyword itself and bind nothing
    /// to the thread, so there is no environment to build or tear down.
    /// </summary>
    public static class GlobalEnvironmentInitializer
    {
        /// <summary>Sets up the formatting environment.</summary>
        public static void Init()
        {
        }

        /// <summary>Tears down the formatting environment.</summary>
        public static void Destroy()
        {
        }
    }
}
