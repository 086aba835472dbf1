namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The type of a capture configuration item.
    /// </summary>
    public class ICConfigurationTypePackage
    {
        public ConfigurationType Type { get; set; }
    }
}
