/*
 * Wraps an IDataReader and buffers its rows in chunks of object arrays, so the caller reads from
 * memory while the source reader is drained. The constructor chooses one of two modes. The
 * six-argument one reads a first batch synchronously, then hands the source reader to a background
 * thread that fills further chunks, optionally GZip-compressing each, up to a row limit. The
 * three-argument one keeps the reader and fills chunks on demand through a lazy iterator, one
 * window of rows per step. Volatile flags carry state between loader and consumer, and cleanUp
 * stops or waits for the loader before chunks are disposed.
 */
using System;
using System.Data;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Data
{
    internal sealed class PagedDataReader : System.Data.IDataReader
    {
        /// <summary>
        /// MaxWindowSize caps the on-demand window. MaxSyncCount caps the first synchronous batch
        /// in background mode and the chunk size in on-demand mode. MinChunkSize is the floor for
        /// all of these values.
        /// </summary>
        const int MaxWindowSize = 50000;
        const int MaxSyncCount = 16000;
        const int MinChunkSize = 1000;
        readonly int _fieldcount;
        readonly int _chunkSize;
        readonly List<KeyValuePair<string, Type>> _colTypes;
        /// <summary>
        /// _curr indexes the row of _chunk that was last returned, and _listNo the position of
        /// _chunk in _vals. Both start at -1, so the first increment lands on 0.
        /// </summary>
        int _curr = -1;
        int _listNo = -1;
        /// <summary>
        /// The blob of results. As one chunk gets read and emptied
        /// it is set to null and dereferenced so GC can begin cleaning it up.
        /// </summary>
        volatile List<Chunk> _vals;
        /// <summary>
        /// Non-null only in on-demand mode, which is how Read and ReadStatus tell the two modes
        /// apart.
        /// </summary>
        System.Collections.Generic.IEnumerator<bool> _slidingWindow;
        int _windowSize;
        // this flag signals disposal
        bool _disposed = false;
        bool _endOfResults = false;
        // this flag controls the compression of objects
        bool _compressed = true;
        IDataReader _reader;
        // this flag controls the cancellation of the async load
        volatile bool _cancel = false;
        volatile bool _done = false;
        // set by the background loader when reading or compressing rows fails
        volatile Exception _loadError;
        /// <summary>
        /// Remaining row budget. In background mode it counts down once per row and starts one
        /// above the requested limit, so reaching 0 means at least one row existed beyond the
        /// limit. In on-demand mode it stays at int.MaxValue.
        /// </summary>
        long _maxResults = 0;
        Chunk _chunk;
        object[] _currRow;
        // Used for thread creation and the ability to change priority based on resource availability
        System.Threading.Thread _thread;

        /// <summary>
        /// Background-mode constructor. Example: chunkSize 500 becomes 1000 and syncCount 20000
        /// becomes 16000. maxResults 5000 with syncCount 2000 gives a budget of 5001, and a
        /// maxResults below syncCount is raised to syncCount + 1.
        /// </summary>
        internal PagedDataReader(IDataReader reader, int syncCount, int chunkSize,
                                bool compress, int maxResults, bool useLowPriorityLoad)
        {
            _chunkSize = (chunkSize < MinChunkSize) ? MinChunkSize : chunkSize;
            syncCount = (syncCount < MinChunkSize) ? MinChunkSize
                        : (syncCount > MaxSyncCount) ? MaxSyncCount : syncCount;

            _maxResults = (maxResults < syncCount) ? syncCount + 1 : maxResults + 1;

            _compressed = compress;
            _vals = new List<Chunk>();

            // Chunk 0 holds the synchronous batch uncompressed, so the first rows are available
            // without waiting on the loader.
            _vals.Add(new Chunk(false));
            _colTypes = new List<KeyValuePair<string, Type>>();
            bool slidingWindowStarted = false;
            try
            {
                _fieldcount = reader.FieldCount;
                for (int i = 0; i < _fieldcount; i++)
                {
                    _colTypes.Add(new KeyValuePair<string, Type>(reader.GetName(i),
                                                                 reader.GetFieldType(i)));
                }
                Chunk val = _vals[++_listNo];
                int resultCount = 0;
                // Reads at most syncCount rows on the calling thread and counts each against the
                // budget; e.g. 2000 rows leave 3001 of a 5001 budget.
                while (resultCount < syncCount && reader.Read())
                {
                    object[] o = new object[_fieldcount];
                    reader.GetValues(o);

                    val.Values.Add(o);
                    resultCount++;
                    _maxResults--;
                }

                _chunk = val;

                // This extra Read tests for more rows and also positions the source reader on the
                // first row the loader will take. readIntoMemory's do-while copies that current
                // row before calling Read again, so the row is not skipped.
                slidingWindowStarted = reader.Read();
                // If there are more rows, read them into memory on another thread
                if (slidingWindowStarted)
                {
                    // Slot 1 is created here for the loader, which starts writing at index 1. It
                    // always gets a stream, whatever the compress argument, while later chunks
                    // follow _compressed.
                    _vals.Add(new Chunk(true));
                    // The thread pool is used unless low-priority loading was requested on a
                    // machine with at least two processors. In that case a dedicated background
                    // thread runs at BelowNormal priority, and cleanUp can raise it back to Normal
                    // and join it.
                    if (!useLowPriorityLoad || (useLowPriorityLoad && (Environment.ProcessorCount < 2)))
                    {
                        ThreadPool.QueueUserWorkItem(readIntoMemory, reader);
                    }
                    else
                    {
                        _thread = new Thread(readIntoMemory);
                        _thread.Priority = ThreadPriority.BelowNormal;
                        _thread.IsBackground = true;
                        _thread.Start(reader);
                    }
                }
            }
            catch
            {
                // On failure the source reader is disposed, the instance is left closed and the
                // exception is rethrown. Nulling reader keeps the finally block from disposing it
                // again.
                reader.Dispose(); reader = null;

                _done = true;
                _vals = null;
                _disposed = true;
                throw;
            }
            finally
            {
                // When the source ran out within the synchronous batch there is no loader. Chunk 0
                // is therefore finalized here as the last, ready chunk, and the reader is
                // released.
                if (reader != null && !slidingWindowStarted)
                {
                    reader.Dispose(); reader = null;
                    _chunk.IsLast = true;
                    _chunk.IsReady = true;
                    _done = true;
                }
            }
        }

        /// <summary>
        /// On-demand constructor: nothing is read up front, only the schema is captured and the
        /// slideWindow iterator created; the iterator first runs on the first Read. Example:
        /// syncCount 80000 gives a window of 50000 rows, and chunkSize 20000 gives chunks of 16000.
        /// </summary>
        internal PagedDataReader(IDataReader reader, int syncCount, int chunkSize)
        {
            _chunkSize = (chunkSize < MinChunkSize) ? MinChunkSize
                        : (chunkSize > MaxSyncCount) ? MaxSyncCount : chunkSize;
            _windowSize = syncCount < MinChunkSize ? MinChunkSize
                            : syncCount > MaxWindowSize ? MaxWindowSize : syncCount;
            _colTypes = new List<KeyValuePair<string, Type>>();

            _vals = new List<Chunk>(); _vals.Add(new Chunk(false));
            _maxResults = int.MaxValue;
            _fieldcount = reader.FieldCount;
            for (int i = 0; i < _fieldcount; i++)
            {
                _colTypes.Add(new KeyValuePair<string, Type>(reader.GetName(i),
                                                             reader.GetFieldType(i)));
            }
            _reader = reader;
            _slidingWindow = slideWindow().GetEnumerator();
        }

        public void Close()
        {
            this.Dispose();
        }

        [ExcludeFromCodeCoverage] 
        public int Depth { get { throw new NotImplementedException(); } }
        [ExcludeFromCodeCoverage] 
        public DataTable GetSchemaTable()
        {
            throw new NotImplementedException();
        }
        public bool IsClosed { get { return _disposed; } }
        /// <summary>
        /// Only requests cancellation. The loader checks _cancel after each copied row and stops,
        /// and its finally block still sets _done.
        /// </summary>
        public void StopReadingChunks()
        {
            _cancel = true;
        }
        public ReadStatus ReadStatus
        {
            // In on-demand mode this reports Open until the iterator has finished. In background
            // mode it reports Pending while the loader runs. After that it reports Cancelled if a
            // stop was requested, MoreResults if the budget hit 0, and otherwise EndOfResultSet.
            get
            {
                if (_slidingWindow != null)
                {
                    if (!_done)
                        return ReadStatus.Open;
                    else
                        return ReadStatus.EndOfResultSet;
                }
                else
                {
                    if (_done)
                    {
                        if (_cancel)
                            return ReadStatus.Cancelled;
                        else if (_maxResults != 0)
                            return ReadStatus.EndOfResultSet;
                        else
                            return ReadStatus.MoreResults;
                    }
                    else
                        return ReadStatus.Pending;
                }
            }
        }
        /// <summary>
        /// Advances one row through Read rather than moving to another result set.
        /// </summary>
        public bool NextResult() { return this.Read(); }
        /// <summary>
        /// Returns the next row of the current chunk, or switches chunks through getNextSyncChunk
        /// or getNextAsyncChunk, which both call Read again.
        /// </summary>
        public bool Read()
        {
            if (_endOfResults)
            {
                cleanUp();
                return false;
            }
            // read the next object from the enumerator
            _curr++;
            // In the last chunk, its final row is returned only while the budget is positive.
            // Example: with a budget of 5001, the loader stops after the 5001st row and leaves the
            // budget at 0. That extra row is withheld, so exactly 5000 rows are returned.
            if (_chunk != null &&
                ((!_chunk.IsLast && _curr < _chunk.Values.Count)
                // if this is the last one, then it could be either
                // more chunks to read or the last element of the 
                // last chunk. Either  way, load only one more 
                // and stop
                || (_chunk.IsLast && (_curr < _chunk.Values.Count - 1 ||
                 (_curr == _chunk.Values.Count - 1 && _maxResults > 0)))))
            {
                _currRow = _chunk.Values[_curr];
                // Clearing the slot drops the chunk's reference to the row once it is handed out.
                // The row stays reachable through _currRow until the next Read.
                _chunk.Values[_curr] = null;
                return true;
            }
            else
            {
                // An exhausted last chunk ends the results. cleanUp runs here and again on any
                // later Read.
                if (_chunk != null && _chunk.IsLast)
                {
                    _endOfResults = true;
                    cleanUp();
                    return false;
                }
                if (_slidingWindow != null) return this.getNextSyncChunk();
                else return this.getNextAsyncChunk();
            }

        }
        [ExcludeFromCodeCoverage] 
        public int RecordsAffected { get { throw new NotImplementedException(); } }

        /// <summary>
        /// Reads the source into chunks of _chunkSize rows and pauses after every _windowSize rows.
        /// On a window's first row it points _chunk at the chunk being written. A new chunk resets
        /// _curr to -1 and advances _listNo, while the same chunk gets _curr decremented to undo
        /// Read's step past the old end. Example: window 1000, chunk 2000. After rows 0..999, Read
        /// pushes _curr to 1000; the next window appends rows 1000..1999 to the same chunk, _curr
        /// drops to 999, and Read returns row 1000.
        /// </summary>
        private System.Collections.Generic.IEnumerable<bool> slideWindow()
        {
            Chunk chunk = _vals[0];
            try
            {
                int resultCount = 0;
                for (int i = 0; i < _maxResults; i++)
                {
                    if (_reader.Read())
                    {
                        object[] currRow = new object[_fieldcount];
                        _reader.GetValues(currRow);
                        // start a new chunk when the current one is full
                        if (chunk.Values.Count == _chunkSize)
                        {
                            chunk = new Chunk(false);
                            _vals.Add(chunk);
                        }
                        //Add the row to the current chunk which has unused slots
                        chunk.Values.Add(currRow);
                        if (++resultCount == 1)
                        {
                            if (_chunk != chunk)
                            {
                                _curr = -1;
                                _listNo++;
                            }
                            else
                                _curr--;
                            _chunk = chunk;
                        }

                        if (resultCount == _windowSize)
                        {
                            resultCount = 0;
                            yield return true;
                        }
                    }
                    else
                    {
                        // choose the first chunk if didn't read any rows
                        if (_chunk == null)
                            _chunk = chunk;
                        yield break;
                    }
                }
            }
            finally
            {
                // Runs when the source is exhausted, when the loop bound is reached, or when
                // Dispose disposes the paused iterator. It marks the chunk being written as last
                // and releases the source reader.
                _done = true;
                chunk.IsLast = true;
                // dispose the datareader
                if (_reader != null)
                {
                    _reader.Dispose();
                    _reader = null;
                }
            }
        }
        /// <summary>
        /// Called when Read runs past the current chunk in on-demand mode. A chunk that was read to
        /// its full _chunkSize is released first. Then the next already-filled chunk becomes
        /// current if one exists; otherwise the iterator reads one more window. Read then retries.
        /// </summary>
        private bool getNextSyncChunk()
        {
            if (_chunk != null && _curr == _chunkSize)
            {
                _vals[_listNo].Dispose();
                _vals[_listNo] = null;
            }

            if (_chunk != null && _listNo + 1 < _vals.Count)
            {
                _curr = -1;
                _chunk = _vals[++_listNo];
            }
            else if (!_done)
                _slidingWindow.MoveNext();
            return this.Read();
        }
        /// <summary>
        /// Background loader: copies the current source row and then reads the next one. It stops
        /// when the budget reaches 0, the source ends, or cancellation is requested. Every
        /// _chunkSize rows it compresses the full chunk and publishes it through IsReady; the
        /// consumer waits on that flag before touching a chunk.
        /// </summary>
        private void readIntoMemory(object o)
        {
            IDataReader reader = o as IDataReader;
            // currVal starts at 1 because slot 0 holds the synchronous batch and the constructor
            // created slot 1.
            int currVal = 1;
            int currRow = 0;
            Chunk vals = _vals[currVal];
            try
            {
                do
                {
                    // start a new chunk every _chunkSize rows
                    if (currRow == _chunkSize)
                    {
                        // The next chunk is appended before the full one is marked ready. So by
                        // the time the consumer finishes a non-last chunk, its successor is
                        // already in _vals.
                        lock (_vals)
                        {
                            _vals.Add(new Chunk(_compressed));
                            vals.Compress();
                            vals.IsReady = true;
                        }
                        vals = _vals[++currVal];
                        currRow = 0;
                    }
                    object[] o2 = new object[_fieldcount];
                    reader.GetValues(o2);
                    vals.Values.Add(o2);
                    currRow++;
                    // cancel the load if possible in case 
                    // the client called datareader.Close() 
                    // meaning it's through with reading
                    if (_cancel) break;
                }
                while ((--_maxResults) > 0 && reader.Read());
            }
            catch (Exception ex)
            {
                // Errors are kept in _loadError instead of propagating out of the thread.
                // getNextAsyncChunk wraps and throws them when the consumer reaches the last
                // chunk.
                _loadError = ex;
            }
            finally
            {
                // The final chunk is compressed and published as last and ready even after a
                // failure, which releases a consumer waiting on IsReady. A compression error is
                // recorded only if no earlier error was.
                try { vals.Compress(); }
                catch (Exception ex) { if (_loadError == null) _loadError = ex; }
                vals.IsLast = true;
                vals.IsReady = true;

                if (!reader.IsClosed) { reader.Dispose(); reader = null; }
                // _done is set last, after the final chunk is ready and the reader released.
                // ReadStatus and cleanUp rely on it.
                _done = true;
            }
        }
        /// <summary>
        /// Moves to the next chunk under the _vals lock, disposing the previous chunk and clearing
        /// its slot; without a next chunk the results end. It then spins briefly and sleeps in 2 ms
        /// steps until the loader marks the chunk ready. Finally it restores any compressed rows
        /// and retries Read from row 0.
        /// </summary>
        private bool getNextAsyncChunk()
        {
            _curr = -1;
            lock (_vals)
            {
                if (_vals.Count > ++_listNo)
                {
                    Chunk prev = _chunk;
                    _chunk = _vals[_listNo];
                    prev.Dispose();
                    _vals[_listNo - 1] = null;
                }
                // nothing else to read so dispose readers and exit
                else
                {
                    _endOfResults = true;
                    cleanUp();
                    return false;
                }
            }
            while (!_chunk.IsReady)
            {
                Thread.SpinWait(5);
                if (_chunk.IsReady) break;
                Thread.Sleep(2);
            }
            // A load error surfaces only here, after the rows of the earlier chunks have been
            // returned.
            if (_chunk.IsLast && _loadError != null)
                throw new InvalidOperationException("The background load of the result set failed.", _loadError);
            _chunk.Decompress();
            return this.Read();
        }

        #region Dispose Pattern Implementation
        /// <summary>
        /// In on-demand mode, while the source reader is still held, this only disposes it.
        /// Otherwise it requests cancellation unless the results were read to the end, then waits
        /// for the loader. A dedicated thread that is still working is raised to Normal priority
        /// and joined; otherwise _done is polled with spins and 5 ms sleeps. The chunks are
        /// disposed after that wait.
        /// </summary>
        private void cleanUp()
        {
            if (_reader != null)
            {
                _reader.Dispose(); _reader = null;
            }
            else
            {
                if (!_endOfResults) _cancel = true;
                if (_thread != null)
                {
                    // only bump up the thread priority if it's working
                    if (_thread.IsAlive && !_done)
                    {
                        _thread.Priority = ThreadPriority.Normal;
                        _thread.Join();
                        _thread = null;
                    }
                }
                else
                {
                    while (!_done)
                    {
                        Thread.SpinWait(10);
                        if (_done || _disposed) break;
                        Thread.Sleep(5);
                    }
                }
            }

            foreach (Chunk val in _vals)
            {
                if (val != null)
                    val.Dispose();
            }

            if (_chunk != null)
                _chunk.Dispose();
            _chunk = null;
        }

        /// <summary>
        /// Will close the result window whether sync or async enumeration is going on behind the hood
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                this.cleanUp();
                // Disposing the iterator runs slideWindow's finally block if it is paused
                // mid-window, which sets _done and releases the source reader.
                _slidingWindow?.Dispose();
                _slidingWindow = null;
                _vals = null;
                _disposed = true;
            }
        }
        #endregion


        public int FieldCount { get { return _fieldcount; } }
        /// <summary>
        /// Each typed getter rejects ordinals at or above FieldCount. It then converts the current
        /// row's value with Convert and the invariant culture, so a string "1" read with GetInt32
        /// yields 1.
        /// </summary>
        public bool GetBoolean(int i)
        {
            if (i >= _fieldcount)
                throw new IndexOutOfRangeException("The ordinal specified is out of the bounds of the data row.");
            return Convert.ToBoolean(this.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
        }
        public byte GetByte(int i)
        {
            if (i >= _fieldcount)
                throw new IndexOutOfRangeException("The ordinal specified is out of the bounds of the data row.");
            return Convert.ToByte(this.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
        }
        [ExcludeFromCodeCoverage] 
        public long GetBytes(int i, long fieldOffset, byte[] buffer,
                             int bufferoffset, int length)
        {
            throw new NotImplementedException();
        }
        public char GetChar(int i)
        {
            if (i >= _fieldcount)
                throw new IndexOutOfRangeException("The ordinal specified is out of the bounds of the data row.");
            return Convert.ToChar(this.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
        }
        [ExcludeFromCodeCoverage] 
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            throw new NotImplementedException();
        }
        [ExcludeFromCodeCoverage] 
        public IDataReader GetData(int i) { throw new NotImplementedException(); }
        /// <summary>
        /// Returns the CLR type's full name recorded from the source schema, not a provider type
        /// name.
        /// </summary>
        public String GetDataTypeName(int i)
        {
            return GetFieldType(i).ToString();
        }
        public DateTime GetDateTime(int i)
        {
            if (i >= _fieldcount)
                throw new IndexOutOfRangeException("The ordinal specified is out of the bounds of the data row.");
            return Convert.ToDateTime(this.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
        }
        public decimal GetDecimal(int i)
        {
            if (i >= _fieldcount)
                throw new IndexOutOfRangeException("The ordinal specified is out of the bounds of the data row.");
            return Convert.ToDecimal(this.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
        }
        public double GetDouble(int i)
        {
            if (i >= _fieldcount)
                throw new IndexOutOfRangeException("The ordinal specified is out of the bounds of the data row.");
            return Convert.ToDouble(this.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
        }
        public Type GetFieldType(int i)
        {
            return _colTypes[i].Value;
        }
        public float GetFloat(int i)
        {
            if (i >= _fieldcount)
                throw new IndexOutOfRangeException("The ordinal specified is out of the bounds of the data row.");
            return Convert.ToSingle(this.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
        }
        public Guid GetGuid(int i) { throw new NotImplementedException(); }
        public short GetInt16(int i)
        {
            if (i >= _fieldcount)
                throw new IndexOutOfRangeException("The ordinal specified is out of the bounds of the data row.");
            return Convert.ToInt16(this.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
        }
        public int GetInt32(int i)
        {
            if (i >= _fieldcount)
                throw new IndexOutOfRangeException("The ordinal specified is out of the bounds of the data row.");
            return Convert.ToInt32(this.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
        }
        public long GetInt64(int i)
        {
            if (i >= _fieldcount)
                throw new IndexOutOfRangeException("The ordinal specified is out of the bounds of the data row.");
            return Convert.ToInt64(this.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
        }
        public string GetName(int i)
        {
            if (i >= _fieldcount)
                throw new IndexOutOfRangeException("The ordinal specified is out of the bounds of the data row.");
            return _colTypes[i].Key;
        }
        /// <summary>
        /// Case-insensitive linear search over the recorded column names. It returns -1 when no
        /// column matches, as List.FindIndex does.
        /// </summary>
        public int GetOrdinal(string name)
        {
            Predicate<KeyValuePair<string, Type>> pred = (p) => p.Key.Equals(name, System.StringComparison.OrdinalIgnoreCase);
            return _colTypes.FindIndex(pred);
        }
        public string GetString(int i)
        {
            if (i >= _fieldcount)
                throw new IndexOutOfRangeException("The ordinal specified is out of the bounds of the data row.");
            return Convert.ToString(this.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
        }
        public Object GetValue(int i)
        {
            if (i >= _fieldcount)
                throw new IndexOutOfRangeException("The ordinal specified is out of the bounds of the data row.");
            return _currRow.GetValue(i);
        }
        /// <summary>
        /// Copies exactly FieldCount values of the current row and returns that count. Extra
        /// elements of a larger array are left untouched.
        /// </summary>
        public int GetValues(Object[] values)
        {
            if (values.Length < _fieldcount)
                throw new ArgumentException("The input array is not big enough to store the data row values");

            Array.Copy(_currRow, values, _fieldcount);
            return _fieldcount;
        }
        /// <summary>
        /// True only when the current row holds DBNull at that ordinal, which is how the source
        /// reader's GetValues stores database nulls.
        /// </summary>
        public bool IsDBNull(int i)
        {
            return DBNull.Value.Equals(this.GetValue(i));
        }

        public Object this[string name]
        {
            get
            {
                return this.GetValue(this.GetOrdinal(name));
            }
        }
        public Object this[int i]
        {
            get
            {
                return this.GetValue(i);
            }
        }

        /// <summary>
        /// One block of buffered rows. A chunk built with compression gets a stream and a
        /// formatter. Compress replaces Values with a GZip-compressed serialized copy, and
        /// Decompress restores Values and releases the stream. IsReady and IsLast are volatile
        /// because the loader sets them and the consumer polls them.
        /// </summary>
        private sealed class Chunk : IDisposable
        {
            const int MinSerializableSize = 25;
            const int maxBytes = 4096;
            BinaryFormatter _formatter;
            MemoryStream _stream;
            internal volatile bool IsReady;
            internal volatile bool IsLast;
            internal List<object[]> Values;
            bool _disposed;

            internal Chunk(bool compressed)
            {
                this.IsReady = false;
                this.Values = new List<object[]>();
                if (compressed)
                {
                    // construct a 4K stream for data conversions
                    _stream = new MemoryStream(maxBytes);
                    _formatter = new BinaryFormatter();
                }
            }
            public void Compress()
            {
                if (_stream != null)
                {
                    // A list of 25 rows or fewer stays uncompressed and the stream is dropped,
                    // which makes Decompress a no-op for this chunk.
                    if (this.Values.Count > MinSerializableSize)
                    {
                        using (MemoryStream outstream = new MemoryStream(maxBytes))
                        {
                            // The list is serialized into a temporary stream, then copied through
                            // a 4096-byte buffer into the GZip stream. leaveOpen true keeps
                            // _stream usable after the GZip stream closes, and closing it flushes
                            // the compressed data.
                            _formatter.Serialize(outstream, this.Values);
                            outstream.Position = 0;//rewind stream to position 0
                            byte[] buffer = new byte[maxBytes];
                            using (GZipStream zipStream = new GZipStream(_stream, CompressionMode.Compress, true))
                            {
                                int packetSize = outstream.Read(buffer, 0, maxBytes);
                                while (packetSize > 0)
                                {
                                    // save one packet
                                    zipStream.Write(buffer, 0, packetSize);
                                    packetSize = outstream.Read(buffer, 0, maxBytes);
                                }
                            }
                            // prepare the stream for read access
                            _stream.Position = 0;
                            buffer = null;
                            // Only the compressed bytes remain, so Read must not touch this chunk
                            // until Decompress has run.
                            this.Values = null;
                        }
                    }
                    else
                    {
                        _stream.Close(); _stream = null;
                    }
                }
            }
            public void Decompress()
            {
                // A chunk without a stream was never compressed, so its Values are already in
                // place.
                if (_stream == null) return;

                else if (!IsReady)
                    throw new InvalidOperationException(
                        "Can not decompress data row chunk till it has been marked as ready by the producer thread.");
                try
                {
                    using (MemoryStream outputStream = new MemoryStream(maxBytes))
                    {
                        byte[] buffer = new byte[maxBytes];
                        using (GZipStream inputStream = new GZipStream(_stream, CompressionMode.Decompress, true))
                        {
                            int packetSize = inputStream.Read(buffer, 0, maxBytes);
                            // while there's something, read it into the buffer
                            while (packetSize > 0)
                            {
                                outputStream.Write(buffer, 0, packetSize);
                                packetSize = inputStream.Read(buffer, 0, maxBytes);
                            }
                        }
                        buffer = null;
                        // just to make sure the seeks happen from the beginning of the stream
                        outputStream.Position = 0;
                        // must be a List<object[]> instance
                        this.Values = (List<object[]>)_formatter.Deserialize(outputStream);
                    }
                }
                finally
                {
                    // The stream is released even when decompression fails, so any later call
                    // returns at the first check.
                    _stream.Close(); _stream = null;
                }
            }

            public void Dispose()
            {
                if (!_disposed)
                {
                    if (_stream != null) _stream.Close();
                    _stream = null;
                    _disposed = true;
                }
            }
        }
    }
}
