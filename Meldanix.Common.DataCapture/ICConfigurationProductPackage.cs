namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The product(s) a capture configuration option is for.
    /// </summary>
    public class ICConfigurationProductPackage
    {
        public ConfigurationProductFlag Product { get; set; }
    }
}
