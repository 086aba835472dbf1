namespace Meldanix.Core.Media;

/// <summary>
/// Contains properties used by the MediaStreamGenerator to determine streaming capabilites
/// for a <see cref="Media"/> object.
/// </summary>
public class MediaStreamGeneratorProperties
{
    /// <summary>
    /// Gets or sets whether streaming is currently enabled or disabled for a given
    /// stream hash generation request
    /// </summary>
    /// <remarks>
    /// This value does not affect the status general streaming for all Media from Twistage,
    /// which is always active.
    /// </remarks>
    public bool IsStreaming { get; set; }

    /// <summary>
    /// Gets or sets the source of the media stream request
    /// </summary>
    public MediaRequestSource RequestSource { get; set; } = MediaRequestSource.Unity;
}
