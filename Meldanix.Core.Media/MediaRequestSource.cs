namespace Meldanix.Core.Media;

/// <summary>
/// Origin of a media request.
/// </summary>
public enum MediaRequestSource
{
    /// <summary>
    /// Zero makes AgendaOnline the default source.
    /// </summary>
    AgendaOnline = 0,
    Unity = 1,
    Download = 2,
}
