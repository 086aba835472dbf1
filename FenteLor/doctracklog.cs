using System;

using Meldanix.Data;
using Meldanix.ADCU;


using FenteLor;
using Microsoft.Extensions.Logging;

namespace FenteLor
{
    /// <summary>
    /// Represents the DocTracLog 7.0 DataObject metadata.
    /// </summary>
    [Serializable()]
    public sealed class doctracklog : DataObject
    {
        /// <summary>
        /// The static initializer must run before the nested Columns class reads _tableDef. A
        /// nested class is initialized lazily, on its first access, which comes after this field is
        /// set. Keep the field and its initializer in this class so that the order holds.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The column definition of the DocTracLog 7.0 DataObject.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column is built from the shared table definition by name. Each name must match
            /// a ColumnDefinition created in initTableDef, or the column cannot resolve against the
            /// table.
            /// </summary>
            public static readonly IntegerColumn DOCTRACKNUM = DatabaseColumn.Create<IntegerColumn>("doctracknum", _tableDef);
            public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
            public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
            public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
            public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
            public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// The order of All follows the column order of the table definition. When a column is
            /// added, update initTableDef, this list, ColumnNames and the map action together.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[] { DOCTRACKNUM, MESSAGETEXT, ACTIONNUM, SUBACTIONNUM, USERNUM, LOGDATE, FOLDERNUM, ITEMTYPENUM, SEVERITYFLAG, TRACELVL, EXTRAINFO1, EXTRAINFO2, FLAGS });
        }

        /// <summary>
        /// The column name definition of the DocTracLog 7.0 DataObject
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants repeat the literal names passed to DatabaseColumn.Create and
            /// ColumnDefinition. A rename has to change every copy.
            /// </summary>
            public const string DOCTRACKNUM = "doctracknum";
            public const string MESSAGETEXT = "messagetext";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string USERNUM = "usernum";
            public const string LOGDATE = "logdate";
            public const string FOLDERNUM = "foldernum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string SEVERITYFLAG = "severityflag";
            public const string TRACELVL = "tracelvl";
            public const string EXTRAINFO1 = "extrainfo1";
            public const string EXTRAINFO2 = "extrainfo2";
            public const string FLAGS = "flags";
        }

        private long _doctracknum;
        /// <summary>
        /// Starts from the library default instead of null, so a new unsaved row carries the
        /// default value rather than a null reference.
        /// </summary>
        private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;
        private long _actionnum;
        private long _subactionnum;
        private long _usernum;
        /// <summary>
        /// Starts from the library default date instead of DateTime.MinValue, for the same reason
        /// as the message text.
        /// </summary>
        private System.DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _foldernum;
        private long _itemtypenum;
        private long _severityflag;
        private long _tracelvl;
        private long _extrainfo1;
        private long _extrainfo2;
        private long _flags;

        #region DataObject Implementation

        /// <summary>
        /// Returns the column definition of the DocTracLog 7.0 DataObject
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        /// <summary>
        /// Gets or sets a DOCTRACKNUM value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long doctracknum
        {
            get
            {
                return _doctracknum;
            }
            set
            {
                // The field is written only through setFieldIfDifferent, so assigning an unchanged
                // value does not change state. The same holds for every setter below. Assigning
                // the field directly would bypass this.
                setFieldIfDifferent<long>(ref _doctracknum, value, "doctracknum");
            }
        }
        /// <summary>
        /// Represents the database store name of DocTracLog
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Gets or sets a MESSAGETEXT value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public string messagetext
        {
            get
            {
                return _messagetext;
            }
            set
            {
                // Paired with a CHAR column declared 200 long in initTableDef. This setter does no
                // length check.
                setFieldIfDifferent<string>(ref _messagetext, value, "messagetext");
            }
        }
        /// <summary>
        /// Gets or sets a ACTIONNUM value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long actionnum
        {
            get
            {
                return _actionnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _actionnum, value, "actionnum");
            }
        }
        /// <summary>
        /// Gets or sets a SUBACTIONNUM value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long subactionnum
        {
            get
            {
                return _subactionnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _subactionnum, value, "subactionnum");
            }
        }
        /// <summary>
        /// Gets or sets a USERNUM value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _usernum, value, "usernum");
            }
        }
        /// <summary>
        /// Gets or sets a LOGDATE value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public DateTime logdate
        {
            get
            {
                return _logdate;
            }
            set
            {
                setFieldIfDifferent<System.DateTime>(ref _logdate, value, "logdate");
            }
        }
        /// <summary>
        /// Gets or sets a FOLDERNUM value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long foldernum
        {
            get
            {
                return _foldernum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _foldernum, value, "foldernum");
            }
        }
        /// <summary>
        /// Gets or sets a ITEMTYPENUM value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
            }
        }
        /// <summary>
        /// Gets or sets a SEVERITYFLAG value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long severityflag
        {
            get
            {
                return _severityflag;
            }
            set
            {
                setFieldIfDifferent<long>(ref _severityflag, value, "severityflag");
            }
        }
        /// <summary>
        /// Gets or sets a TRACELVL value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long tracelvl
        {
            get
            {
                return _tracelvl;
            }
            set
            {
                setFieldIfDifferent<long>(ref _tracelvl, value, "tracelvl");
            }
        }
        /// <summary>
        /// Gets or sets a EXTRAINFO1 value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long extrainfo1
        {
            get
            {
                return _extrainfo1;
            }
            set
            {
                setFieldIfDifferent<long>(ref _extrainfo1, value, "extrainfo1");
            }
        }
        /// <summary>
        /// Gets or sets a EXTRAINFO2 value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long extrainfo2
        {
            get
            {
                return _extrainfo2;
            }
            set
            {
                setFieldIfDifferent<long>(ref _extrainfo2, value, "extrainfo2");
            }
        }
        /// <summary>
        /// Gets or sets a FLAGS value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }


        /// <summary>
        /// Gets the database store name of DocTracLog
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazy fill without a lock. Concurrent first callers may each assign it, but they
                // always write the same type name, so the race does no harm. The value is the
                // class name, which equals the table name given in initTableDef.
                if (_tableName == null)
                    _tableName = typeof(doctracklog).Name;
                return _tableName;
            }
        }


        /// <summary>
        /// The map action binds each private field by reference to its column. Every field listed
        /// in initTableDef through col.Property needs a matching MapColumn call here.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._doctracknum, Columns.DOCTRACKNUM);
                objectMapper.MapColumn(ref this._messagetext, Columns.MESSAGETEXT);
                objectMapper.MapColumn(ref this._actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref this._subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref this._foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._severityflag, Columns.SEVERITYFLAG);
                objectMapper.MapColumn(ref this._tracelvl, Columns.TRACELVL);
                objectMapper.MapColumn(ref this._extrainfo1, Columns.EXTRAINFO1);
                objectMapper.MapColumn(ref this._extrainfo2, Columns.EXTRAINFO2);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }
        #endregion

        /// <summary>
        /// Obtains the next assignable legacy key for the data source and
        /// sets it in the primary key field of the DataObject when that field is zero.
        /// </summary>
        /// <param name="dataSourceName">
        /// Provide the name of the data source that contains the key.
        /// </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key has been assigned yet. A nonzero key is never replaced, so calling
            // this twice on one object uses at most one generated key.
            if (doctracknum == 0) //the key is zero, take the next key
            {
                long newKey;
                // The legacy generator is keyed by LegacyKeys.DocTrackNum. It supplies the primary
                // key because initTableDef sets IsIdentity false, so the database does not assign
                // it.
                newKey = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocTrackNum);

                doctracknum = newKey;
            }
        }

        /// <summary>
        /// Returns false, so key assignment goes through SetMaxnumKey above rather than a
        /// non-standard path.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #region Legacy Table Definition Generator

        /// <summary>
        /// Create the internal column definition of DocTracLog table.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of columns filled below, currently 13. Its slot
            // order is the order the indexes refer to by position.
            ColumnDefinition[] sliceArray = new ColumnDefinition[13];
            ColumnDefinition col;
            col = new ColumnDefinition("doctracknum", DataType.INTEGER);
            col.Property = "_doctracknum";
            col.IsPrimary = true;
            col.IsIdentity = false;
            // Only the primary key carries a nonzero MaxNumKey. Every other column is set to 0.
            col.MaxNumKey = 635;
            sliceArray[0] = col;
            col = new ColumnDefinition("messagetext", DataType.CHAR, 200L);
            col.Property = "_messagetext";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[1] = col;
            col = new ColumnDefinition("actionnum", DataType.INTEGER);
            col.Property = "_actionnum";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[2] = col;
            col = new ColumnDefinition("subactionnum", DataType.INTEGER);
            col.Property = "_subactionnum";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[3] = col;
            col = new ColumnDefinition("usernum", DataType.INTEGER);
            col.Property = "_usernum";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[4] = col;
            col = new ColumnDefinition("logdate", DataType.DATETIME);
            col.Property = "_logdate";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[5] = col;
            col = new ColumnDefinition("foldernum", DataType.INTEGER);
            col.Property = "_foldernum";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[6] = col;
            col = new ColumnDefinition("itemtypenum", DataType.INTEGER);
            col.Property = "_itemtypenum";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[7] = col;
            col = new ColumnDefinition("severityflag", DataType.INTEGER);
            col.Property = "_severityflag";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[8] = col;
            col = new ColumnDefinition("tracelvl", DataType.INTEGER);
            col.Property = "_tracelvl";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[9] = col;
            col = new ColumnDefinition("extrainfo1", DataType.INTEGER);
            col.Property = "_extrainfo1";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[10] = col;
            col = new ColumnDefinition("extrainfo2", DataType.INTEGER);
            col.Property = "_extrainfo2";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[11] = col;
            col = new ColumnDefinition("flags", DataType.INTEGER);
            col.Property = "_flags";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[12] = col;

            IndexDefinition[] sliceArray2 = new IndexDefinition[2];
            IndexDefinition idx;
            // This unique index on the primary key alone, slot 0, guarantees that no two log rows
            // share a key.
            idx = new IndexDefinition("doctracklog1", new ColumnDefinition[] { sliceArray[0], }, DbSpace.GBData);
            idx.IsUnique = true;
            sliceArray2[0] = idx;
            // This index is not unique. It refers to slots by position: 6 is foldernum, 2 is
            // actionnum and 3 is subactionnum. Reordering sliceArray silently changes which
            // columns it covers.
            idx = new IndexDefinition("doctracklog2", new ColumnDefinition[] { sliceArray[6], sliceArray[2], sliceArray[3], }, DbSpace.GBData);
            sliceArray2[1] = idx;

            // The table, both indexes and this table itself are placed in DbSpace.GBData, along
            // with the owning schema name.
            return new TableDefinition("doctracklog", sliceArray, sliceArray2, DbSpace.GBData, typeof(doctracklog),"dranerel");
        }

        public doctracklog() { }

        #endregion
    }
}
