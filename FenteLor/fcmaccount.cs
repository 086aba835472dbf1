/*
 * Maps one row of the fcmaccount table onto seven private fields and exposes them as properties.
 * The static table definition is built once by initTableDef and stored in _tableDef, and the
 * column objects in Columns are created against that same definition. InitializeColumns hands each
 * private field by reference to the mapper, paired with its column. Property setters route every
 * change through setFieldIfDifferent, and SetMaxnumKey fills the primary key only when it is still
 * zero.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [System.Serializable]
    public sealed class fcmaccount : DataObject
    {
        #region Fields
        private long _fcaccountnum;
        /// <summary>
        /// String fields start from the shared default rather than null, so a new object that is
        /// never loaded still holds that value.
        /// </summary>
        private string _fcaccountcode = Common.Default.ONBASE_DEFAULT_STRING;
        private long _fccompanynum;
        private string _fcdescription = Common.Default.ONBASE_DEFAULT_STRING;
        private long _active;
        private long _flags;
        private long _fcaccttypenum;
        private static String _tableName;
        #endregion Fields

        /// <summary>
        /// Every instance returns the same static definition built by initTableDef.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Public Properties
        public long fcaccountnum
        {
            get { return _fcaccountnum; }
            // All setters pass the column name as a literal, which must match the names in
            // Columns, ColumnNames and initTableDef.
            set { setFieldIfDifferent(ref _fcaccountnum, value, "fcaccountnum"); }
        }

        public string fcaccountcode
        {
            get { return _fcaccountcode; }
            set { setFieldIfDifferent(ref _fcaccountcode, value, "fcaccountcode"); }
        }

        public long fccompanynum
        {
            get { return _fccompanynum; }
            set { setFieldIfDifferent(ref _fccompanynum, value, "fccompanynum"); }
        }

        public string fcdescription
        {
            get { return _fcdescription; }
            set { setFieldIfDifferent(ref _fcdescription, value, "fcdescription"); }
        }

        public long active
        {
            get { return _active; }
            set { setFieldIfDifferent(ref _active, value, "active"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public long fcaccttypenum
        {
            get { return _fcaccttypenum; }
            set { setFieldIfDifferent(ref _fcaccttypenum, value, "fcaccttypenum"); }
        }

        ///<summary>
        /// fcmaccount - FCMAccount:Data
        ///</summary>
        public static String TableName
        {
            get
            {
                // Filled lazily on first read with the type name, which matches the table name
                // given in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(fcmaccount).Name;
                }
                return _tableName;
            }
        }
        #endregion Public Properties

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by ref, so the mapper reads and writes them directly without going
            // through the property setters and setFieldIfDifferent. The mapping order follows the
            // column order of the table definition.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._fcaccountnum, Columns.FCACCOUNTNUM);

                objectMapper.MapColumn(ref this._fcaccountcode, Columns.FCACCOUNTCODE);

                objectMapper.MapColumn(ref this._fccompanynum, Columns.FCCOMPANYNUM);

                objectMapper.MapColumn(ref this._fcdescription, Columns.FCDESCRIPTION);

                objectMapper.MapColumn(ref this._active, Columns.ACTIVE);

                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);

                objectMapper.MapColumn(ref this._fcaccttypenum, Columns.FCACCTTYPENUM);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero counts as no key yet, and a new instance starts with zero because long fields
            // default to it. For example, a new object with 0 gets a generated value, while a
            // loaded row holding 12 keeps 12.
            if (fcaccountnum == 0)
            {
                // The value is assigned through the property, so the change goes through
                // setFieldIfDifferent like any other edit.
                fcaccountnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCAccountNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Initialized when the class's static fields are set up, and Columns reads it when that
        /// nested class is first used.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            /// <summary>
            /// Each column binds to _tableDef, so initTableDef must not touch Columns, or it would
            /// read the definition while it is still null.
            /// </summary>
            public static readonly IntegerColumn FCACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>("fcaccountnum", _tableDef);
            public static readonly CharColumn FCACCOUNTCODE = DatabaseColumn.Create<CharColumn>("fcaccountcode", _tableDef);
            public static readonly IntegerColumn FCCOMPANYNUM = DatabaseColumn.Create<IntegerColumn>("fccompanynum", _tableDef);
            public static readonly CharColumn FCDESCRIPTION = DatabaseColumn.Create<CharColumn>("fcdescription", _tableDef);
            public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn FCACCTTYPENUM = DatabaseColumn.Create<IntegerColumn>("fcaccttypenum", _tableDef);
            /// <summary>
            /// Groups the seven columns in the same order as the table definition.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(FCACCOUNTNUM, FCACCOUNTCODE, FCCOMPANYNUM, FCDESCRIPTION, ACTIVE, FLAGS, FCACCTTYPENUM);
        }

        /// <summary>
        /// Plain string copies of the column names, which must stay equal to the literals used in
        /// Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string FCACCOUNTNUM = "fcaccountnum";
            public const string FCACCOUNTCODE = "fcaccountcode";
            public const string FCCOMPANYNUM = "fccompanynum";
            public const string FCDESCRIPTION = "fcdescription";
            public const string ACTIVE = "active";
            public const string FLAGS = "flags";
            public const string FCACCTTYPENUM = "fcaccttypenum";
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition fcaccountnum;
            fcaccountnum = new ColumnDefinition("fcaccountnum", DataType.Integer);
            // Property holds the private field's name as a string, so it must be kept in step if
            // that field is renamed.
            fcaccountnum.Property = "_fcaccountnum";
            fcaccountnum.IsPrimary = true;
            fcaccountnum.IsIdentity = false;
            // Only the key column gets a nonzero MaxNumKey, and every other column sets it to
            // zero.
            fcaccountnum.MaxNumKey = 561;
            ColumnDefinition fcaccountcode;
            // The code column is a variable character column limited to 50 characters, and the
            // description below is limited to 100.
            fcaccountcode = new ColumnDefinition("fcaccountcode", DataType.VarChar, 50);
            fcaccountcode.Property = "_fcaccountcode";
            fcaccountcode.IsPrimary = false;
            fcaccountcode.IsIdentity = false;
            fcaccountcode.MaxNumKey = 0;
            ColumnDefinition fccompanynum;
            fccompanynum = new ColumnDefinition("fccompanynum", DataType.Integer);
            fccompanynum.Property = "_fccompanynum";
            fccompanynum.IsPrimary = false;
            fccompanynum.IsIdentity = false;
            fccompanynum.MaxNumKey = 0;
            ColumnDefinition fcdescription;
            fcdescription = new ColumnDefinition("fcdescription", DataType.VarChar, 100);
            fcdescription.Property = "_fcdescription";
            fcdescription.IsPrimary = false;
            fcdescription.IsIdentity = false;
            fcdescription.MaxNumKey = 0;
            ColumnDefinition active;
            active = new ColumnDefinition("active", DataType.Integer);
            active.Property = "_active";
            active.IsPrimary = false;
            active.IsIdentity = false;
            active.MaxNumKey = 0;
            ColumnDefinition flags;
            flags = new ColumnDefinition("flags", DataType.Integer);
            flags.Property = "_flags";
            flags.IsPrimary = false;
            flags.IsIdentity = false;
            flags.MaxNumKey = 0;
            ColumnDefinition fcaccttypenum;
            fcaccttypenum = new ColumnDefinition("fcaccttypenum", DataType.Integer);
            fcaccttypenum.Property = "_fcaccttypenum";
            fcaccttypenum.IsPrimary = false;
            fcaccttypenum.IsIdentity = false;
            fcaccttypenum.MaxNumKey = 0;
            IndexDefinition[] indices;
            indices = new IndexDefinition[]
                {
                    new IndexDefinition("fcmaccount1", new ColumnDefinition[] {fcaccountnum}, DbSpace.None),
                    new IndexDefinition("fcmaccount2", new ColumnDefinition[] {fccompanynum}, DbSpace.None)
                };
            // Only the index on fcaccountnum is marked unique. The company index fcmaccount2 keeps
            // the default and may repeat values.
            indices[0].IsUnique = true;
            // The column array must list the same definitions, in the same order, that Columns.All
            // and InitializeColumns use.
            return new TableDefinition("fcmaccount", new ColumnDefinition[] {fcaccountnum, fcaccountcode, fccompanynum, fcdescription, active, flags, fcaccttypenum}, indices, DbSpace.None, typeof(fcmaccount), "dranerel");
        }

        /// <summary>
        /// Adds nothing of its own, so a new instance holds zeros and the default strings until it
        /// is mapped or its properties are set.
        /// </summary>
        public fcmaccount()
            : base()
        {
        }
    }


}
