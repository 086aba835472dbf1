/*
 * Opens a StreamWriter on a path, optionally appending, and writes values.
 */
using System.IO;

namespace Meldanix.Workflow.CLI.Services
{
    internal interface IStreamWriterService
    {
        StreamWriter CreateStreamWriter(string path, bool append);

        void Write(StreamWriter streamWriter, object value);
    }
}
