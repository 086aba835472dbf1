/*
 * Sends trace writes to Logger.ILogger under the fixed category given at construction, which is
 * "None" by default. It attaches that category and the per-call category as extra values.
 */
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace Meldanix.Epic.Logging
{
    internal sealed class MeldanixDiagnosticsTraceWriter : ITraceWriter
    {
        readonly string _traceMessageCategory;

        public MeldanixDiagnosticsTraceWriter(string traceMessageCategory = "None")
        {
            _traceMessageCategory = traceMessageCategory;
        }

        public void Write(LogLevel traceLevel, string category, string message, params object[] parameters)
        {
            // The per-call category goes only into the extra values, while the fixed category is
            // the one passed as the log category.
            Logger.ILogger.LogWithExtraValues(
                traceLevel,
                _traceMessageCategory,
                message,
                new Dictionary<string, object>
                {
                    { "TraceMessageCategory", _traceMessageCategory },
                    { "Category", category }
                },
                parameters);
        }
    }
}
