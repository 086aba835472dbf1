namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// The configuration of one source of a flex application, serialized as the source's config.
    /// </summary>
    public interface ISourceConfiguration
    {
    }
}
