/*
 * Maps one row of the gibiopprtytype table to an object holding its own numeric key, a second
 * numeric column giproctypenum, a 20-character priority column, and seqnum and flags. initTableDef
 * builds the static table definition once, and both GetTableDefinition and the Columns descriptors
 * draw on it. InitializeColumns gives the mapper refs to the backing fields, and the properties
 * route writes through the base class with the matching column-name constant. SetMaxnumKey
 * supplies a legacy key only when gibiopprtytypenum is still zero. The definition declares a
 * unique index on the key and a second, non-unique index on giproctypenum.
 */
using Meldanix.Data;
using System;

// Warning 1591: Ignore missing XML comments
#pragma warning disable 1591

namespace FenteLor
{
    /// <summary>
    /// Sealed and serializable; the table definition is static and shared, so it is not part of any
    /// instance's state.
    /// </summary>
    [Serializable()]
    public sealed class gibiopprtytype : DataObject
    {
        #region "Column Name Constants"
        
        /// <summary>
        /// Column names handed to the base class by the setters; each must equal the name given to
        /// its column in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string GIBIOPPRTYTYPENUM = "gibiopprtytypenum";
            public const string GIPROCTYPENUM = "giproctypenum";
            public const string GIBIOPSYPRIORITY = "gibiopsypriority";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
        }

        #endregion
        
        #region "Columns (Deprecated)"
        
        /// <summary>
        /// Every descriptor here reads _tableDef, so the first access to this nested class forces
        /// the outer static initializer to run initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn GIBIOPPRTYTYPENUM =
                DatabaseColumn.Create<IntegerColumn>("gibiopprtytypenum", _tableDef);
            public static readonly IntegerColumn GIPROCTYPENUM =
                DatabaseColumn.Create<IntegerColumn>("giproctypenum", _tableDef);
            public static readonly CharColumn GIBIOPSYPRIORITY =
                DatabaseColumn.Create<CharColumn>("gibiopsypriority", _tableDef);
            public static readonly IntegerColumn SEQNUM =
                DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FLAGS =
                DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// In this table seqnum comes before flags, and All keeps that order, matching colAry.
            /// </summary>
            public static readonly AllColumns All =
                DatabaseColumn.Create(GIBIOPPRTYTYPENUM, GIPROCTYPENUM, GIBIOPSYPRIORITY, SEQNUM, FLAGS);
        }
        
        #endregion
        #region Fields

        /// <summary>
        /// A value of zero marks an object whose key has not been assigned; SetMaxnumKey checks for
        /// exactly that.
        /// </summary>
        private long _gibiopprtytypenum;
        private long _giproctypenum;
        /// <summary>
        /// Starts at the shared default string, not null, so reading gibiopsypriority on a new
        /// object returns that default.
        /// </summary>
        private string _gibiopsypriority = Common.Default.ONBASE_DEFAULT_STRING;
        private long _seqnum;
        private long _flags;

        #endregion

        #region Table Definition

        /// <summary>
        /// The static initializer runs initTableDef once per type, and every GetTableDefinition
        /// call returns this same object.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Schema Table Definition Entries

        /// <summary>
        /// Gets/sets the value of the gibiopprtytypenum database field.
        /// </summary>
        public long gibiopprtytypenum
        {
            get
            {
                return this._gibiopprtytypenum;
            }
            set
            {
                // The setter passes a ref to the field plus the column-name constant to the base
                // class instead of assigning directly; the other four properties do the same.
                base.setFieldIfDifferent(ref this._gibiopprtytypenum, value, ColumnNames.GIBIOPPRTYTYPENUM);
            }
        }

        /// <summary>
        /// Gets/sets the value of the giproctypenum database field.
        /// </summary>
        public long giproctypenum
        {
            get
            {
                return this._giproctypenum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._giproctypenum, value, ColumnNames.GIPROCTYPENUM);
            }
        }

        /// <summary>
        /// Gets/sets the value of the gibiopsypriority database field.
        /// </summary>
        public string gibiopsypriority
        {
            get
            {
                return this._gibiopsypriority;
            }
            set
            {
                base.setFieldIfDifferent(ref this._gibiopsypriority, value, ColumnNames.GIBIOPSYPRIORITY);
            }
        }

        /// <summary>
        /// Gets/sets the value of the seqnum database field.
        /// </summary>
        public long seqnum
        {
            get
            {
                return this._seqnum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._seqnum, value, ColumnNames.SEQNUM);
            }
        }

        /// <summary>
        /// Gets/sets the value of the flags database field.
        /// </summary>
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                base.setFieldIfDifferent(ref this._flags, value, ColumnNames.FLAGS);
            }
        }

        #endregion
        #region TableName

        /// <summary>
        /// Left null until TableName is first read, then kept for later calls.
        /// </summary>
        private static string _tableName = null;

        /// <summary>
        /// Gets the name of the database table with which this DataObject is associated.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // typeof(gibiopprtytype).Name gives "gibiopprtytype", matching the literal
                    // table name in initTableDef only while the class keeps that name. Concurrent
                    // first reads would each assign the same string.
                    _tableName = typeof(gibiopprtytype).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Mapping to the Database


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Refs to the private fields are handed over, so values the mapper sets skip the
            // property setters and setFieldIfDifferent.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref _gibiopprtytypenum, gibiopprtytype.Columns.GIBIOPPRTYTYPENUM);
                                     objectMapper.MapColumn(ref _giproctypenum, gibiopprtytype.Columns.GIPROCTYPENUM);
                                     objectMapper.MapColumn(ref _gibiopsypriority, gibiopprtytype.Columns.GIBIOPSYPRIORITY);
                                     objectMapper.MapColumn(ref _seqnum, gibiopprtytype.Columns.SEQNUM);
                                     objectMapper.MapColumn(ref _flags, gibiopprtytype.Columns.FLAGS);
                                 });
        }

        #endregion

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the only value replaced: a new object with key 0 receives a generated key
            // for dataSourceName, while an object already set to 7 keeps 7. Writing through the
            // property means the new key is reported like any other change.
            if (this.gibiopprtytypenum == 0) {
                this.gibiopprtytypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIBiopPrtyTypeNum);
            }
        }

        /// <summary>
        /// Returns false for every instance.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Initializes the table definition for this class.  This will be called only once.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The Property strings have to match the private field names letter for letter, since
            // the compiler does not check them.
            ColumnDefinition[] colAry = new ColumnDefinition[5];
            colAry[0] = new ColumnDefinition("gibiopprtytypenum", DataType.Integer);
            colAry[0].Property = "_gibiopprtytypenum";
            colAry[0].IsPrimary = true;
            colAry[0].IsIdentity = false;
            // Only the key column has a nonzero MaxNumKey; every other column is given 0.
            colAry[0].MaxNumKey = 790;
            colAry[1] = new ColumnDefinition("giproctypenum", DataType.Integer);
            colAry[1].Property = "_giproctypenum";
            colAry[1].IsPrimary = false;
            colAry[1].IsIdentity = false;
            colAry[1].MaxNumKey = 0;
            // The third argument sets the Char width, 20 characters for gibiopsypriority.
            colAry[2] = new ColumnDefinition("gibiopsypriority", DataType.Char, 20);
            colAry[2].Property = "_gibiopsypriority";
            colAry[2].IsPrimary = false;
            colAry[2].IsIdentity = false;
            colAry[2].MaxNumKey = 0;
            colAry[3] = new ColumnDefinition("seqnum", DataType.Integer);
            colAry[3].Property = "_seqnum";
            colAry[3].IsPrimary = false;
            colAry[3].IsIdentity = false;
            colAry[3].MaxNumKey = 0;
            colAry[4] = new ColumnDefinition("flags", DataType.Integer);
            colAry[4].Property = "_flags";
            colAry[4].IsPrimary = false;
            colAry[4].IsIdentity = false;
            colAry[4].MaxNumKey = 0;

            IndexDefinition[] indexAry = new IndexDefinition[2];
            // Built from the same ColumnDefinition instance as colAry[0]; IsUnique makes the key
            // column unique.
            indexAry[0] = new IndexDefinition("gibiopprtytype1", new ColumnDefinition[]{colAry[0]}, DbSpace.Index);
            indexAry[0].IsUnique = true;
            // IsUnique is not set on this second index, so several rows may share one
            // giproctypenum value.
            indexAry[1] = new IndexDefinition("gibiopprtytype2", new ColumnDefinition[]{colAry[1]}, DbSpace.Index);

            // Uses a literal table name rather than TableName, and passes the class type so the
            // definition refers back to gibiopprtytype.
            return new TableDefinition("gibiopprtytype", colAry, indexAry, DbSpace.Table, typeof(gibiopprtytype), "dranerel");
        }
    }
}
