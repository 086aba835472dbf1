/*
 * Maps one row of the statusstep table onto an object. Six private fields mirror the table's
 * columns, and each property setter hands its new value and column name to setFieldIfDifferent.
 * The static definition from initTableDef is shared by every instance and is what the Columns
 * descriptors are bound to. InitializeColumns gives a mapper direct access to the fields. Before a
 * new row is saved, SetMaxnumKey fills the key from the legacy key generator if it is still 0.
 */
using Meldanix.ADCU;
using Meldanix.Data;
using System;
using System.Xml.Linq;

namespace FenteLor
{
    /// <summary>
    /// Table of status steps, keyed on statusstepnum. Its obblobnum refers to rows in
    /// statusstepblob, which hold the step data in chunks.
    /// </summary>
    [Serializable()]
    public sealed class statusstep : DataObject
    {
        /// <summary>
        /// Primary key value. It stays 0 until it is set or drawn, and SetMaxnumKey treats 0 as
        /// meaning no key has been assigned yet.
        /// </summary>
        private long _statusstepnum;
        /// <summary>
        /// Starts at the shared default string rather than null, while the long fields start at 0.
        /// initTableDef declares this column as Char with length 100.
        /// </summary>
        private string _statusname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _scanprocessxsqnum;
        private long _statusnum;
        private long _actionnum;
        private long _obblobnum;
        /// <summary>
        /// Must come before Columns, whose static initializers read it while the class is set up.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Each descriptor is created from its column name and _tableDef, so each name here must
        /// match a ColumnDefinition name in initTableDef.
        /// </summary>
        public static class Columns 
        {
            public static readonly IntegerColumn STATUSSTEPNUM = DatabaseColumn.Create<IntegerColumn>("statusstepnum", _tableDef);
            public static readonly CharColumn STATUSNAME = DatabaseColumn.Create<CharColumn>("statusname", _tableDef);
            public static readonly IntegerColumn SCANPROCESSXSQNUM = DatabaseColumn.Create<IntegerColumn>("scanprocessxsqnum", _tableDef);
            public static readonly IntegerColumn STATUSNUM = DatabaseColumn.Create<IntegerColumn>("statusnum", _tableDef);
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            /// <summary>
            /// Groups the six columns in the same order as the fields and as the definition array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                STATUSSTEPNUM,
                STATUSNAME,
                SCANPROCESSXSQNUM,
                STATUSNUM,
                ACTIONNUM,
                OBBLOBNUM
            });
        }

        /// <summary>
        /// The same names as compile-time constants. The setters use these to name the column they
        /// change.
        /// </summary>
        public static class ColumnNames 
        {
            public const string STATUSSTEPNUM = "statusstepnum";
            public const string STATUSNAME = "statusname";
            public const string SCANPROCESSXSQNUM = "scanprocessxsqnum";
            public const string STATUSNUM = "statusnum";
            public const string ACTIONNUM = "actionnum";
            public const string OBBLOBNUM = "obblobnum";
        }

        /// <summary>
        /// Returns the static definition, so every instance answers with the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Assigning a nonzero key to a new record keeps SetMaxnumKey from drawing one.
        /// </summary>
        public long statusstepnum {
            get {
                return _statusstepnum;
            }
            set {
                setFieldIfDifferent(ref _statusstepnum, value, ColumnNames.STATUSSTEPNUM);
            }
        }

        public string statusname {
            get {
                return _statusname;
            }
            set {
                setFieldIfDifferent(ref _statusname, value, ColumnNames.STATUSNAME);
            }
        }

        public long scanprocessxsqnum {
            get {
                return _scanprocessxsqnum;
            }
            set {
                setFieldIfDifferent(ref _scanprocessxsqnum, value, ColumnNames.SCANPROCESSXSQNUM);
            }
        }

        public long statusnum {
            get {
                return _statusnum;
            }
            set {
                setFieldIfDifferent(ref _statusnum, value, ColumnNames.STATUSNUM);
            }
        }

        public long actionnum {
            get {
                return _actionnum;
            }
            set {
                setFieldIfDifferent(ref _actionnum, value, ColumnNames.ACTIONNUM);
            }
        }

        public long obblobnum {
            get {
                return _obblobnum;
            }
            set {
                setFieldIfDifferent(ref _obblobnum, value, ColumnNames.OBBLOBNUM);
            }
        }

        /// <summary>
        /// Filled on first read of TableName and reused after that.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Gives the class name, "statusstep", which matches the name passed to TableDefinition in
        /// initTableDef. Renaming the class would change this value but not the definition's name.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(statusstep).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The map action passes each field by ref, so the mapper reads and writes the backing
        /// fields directly without going through the property setters. The six calls follow the
        /// order of Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _statusstepnum, Columns.STATUSSTEPNUM);
                objectMapper.MapColumn(ref _statusname, Columns.STATUSNAME);
                objectMapper.MapColumn(ref _scanprocessxsqnum, Columns.SCANPROCESSXSQNUM);
                objectMapper.MapColumn(ref _statusnum, Columns.STATUSNUM);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                });
        }

        /// <summary>
        /// dataSourceName chooses the source the generator draws the new key from. A record that
        /// already has a key ignores it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a record whose key is still 0 draws a new key; an existing statusstepnum is
            // never replaced.
            if ((statusstepnum == 0)) {
                // The local shadows the property, so the next line must use this. to assign the
                // property.
                long statusstepnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.StatusStepNum);
                // Going through the setter marks statusstepnum as changed, so the drawn key is
                // written on save.
                this.statusstepnum = statusstepnum;
            }
        }
        
        public override bool UseNonStandardKeyGeneration {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Runs once, while the class is set up, through the _tableDef initializer. Each Property
        /// string names the backing field of its column, so renaming a field means changing the
        /// matching string as well.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("statusstepnum", DataType.Long) {
                    // The MaxNumKey on the key column sets it apart from the other columns, which
                    // all use 0.
                    Property = "_statusstepnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1129},
                new ColumnDefinition("statusname", DataType.Char, 100) {
                    Property = "_statusname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("scanprocessxsqnum", DataType.Long) {
                    Property = "_scanprocessxsqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("statusnum", DataType.Long) {
                    Property = "_statusnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("actionnum", DataType.Long) {
                    Property = "_actionnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("obblobnum", DataType.Long) {
                    Property = "_obblobnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0}};
            // Indexes refer to columns by array position: 0 is statusstepnum, 2 scanprocessxsqnum,
            // 3 statusnum and 4 actionnum. Reordering the array changes what each index covers.
            TableDefinition retVal = new TableDefinition("statusstep", columns,
            new IndexDefinition[] {new IndexDefinition("statusstep1", new ColumnDefinition[] {
                            columns[0]}, DbSpace.ONBASE)
                {
                    // Only statusstep1 is unique; statusstep2, 3 and 4 allow duplicates.
                    IsUnique = true}, new IndexDefinition("statusstep2", new ColumnDefinition[] {
                            columns[0], columns[2], columns[4]}, DbSpace.ONBASE), new IndexDefinition("statusstep3", new ColumnDefinition[] {
                            columns[2], columns[3]}, DbSpace.ONBASE), new IndexDefinition("statusstep4", new ColumnDefinition[] {
                            columns[4]}, DbSpace.ONBASE)},
            DbSpace.ONBASE,
            typeof(statusstep),
            "dranerel");
            // Each call builds a new TableDefinition. Calling this again produces a separate
            // object, not the one cached in _tableDef.
            return retVal;
        }
    }
}
