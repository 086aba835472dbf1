namespace Meldanix.WorkView.Core.ConfigurationManagerMetadata
{
    /// <summary>
    /// A custom package version of a configuration, as Metadata.CustomVersions lists it.
    /// </summary>
    public class ConfigurationManagerCustomMetadataPackageChanges
    {
    }
}
