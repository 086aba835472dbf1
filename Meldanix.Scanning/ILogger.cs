using System;

namespace Meldanix.Scanning
{
    /// <summary>
    /// Where the scanning components write their messages, warnings and errors.
    /// </summary>
    public interface ILogger
    {
        void WriteMessage(string message);

        void WriteWarning(string warning);

        void WriteError(Exception ex, string extraMessage = "");
    }
}
