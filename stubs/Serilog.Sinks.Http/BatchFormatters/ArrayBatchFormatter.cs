// Stand-in for Serilog.Sinks.Http (not served by any registry here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Serilog.Sinks.Http.BatchFormatters
{
    /// <summary>
    /// Writes the events of a batch as one JSON array. Events longer than the size limit are
    /// left out; a null limit takes events of any size.
    /// </summary>
    public class ArrayBatchFormatter : IBatchFormatter
    {
        private readonly long? _batchSizeLimitBytes;

        public ArrayBatchFormatter(long? batchSizeLimitBytes = 262144)
        {
            _batchSizeLimitBytes = batchSizeLimitBytes;
        }

        public void Format(IEnumerable<string> logEvents, TextWriter output)
        {
            if (logEvents == null) throw new ArgumentNullException(nameof(logEvents));
            if (output == null) throw new ArgumentNullException(nameof(output));

            output.Write("[");
            var delimiter = string.Empty;
            foreach (var logEvent in logEvents)
            {
                if (string.IsNullOrWhiteSpace(logEvent)
                    || (_batchSizeLimitBytes.HasValue && Encoding.UTF8.GetByteCount(logEvent) > _batchSizeLimitBytes.Value))
                {
                    continue;
                }

                output.Write(delimiter);
                output.Write(logEvent.Trim());
                delimiter = ",";
            }

            output.Write("]");
        }
    }
}
