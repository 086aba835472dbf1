// Stand-in for Serilog.Sinks.Http (not served by any registry here).
using System.Collections.Generic;
using System.IO;

namespace Serilog.Sinks.Http
{
    /// <summary>
    /// Writes a batch of formatted log events as one request body.
    /// </summary>
    public interface IBatchFormatter
    {
        void Format(IEnumerable<string> logEvents, TextWriter output);
    }
}
