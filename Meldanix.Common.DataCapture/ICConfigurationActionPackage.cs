namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The action a capture configuration item sets.
    /// </summary>
    public class ICConfigurationActionPackage
    {
        public ConfigurationAction Action { get; set; }
    }
}
