/*
 * Writes sync log lines to a new file for each instance, in a Logs folder under common core
 * storage. If that folder can't be created, it falls back to the desktop folder. If the file can't
 * be opened, it falls back to a writer that discards output. Every line is flushed at once, and
 * Dispose releases the writer only on its first call.
 */
using System.IO;

using Meldanix.Common;

namespace Meldanix.Disconnected.Core.Sync
{
    public sealed class SyncLogger : ISyncLogger
    {
        private readonly StreamWriter _writer;
        private bool _isDisposed = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncLogger"/> class.
        /// </summary>
        public SyncLogger()
        {
            try
            {
                // Opens with append set to false. The name carries DateTime.Now.Ticks, giving
                // synclog-<ticks>.log.
                _writer = new StreamWriter(GetLogFileNameAndEnsurePath(), false);
            }
            catch
            {
                // Any failure opening the file swaps in StreamWriter.Null, so later Write calls
                // succeed and write nothing.
                _writer = StreamWriter.Null;
            }
            // AutoFlush sends each WriteLine to the file immediately, so lines written before a
            // crash are kept.
            _writer.AutoFlush = true; // just for good measure
        }

        public void Write(string formattedString, params object[] objects)
        {
            _writer.WriteLine(formattedString, objects);
        }

        public void Write(DisconnectedObject disconnectedObject)
        {
            _writer.WriteLine(disconnectedObject.ToDebugString());
        }

        public void Dispose()
        {
            // Repeated Dispose calls are ignored after the first.
            if (!_isDisposed)
            {
                if (_writer != null)
                {
                    _writer.Dispose();
                }
                _isDisposed = true;
            }
        }

        private static string GetLogFileNameAndEnsurePath()
        {
            string logPath = Common.FilePathUtils.PathToCommonCoreStorage + @"\Logs";

            if (!System.IO.Directory.Exists(logPath))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(logPath);
                }
                catch (System.Exception exc)
                {
                    // The creation error goes to the diagnostics log, and the file name is then
                    // appended to the desktop path instead.
                    Logging.DiagnosticsLogger.WriteError(exc, null);
                    logPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                }
            }
            return logPath + @"\synclog-" + System.DateTime.Now.Ticks + ".log";
        }
    }
}
