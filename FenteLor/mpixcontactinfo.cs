/*
 * Describes the mpixcontactinfo table and holds one of its rows as a DataObject with seven typed
 * fields. initTableDef builds the table layout (columns, indices and a single primary key) once
 * during static initialization and keeps it in _tableDef. The nested Columns class then creates
 * typed column handles bound to that definition. InitializeColumns registers an action that pairs
 * each private field, by reference, with its Columns entry. The public properties read those
 * fields directly and write them through setFieldIfDifferent. SetMaxnumKey fills the primary key
 * from the key generator, but only while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This the generated DataObject class for the table mpixcontactinfo.
    /// </summary>
    [Serializable]
    public sealed class mpixcontactinfo : DataObject
    {
        #region SQL Statements

        /// <summary>
        /// Typed column handles, each created against _tableDef. Reading _tableDef here forces the
        /// outer class's static initializer to run first, so the definition exists before any
        /// handle is made.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn PTCONTACTTYPE = DatabaseColumn.Create<IntegerColumn>("ptcontacttype", _tableDef);
            public static readonly CharColumn PTCONTACTTEXT = DatabaseColumn.Create<CharColumn>("ptcontacttext", _tableDef);
            public static readonly DateTimeColumn STARTDATE = DatabaseColumn.Create<DateTimeColumn>("startdate", _tableDef);
            public static readonly DateTimeColumn STOPDATE = DatabaseColumn.Create<DateTimeColumn>("stopdate", _tableDef);
            public static readonly IntegerColumn MPICONTACTINFONUM = DatabaseColumn.Create<IntegerColumn>("mpicontactinfonum", _tableDef);

            /// <summary>
            /// Lists the same seven handles in the order the definition declares them. A new column
            /// has to be added here as well as above.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                                                               {MPINUM, STATUS, PTCONTACTTYPE, PTCONTACTTEXT, STARTDATE, STOPDATE, MPICONTACTINFONUM});
        }

        /// <summary>
        /// Plain string copies of the names used in Columns and initTableDef. All three places
        /// spell each column identically.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPINUM = "mpinum";
            public const string STATUS = "status";
            public const string PTCONTACTTYPE = "ptcontacttype";
            public const string PTCONTACTTEXT = "ptcontacttext";
            public const string STARTDATE = "startdate";
            public const string STOPDATE = "stopdate";
            public const string MPICONTACTINFONUM = "mpicontactinfonum";
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Fields start from their declared initializers. The key is left at zero until
        /// SetMaxnumKey assigns one.
        /// </summary>
        public mpixcontactinfo(): base()
        {
        }

        #endregion
        #region Internal Members

        /// <summary>
        /// Builds the fixed layout: seven columns in array order, each naming its backing field in
        /// Property, then two indices that refer to entries of that same array by position.
        /// Reordering the array therefore means renumbering the index lists too.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
                ColumnDefinition[] columns = new ColumnDefinition[7];
                columns[0] = new ColumnDefinition("mpinum", DataType.INTEGER);
                columns[0].Property = "_mpinum";
                columns[0].IsPrimary = false;
                columns[0].IsIdentity = false;
                columns[0].MaxNumKey = 0;
                columns[1] = new ColumnDefinition("status", DataType.INTEGER);
                columns[1].Property = "_status";
                columns[1].IsPrimary = false;
                columns[1].IsIdentity = false;
                columns[1].MaxNumKey = 0;
                columns[2] = new ColumnDefinition("ptcontacttype", DataType.INTEGER);
                columns[2].Property = "_ptcontacttype";
                columns[2].IsPrimary = false;
                columns[2].IsIdentity = false;
                columns[2].MaxNumKey = 0;
                // The contact text is the only character column and is declared 255 long.
                columns[3] = new ColumnDefinition("ptcontacttext", DataType.CHAR, 255);
                columns[3].Property = "_ptcontacttext";
                columns[3].IsPrimary = false;
                columns[3].IsIdentity = false;
                columns[3].MaxNumKey = 0;
                columns[4] = new ColumnDefinition("startdate", DataType.DATETIME);
                columns[4].Property = "_startdate";
                columns[4].IsPrimary = false;
                columns[4].IsIdentity = false;
                columns[4].MaxNumKey = 0;
                columns[5] = new ColumnDefinition("stopdate", DataType.DATETIME);
                columns[5].Property = "_stopdate";
                columns[5].IsPrimary = false;
                columns[5].IsIdentity = false;
                columns[5].MaxNumKey = 0;
                // mpicontactinfonum is the sole primary-key column and the only one given a
                // nonzero MaxNumKey; every other column keeps 0.
                columns[6] = new ColumnDefinition("mpicontactinfonum", DataType.INTEGER);
                columns[6].Property = "_mpicontactinfonum";
                columns[6].IsPrimary = true;
                columns[6].IsIdentity = false;
                columns[6].MaxNumKey = 1241;

                IndexDefinition[] indices = new IndexDefinition[2];
                // Composite index over mpinum, status and ptcontacttype, in that order.
                indices[0] = new IndexDefinition("mpixcontactinfo1", new ColumnDefinition[] {
                    columns[0],
                    columns[1],
                    columns[2]
                    }, DbSpace.INDEX);

                // The second index covers only the primary-key column.
                indices[1] = new IndexDefinition("mpixcontactinfo2", new ColumnDefinition[] {
                    columns[6]
                    }, DbSpace.INDEX);


                return new TableDefinition("mpixcontactinfo", columns, indices, DbSpace.DATA, typeof(mpixcontactinfo), "dranerel");
        }

        /// <summary>
        /// Built once per type, when the class is first used, and shared by every instance and by
        /// the Columns handles.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
        #region Public Interface

        private static string _tableName;

        /// <summary>
        /// Computed on first read from the type's name and then cached. It gives "mpixcontactinfo",
        /// the same text passed to TableDefinition, but it never reads _tableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(mpixcontactinfo).Name;
                }
                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each field is passed by ref, so the mapper reaches the field itself rather than a copy
        /// of its value. The seven calls line up one-to-one with Columns.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _ptcontacttype, Columns.PTCONTACTTYPE);
                objectMapper.MapColumn(ref _ptcontacttext, Columns.PTCONTACTTEXT);
                objectMapper.MapColumn(ref _startdate, Columns.STARTDATE);
                objectMapper.MapColumn(ref _stopdate, Columns.STOPDATE);
                objectMapper.MapColumn(ref _mpicontactinfonum, Columns.MPICONTACTINFONUM);
            });
        }

        /// <summary>
        /// With mpicontactinfonum still 0, a key is drawn for the given data source and assigned
        /// through the property. With it already 57, nothing happens, so a key that is already set
        /// is never replaced.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (mpicontactinfonum == 0)
            {
                mpicontactinfonum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPIContactInfoNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion
        #region Properties Members

        /// <summary>
        /// Numeric fields start at 0, which for _mpicontactinfonum is the value SetMaxnumKey tests
        /// for. Text and dates start from shared defaults in Common.Default instead of null or
        /// DateTime.MinValue.
        /// </summary>
        private long _mpinum;
        private long _status;
        private long _ptcontacttype;
        private string _ptcontacttext = Common.Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _startdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _stopdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _mpicontactinfonum;

        public long mpinum
        {
            get
            {
                return _mpinum;
            }
            set
            {
                // Each setter hands the field, the new value and the column name to
                // setFieldIfDifferent rather than assigning directly. The name matches the column
                // name in initTableDef.
                setFieldIfDifferent(ref _mpinum, value, "mpinum");
            }
        }

        public long status
        {
            get
            {
                return _status;
            }
            set
            {
                setFieldIfDifferent(ref _status, value, "status");
            }
        }

        public long ptcontacttype
        {
            get
            {
                return _ptcontacttype;
            }
            set
            {
                setFieldIfDifferent(ref _ptcontacttype, value, "ptcontacttype");
            }
        }

        public string ptcontacttext
        {
            get
            {
                return _ptcontacttext;
            }
            set
            {
                setFieldIfDifferent(ref _ptcontacttext, value, "ptcontacttext");
            }
        }

        public System.DateTime startdate
        {
            get
            {
                return _startdate;
            }
            set
            {
                setFieldIfDifferent(ref _startdate, value, "startdate");
            }
        }

        public System.DateTime stopdate
        {
            get
            {
                return _stopdate;
            }
            set
            {
                setFieldIfDifferent(ref _stopdate, value, "stopdate");
            }
        }

        public long mpicontactinfonum
        {
            get
            {
                return _mpicontactinfonum;
            }
            set
            {
                // Setting a nonzero value before SetMaxnumKey runs keeps that value as the key.
                setFieldIfDifferent(ref _mpicontactinfonum, value, "mpicontactinfonum");
            }
        }

        #endregion
    }
}
