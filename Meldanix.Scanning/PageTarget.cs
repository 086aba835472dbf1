using System.Threading.Tasks;

namespace Meldanix.Scanning
{
    /// <summary>
    /// Receives one scanned page; the scanner waits for the returned task before going on.
    /// </summary>
    public delegate Task PageTarget(ScannedFile page);
}
