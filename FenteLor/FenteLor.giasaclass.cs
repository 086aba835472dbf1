/*
 * Maps one row of the giasaclass table to an object with five fields: a numeric key, two
 * fixed-width character columns and two integer columns. initTableDef builds one static table
 * definition when the class is first used, and both GetTableDefinition and the Columns descriptors
 * read it. InitializeColumns hands the mapper refs to the private fields, while the public
 * properties read those fields and send writes through the base class together with a column-name
 * constant. Before a new row needs its key, SetMaxnumKey fills a zero giasaclassnum from the
 * legacy key generator and leaves any nonzero key untouched.
 */
using Meldanix.Data;
using System;

// Warning 1591: Ignore missing XML comments
#pragma warning disable 1591

namespace FenteLor
{
    /// <summary>
    /// Sealed and serializable; the table definition is static, so every instance shares one copy
    /// instead of holding its own.
    /// </summary>
    [Serializable()]
    public sealed class giasaclass : DataObject
    {
        #region "Column Name Constants"
        
        /// <summary>
        /// String names the property setters pass to the base class, so each write is reported
        /// under the same name its column has in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string GIASACLASSNUM = "giasaclassnum";
            public const string ASACODE = "asacode";
            public const string ASADESCRIPTION = "asadescription";
            public const string FLAGS = "flags";
            public const string SEQNUM = "seqnum";
        }

        #endregion
        
        #region "Columns (Deprecated)"
        
        /// <summary>
        /// Each descriptor is created from _tableDef, so touching any member here first runs the
        /// outer class's static initializer and therefore initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn GIASACLASSNUM =
                DatabaseColumn.Create<IntegerColumn>("giasaclassnum", _tableDef);
            public static readonly CharColumn ASACODE =
                DatabaseColumn.Create<CharColumn>("asacode", _tableDef);
            public static readonly CharColumn ASADESCRIPTION =
                DatabaseColumn.Create<CharColumn>("asadescription", _tableDef);
            public static readonly IntegerColumn FLAGS =
                DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn SEQNUM =
                DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// All lists the five columns in the same order as colAry in initTableDef.
            /// </summary>
            public static readonly AllColumns All =
                DatabaseColumn.Create(GIASACLASSNUM, ASACODE, ASADESCRIPTION, FLAGS, SEQNUM);
        }
        
        #endregion
        #region Fields

        /// <summary>
        /// Zero means no key has been assigned yet; SetMaxnumKey treats that value as the signal to
        /// generate one.
        /// </summary>
        private long _giasaclassnum;
        /// <summary>
        /// Both character fields start at the shared default string rather than null, so a fresh
        /// object returns that default until something assigns a new value.
        /// </summary>
        private string _asacode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _asadescription = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _seqnum;

        #endregion

        #region Table Definition

        /// <summary>
        /// Assigned by a static field initializer, so the definition is in place before the Columns
        /// class can read it and before GetTableDefinition can be called.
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
        /// Gets/sets the value of the giasaclassnum database field.
        /// </summary>
        public long giasaclassnum
        {
            get
            {
                return this._giasaclassnum;
            }
            set
            {
                // Writes go through the base class with a ref to the backing field and the
                // column-name constant instead of direct assignment; the other setters follow the
                // same pattern.
                base.setFieldIfDifferent(ref this._giasaclassnum, value, ColumnNames.GIASACLASSNUM);
            }
        }

        /// <summary>
        /// Gets/sets the value of the asacode database field.
        /// </summary>
        public string asacode
        {
            get
            {
                return this._asacode;
            }
            set
            {
                base.setFieldIfDifferent(ref this._asacode, value, ColumnNames.ASACODE);
            }
        }

        /// <summary>
        /// Gets/sets the value of the asadescription database field.
        /// </summary>
        public string asadescription
        {
            get
            {
                return this._asadescription;
            }
            set
            {
                base.setFieldIfDifferent(ref this._asadescription, value, ColumnNames.ASADESCRIPTION);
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

        #endregion
        #region TableName

        /// <summary>
        /// Null until TableName is first read, then cached.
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
                    // typeof(giasaclass).Name yields "giasaclass", the same literal initTableDef
                    // uses as the table name; renaming the class would change this value but not
                    // that literal. Two threads reading it first at once would each store the same
                    // string.
                    _tableName = typeof(giasaclass).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Mapping to the Database


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper receives refs to the private fields, not the properties, so values it
            // moves do not go through setFieldIfDifferent.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref _giasaclassnum, giasaclass.Columns.GIASACLASSNUM);
                                     objectMapper.MapColumn(ref _asacode, giasaclass.Columns.ASACODE);
                                     objectMapper.MapColumn(ref _asadescription, giasaclass.Columns.ASADESCRIPTION);
                                     objectMapper.MapColumn(ref _flags, giasaclass.Columns.FLAGS);
                                     objectMapper.MapColumn(ref _seqnum, giasaclass.Columns.SEQNUM);
                                 });
        }

        #endregion

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced: an object with giasaclassnum 0 gets a generated key for
            // the given data source, while one already holding 42 keeps 42. The assignment uses
            // the property setter, so it is reported like any other write.
            if (this.giasaclassnum == 0) {
                this.giasaclassnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIASAClassNum);
            }
        }

        /// <summary>
        /// Constant false for every instance of this class.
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
            // Array order fixes column order; each Property string must spell a private field name
            // exactly, because nothing at compile time ties the two together.
            ColumnDefinition[] colAry = new ColumnDefinition[5];
            colAry[0] = new ColumnDefinition("giasaclassnum", DataType.Integer);
            colAry[0].Property = "_giasaclassnum";
            colAry[0].IsPrimary = true;
            colAry[0].IsIdentity = false;
            // Only the primary key column carries a nonzero MaxNumKey; the other four are given 0.
            colAry[0].MaxNumKey = 694;
            // For Char columns the third argument is the width: 4 for asacode and 100 for
            // asadescription.
            colAry[1] = new ColumnDefinition("asacode", DataType.Char, 4);
            colAry[1].Property = "_asacode";
            colAry[1].IsPrimary = false;
            colAry[1].IsIdentity = false;
            colAry[1].MaxNumKey = 0;
            colAry[2] = new ColumnDefinition("asadescription", DataType.Char, 100);
            colAry[2].Property = "_asadescription";
            colAry[2].IsPrimary = false;
            colAry[2].IsIdentity = false;
            colAry[2].MaxNumKey = 0;
            colAry[3] = new ColumnDefinition("flags", DataType.Integer);
            colAry[3].Property = "_flags";
            colAry[3].IsPrimary = false;
            colAry[3].IsIdentity = false;
            colAry[3].MaxNumKey = 0;
            colAry[4] = new ColumnDefinition("seqnum", DataType.Integer);
            colAry[4].Property = "_seqnum";
            colAry[4].IsPrimary = false;
            colAry[4].IsIdentity = false;
            colAry[4].MaxNumKey = 0;

            IndexDefinition[] indexAry = new IndexDefinition[1];
            // The index reuses the ColumnDefinition object from colAry[0] rather than a copy, and
            // IsUnique makes giasaclassnum unique.
            indexAry[0] = new IndexDefinition("giasaclass1", new ColumnDefinition[]{colAry[0]}, DbSpace.Index);
            indexAry[0].IsUnique = true;

            // The table name is a literal here and does not depend on TableName; the type argument
            // links the definition back to this class.
            return new TableDefinition("giasaclass", colAry, indexAry, DbSpace.Table, typeof(giasaclass), "dranerel");
        }
    }
}
