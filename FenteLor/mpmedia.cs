/*
 * Maps one row of the mpmedia table onto an object whose private fields hold the eleven column
 * values. A single static TableDefinition built by initTableDef describes the column types, sizes,
 * keys and indices. The Columns class looks up typed column handles in that definition, and
 * InitializeColumns binds each field by reference to its handle. Property setters pass every write
 * through setFieldIfDifferent with the property name, and SetMaxnumKey can fill an empty primary
 * key from KeyGenerator. Each column is named in four places (initTableDef, Columns, ColumnNames
 * and the map action), and all four must agree.
 */
using System;
using FenteLor.Common;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Class mpmedia exposes the fields of table mpmedia. You can get instances of the class from a query on the table. Handles basic CRUD operations on table mpmedia.
    /// <br />Primary key(s) : mpmedianum
    /// </summary>
    [Serializable]
    public sealed class mpmedia : DataObject
    {
        /// <summary>
        /// Built once when the type is first initialized and shared by every instance. The Columns
        /// handles below read this same field, so it must already be assigned when they are
        /// created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the shared static definition, so every mpmedia instance reports the same
        /// columns, keys and indices.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region field members.....
        private long _mpmedianum;
        /// <summary>
        /// The string and date fields start at constants from Default. A fresh object holds those
        /// values until a row is mapped in or a setter runs.
        /// </summary>
        private string _mpmediaid = Default.ONBASE_DEFAULT_STRING;
        private long _status;
        private long _convertstatus;
        private long _overlayitemnum;
        private long _startoffset;
        private long _endoffset;
        private System.DateTime _createdate = Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        private string _externalmediaid = Default.ONBASE_DEFAULT_STRING;
        private long _mediaservertype;
        #endregion


        public long mpmedianum
        {
            get { return _mpmedianum; }
            // Each setter passes its own name through nameof, so renaming the property keeps that
            // argument in step. The column name strings are separate and do not change with it.
            set { setFieldIfDifferent(ref _mpmedianum, value, nameof(mpmedianum)); }
        }

        public string mpmediaid
        {
            get { return _mpmediaid; }
            // The table definition gives mpmediaid a 64-character Char column and puts it under
            // the unique index mpmedia2.
            set { setFieldIfDifferent(ref _mpmediaid, value, nameof(mpmediaid)); }
        }

        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent(ref _status, value, nameof(status)); }
        }

        public long convertstatus
        {
            get { return _convertstatus; }
            set { setFieldIfDifferent(ref _convertstatus, value, nameof(convertstatus)); }
        }

        public long overlayitemnum
        {
            get { return _overlayitemnum; }
            set { setFieldIfDifferent(ref _overlayitemnum, value, nameof(overlayitemnum)); }
        }

        public long startoffset
        {
            get { return _startoffset; }
            set { setFieldIfDifferent(ref _startoffset, value, nameof(startoffset)); }
        }

        public long endoffset
        {
            get { return _endoffset; }
            set { setFieldIfDifferent(ref _endoffset, value, nameof(endoffset)); }
        }

        public System.DateTime createdate
        {
            get { return _createdate; }
            set { setFieldIfDifferent(ref _createdate, value, nameof(createdate)); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }

        public string externalmediaid
        {
            get { return _externalmediaid; }
            // externalmediaid maps to a 255-character Char column and, unlike mpmediaid, is
            // covered by no index.
            set { setFieldIfDifferent(ref _externalmediaid, value, nameof(externalmediaid)); }
        }

        public long mediaservertype
        {
            get { return _mediaservertype; }
            set { setFieldIfDifferent(ref _mediaservertype, value, nameof(mediaservertype)); }
        }

        /// <summary>
        /// TableName caches nameof(mpmedia), that is "mpmedia", on first read. Two threads racing
        /// here both store the same string, so the result does not change.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Gets table name for the table represented by this class
        /// </summary>
        /// <returns>A string with the table name</returns>
        public static string TableName => _tableName ?? (_tableName = nameof(mpmedia));

        #region columns
        /// <summary>
        /// Each handle is found by its column name in _tableDef, so these strings must match the
        /// names given in initTableDef exactly.
        /// </summary>
        public static class Columns
        {

            public static readonly IntegerColumn MPMEDIANUM = DatabaseColumn.Create<IntegerColumn>("mpmedianum", _tableDef);
            public static readonly CharColumn MPMEDIAID = DatabaseColumn.Create<CharColumn>("mpmediaid", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn CONVERTSTATUS = DatabaseColumn.Create<IntegerColumn>("convertstatus", _tableDef);
            public static readonly IntegerColumn OVERLAYITEMNUM = DatabaseColumn.Create<IntegerColumn>("overlayitemnum", _tableDef);
            public static readonly IntegerColumn STARTOFFSET = DatabaseColumn.Create<IntegerColumn>("startoffset", _tableDef);
            public static readonly IntegerColumn ENDOFFSET = DatabaseColumn.Create<IntegerColumn>("endoffset", _tableDef);
            public static readonly DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn EXTERNALMEDIAID = DatabaseColumn.Create<CharColumn>("externalmediaid", _tableDef);
            public static readonly IntegerColumn MEDIASERVERTYPE = DatabaseColumn.Create<IntegerColumn>("mediaservertype", _tableDef);
            /// <summary>
            /// All lists the eleven handles in the same order as the column definitions in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{            MPMEDIANUM,            MPMEDIAID,            STATUS,            CONVERTSTATUS,            OVERLAYITEMNUM,            STARTOFFSET,            ENDOFFSET,            CREATEDATE,            FLAGS,            EXTERNALMEDIAID,            MEDIASERVERTYPE});
        }
        #endregion


        #region column names
        /// <summary>
        /// These are plain compile-time constants for code that needs a column name as a string.
        /// They repeat the names used in Columns and initTableDef and must be changed together with
        /// them.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPMEDIANUM = "mpmedianum";
            public const string MPMEDIAID = "mpmediaid";
            public const string STATUS = "status";
            public const string CONVERTSTATUS = "convertstatus";
            public const string OVERLAYITEMNUM = "overlayitemnum";
            public const string STARTOFFSET = "startoffset";
            public const string ENDOFFSET = "endoffset";
            public const string CREATEDATE = "createdate";
            public const string FLAGS = "flags";
            public const string EXTERNALMEDIAID = "externalmediaid";
            public const string MEDIASERVERTYPE = "mediaservertype";
        }

        #endregion

        #region helper methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action hands the mapper a reference to each private field itself rather than
            // to the property. Every field listed here needs a matching handle in Columns.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _mpmedianum, mpmedia.Columns.MPMEDIANUM);
                objectMapper.MapColumn(ref _mpmediaid, mpmedia.Columns.MPMEDIAID);
                objectMapper.MapColumn(ref _status, mpmedia.Columns.STATUS);
                objectMapper.MapColumn(ref _convertstatus, mpmedia.Columns.CONVERTSTATUS);
                objectMapper.MapColumn(ref _overlayitemnum, mpmedia.Columns.OVERLAYITEMNUM);
                objectMapper.MapColumn(ref _startoffset, mpmedia.Columns.STARTOFFSET);
                objectMapper.MapColumn(ref _endoffset, mpmedia.Columns.ENDOFFSET);
                objectMapper.MapColumn(ref _createdate, mpmedia.Columns.CREATEDATE);
                objectMapper.MapColumn(ref _flags, mpmedia.Columns.FLAGS);
                objectMapper.MapColumn(ref _externalmediaid, mpmedia.Columns.EXTERNALMEDIAID);
                objectMapper.MapColumn(ref _mediaservertype, mpmedia.Columns.MEDIASERVERTYPE);
            });
        }

        /// <summary>
        /// In cases where you want to use a max num key instead of an auto-incrementing or identity primary key, this will generate the next max num key, which will get saved in the object.
        /// <br />To use max num gen, the object MUST have a MaxNumKey set for at least one field that is specified in GetTableDefinition().
        /// <br />Primary keys that are identity or that are NOT integers will not support this method.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key has been assigned yet. A new object with mpmedianum 0 gets the
            // next key from KeyGenerator under LegacyKeys.MPMediaNum, while one already holding 42
            // keeps 42, so a repeated call does not request another key.
            if (this.mpmedianum == 0)
            {
                this.mpmedianum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPMediaNum);
            }
        }
        #endregion

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Initializes the Meldanix.Data.TableDefinition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Only mpmedianum is primary and carries a nonzero MaxNumKey, and no column is an
            // identity. Property holds the field name, so nameof(_mpmedianum) gives "_mpmedianum"
            // rather than the property name.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
            {
            new Meldanix.Data.ColumnDefinition("mpmedianum", Meldanix.Data.DataType.Integer) { Property = nameof(_mpmedianum), IsPrimary = true, IsIdentity = false, MaxNumKey = 853 },
            new Meldanix.Data.ColumnDefinition("mpmediaid", Meldanix.Data.DataType.Char, 64) { Property = nameof(_mpmediaid), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.Integer) { Property = nameof(_status), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("convertstatus", Meldanix.Data.DataType.Integer) { Property = nameof(_convertstatus), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("overlayitemnum", Meldanix.Data.DataType.Integer) { Property = nameof(_overlayitemnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("startoffset", Meldanix.Data.DataType.Integer) { Property = nameof(_startoffset), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("endoffset", Meldanix.Data.DataType.Integer) { Property = nameof(_endoffset), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("createdate", Meldanix.Data.DataType.DateTime) { Property = nameof(_createdate), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) { Property = nameof(_flags), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("externalmediaid", Meldanix.Data.DataType.Char, 255) { Property = nameof(_externalmediaid), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("mediaservertype", Meldanix.Data.DataType.Integer) { Property = nameof(_mediaservertype), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            // Index columns are taken by position: columns[0] is mpmedianum and columns[1] is
            // mpmediaid. Reordering the array above would change which columns the unique indices
            // mpmedia1 and mpmedia2 cover.
            Meldanix.Data.IndexDefinition[] indices = new Meldanix.Data.IndexDefinition[]
            {
            new Meldanix.Data.IndexDefinition("mpmedia1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, DbSpace.Index) { IsUnique = true},
            new Meldanix.Data.IndexDefinition("mpmedia2", new Meldanix.Data.ColumnDefinition[] { columns[1] }, DbSpace.Index) { IsUnique = true},
            };

            // The table name comes from nameof(mpmedia), the same value that TableName returns.
            return new Meldanix.Data.TableDefinition(nameof(mpmedia), columns, indices, Meldanix.Data.DbSpace.Table, typeof(mpmedia), "dranerel");
        }

    } // class mpmedia
} // namespace FenteLor
