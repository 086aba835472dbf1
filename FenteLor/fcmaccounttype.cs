/*
 * Describes the fcmaccounttype table to the data layer and carries one of its rows as an object.
 * The static definition from initTableDef is built first, the nested Columns objects bind to it,
 * and the map action in InitializeColumns pairs each backing field with one of those columns. The
 * public properties route caller edits through setFieldIfDifferent. A new object keeps
 * fcaccttypenum at zero until SetMaxnumKey draws a key from the shared key source.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of the fcmaccounttype table; fcaccttypenum is the key that
    /// fcmaccount.fcaccttypenum holds.
    /// </summary>
    [System.Serializable]
    public sealed class fcmaccounttype : DataObject
    {
        #region Fields
        /// <summary>
        /// Zero on a new object until a key is drawn or a row is loaded; SetMaxnumKey reads this
        /// value through its property to decide whether to draw a key.
        /// </summary>
        private long _fcaccttypenum;
        /// <summary>
        /// Starts at the shared default string rather than null, so a new object carries that
        /// default in fctitle until a title is set or loaded.
        /// </summary>
        private string _fctitle = Common.Default.ONBASE_DEFAULT_STRING;
        private long _fcentitynum;
        private long _fcstatus;
        /// <summary>
        /// Cache for TableName, filled on its first read.
        /// </summary>
        private static String _tableName;
        #endregion Fields

        /// <summary>
        /// Returns the one static definition, so every instance of this class reports the same
        /// table, columns and indices.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Public Properties
        public long fcaccttypenum
        {
            get { return _fcaccttypenum; }
            // A key assigned through this property goes through setFieldIfDifferent like any other
            // field, while the map action writes _fcaccttypenum directly.
            set { setFieldIfDifferent(ref _fcaccttypenum, value, "fcaccttypenum"); }
        }

        public string fctitle
        {
            get { return _fctitle; }
            set { setFieldIfDifferent(ref _fctitle, value, "fctitle"); }
        }

        public long fcentitynum
        {
            get { return _fcentitynum; }
            set { setFieldIfDifferent(ref _fcentitynum, value, "fcentitynum"); }
        }

        public long fcstatus
        {
            get { return _fcstatus; }
            set { setFieldIfDifferent(ref _fcstatus, value, "fcstatus"); }
        }

        ///<summary>
        /// fcmaccounttype - FCMAccountType:Data
        ///</summary>
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // typeof(fcmaccounttype).Name gives "fcmaccounttype", which matches the table
                    // name literal in initTableDef; the two are written separately, so a class
                    // rename would make them differ.
                    _tableName = typeof(fcmaccounttype).Name;
                }
                return _tableName;
            }
        }
        #endregion Public Properties

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance and passes each backing field by reference, so
            // the mapper reads or writes the field without the property setters; the four calls
            // follow the column order of initTableDef.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._fcaccttypenum, Columns.FCACCTTYPENUM);

                objectMapper.MapColumn(ref this._fctitle, Columns.FCTITLE);

                objectMapper.MapColumn(ref this._fcentitynum, Columns.FCENTITYNUM);

                objectMapper.MapColumn(ref this._fcstatus, Columns.FCSTATUS);
            });
        }

        /// <summary>
        /// Assigns a key only while fcaccttypenum is still zero; a nonzero key is left alone.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (fcaccttypenum == 0)
            {
                // Uses the FCAccountTypeNum counter of the shared key source, so this key sequence
                // is separate from the account sequence.
                fcaccttypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCAccountTypeNum);
            }
        }

        /// <summary>
        /// Fixed at false, the same value every data object in these files returns.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Must be initialized before the nested Columns class, whose fields read _tableDef when
        /// they are created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Each column object here is created with _tableDef, so the first use of Columns reads the
        /// outer class's static definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn FCACCTTYPENUM = DatabaseColumn.Create<IntegerColumn>("fcaccttypenum", _tableDef);
            public static readonly CharColumn FCTITLE = DatabaseColumn.Create<CharColumn>("fctitle", _tableDef);
            public static readonly IntegerColumn FCENTITYNUM = DatabaseColumn.Create<IntegerColumn>("fcentitynum", _tableDef);
            public static readonly IntegerColumn FCSTATUS = DatabaseColumn.Create<IntegerColumn>("fcstatus", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(FCACCTTYPENUM, FCTITLE, FCENTITYNUM, FCSTATUS);
        }

        /// <summary>
        /// Compile-time copies of the column names; each must match the literal used in Columns and
        /// initTableDef, since nothing here ties them together.
        /// </summary>
        public static class ColumnNames
        {
            public const string FCACCTTYPENUM = "fcaccttypenum";
            public const string FCTITLE = "fctitle";
            public const string FCENTITYNUM = "fcentitynum";
            public const string FCSTATUS = "fcstatus";
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition fcaccttypenum;
            fcaccttypenum = new ColumnDefinition("fcaccttypenum", DataType.Integer);
            fcaccttypenum.Property = "_fcaccttypenum";
            // Not an identity column: inserts depend on SetMaxnumKey having set a nonzero key
            // first.
            fcaccttypenum.IsPrimary = true;
            fcaccttypenum.IsIdentity = false;
            // Only the key column gets a nonzero MaxNumKey; the other three columns set 0.
            fcaccttypenum.MaxNumKey = 880;
            ColumnDefinition fctitle;
            // Titles hold at most 255 characters.
            fctitle = new ColumnDefinition("fctitle", DataType.VarChar, 255);
            fctitle.Property = "_fctitle";
            fctitle.IsPrimary = false;
            fctitle.IsIdentity = false;
            fctitle.MaxNumKey = 0;
            ColumnDefinition fcentitynum;
            fcentitynum = new ColumnDefinition("fcentitynum", DataType.Integer);
            fcentitynum.Property = "_fcentitynum";
            fcentitynum.IsPrimary = false;
            fcentitynum.IsIdentity = false;
            fcentitynum.MaxNumKey = 0;
            ColumnDefinition fcstatus;
            fcstatus = new ColumnDefinition("fcstatus", DataType.Integer);
            fcstatus.Property = "_fcstatus";
            fcstatus.IsPrimary = false;
            fcstatus.IsIdentity = false;
            fcstatus.MaxNumKey = 0;
            IndexDefinition[] indices;
            indices = new IndexDefinition[]
                {
                    new IndexDefinition("fcmaccounttype1", new ColumnDefinition[] {fcaccttypenum}, DbSpace.None),
                    new IndexDefinition("fcmaccounttype2", new ColumnDefinition[] {fcentitynum}, DbSpace.None)
                };
            // Only fcmaccounttype1 is unique; many account types may share one fcentitynum.
            indices[0].IsUnique = true;
            // Keep this column order in step with Columns.All and the map action.
            return new TableDefinition("fcmaccounttype", new ColumnDefinition[] {fcaccttypenum, fctitle, fcentitynum, fcstatus}, indices, DbSpace.None, typeof(fcmaccounttype), "dranerel");
        }

        /// <summary>
        /// Leaves every field at its initializer: numeric fields at 0, so fcaccttypenum stays
        /// unassigned, and fctitle at the shared default string.
        /// </summary>
        public fcmaccounttype()
            : base()
        {
        }
    }


}
