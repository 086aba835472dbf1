using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using Meldanix.Core;
using Meldanix.Security;
using Meldanix.Types;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
    /// <summary>
    /// Actions available on entity types.
    /// </summary>
    public static class ActionManager
    {
        #region Public Fields

        /// <summary>
        /// Standard element that should be used to represent an empty entity type query result from one
        /// of the action discovery methods.
        /// </summary>
        public static readonly Element EmptyResults = new Element("Result");

        #endregion
    }

    /// <summary>
    /// Provides access to reading data from an external resource file.
    /// Used internally to read data that is attached to an XML formatted Entity Type.
    /// </summary>
    public class BinaryResource : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// The reader is owned by this object and closed on Dispose.
        /// </summary>
        private System.IO.BinaryReader _reader;
        private string _version;
        private long _offsetData;
        private long _lengthData;
        private byte[] _data;
        private string _name;
        private bool disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Reads the resource at the supplied offset.
        /// </summary>
        /// <param name="reader">The reader that provides access to the resource.</param>
        /// <param name="offset">The position of the resource in the supplied reader.</param>
        public BinaryResource(System.IO.BinaryReader reader, long offset)
        {
            _reader = reader;
            // The header must be read first because it supplies the data block's offset and
            // length.
            readHeader(offset);
            readBlock(_offsetData, _lengthData);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Disposes of the resource reader.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Disposes of the data reader if the object isn't already disposed.
        /// </summary>
        /// <param name="disposing">Flag indicating whether to actively destroy managed 
        /// and unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    _reader.Dispose();
                }
                disposed = true;
            }
        }

        #endregion

        #region Private Methods

        private void readHeader(long offset)

        {
            // The header occupies 80 bytes at the supplied offset
            // and is defined as follows:

            // magic        char[10]       Magic number
            // offsetData   char[10]       Offset in bytes to data block
            // lengthData   char[10]       Length in bytes of data block
            // name         char[50]       Name of the file inside the result

            _reader.BaseStream.Seek(offset, System.IO.SeekOrigin.Begin);

            _version = getString(10);

            // The data offset counts from the start of the stream, not from the header's position.
            _offsetData = Convert.ToInt64(getString(10));
            _lengthData = Convert.ToInt64(getString(10));
            _name = getString(50);
        }

        private byte[] readBlock(long offset, long length)
        {
            _reader.BaseStream.Seek(offset, System.IO.SeekOrigin.Begin);
            // The length is cast to int, so a block over int.MaxValue bytes cannot be read in one
            // call. ReadBytes returns fewer bytes if the stream ends early.
            _data = _reader.ReadBytes((int)length);
            return _data;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The byte array containing the binary resource data.
        /// </summary>
        public byte[] Block
        {
            get
            {
                // The constructor already loads the block, so this reload runs only if _data was
                // cleared.
                if (_data == null)
                    readBlock(_offsetData, _lengthData);

                return _data;
            }
        }

        #endregion

        #region Internal Methods

        private string getString(long byteCount)
        {
            byte[] data = new byte[byteCount];
            // Read may return fewer bytes than asked for; the unread part stays zero, and these
            // zero bytes are not removed by Trim.
            _reader.Read(data, 0, (int)byteCount);
            return System.Text.Encoding.ASCII.GetString(data).Trim();
        }

        // Get File name and offset from embedded TR file

        /// <summary>
        /// Opens the binary resource file.
        /// </summary>
        /// <param name="trFile">The file to open.</param>
        public void Open(string trFile)
        {
            // read first line, get name and size of Table of Contents
            long offset = 0;
            // Open swaps in a new reader on the file without disposing the old one. The file stays
            // open until Dispose.
            System.IO.FileStream fin = System.IO.File.Open(trFile, System.IO.FileMode.Open);
            _reader = new System.IO.BinaryReader(fin);

            string line = readLine(); // File Identifier
            // The +1 counts the '\n' that readLine consumes.
            offset = line.Length + 1;

            string[] values = line.Split(':');
            // The first line is ':'-separated, with the table of contents size in field 1. Field 2
            // must also be numeric or Convert throws, though its value is unused.
            long sizeTOC = Convert.ToInt64(values[1]);
            Convert.ToInt64(values[2]);

            // read TOC entries (name, offset, length)
            List<string> toc = new List<string>();

            long count = 0;
            while ((line = readLine()) != null)
            {
                // Each entry drops its first and last character.
                toc.Add(line.Substring(1, line.Length - 2));
                // The running count includes each '\n', so it can be compared to the byte size of
                // the table of contents.
                count += line.Length + 1;
                if (count >= sizeTOC)
                    break;
            }

            // now read TOC block
            offset += count;
            foreach (string entry in toc)
            {
                // get third field "00000:  FILE:    NAME:    X000003    SIZE:   YYYYY"
                string[] fields = entry.Split(new char[] { ' ', ':', '-' }, StringSplitOptions.RemoveEmptyEntries);
                // The split on ' ', ':' and '-' drops empty strings between repeated separators,
                // so fields[2] does not depend on exact spacing in the entry.
                long fileOffset = Convert.ToInt64(fields[2]);

                // seek to correct position to start reading (tricky way to dynamically get file name))
                long position = fileOffset + offset;
                _reader.BaseStream.Seek(position, System.IO.SeekOrigin.Begin);
                line = readLine();
            }
        }

        // read a line from file, consuming the '\n' character

        private string readLine()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(128);
            byte b;
            try
            {
                // Each byte maps straight to a char, and a '\r' before '\n' is kept in the line.
                while ((b = _reader.ReadByte()) != '\n')
                {
                    sb.Append(Convert.ToChar(b));
                }

            }
            catch (System.IO.EndOfStreamException)
            {
                // this is expected; ignore it
                if (sb.Length == 0)
                    return null; // and this tells client that EOF has been reached
            }
            return sb.ToString();
        }

        #endregion
    }

    /// <summary>
    /// Used internally to access the data contained in the Entity Type XML files.
    /// </summary>
    public class TableOfContents
    {
        #region Fields

        // data structures to permit quick lookup
        private Dictionary<string, TOCEntry> _mapNameToEntry = new Dictionary<string, TOCEntry>(StringComparer.InvariantCultureIgnoreCase);
        private Dictionary<long, TOCEntry> _mapIDToEntry = new Dictionary<long, TOCEntry>();
        private byte[] _dataBlock;
        private long _offset;

        #endregion

        #region Initialization

        /// <summary>
        /// Reads the table of contents inside the XML file.
        /// </summary>
        /// <param name="dataBlock">XML file.</param>
        public TableOfContents(byte[] dataBlock)
        {
            _dataBlock = dataBlock;
            _offset = 0;

            while (_offset < dataBlock.Length)
            {
                TOCEntry entry = new TOCEntry();

                entry.id = getLong();
                entry.offset = getLong();
                entry.length = getLong();
                entry.recCount = getLong();
                long nameLen = getLong();
                entry.name = getString(nameLen);
                getEOR();

                // create multiple indexes for lookup
                _mapIDToEntry.Add(entry.id, entry);
                _mapNameToEntry.Add(entry.name, entry);
            }
        }

        #endregion

        #region Plumbing

        #region Internal methods

        private long getLong()
        {
            long val = 0;
            long mask = 1;
            for (int i = 0; i < 4; i++)
            {
                // Reads unsigned little-endian bytes, e.g. 0x10 0x27 0x00 0x00 gives 16 + 39*256 =
                // 10000. Reading past the block throws IndexOutOfRangeException.
                val += _dataBlock[_offset++] * mask;
                mask *= 0x100;		// shift left to get next 8 bits
            }
            return val;
        }

        private string getString(long len)
        {
            string s = System.Text.Encoding.ASCII.GetString(_dataBlock, (int)_offset, (int)len);
            _offset += len;
            return s;
        }

        private void getEOR()
        {
            // A missing 0x0D means the name length was wrong, so every later field would be
            // misread; the parse stops here.
            if (_dataBlock[_offset] != 0x0D)
                throw new Exception("Binary Resource alignment issue - end of record expected");
            _offset++;
        }

        #endregion

        /// <summary>
        /// An Entry in the TableOfContents.
        /// </summary>
        public class TOCEntry
        {
            #region Public fields

            /// <summary>
            /// Id of the entry.
            /// </summary>
            public long id;

            /// <summary>
            /// Offset of the entry on disk.
            /// </summary>
            public long offset;

            /// <summary>
            /// Length of the entry.
            /// </summary>
            public long length;

            /// <summary>
            /// Total number of records in the TableOfContents
            /// </summary>
            public long recCount;

            /// <summary>
            /// Name of the TableOfContents.
            /// </summary>
            public string name = string.Empty;

            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Helper class for CRUD operations on entity item.
    /// </summary>
    public class DataUtility
    {
        #region Public Methods

        /// <summary>
        /// Makes a data access layer table definition for the given <see cref="EntityType"/>.
        /// </summary>
        /// <param name="type">The entity type.</param>
        /// <returns>The data access layer table definition <see cref="TableDefinition"/> 
        /// for the given <see cref="EntityType"/>.</returns>
        public static TableDefinition MakeTableDefinitionForType(EntityType type)
        {
            // Each column definition is added to this list to build the table.
            List<ColumnDefinition> columnDefinitions = new List<ColumnDefinition>();

            if (type.PrimaryKey != null)
            {
                EntityField field = type.PrimaryKey;
                ColumnDefinition column = new ColumnDefinition(field.ColumnName, EntityDataTypeToMeldanixData(field.DataType))
                {
                    Property = field.ColumnName,
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = Convert.ToInt32(field.MaxNumKey)
                };
                columnDefinitions.Add(column);
            }

            // The primary key is skipped here because it is handled above with IsPrimary set.
            foreach (EntityField field in type.Fields)
            {
                if (!field.IsPrimary)
                {
                    ColumnDefinition column = new ColumnDefinition(field.ColumnName, EntityDataTypeToMeldanixData(field.DataType))
                    {
                        Property = field.ColumnName,
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
                    columnDefinitions.Add(column);
                }
            }

            return new TableDefinition(type.Name, columnDefinitions.ToArray());
        }

        /// <summary>
        /// Converts an entity data type to a Meldanix data type.
        /// </summary>
        /// <param name="fieldType">The field data type.</param>
        /// <returns>The data converted to a Meldanix data type <see cref="DataType"/>.</returns>
        public static DataType EntityDataTypeToMeldanixData(EntityFieldType fieldType)
        {
            switch (fieldType)
            {
                case EntityFieldType.Text:
                case EntityFieldType.SysProtMap:
                    return DataType.String;
                case EntityFieldType.Date:
                    return DataType.Date;
                case EntityFieldType.Currency:
                    return DataType.Currency;
                case EntityFieldType.Number:
                    return DataType.Integer;
                case EntityFieldType.Decimal:
                case EntityFieldType.AutofillKeyword:
                    return DataType.Double;
                case EntityFieldType.SmartLink:
                    return DataType.SmartLink;
                default:
                    // Unmapped field types fall back to String.
                    return DataType.String;
            }
        }

        /// <summary>
        /// Create a table of ObjectIDs to be used in queries or other uses.
        /// </summary>
        /// <param name="dop">The data operation.</param>
        /// <param name="tableName">The table name.</param>
        /// <param name="list">The list of <see cref="Int64"/> values.</param>
        /// <param name="makeTableVariable">Whether to use a table variable. Defaults to false.</param>
        public static void CreateIDTempTable(Meldanix.Data.Legacy.DataOperation dop, string tableName, List<long> list, bool makeTableVariable = false)
        {
            // Each INSERT carries up to rowLimit + 1 rows, because the flush runs only once the
            // count exceeds the limit, e.g. 101 SELECTs per statement.
            int rowLimit = 100;
            string createSQL;

            // Only letters, digits and '_' pass, because the name is concatenated into SQL. An
            // empty or null name passes unchecked.
            EnsureSafeTableName(tableName);
            if (makeTableVariable)
            {
                tableName = "@" + tableName;
                // A table variable lives only for one batch, so later statements sent as separate
                // batches through dop cannot see it.
                createSQL = "DECLARE " + tableName + " TABLE (objectid INT NOT NULL);";
            }
            else
            {
                tableName = "#" + tableName;
                createSQL = "CREATE TABLE " + tableName + " (objectid INT NOT NULL);";
            }
            dop.ExecuteNonQuery(createSQL);
            System.Text.StringBuilder sb = new System.Text.StringBuilder(list.Count * 20 + 200);
            string insertClause = "Insert INTO " + tableName;
            sb.Append(insertClause);
            int rowCount = 0;
            foreach (long id in list)
            {
                if (rowCount != 0)
                {
                    // UNION removes duplicate rows within one statement, so repeated IDs there are
                    // inserted once. Repeats across statements still reach the primary key added
                    // below, which then fails.
                    sb.Append(" union");
                }
                // Each long becomes literal SQL, but the column is INT, so IDs beyond the int
                // range fail on insert.
                sb.Append(" select " + id.ToString());

                rowCount++;
                if (rowCount > rowLimit)
                {
                    dop.ExecuteNonQuery(sb.ToString());
                    sb.Length = 0;
                    sb.Append(insertClause);
                    rowCount = 0;
                }
            }
            if (rowCount > 0)
            {
                dop.ExecuteNonQuery(sb.ToString());
            }
            // The key is added after loading, so duplicate IDs make this statement fail. The
            // constraint name is fixed, so two such tables on one connection would both use it.
            dop.ExecuteNonQuery("alter table " + tableName + " add constraint temp998_pk PRIMARY KEY (objectid ASC)");
        }

        /// <summary>
        /// Creates a Sql string that selects object ids from a temp table of objectIds.
        /// </summary>
        /// <param name="tableName">The table name.</param>
        /// <param name="useTableVariable">Whether to use a table variable?</param>
        /// <returns></returns>
        public static string CreateIDTempTableQuery(string tableName, bool useTableVariable = false)
        {
            EnsureSafeTableName(tableName);
            char tableIdentifier = useTableVariable ? '@' : '#';
            return "Select objectid from " + tableIdentifier + tableName;
        }

        public static void DropIDTempTable(Meldanix.Data.Legacy.DataOperation dop, string tableName, bool makeTableVariable = false)
        {
            string dropSQL = "";
            if (makeTableVariable)
            {
                // No need to drop because the scope of the table variable will not
                // exceed the duration of the method or batch.
                return;
            }
            else
            {
                EnsureSafeTableName(tableName);
                dropSQL = "DROP TABLE #" + tableName;
            }
            dop.ExecuteNonQuery(dropSQL);

        }
        #endregion

        #region Private Methods

        private static void EnsureSafeTableName(string tableName)
        {
            if (string.IsNullOrEmpty(tableName))
                return;

            foreach (char c in tableName)
            {
                if (!char.IsLetterOrDigit(c) && c != '_')
                    throw new ArgumentException("Invalid temporary table name.", "tableName");
            }
        }

        #endregion
    }

    /// <summary>
    /// An EntityBatchOperation creates a collection of entity items to be queued for eventing.  As each EntityItem modification is invoked
    /// during the batch, the eventing requests are stored for later firing and the file templates are generated for later storage at
    /// EventBatchOperation.Dispose.  
    /// When an entity item modification is requested while an EntityBatchOperation is in scope
    /// a check for common IsUpdated values is performed.  This mitigates the negative impact of change updates to repetitive data that is
    /// typically encountered during greenscreen custom code execution.  For example, typically greenscreen updates can be as frequent as every input key.
    /// 
    /// The Disposal of the EventBatchOperation fires the queued events.  A soft event is used to exclude the CL_EventLog that typically occurs
    /// after an ExecuteModifiedNotification call.
    /// </summary>
    public class EntityBatchOperation : IDisposable
    {
        #region Constants
        /// <summary>
        /// The thread ID is appended to this prefix, so each thread keeps its own stack of batches
        /// inside the session cache.
        /// </summary>
        private const string GUID_CACHE_KEY_PREFIX = "F7FC8608-DD1C-4F84-809E-EE427DE667D0-";
        private const long MAX_NESTED_BATCHES = 20;
        #endregion

        #region Private Members
        private readonly Session _session;
        /// <summary>
        /// This stack is shared by every batch on the same session and thread; the top entry is the
        /// batch that GetCurrent returns.
        /// </summary>
        private readonly System.Collections.Generic.Stack<EntityBatchOperation> _batchStack;
        private readonly List<DataOperation> _dataOperations;
        private readonly long _secondsTimeOut;
        private DateTime _timeCreated;

        private bool disposed;
        #endregion

        #region Static Members
        /// <summary>
        /// For tracking batch operation scope to designate when a change event is needed.  The BatchManager is associated with the Thread
        /// via the ManagedThreadId.
        /// 
        /// The BatchManager's Stack object tracks the current operation nesting.
        /// 
        /// The Guid and ManagedThreadId are used as a key to identify the BatchManager object that may be associated with a group of nested
        /// EntityOperationBatch objects.
        /// </summary>
        /// <returns></returns>
        private static string GetCacheKey()
        {
            return GUID_CACHE_KEY_PREFIX + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString();
        }

        /// <summary>
        /// Each EntityBatchOperation is created with a reference to a stored EntityBatchOperations that is shared
        /// across any EntityBatchOperations instantiated on the same session and the same thread.
        ///  
        /// typical greenscreen may perform 100s of small changes (one per key), while only one object is modified.  This batching of changes
        ///  helps reduce the number of updates and excludes triggering a 2nd, unnecessary
        /// CL_EventLog whenever ExecutedModifiedNotification is invoked.
        /// </summary>
        /// <param name="session">The session to get the current batch operation for the session.</param>
        /// <returns>The batch operation or null if not found.</returns>
        internal static EntityBatchOperation GetCurrent(ISession session)
        {
            EntityBatchOperation result = null;
            if (null != session)
            {
                var batchOperationsCache = GetBatchOperationCache(session);
                if (null != batchOperationsCache)
                {
                    System.Collections.Generic.Stack<EntityBatchOperation> batchStack;
                    batchOperationsCache.TryGetValue(GetCacheKey(), out batchStack);
                    if (null != batchStack
                        && batchStack.Count > 0)
                    {
                        // Operations are queued on the innermost open batch only; they fire when
                        // that batch is disposed, not the outermost one.
                        result = batchStack.Peek();
                    }
                }
            }
            return result;
        }
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Construct an EntityBatchOperation, typically used within a using clause.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="secondsTimeOut">The number of seconds allowed for batched operations</param>
        public EntityBatchOperation(Session session, long secondsTimeOut = 10)
        {
            string cacheKey = GetCacheKey();

            Dictionary<string, System.Collections.Generic.Stack<EntityBatchOperation>> batchOperations = GetBatchOperationCache(session);
            batchOperations.TryGetValue(cacheKey, out _batchStack);
            if (_batchStack == null)
            {
                _batchStack = new System.Collections.Generic.Stack<EntityBatchOperation>();
                batchOperations.Add(cacheKey, _batchStack);
            }

            // At most 20 batches may be nested on one session and thread; the 21st throws before
            // it is pushed.
            if (_batchStack.Count >= MAX_NESTED_BATCHES)
            {
                throw new Exception(string.Format("Exceeded the maximum of {0} active MultipleItemDataOperations",
                                                  MAX_NESTED_BATCHES));
            }
            _batchStack.Push(this);
            _session = session;
            _timeCreated = DateTime.Now;
            _secondsTimeOut = secondsTimeOut;
            _dataOperations = new List<DataOperation>();
        }
        private static Dictionary<string, System.Collections.Generic.Stack<EntityBatchOperation>> GetBatchOperationCache(ISession session)
        {

            Dictionary<string, System.Collections.Generic.Stack<EntityBatchOperation>> dictionary = null;
            // Returns the same dictionary on every call, stored in the session cache, so nesting
            // state lasts for the life of the session.
            var tmSession = Utility.BadCast(session);

            if (!tmSession.Cache.TryGetItem(CoreCacheKeys.EntityItemBatchManager, out dictionary))
            {
                dictionary = new Dictionary<string, System.Collections.Generic.Stack<EntityBatchOperation>>();
                tmSession.Cache.AddItem(CoreCacheKeys.EntityItemBatchManager, dictionary);
            }
            return dictionary;
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Internal method for tracking entity operations within a batch.
        /// </summary>
        /// <param name="logType"></param>
        /// <param name="item"></param>
        internal void AddDataOperation(EventLogType logType, EntityItem item)
        {
            DataOperation dataOperation = new DataOperation(logType, item);
            _dataOperations.Add(dataOperation);
        }


        #endregion

        #region Private Members
        /// <summary>
        /// Queued EntityItem operation.
        /// </summary>
        private class DataOperation
        {
            #region Internal Methods

            /// <summary>
            /// Constructs a DataOperation.
            /// </summary>
            /// <param name="logType"></param>
            /// <param name="item"></param>
            internal DataOperation(EventLogType logType, EntityItem item)
            {
                LogType = logType;
                Item = item;
            }
            #endregion

            #region Internal Properties

            // internal implementation
            internal EventLogType LogType { get; private set; }
            internal EntityItem Item { get; private set; }
            #endregion
        }
        #endregion



        #region IDisposable
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Protected Methods
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Pop removes the top of the stack whatever it is, so batches must be disposed in
                // reverse order of creation, as nested using blocks do.
                _batchStack.Pop();
                // Events fire after the pop, so saves made by handlers go to the outer batch if
                // one exists, or are not batched otherwise.
                FireQueuedEvents();
            }
            // The disposed flag stops a second Dispose from popping another batch off the shared
            // stack.
            disposed = true;
        }
        #endregion

        #region Protected Methods returning values
        /// <summary>
        /// Fires queued events
        /// </summary>
        /// <returns>Number of batched events fired.</returns>
        protected long FireQueuedEvents()
        {
            // Events fire in the order the operations were queued; the same item modified twice
            // fires twice.
            long dataOperationsFired = _dataOperations.Count;
            foreach (DataOperation dop in _dataOperations)
            {
                var item = dop.Item;
                var properties = new EventManager.EntityEventProperties { EntityItem = item };
                switch (dop.LogType)
                {
                    case EventLogType.Add:
                        item.SendNotifications(EventLogType.Add);
                        EventManager.OnEntityEvent(_session, EventManager.EntityEventType.EntityItemAdded, properties);
                        // Original values are cleared only after notifications have used them to
                        // tell what changed.
                        item.ClearOriginalValuesList();
                        break;
                    case EventLogType.Modify:
                        item.SendNotifications(EventLogType.Modify);
                        EventManager.OnEntityEvent(_session, EventManager.EntityEventType.EntityItemSaved, properties);
                        item.ClearOriginalValuesList();
                        break;
                    case EventLogType.Delete:
                        item.SendNotifications(EventLogType.Delete);
                        EventManager.OnEntityEvent(_session, EventManager.EntityEventType.EntityItemDeleted, properties);
                        // Dependent items are deleted only after the delete events have fired.
                        item.DeleteDependentItems(null);
                        break;
                }
            }
            _dataOperations.Clear();
            // The clock is restarted so validateState measures time from the last flush.
            _timeCreated = DateTime.Now;
            return dataOperationsFired;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// This check is compiled only in DEBUG builds and nothing shown calls it, so the timeout
        /// has no effect in release builds.
        /// </summary>
        [Conditional("DEBUG")]
        private void validateState()
        {
            var ms = (DateTime.Now - _timeCreated).TotalSeconds;
            if (ms > _secondsTimeOut)
            {
                throw new TimeoutException("MultipleItemOperation: elapsed time exceeded timeout");
            }
        }
        #endregion
    }

}
