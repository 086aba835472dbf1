/*
 * Maps one row of the dcfieldmask table onto an object with a numeric key, three 40-character text
 * columns and an integer flags column. The static initTableDef builds the schema once into
 * _tableDef. The nested Columns class builds typed column handles from that schema, and
 * InitializeColumns binds each private field to its handle so the data layer can read and write
 * it. Setters route changes through the base helper setFieldIfDifferent. SetMaxnumKey fills in the
 * key from the legacy key generator, but only while the key is still zero.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using FenteLor.Common;

    [Serializable()]
    public sealed class dcfieldmask : DataObject
    {
        /// <summary>
        /// Primary key value. Zero means no key has been assigned yet, which is the test
        /// SetMaxnumKey uses.
        /// </summary>
        private long _dcfieldmasknum;
        private long _flags;

        /// <summary>
        /// Cache for TableName, filled on the first read and returned from then on.
        /// </summary>
        private static String _tableName = null;

        /// <summary>
        /// Gives the base class the schema built once per type by initTableDef, so all instances
        /// share one definition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Public Properties

        public long dcfieldmasknum
        {
            get
            {
                return _dcfieldmasknum;
            }
            set
            {
                // Like every setter here, this passes the value and the column name to the base
                // helper instead of assigning the field directly; the name string matches the
                // column name in the schema.
                setFieldIfDifferent<long>(ref _dcfieldmasknum, value, "dcfieldmasknum");
            }
        }

        public String dcfieldmaskname
        {
            get
            {
                return _dcfieldmaskname;
            }
            set
            {
                setFieldIfDifferent<String>(ref _dcfieldmaskname, value, "dcfieldmaskname");
            }
        }

        public String maskchars
        {
            get
            {
                return _maskchars;
            }
            set
            {
                setFieldIfDifferent<String>(ref _maskchars, value, "maskchars");
            }
        }

        public String staticchars
        {
            get
            {
                return _staticchars;
            }
            set
            {
                setFieldIfDifferent<String>(ref _staticchars, value, "staticchars");
            }
        }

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
        /// Returns the class name, "dcfieldmask", which equals the table name passed to
        /// TableDefinition. Renaming the class would change this value but not the schema's table
        /// name.
        /// </summary>
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(dcfieldmask).Name;
                }
                return _tableName;
            }
        }

        #endregion

        /// <summary>
        /// Registers a callback that binds each private field by reference to its typed column, in
        /// schema order. The lambda captures this instance, so the mapper works on this object's
        /// own fields.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _dcfieldmasknum, Columns.DCFIELDMASKNUM);
                objectMapper.MapColumn(ref _dcfieldmaskname, Columns.DCFIELDMASKNAME);
                objectMapper.MapColumn(ref _maskchars, Columns.MASKCHARS);
                objectMapper.MapColumn(ref _staticchars, Columns.STATICCHARS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        #region Constructors

        public dcfieldmask()
        {
        }
        #endregion

        /// <summary>
        /// Assigns a key only when dcfieldmasknum is 0, so a loaded or hand-set key is never
        /// overwritten. For example, a new object with key 0 receives the generated value; a second
        /// call then sees a nonzero key and does nothing. The assignment goes through the property
        /// setter, not the field.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if(dcfieldmasknum == 0)
            {
                dcfieldmasknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DCFieldMaskNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #region Static Schema methods

        /// <summary>
        /// Builds the schema. Each ColumnDefinition gives the column name, its data type and, for
        /// text, a width of 40. Each Property string spells the backing field's name exactly, so
        /// renaming a field means changing its string too.
        /// </summary>
        static internal TableDefinition initTableDef()
        {
            ColumnDefinition dcfieldmasknumColumn = new ColumnDefinition("dcfieldmasknum", DataType.Integer);
            dcfieldmasknumColumn.Property = "_dcfieldmasknum";
            dcfieldmasknumColumn.IsPrimary = true;
            dcfieldmasknumColumn.IsIdentity = false;
            // The only column in this table with a nonzero MaxNumKey; it is the key that
            // SetMaxnumKey generates.
            dcfieldmasknumColumn.MaxNumKey = 283;
            ColumnDefinition dcfieldmasknameColumn = new ColumnDefinition("dcfieldmaskname", DataType.Char, 40);
            dcfieldmasknameColumn.Property = "_dcfieldmaskname";
            dcfieldmasknameColumn.IsPrimary = false;
            dcfieldmasknameColumn.IsIdentity = false;
            dcfieldmasknameColumn.MaxNumKey = 0;
            ColumnDefinition maskcharsColumn = new ColumnDefinition("maskchars", DataType.Char, 40);
            maskcharsColumn.Property = "_maskchars";
            maskcharsColumn.IsPrimary = false;
            maskcharsColumn.IsIdentity = false;
            maskcharsColumn.MaxNumKey = 0;
            ColumnDefinition staticcharsColumn = new ColumnDefinition("staticchars", DataType.Char, 40);
            staticcharsColumn.Property = "_staticchars";
            staticcharsColumn.IsPrimary = false;
            staticcharsColumn.IsIdentity = false;
            staticcharsColumn.MaxNumKey = 0;
            ColumnDefinition flagsColumn = new ColumnDefinition("flags", DataType.Integer);
            flagsColumn.Property = "_flags";
            flagsColumn.IsPrimary = false;
            flagsColumn.IsIdentity = false;
            flagsColumn.MaxNumKey = 0;
            // The single index covers the primary key column alone.
            IndexDefinition indexDef0 = new IndexDefinition("dcfieldmask1", new ColumnDefinition[] { dcfieldmasknumColumn }, DbSpace.Table);
            return new TableDefinition("dcfieldmask", new ColumnDefinition[] {
                    dcfieldmasknumColumn, 
                    dcfieldmasknameColumn, 
                    maskcharsColumn, 
                    staticcharsColumn, 
                    flagsColumn }, new IndexDefinition[] { indexDef0 }, DbSpace.Table, typeof(dcfieldmask), "dranerel");
        }
        #endregion Static Schema methods
        #region default members

        /// <summary>
        /// Text fields start at the shared default string rather than null, so a new object has a
        /// value for every text column before anything is assigned.
        /// </summary>
        private String _dcfieldmaskname = Default.ONBASE_DEFAULT_STRING;

        private String _maskchars = Default.ONBASE_DEFAULT_STRING;

        private String _staticchars = Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region tableDef

        /// <summary>
        /// This static initializer runs initTableDef when the type is first used. Columns reads
        /// this field, so initTableDef must not touch Columns, or the handles would be built while
        /// this field is still null.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
        #region ColumnObjects
        #region Columns

        /// <summary>
        /// Typed handles for mapping and queries, each created by looking up its column name in
        /// _tableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn DCFIELDMASKNUM = DatabaseColumn.Create<IntegerColumn>("dcfieldmasknum", _tableDef);

            public static readonly CharColumn DCFIELDMASKNAME = DatabaseColumn.Create<CharColumn>("dcfieldmaskname", _tableDef);

            public static readonly CharColumn MASKCHARS = DatabaseColumn.Create<CharColumn>("maskchars", _tableDef);

            public static readonly CharColumn STATICCHARS = DatabaseColumn.Create<CharColumn>("staticchars", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All five handles, in the same order as the schema.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                DCFIELDMASKNUM,
                DCFIELDMASKNAME,
                MASKCHARS,
                STATICCHARS,
                FLAGS });
        }
        #endregion
        #region ColumnNames

        /// <summary>
        /// Column names as compile-time constants. Const values are copied into calling code when
        /// it is built, so changing one needs those callers rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            public const string DCFIELDMASKNUM = "dcfieldmasknum";

            public const string DCFIELDMASKNAME = "dcfieldmaskname";

            public const string MASKCHARS = "maskchars";

            public const string STATICCHARS = "staticchars";

            public const string FLAGS = "flags";

        }
        #endregion
        #endregion
    }
}
