/*
 * Writes log entries as XML rows into size-limited files in one directory, in place of the Windows
 * event log. The constructor stores the limits and makes sure the directory exists. Each
 * WriteEntry call, under a lock, asks checkFile whether the current file must be replaced and lets
 * newFile prune old files and open or create a file. It then formats the entry into a row, adds it
 * to a bounded queue and drains the queue into the open stream while holding a named system-wide
 * wait handle. Dispose writes whatever is still queued before closing the stream.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

using Meldanix.Logging.Core;

namespace Meldanix.Logging.EventLog
{
    /// <summary>
    /// An object that writes log messages to XML files as a replacement for the Windows EventLog
    /// </summary>
    public class FileBasedEventLogWriter : IEventLog, System.IDisposable
    {
        private const string FOLDER = "Meldanix_Event_Log";
        /// <summary>
        /// Serves both as the wait, in milliseconds, for the named handle and as the most rows the
        /// queue keeps.
        /// </summary>
        private const int TIMEOUT = 1000;
        /// <summary>
        /// Bytes per megabyte, so MaxSize counts megabytes: MaxSize 5 gives a limit of 5242880
        /// bytes.
        /// </summary>
        private const long MEGABYTE = 1048576;

        internal FileStream writer;

        /// <summary>
        /// {0} receives the file's creation timestamp; this and columns open every new file, and
        /// end closes it when checkFile rolls over.
        /// </summary>
        private string header = "<diagnosticsLogs>\n" +
                "<diagnosticsLog type=\"event-log\" name=\"Event Log\" startDate=\"{0}\">\n";

        private string columns =
                    "<columns>\n" +
                        "<column friendlyName=\"Source\" name=\"Source\" type=\"System.String\" />\n" +
                        "<column friendlyName=\"Message\" name=\"Message\" type=\"System.String\" />\n" +
                        "<column friendlyName=\"Date\" name=\"Date\" type=\"System.String\" />\n" +
                        "<column friendlyName=\"Type\" name=\"Type\" type=\"System.String\" />\n" +
                        "<column friendlyName=\"EventLogID\" name=\"EventLogID\" type=\"System.String\" />\n" +
                    "</columns>\n" +
                    "<rows>\n";

        private string end = "  </rows>\n" +
            "</diagnosticsLog>\n" +
            "</diagnosticsLogs>";

        /// <summary>
        /// Placeholders are source, UTC date, message, entry type and id; CDATA lets messages carry
        /// markup characters without escaping.
        /// </summary>
        private string logLine =
            "<row>\n" +
                "<col name=\"source\"><![CDATA[{0}]]></col>\n" +
                "<col name=\"date\"><![CDATA[{1}]]></col>\n" +
                "<col name=\"message\"><![CDATA[{2}]]></col>\n" +
                "<col name=\"type\"><![CDATA[{3}]]></col>\n" +
                "<col name=\"EventLogID\"><![CDATA[{4}]]></col>\n" +
            "</row>\n";

        /// <summary>
        /// -1 means no file has been chosen yet; otherwise it counts checkFile calls since the last
        /// new file, and the file size is only read once it exceeds MinCheck.
        /// </summary>
        private int _numChecks = -1;

        /// <summary>
        /// Formatted rows wait here until written; a row leaves only after a successful write, so
        /// rows survive a failed write until a later call. newFile may replace this queue with a
        /// new one.
        /// </summary>
        private ConcurrentQueue<string> _messageQueue = new ConcurrentQueue<string>();

        public long MaxSize { get; private set; }

        public long MaxFiles { get; private set; }

        public int MinCheck { get; private set; }

        public string Directory { get; private set; }

        public string Filepath { get; private set; }

        private bool isDisposed = false;

        private readonly object _syncRoot = new object();

        public FileBasedEventLogWriter(string directory, int minCheck, long maxFiles, long maxSize)
        {
            Directory = directory;
            MinCheck = minCheck;
            MaxFiles = maxFiles;
            MaxSize = maxSize;

            Initialize();
        }

        private void Initialize()
        {
            //FileBasedEventLogWriter should not throw exceptions from being unable to write the log,
            //just disabling it is the most sufficient thing to do
            try
            {
                // If the directory cannot be created the current directory is used, and if that
                // also fails Directory becomes empty, which makes newFile leave writer null so
                // entries are queued but never written.
                System.IO.Directory.CreateDirectory(this.Directory);
            }
            catch
            {
                try
                {
                    this.Directory = System.IO.Directory.GetCurrentDirectory();
                }
                catch
                {
                    this.Directory = string.Empty;
                }
            }
        }

        public void CreateEventSource(string source, string category)
        {
            // do nothing, this isn't required for FileBasedEventLogWriter
        }

        /// <summary>
        /// Ignores source: true only while a stream is open and a directory is set, so it is false
        /// before the first WriteEntry opens a file.
        /// </summary>
        public bool SourceExists(string source)
        {
            return (this.writer != null && !string.IsNullOrEmpty(this.Directory));
        }

        public void WriteEntry(string source, string message)
        {
            WriteEntry(source, message, EventLogEntryType.Information);
        }

        public void WriteEntry(string source, string message, EventLogEntryType type)
        {
            // Entries written without an id are recorded with -1.
            WriteEntry(source, message, type, -1);
        }

        public void WriteEntry(string source, string message, EventLogEntryType type, int id)
        {
            lock (_syncRoot)
            {
            // checkFile returns true when no file is open, on the very first call, or when the
            // open file reached MaxSize and was just closed; in those cases newFile opens the next
            // one.
            if (checkFile(Filepath))
            {
                newFile();
            }

            string updatedMessage = string.Format(logLine, source, System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss:fff", System.Globalization.CultureInfo.InvariantCulture), message, type.ToString(), id);
            _messageQueue.Enqueue(updatedMessage);

            // Keeps at most 1000 rows: when the queue grows past that, the oldest queued row is
            // dropped.
            if (_messageQueue.Count > TIMEOUT)
            {
                _messageQueue.TryDequeue(out _);
            }

            EventWaitHandle mre = null;
            //ensure thread safety by waiting at most a second for writing
            try
            {
                // The handle is named, so every writer using this name, in any process, shares it;
                // it starts signalled and auto-resets, so one holder passes WaitOne at a time and
                // Set in finally lets the next one in.
                mre = new EventWaitHandle(true, EventResetMode.AutoReset, FOLDER);
                // The result is ignored: after a second the drain proceeds even if another holder
                // has not released the handle.
                mre.WaitOne(TIMEOUT);

                bool writerExists = this.writer != null;

                while (writerExists && _messageQueue.Count > 0)
                {
                    string queuedMessage = null;
                    // Peek before writing and dequeue only after the flush succeeds, so a failing
                    // write leaves the row at the head of the queue and the loop stops through
                    // writerExists.
                    if (_messageQueue.TryPeek(out queuedMessage))
                    {
                        byte[] info = new UTF8Encoding(true).GetBytes(queuedMessage);
                        try
                        {
                            writer.Write(info, 0, info.Length);
                            writer.Flush();
                            _messageQueue.TryDequeue(out queuedMessage);
                        }
                        catch
                        {
                            writerExists = false;
                        }
                    }

                }
            }
            catch (System.Exception e)
            {
                SelfLogUtility.Write(e.ToString());
            }
            finally
            {
                mre?.Set();
            }
            }
        }

        private void newFile()
        {
            if (string.IsNullOrEmpty(this.Directory))
            {
                this.writer = null;
                return;
            }

            try
            {
                // Matches every file in Directory whose name starts with the folder prefix,
                // including earlier files from this writer.
                List<string> files = new List<string>(System.IO.Directory.GetFiles(Directory, FOLDER + "*"));

                // Remove all extra old files
                if (files.Count >= MaxFiles)
                {
                    // The zero-padded timestamps in the names make name order match creation
                    // order, so the oldest files come first. Deletion runs until the remaining
                    // files plus the one about to be used are no more than MaxFiles: with 5 files
                    // and MaxFiles 3, indexes 0, 1 and 2 are deleted. Failed deletions are ignored
                    // but still counted.
                    files.Sort();
                    int index = 0;
                    do
                    {
                        try
                        {
                            File.Delete(Path.Combine(Directory, files[index++]));
                        }
                        catch { }
                    } while (files.Count - index + 1 > MaxFiles);
                }

                // Attempt to reuse most recent file
                // Note: MaxSize (in megabytes) is only used when deciding whether or not to create new file
                // if current file size > MaxSize, make new file; else use current file
                if (files.Count > 0 && checkFile(Directory + files.Last()))
                {
                    // The newest matching file is opened for appending, without writing a header.
                    Filepath = Path.Combine(Directory, files.Last());
                    this.writer = new FileStream(Filepath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                }
                else
                {
                    // The name is the folder prefix, an underscore, the UTC timestamp to
                    // ten-thousandths of a second and .xml; the same timestamp goes into the
                    // header's startDate.
                    string timestamp = System.DateTime.UtcNow.ToString("yyyy_MM_dd_HH_mm_ss_ffff", System.Globalization.CultureInfo.InvariantCulture);
                    Filepath = Path.Combine(Directory, FOLDER + '_' + timestamp + ".xml");
                    this.writer = new FileStream(Filepath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);

                    StringBuilder sb = new StringBuilder();
                    sb.Append(string.Format(header, timestamp));

                    sb.Append(columns);

                    string info = sb.ToString();
                    try
                    {
                        byte[] file = new UTF8Encoding(true).GetBytes(info);
                        writer.Write(file, 0, file.Length);

                        _numChecks = 0; //now, accurate way of determining size
                    }
                    catch
                    {
                        // If the header cannot be written, it is put ahead of every queued row in
                        // a fresh queue, so the next drain writes it first and the rows still land
                        // after it.
                        ConcurrentQueue<string> queue = new ConcurrentQueue<string>();
                        queue.Enqueue(sb.ToString());
                        foreach (string msg in _messageQueue)
                        {
                            queue.Enqueue(msg);
                        }
                        _messageQueue = queue;
                    }
                }
            }
            catch (System.UnauthorizedAccessException e)
            {
                // Only access and security failures are handled here: the stream is disposed and
                // writer set to null, so entries keep queuing; other exceptions leave newFile.
                writer?.Dispose();
                this.writer = null;
                SelfLogUtility.Write(e.ToString());
            }
            catch (System.Security.SecurityException e)
            {
                SelfLogUtility.Write(e.ToString());
                writer?.Dispose();
                this.writer = null;
            }
        }

        /// <summary>
        /// Decides from the Filepath, writer and _numChecks fields whether WriteEntry must call
        /// newFile.
        /// </summary>
        private bool checkFile(string filepath)
        {
            try
            {
                if (string.IsNullOrEmpty(Filepath) || writer == null)
                {
                    return true;
                }
                // First call after construction: the counter becomes 0 and a file is requested.
                if (_numChecks == -1)
                {
                    _numChecks++;
                    return true;
                }

                // With MinCheck 10 the size is first read on the 12th call after a reset, when the
                // counter is 11, and on every call after that until the file reaches MaxSize
                // megabytes.
                if (_numChecks > MinCheck && new System.IO.FileInfo(Filepath).Length >= MEGABYTE * MaxSize)
                {
                    try
                    {
                        try
                        {
                            if (writer != null)
                            {
                                // Closing tags are written before the stream is disposed, so a
                                // rolled-over file ends as complete XML; write errors are ignored
                                // and the stream is disposed regardless.
                                byte[] file = new UTF8Encoding(true).GetBytes(end);
                                writer.Write(file, 0, file.Length);
                                writer.Flush();
                            }
                        }
                        catch { }
                    }
                    finally
                    {
                        writer?.Dispose();
                    }
                        

                    _numChecks = 0; //reset the check count since it was just determined that a new one needs to be made

                    return true;
                }
                else
                {
                    _numChecks++;
                    return false;
                }
            }
            catch (System.Exception)
            {
                // Any failure, such as the file length being unreadable, requests a new file.
                _numChecks = 0; //if anything weird is caught at this point, just reset the counter
                return true;
            }
        }

        /// <summary>
        /// Writes every queued row to the open stream, without the closing tags, then flushes and
        /// closes it in finally even if a write threw; later calls return at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            try
            {
                if (writer != null)
                {
                    string message = string.Empty;

                    while (_messageQueue.TryDequeue(out message))
                    {
                        byte[] info = new UTF8Encoding(true).GetBytes(message);
                        writer.Write(info, 0, info.Length);
                    }
                }
                return;
            }
            catch { }
            finally
            {
                writer?.Flush();
                writer?.Close();
                this.isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
