namespace Meldanix.WorkView.Core.ConfigurationManagerMetadata
{
    /// <summary>
    /// A change to a configuration's schema or Unity package, as Metadata.PackageChanges lists it.
    /// </summary>
    public class ConfigurationManagerMetadataPackageChanges
    {
    }
}
