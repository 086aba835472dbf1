using System;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Reports the progress of the file upload <paramref name="guid"/>: bytes sent so far of the total.
    /// </summary>
    public delegate void ProgressChangedDelegate(Guid guid, ProgressState state, long bytesProcessed, long totalBytes);
}
