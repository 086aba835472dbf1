/*
 * Describes the fcmappsettings table and holds one of its rows, a name, a text value and a flags
 * number under a numeric key. The static definition from initTableDef is built first, the nested
 * Columns objects bind to it, and InitializeColumns maps each backing field to one of them. The
 * properties send caller edits through setFieldIfDifferent. A new object's key stays zero until
 * SetMaxnumKey draws one.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of fcmappsettings, holding one named setting value; fcappsettingnum is the
    /// primary key.
    /// </summary>
    [System.Serializable]
    public sealed class fcmappsettings : DataObject
    {
        #region Fields
        /// <summary>
        /// Zero on a new object; SetMaxnumKey draws a key only while it stays zero, so a key
        /// assigned by the caller first is kept.
        /// </summary>
        private long _fcappsettingnum;
        /// <summary>
        /// Both strings start at the shared default string, not null, until they are set or loaded.
        /// </summary>
        private string _fcsettingname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _fcsettingvalue = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private static String _tableName;
        #endregion Fields

        /// <summary>
        /// Returns the shared static definition, so all instances describe the same table.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Public Properties
        public long fcappsettingnum
        {
            get { return _fcappsettingnum; }
            set { setFieldIfDifferent(ref _fcappsettingnum, value, "fcappsettingnum"); }
        }

        public string fcsettingname
        {
            get { return _fcsettingname; }
            set { setFieldIfDifferent(ref _fcsettingname, value, "fcsettingname"); }
        }

        public string fcsettingvalue
        {
            get { return _fcsettingvalue; }
            set { setFieldIfDifferent(ref _fcsettingvalue, value, "fcsettingvalue"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        ///<summary>
        /// fcmappsettings - FCMAppSettings:Data
        ///</summary>
        public static String TableName
        {
            get
            {
                // Built once from the class name, so the table name follows any rename of the
                // class.
                if (_tableName == null)
                {
                    // Yields "fcmappsettings", matching the table name literal in initTableDef.
                    _tableName = typeof(fcmappsettings).Name;
                }
                return _tableName;
            }
        }
        #endregion Public Properties

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call passes a backing field by reference, so loaded values bypass the
            // property setters; the four calls follow the column order of initTableDef.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._fcappsettingnum, Columns.FCAPPSETTINGNUM);

                objectMapper.MapColumn(ref this._fcsettingname, Columns.FCSETTINGNAME);

                objectMapper.MapColumn(ref this._fcsettingvalue, Columns.FCSETTINGVALUE);

                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Draws a key only when fcappsettingnum is zero, so the key of a setting never changes
        /// once assigned.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (fcappsettingnum == 0)
            {
                // Uses the FCAppSettingNum counter of the shared key source.
                fcappsettingnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCAppSettingNum);
            }
        }

        /// <summary>
        /// Fixed at false, as in the other data objects in these files.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Built before the nested Columns class because its fields read _tableDef when they are
        /// created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Two CharColumn and two IntegerColumn objects, following the VarChar and Integer types in
        /// initTableDef; each name must exist there.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn FCAPPSETTINGNUM = DatabaseColumn.Create<IntegerColumn>("fcappsettingnum", _tableDef);
            public static readonly CharColumn FCSETTINGNAME = DatabaseColumn.Create<CharColumn>("fcsettingname", _tableDef);
            public static readonly CharColumn FCSETTINGVALUE = DatabaseColumn.Create<CharColumn>("fcsettingvalue", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(FCAPPSETTINGNUM, FCSETTINGNAME, FCSETTINGVALUE, FLAGS);
        }

        /// <summary>
        /// Compile-time copies of the four column names; keep them equal to the literals in Columns
        /// and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string FCAPPSETTINGNUM = "fcappsettingnum";
            public const string FCSETTINGNAME = "fcsettingname";
            public const string FCSETTINGVALUE = "fcsettingvalue";
            public const string FLAGS = "flags";
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition fcappsettingnum;
            fcappsettingnum = new ColumnDefinition("fcappsettingnum", DataType.Integer);
            fcappsettingnum.Property = "_fcappsettingnum";
            // Not an identity column; SetMaxnumKey must assign the key before insert.
            fcappsettingnum.IsPrimary = true;
            fcappsettingnum.IsIdentity = false;
            // The one nonzero MaxNumKey in this table; the three other columns set 0.
            fcappsettingnum.MaxNumKey = 611;
            ColumnDefinition fcsettingname;
            // Setting names hold at most 100 characters and values at most 255.
            fcsettingname = new ColumnDefinition("fcsettingname", DataType.VarChar, 100);
            fcsettingname.Property = "_fcsettingname";
            fcsettingname.IsPrimary = false;
            fcsettingname.IsIdentity = false;
            fcsettingname.MaxNumKey = 0;
            ColumnDefinition fcsettingvalue;
            fcsettingvalue = new ColumnDefinition("fcsettingvalue", DataType.VarChar, 255);
            fcsettingvalue.Property = "_fcsettingvalue";
            fcsettingvalue.IsPrimary = false;
            fcsettingvalue.IsIdentity = false;
            fcsettingvalue.MaxNumKey = 0;
            ColumnDefinition flags;
            flags = new ColumnDefinition("flags", DataType.Integer);
            flags.Property = "_flags";
            flags.IsPrimary = false;
            flags.IsIdentity = false;
            flags.MaxNumKey = 0;
            IndexDefinition[] indices;
            // A single index on the key; no index covers fcsettingname, so nothing in this
            // definition keeps two rows from sharing a name, and a lookup by name has no index to
            // use.
            indices = new IndexDefinition[]
                {
                    new IndexDefinition("fcmappsettings1", new ColumnDefinition[] {fcappsettingnum}, DbSpace.None)
                };
            // indices[0] is the only index, so the key column is the only one declared unique.
            indices[0].IsUnique = true;
            // Keep this column order in step with Columns.All and the map action.
            return new TableDefinition("fcmappsettings", new ColumnDefinition[] {fcappsettingnum, fcsettingname, fcsettingvalue, flags}, indices, DbSpace.None, typeof(fcmappsettings), "dranerel");
        }

        /// <summary>
        /// Fields keep their initializers: numbers at 0, so there is no key yet, and both strings
        /// at the shared default.
        /// </summary>
        public fcmappsettings()
            : base()
        {
        }
    }


}
