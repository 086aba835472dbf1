using System;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Raised when a request queue takes a new request.
    /// </summary>
    public class RequestEnqueuedEventArgs : EventArgs
    {
    }
}
