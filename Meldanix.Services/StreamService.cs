/*
 * Keeps a process-wide pool of streams addressed by string id, so a file's bytes can be written in
 * one call and read back in a later one. Each id maps to a holder: either a list holder for a
 * whole StreamedFileList, or a child holder backed by a caller's stream, an in-memory buffer or a
 * temporary file chosen by size. Streams handed out are wrapped so that reads, writes and seeks
 * stamp the holder's access time, and files of a list share the list's time. A shared timer
 * force-closes holders idle over fifteen minutes. All pool access locks on the dictionary.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using System.IO;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Logging;

namespace Meldanix.Services
{
    public static class StreamService {
        ///<summary>The object represents the state a stream is held in.</summary>
        public abstract class LastAccessedHolder {
            private string _id;
            /// <summary>
            /// Starts at construction time, so a new holder is not immediately eligible for
            /// cleanup.
            /// </summary>
            private DateTime _lat = System.DateTime.Now;

            /// <summary>
            /// Copied from StreamedFile.Tag when the holder is created, and exposed again through
            /// the Tag of each wrapping stream.
            /// </summary>
            private object _tag;
            public Object Tag
            {
                get { return _tag; }
                set { _tag = value; }
            }

            ///<summary>The context of a stream, which is based on a string.</summary>
            public string Id
            {
                get { return _id; }
                protected set { _id = value; }
            }

            /// <summary>
            /// Compared by OnTimerTick against the fifteen-minute idle limit; ChildLastAccessHolder
            /// redirects it to its list holder when it has one.
            /// </summary>
            internal virtual DateTime LastAccessTime {
                get { return _lat; }
                set { _lat = value; }
            }

            /// <summary>
            /// Non-forced close, used by the Remove methods; only list holders and the timer force
            /// a close.
            /// </summary>
            internal void Close(Dictionary<string, LastAccessedHolder> IdToHolder) {
                Close(IdToHolder, false);
            }

            internal abstract void Close(Dictionary<string, LastAccessedHolder> IdToHolder, bool force);
        }

        /// <summary>
        /// A non public class that represents a group of StreamedFiles as an entity.  
        ///  
        /// It is meant to be used internally by the StreamService.  It also is used to hold the lastAccess time
        /// the individual Streams contained by it in the StreamService
        /// </summary>
        public class StreamedFileListHolder : LastAccessedHolder
        {
            private StreamedFileList _list;
            internal StreamedFileList StreamedFileList
            {
                get { return _list; }
            }

            internal StreamedFileListHolder(StreamedFileList list) {
                _list = list;
                // Keyed by the list's Id string, which is separate from the lookup ids of its
                // files.
                Id = list.Id.ToString();
            }

            /// <summary>
            /// Force-closes each child it finds under a file's Id string, which disposes and
            /// removes it, then removes its own entry. The force is needed because a child that
            /// belongs to a list ignores a non-forced close.
            /// </summary>
            internal override void Close(Dictionary<string, LastAccessedHolder> IdToHolder, bool force) {
                foreach (StreamedFile sf in StreamedFileList) {
                    LastAccessedHolder holder;
                    if (IdToHolder.TryGetValue(sf.Id.ToString(), out holder)) {
                        holder.Close(IdToHolder, true);
                    }
                }
                IdToHolder.Remove(Id);
            }
        }

        /// <summary>Defines a LastAccessedHolder that presents a stream to the StreamService</summary>
        public abstract class ChildLastAccessHolder : LastAccessedHolder {
            /// <summary>
            /// Null for a file pooled on its own; otherwise the list whose access time and lifetime
            /// this child shares.
            /// </summary>
            private StreamedFileListHolder _list;
            protected ChildLastAccessHolder(StreamedFileListHolder list, string id) {
                _list = list;
                Id = id;
            }

            internal abstract Stream GetStream(StreamingMode mode);
            ///<summary>Last Access comes from a common instance.</summary>
            internal override DateTime LastAccessTime
            {
                // Reading or stamping any file of a list touches the list holder, so the list and
                // all its files age together and expire on the same timer tick.
                get
                {
                    if (_list == null) {
                        return base.LastAccessTime;
                    }

                    return _list.LastAccessTime;
                }
                set
                {
                    if (_list == null) {
                        base.LastAccessTime = value;
                        return;
                    }
                    _list.LastAccessTime = value;
                }
            }

            /// <summary>
            /// A forced close always disposes and removes. A non-forced close acts only on a
            /// standalone child: it removes the entry first and disposes only if the entry was
            /// still in the pool.
            /// </summary>
            internal override void Close(Dictionary<string, LastAccessedHolder> IdToHolder, bool force) {
                if (force || (_list == null && IdToHolder.Remove(Id)))
                {
                    Dispose();
                    if (force)
                    {
                        IdToHolder.Remove(Id);
                    }
                }
            }

            public void Dispose() {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected abstract void Dispose(bool disposing);
        }

        /// <summary>A LastAccessHolder that will materialize a Stream from TempFile that it contains.</summary>
        public class TempFileHolder : ChildLastAccessHolder {
            private TempFileStorage.TempFile _tf;
            private Stream _currentStream = null;
            private StreamingMode? _mode = null;
            private bool _isDisposed;

            // temp files are encrypted by secret key by default, encryption can be skipped in cases like batch files
            private bool _encryptTempFiles = true;

            internal TempFileHolder(TempFileStorage.TempFile tf,
                    StreamedFileListHolder list, string id, bool encryptTempFiles) : base(list, id) {
                _tf = tf;
                _encryptTempFiles = encryptTempFiles;
            }

            /// <summary>
            /// The _isDisposed guard lets a holder be closed twice, once through its list and once
            /// from the timer's own removal list.
            /// </summary>
            protected override void Dispose(bool disposing) {
                if (!_isDisposed) {
                    if (disposing && _tf != null) {
                        _tf.Dispose();
                        _tf = null;
                    }
                    _isDisposed = true;
                }
            }

            //Only one stream can be held at a time.
            internal override Stream GetStream(StreamingMode mode) {
                // Asking again in the same mode returns the very same stream object, with its
                // position wherever the last caller left it. A change of mode, including the first
                // call, disposes the stream handed out earlier and opens a fresh one over the temp
                // file, so callers must stop using an old stream after asking for the other mode.
                if (_mode == null || _mode != mode) {
                    if (_currentStream != null) {
                        _currentStream.Dispose();
                        _currentStream = null;
                    }

                    switch (mode) {
                        case StreamingMode.Read:
                        case StreamingMode.Write:
                            // Read and Write open the same kind of stream; the mode only decides
                            // whether the current stream is reused. The wrapper stamps this
                            // holder, which forwards the stamp to its list.
                            _currentStream = getLastAccessStream(this, _tf.GetStream(_encryptTempFiles));
                            break;
                        default:
                            throw new InvalidOperationException("Mode is not valid for TempFile: " + mode);
                    }
                    _mode = mode;
                }
                return _currentStream;
            }
        }

        /// <summary>A LastAccessHolder that contains a Stream in memory.</summary>
        public class StreamHolder : ChildLastAccessHolder {
            private Stream _stream;
            private bool _isDisposed;

            public StreamHolder(Stream stream, StreamedFileListHolder list, string id) : base(list, id) {
                // The caller's stream is wrapped once here, so every GetStream call returns the
                // same wrapper regardless of mode. A null stream gives a holder whose lookups
                // report not found.
                _stream = stream != null ? getLastAccessStream(this, stream) : null;
            }

            protected override void Dispose(bool disposing) {
                if (!_isDisposed) {
                    if (disposing && _stream != null) {
                        _stream.Dispose();
                        _stream = null;
                    }
                    _isDisposed = true;
                }
            }

            internal override Stream GetStream(StreamingMode mode) {
                return _stream;
            }
        }

        private class MemoryHolder : StreamHolder {
            /// <summary>
            /// Used for files at or below FILE_MEM_PRESSURE_SIZE that arrive without a stream; the
            /// MemoryStream grows as the caller writes into it.
            /// </summary>
            internal MemoryHolder(StreamedFileListHolder list, string id) : base(new MemoryStream(), list, id) { }
        }
        /// <summary>
        /// A FileStream gets a FileStream-derived wrapper, so code that casts the pooled stream to
        /// FileStream still works; any other stream gets the generic wrapper.
        /// </summary>
        private static Stream getLastAccessStream(StreamService.LastAccessedHolder holder, Stream stream) {
            FileStream fs = stream as System.IO.FileStream;
            if (fs != null)
                return new StreamService.LastAccessFileStream(holder, fs);

            return new StreamService.LastAccessStream(holder, stream);
        }

        ///<summary>Keeps track of access to a stream</summary>
        public class LastAccessStream : System.IO.Stream 
        {
            LastAccessedHolder _holder;
            System.IO.Stream _stream;
            /// <summary>
            /// Sets the holder's time, which a list member forwards to its list holder.
            /// </summary>
            private void updateTimeStamp() { _holder.LastAccessTime = DateTime.Now; }

            public LastAccessStream(LastAccessedHolder holder, Stream stream)
            {
                if (holder == null)
                    throw new ArgumentNullException("holder");

                if (stream == null)
                    throw new ArgumentNullException("stream");

                _holder = holder;
                _stream = stream;
            }

            public Object Tag
            {
                get { return _holder.Tag; }
            }

            public override bool CanRead
            {
                get { return _stream.CanRead; }
            }

            public override bool CanSeek
            {
                get { return _stream.CanSeek; }
            }

            public override bool CanWrite
            {
                get { return _stream.CanWrite; }
            }

            /// <summary>
            /// Each operation that moves data or the position stamps the access time before
            /// delegating. Getters, timeouts and the End calls do not, since the matching Begin
            /// call has already stamped it.
            /// </summary>
            public override void Flush() {
                updateTimeStamp();
                _stream.Flush();
            }

            public override long Length
            {
                get 
                { 
                    return _stream.Length; 
                }
            }

            public override long Position
            {
                get
                {
                   return _stream.Position;
                }
                set
                {
                    updateTimeStamp();
                    _stream.Position = value;
                }
            }

            public override int Read(byte[] buffer, int offset, int count) {
                updateTimeStamp();
                return _stream.Read(buffer, offset, count);
            }

            public override long Seek(long offset, SeekOrigin origin) {
                updateTimeStamp();
                return _stream.Seek(offset, origin);
            }

            public override void SetLength(long value) {
                updateTimeStamp();
                _stream.SetLength(value); 
            }

            public override void Write(byte[] buffer, int offset, int count) {
                updateTimeStamp();
                _stream.Write(buffer, offset, count);
            }

            public override int ReadByte() {
                updateTimeStamp();
                return _stream.ReadByte();
            }

            public override void Close() {
                updateTimeStamp();
                _stream.Close();
            }


            public override bool CanTimeout
            {
                get { return _stream.CanTimeout; }
            }

            /// <summary>
            /// Disposes the wrapped stream and drops the reference, so the inner stream is released
            /// even when only the wrapper is disposed.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if(_stream != null)
                {
                    _stream.Dispose();
                    _stream = null;
                }

                base.Dispose(disposing);
            }

            public override int ReadTimeout
            {
                get
                {
                    return _stream.ReadTimeout;
                }
                set
                {
                    _stream.ReadTimeout = value;
                }
            }

            public override void WriteByte(byte value)
            {
                updateTimeStamp();
                _stream.WriteByte(value);
            }

            public override int WriteTimeout
            {
                get
                {
                    return _stream.WriteTimeout;
                }
                set
                {
                    _stream.WriteTimeout = value;
                }
            }

            public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state) {
                updateTimeStamp();
                return _stream.BeginRead(buffer, offset, count, callback, state);
            }

            public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state) {
                updateTimeStamp();
                return _stream.BeginWrite(buffer, offset, count, callback, state);
            }

            public override int EndRead(IAsyncResult asyncResult) {
                return _stream.EndRead(asyncResult);
            }

            public override void EndWrite(IAsyncResult asyncResult) {
                _stream.EndWrite(asyncResult);
            }
        }

        ///<summary>Keeps track of access to a FileStream</summary>
        public sealed class LastAccessFileStream : System.IO.FileStream
        {
            LastAccessedHolder _holder;
            System.IO.FileStream _filestream;

            private void updateTimeStamp() { _holder.LastAccessTime = DateTime.Now; }

            public Object Tag
            {
                get { return _holder.Tag; }
            }

            /// <summary>
            /// The base FileStream is built over the inner stream's handle so this type can derive
            /// from FileStream, but every overridden member delegates to the inner stream.
            /// </summary>
            public LastAccessFileStream(LastAccessedHolder holder, FileStream filestream)
                :base(filestream.SafeFileHandle, System.IO.FileAccess.ReadWrite)
            {
                if (holder == null)
                    throw new ArgumentNullException("holder");

                if (filestream == null)
                    throw new ArgumentNullException("stream");

                _holder = holder;
                _filestream = filestream;
            }

            public override bool CanRead
            {
                get 
                { 
                    // After Dispose the inner reference is null, and these capability checks then
                    // report false, as a closed FileStream does, instead of failing.
                    if(_filestream == null)
                        return false;
                    
                    return _filestream.CanRead; 
                }
            }

            public override bool CanSeek
            {
                get 
                {
                    if(_filestream == null)
                        return false;
        
                    return _filestream.CanSeek; 
                }
            }

            public override bool CanWrite
            {
                get 
                {
                    if(_filestream == null)
                        return false;
                    
                    return _filestream.CanWrite; 
                }
            }

            public override void Flush() {
                updateTimeStamp();
                _filestream.Flush();
            }

            public override long Length
            {
                get 
                { 
                    return _filestream.Length; 
                }
            }

            public override long Position
            {
                get
                {
                   return _filestream.Position;
                }
                set
                {
                    updateTimeStamp();
                    _filestream.Position = value;
                }
            }

            public override int Read(byte[] buffer, int offset, int count) {
                updateTimeStamp();
                return _filestream.Read(buffer, offset, count);
            }

            public override long Seek(long offset, SeekOrigin origin) {
                updateTimeStamp();
                return _filestream.Seek(offset, origin);
            }

            public override void SetLength(long value) {
                updateTimeStamp();
                _filestream.SetLength(value); 
            }

            public override void Write(byte[] buffer, int offset, int count) {
                updateTimeStamp();
                _filestream.Write(buffer, offset, count);
            }

            public override int ReadByte() {
                updateTimeStamp();
                return _filestream.ReadByte();
            }

            public override void Close() {
                updateTimeStamp();
                _filestream.Close();
            }

            public override bool CanTimeout
            {
                get
                {
                    if (_filestream == null)
                        return false;

                    return _filestream.CanTimeout; 
                }
            }

            /// <summary>
            /// The inner stream is disposed and dropped first, then the base built over the same
            /// handle.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if(_filestream != null)
                {
                    _filestream.Dispose();
                    _filestream = null;
                }

                base.Dispose(disposing);
            }

            public override int ReadTimeout
            {
                get
                {
                    return _filestream.ReadTimeout;
                }
                set
                {
                    _filestream.ReadTimeout = value;
                }
            }

            public override void WriteByte(byte value)
            {
                updateTimeStamp();
                _filestream.WriteByte(value);
            }

            public override int WriteTimeout
            {
                get
                {
                    return _filestream.WriteTimeout;
                }
                set
                {
                    _filestream.WriteTimeout = value;
                }
            }

            public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state) {
                updateTimeStamp();
                return _filestream.BeginRead(buffer, offset, count, callback, state);
            }

            public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state) {
                updateTimeStamp();
                return _filestream.BeginWrite(buffer, offset, count, callback, state);
            }

            public override int EndRead(IAsyncResult asyncResult) {
                return _filestream.EndRead(asyncResult);
            }

            public override void EndWrite(IAsyncResult asyncResult) {
                _filestream.EndWrite(asyncResult);
            }

            /// <summary>
            /// Returns the inner stream's handle, which is the same handle the base was constructed
            /// over.
            /// </summary>
            public override Microsoft.Win32.SafeHandles.SafeFileHandle SafeFileHandle
            {
                get
                {
                    return _filestream.SafeFileHandle;
                }
            }

            public override bool IsAsync
            {
                get
                {
                    return _filestream.IsAsync;
                }
            }

            public override void Lock(long position, long length)
            {
                _filestream.Lock(position, length);
            }

            public override void Unlock(long position, long length)
            {
                _filestream.Unlock(position, length);
            }
        }

        public enum StreamingMode {
            Read,
            Write
        }

        private const long TOTAL_MEM_PRESSURE_SIZE = 1024 * 1024 * 10; //10meg
        /// <summary>
        /// 81,920 bytes. A file arriving with no stream whose Length is above this goes to a temp
        /// file; at or below it, the file stays in memory.
        /// </summary>
        private const long FILE_MEM_PRESSURE_SIZE = 1024 * 80; //80k
        /// <summary>
        /// Idle limit for every holder; it is also halved to get the timer's sampling rate.
        /// </summary>
        private static readonly TimeSpan FIFTEEN_MINUTES = new TimeSpan(0, 15, 0);  //timespan to cleanup a stream if not used.

        /// <summary>
        /// Holds list holders and child holders in one key space; every access locks on this
        /// dictionary itself.
        /// </summary>
        private static Dictionary<string, LastAccessedHolder> idToHolder = new Dictionary<string, LastAccessedHolder>();

        private static TempFileStorage tempFileStorage = new TempFileStorage();

        /// <summary>
        /// Runs once before the first use of the class, so the cleanup timer is registered as soon
        /// as the pool is touched.
        /// </summary>
        static StreamService()
        {
            SharedTimer.RegisterTimerListener(GetOptimalSamplingRateInMin(FIFTEEN_MINUTES), new System.Timers.ElapsedEventHandler(OnTimerTick));
        }

        /// <summary>Extracts optimal timer sampling rate based on the cleanupTimespam or .net limitations</summary>
        private static UInt16 GetOptimalSamplingRateInMin(TimeSpan cleanUpTimespan)
        {
            // Next we determine a "sampling period" by taking the half of time interval
            double samplingPeriod = Math.Floor(cleanUpTimespan.TotalMinutes / 2);
            UInt16 retVal;

            // Example: fifteen minutes gives floor(7.5) = 7. One minute gives 0, which is raised
            // to 1. Large spans are capped at what a UInt16 can hold.
            if (samplingPeriod < 1)
            {
                retVal = 1;
            }
            else if (samplingPeriod > UInt16.MaxValue)
            {
                retVal = UInt16.MaxValue;
            }
            else
            {
                retVal = (UInt16)samplingPeriod;
            }

            DiagnosticsLogger.WriteTraceMessage("Streaming cleanup timer will cleanup streams that have not been used for more than " +
                                 cleanUpTimespan.TotalMinutes + " min. The selected sampling period " + retVal + " min");

            return retVal;
        }

        public static void AddStreamedFileListToPool(StreamedFileList sfl) {
            AddStreamedFileListToPool(sfl, true);
        }

        /// <summary>Adds a list of StreamedFiles which is entity.</summary>
        public static void AddStreamedFileListToPool(StreamedFileList sfl, bool encryptTempFiles) {
            // Dictionary.Add throws on a key already in the pool, whether the list id or a file's
            // lookup id. The nested lock in AddStreamToPool is re-entrant on the same thread.
            lock (idToHolder) {
                long total = 0;
                foreach (StreamedFile sf in sfl)
                    total += sf.Length;

                StreamedFileListHolder listHolder = new StreamedFileListHolder(sfl);
                idToHolder.Add(listHolder.Id, listHolder);
                foreach (StreamedFile sf in sfl) {
                    AddStreamToPool(listHolder, sf, encryptTempFiles);
                }
            }
        }

        /// <summary>Adds a Streamed file based a look up ID.</summary>
        public static void AddStreamedFileToPool(StreamedFile sf) {
            // A standalone file: no list holder, and temp files are encrypted.
            AddStreamToPool(null, sf, true);
        }

        public static void AddStreamedFileToPool(StreamedFile sf, Stream s) {
            // Setting Stream makes AddStreamToPool choose a StreamHolder over this stream.
            sf.Stream = s;
            AddStreamedFileToPool(sf);
        }

        /// <summary>Attempts to get a stream from the pool.</summary>
        public static bool TryGetStreamFromPool(string id, StreamingMode mode, out Stream stream) {
            stream = null;
            lock (idToHolder) {
                LastAccessedHolder holder;
                if (idToHolder.TryGetValue(id, out holder)) {
                    // Stamps the time even before the type check, so a lookup keeps the entry
                    // alive.
                    holder.LastAccessTime = System.DateTime.Now;
                    ChildLastAccessHolder ch = holder as ChildLastAccessHolder;
                    if (ch == null) {
                        // A list id lives in the same dictionary but holds no stream of its own,
                        // so asking for it is rejected.
                        throw new ArgumentException("Stream was not a valid type for Id: " + id);
                    }
                    stream = ch.GetStream(mode);
                }
            }
            // False both for an unknown id and for a holder whose stream is null.
            return stream != null;
        }

        /// <summary>Get's a stream from the pool.  If the stream exists, it is returned.  Otherwise, an InvalidOpExc</summary>
        ///<returns>A Stream from the Pool</returns>
        public static System.IO.Stream GetStreamFromPool(string id, StreamingMode mode) {
            System.IO.Stream s = null;
            if (!TryGetStreamFromPool(id, mode, out s)) {
                throw new InvalidOperationException("Requested Stream " + id + " was not found");
            }
            return s;
        }

        /// <summary>Removes the Streamed FileList a Stream from the shared stream pool.</summary>

        public static bool RemoveStreamedFileListFromPool(StreamedFileList list) {
            lock (idToHolder) {
                LastAccessedHolder holder;
                if (idToHolder.TryGetValue(list.Id.ToString(), out holder)) {
                    // A non-forced close of a list holder still force-closes the files it finds
                    // and removes the list entry.
                    holder.Close(idToHolder);
                    return true;
                }
            }
            return false;
        }

        /// <summary>Removes a Stream from the pool by its Id.</summary>
        public static bool RemoveStreamedFileFromPool(string id) {
            lock (idToHolder) {
                LastAccessedHolder holder;
                if (idToHolder.TryGetValue(id, out holder)) {
                    // For a list id this closes the whole list, and for a standalone file it
                    // disposes and removes the file. For a file inside a list nothing changes, yet
                    // true is returned; such a file leaves only with its list.
                    holder.Close(idToHolder);
                    return true;
                }
            }
            return false;
        }

        /// <summary>Checks to see if a StreamedFile exists in the pool</summary>

        public static bool DoesStreamedFileFromPoolExist(string id) {
            lock (idToHolder) {
                LastAccessedHolder holder;
                // True for list ids as well as file lookup ids.
                return idToHolder.TryGetValue(id, out holder);
            }
        }

        private static void OnTimerTick(object sender, ElapsedEventArgs e) {
            lock (idToHolder) {
                DateTime now = System.DateTime.Now;
                // Expired holders are collected first because a Dictionary cannot be changed while
                // it is being enumerated.
                List<LastAccessedHolder> toRemove = new List<LastAccessedHolder>();
                foreach (KeyValuePair<string, LastAccessedHolder> kv in idToHolder) {
                    // Example: a holder last touched at minute t is kept at a tick on t+14 and
                    // removed at a tick on t+21. With seven-minute sampling, an idle stream can
                    // stay pooled for almost twenty-two minutes.
                    if (kv.Value.LastAccessTime + FIFTEEN_MINUTES < now) {
                        toRemove.Add(kv.Value);
                    }
                }
                foreach (LastAccessedHolder h in toRemove) {
                    // A list and its files share one access time, so they expire together. The
                    // list's forced close removes the files it finds, and a file's own forced
                    // close afterwards is harmless: disposal is guarded, and removing a missing
                    // key does nothing.
                    h.Close(idToHolder, true);
                    idToHolder.Remove(h.Id);
                }
            }
        }

        private static void AddStreamToPool(StreamedFileListHolder list, StreamedFile sf, bool encryptTempFiles) {
            lock (idToHolder) {
                string id = sf.LookupId;
                LastAccessedHolder pHolder;

                // Example: Length 100,000 with no stream exceeds 81,920 and gets a temp file,
                // while Length 50,000 or exactly 81,920 gets a MemoryStream. A supplied stream is
                // used whatever the Length.
                if (sf.Stream != null) {
                    pHolder = new StreamHolder(sf.Stream, list, id);
                } else if (sf.Length > FILE_MEM_PRESSURE_SIZE) {
                    pHolder = new TempFileHolder(tempFileStorage.CreateNewTempFile(), list, id, encryptTempFiles);
                } else {
                    pHolder = new MemoryHolder(list, id);
                }
                // Tag is copied before insertion so the wrapping streams can expose it.
                pHolder.Tag = sf.Tag;
                idToHolder.Add(pHolder.Id, pHolder);
            }
        }
    }

}
