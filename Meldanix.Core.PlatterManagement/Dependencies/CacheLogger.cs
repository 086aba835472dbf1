using Microsoft.Extensions.Logging;

using Meldanix.Logging;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
    /// <summary>
    /// Writes platter management cache messages to the "Platter Management Cache" profile.
    /// </summary>
    internal class CacheLogger : ICacheLogger
    {
        private readonly ProfileWriter _writer = new ProfileWriter("Platter Management Cache", LogLevel.Information);

        public void LogMessage(string message)
        {
            _writer.Write(message, LogLevel.Information);
        }
    }
}
