/*
 * Writes log lines to a replaceable TextWriter, prefixing errors with "ERROR: " and warnings with
 * "WARNING: ". While Writer is null every call writes nothing, and null messages or warnings are
 * skipped.
 */
using System;
using System.IO;
using Meldanix.ServiceModel;

namespace Meldanix.Scanning
{
    public sealed class TextWriterLogger : ILogger
    {
        /// <summary>
        /// Leaves Writer null, so nothing is written until a writer is assigned.
        /// </summary>
        public TextWriterLogger()
        {
        }

        public TextWriterLogger(TextWriter writer)
        {
            RContract.RequiresNotNull(writer, nameof(writer));
            
            Writer = writer;
        }

        public TextWriter Writer { private get; set; }

        public void WriteError(Exception ex, string error = "")
        {
            if (!string.IsNullOrWhiteSpace(error))
            {
                Writer?.WriteLine("ERROR: " + error);
            }

            // The exception text follows the prefixed extra line and is written without a prefix.
            Writer?.WriteLine(ex.ToString());
        }

        public void WriteMessage(string message)
        {
            if (message == null)
            {
                return;
            }

            Writer?.WriteLine(message);
        }

        public void WriteWarning(string warning)
        {
            if (warning == null)
            {
                return;
            }

            Writer?.WriteLine("WARNING: " + warning);
        }
    }
}
