using System;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// The parts of a <see cref="WebService"/> that its caller loads and may resolve.
    /// </summary>
    [Flags]
    public enum WebServiceLoadOptions
    {
        WebAuth = 1,
        WebMail = 2
    }
}
