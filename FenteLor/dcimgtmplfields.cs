/*
 * Maps a row of the dcimgtmplfields table, where all nine columns are integers: a single key plus
 * page number, position, size, render flags, font number and alignment flags. initTableDef builds
 * the schema once into the static _tableDef. The nested Columns handles are created from it, and
 * InitializeColumns binds each long field to its handle for the data layer. Nothing here generates
 * the key, and the table defines no indexes.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using FenteLor.Common;

    [Serializable()]
    public sealed class dcimgtmplfields : DataObject
    {
        /// <summary>
        /// The only primary key column. Because SetMaxnumKey is empty, its value always comes from
        /// the caller or from a loaded row.
        /// </summary>
        private long _dctemplatefldnum;
        /// <summary>
        /// This and the other plain numeric fields have no initializers, so a new object starts
        /// with every value at 0 until one is assigned or loaded.
        /// </summary>
        private long _pagenum;
        /// <summary>
        /// The x and y positions, width and height are stored as given; this class applies no range
        /// or sign checks to them.
        /// </summary>
        private long _xpos;
        private long _ypos;
        private long _width;
        private long _height;
        /// <summary>
        /// Render and alignment flags are kept as raw integers; no bits are read or tested in this
        /// class.
        /// </summary>
        private long _renderflags;
        private long _fontnum;
        private long _alignmentflags;

        private static String _tableName = null;

        /// <summary>
        /// Returns the single schema object shared by all instances.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Public Properties

        public long dctemplatefldnum
        {
            get
            {
                return _dctemplatefldnum;
            }
            set
            {
                // Like every setter here, this passes the value and column name to the base helper
                // instead of writing the field directly.
                setFieldIfDifferent<long>(ref _dctemplatefldnum, value, "dctemplatefldnum");
            }
        }

        public long pagenum
        {
            get
            {
                return _pagenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _pagenum, value, "pagenum");
            }
        }

        public long xpos
        {
            get
            {
                return _xpos;
            }
            set
            {
                setFieldIfDifferent<long>(ref _xpos, value, "xpos");
            }
        }

        public long ypos
        {
            get
            {
                return _ypos;
            }
            set
            {
                setFieldIfDifferent<long>(ref _ypos, value, "ypos");
            }
        }

        public long width
        {
            get
            {
                return _width;
            }
            set
            {
                setFieldIfDifferent<long>(ref _width, value, "width");
            }
        }

        public long height
        {
            get
            {
                return _height;
            }
            set
            {
                setFieldIfDifferent<long>(ref _height, value, "height");
            }
        }

        public long renderflags
        {
            get
            {
                return _renderflags;
            }
            set
            {
                setFieldIfDifferent<long>(ref _renderflags, value, "renderflags");
            }
        }

        public long fontnum
        {
            get
            {
                return _fontnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _fontnum, value, "fontnum");
            }
        }

        public long alignmentflags
        {
            get
            {
                return _alignmentflags;
            }
            set
            {
                setFieldIfDifferent<long>(ref _alignmentflags, value, "alignmentflags");
            }
        }

        /// <summary>
        /// Caches the class name, "dcimgtmplfields", which equals the table name passed to
        /// TableDefinition; renaming the class would change only this value.
        /// </summary>
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(dcimgtmplfields).Name;
                }
                return _tableName;
            }
        }

        #endregion

        /// <summary>
        /// Binds all nine fields by reference to their typed handles, in the same order as the
        /// schema columns. The lambda captures this instance, so the mapper reads and writes this
        /// object's fields.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _dctemplatefldnum, Columns.DCTEMPLATEFLDNUM);
                objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
                objectMapper.MapColumn(ref _xpos, Columns.XPOS);
                objectMapper.MapColumn(ref _ypos, Columns.YPOS);
                objectMapper.MapColumn(ref _width, Columns.WIDTH);
                objectMapper.MapColumn(ref _height, Columns.HEIGHT);
                objectMapper.MapColumn(ref _renderflags, Columns.RENDERFLAGS);
                objectMapper.MapColumn(ref _fontnum, Columns.FONTNUM);
                objectMapper.MapColumn(ref _alignmentflags, Columns.ALIGNMENTFLAGS);
            });
        }

        #region Constructors

        public dcimgtmplfields()
        {
        }
        #endregion

        /// <summary>
        /// Empty, so this type never assigns a key itself. A new object keeps dctemplatefldnum at 0
        /// unless the caller sets it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Reports standard key generation, as the other table classes do.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #region Static Schema methods

        /// <summary>
        /// Builds nine integer column definitions. Only dctemplatefldnum is primary, and every
        /// MaxNumKey is 0, so no column is marked for key generation.
        /// </summary>
        static internal TableDefinition initTableDef()
        {
            ColumnDefinition dctemplatefldnumColumn = new ColumnDefinition("dctemplatefldnum", DataType.Integer);
            // Property strings spell the private field names exactly; keep each in step with its
            // field when renaming.
            dctemplatefldnumColumn.Property = "_dctemplatefldnum";
            dctemplatefldnumColumn.IsPrimary = true;
            dctemplatefldnumColumn.IsIdentity = false;
            dctemplatefldnumColumn.MaxNumKey = 0;
            ColumnDefinition pagenumColumn = new ColumnDefinition("pagenum", DataType.Integer);
            pagenumColumn.Property = "_pagenum";
            pagenumColumn.IsPrimary = false;
            pagenumColumn.IsIdentity = false;
            pagenumColumn.MaxNumKey = 0;
            ColumnDefinition xposColumn = new ColumnDefinition("xpos", DataType.Integer);
            xposColumn.Property = "_xpos";
            xposColumn.IsPrimary = false;
            xposColumn.IsIdentity = false;
            xposColumn.MaxNumKey = 0;
            ColumnDefinition yposColumn = new ColumnDefinition("ypos", DataType.Integer);
            yposColumn.Property = "_ypos";
            yposColumn.IsPrimary = false;
            yposColumn.IsIdentity = false;
            yposColumn.MaxNumKey = 0;
            ColumnDefinition widthColumn = new ColumnDefinition("width", DataType.Integer);
            widthColumn.Property = "_width";
            widthColumn.IsPrimary = false;
            widthColumn.IsIdentity = false;
            widthColumn.MaxNumKey = 0;
            ColumnDefinition heightColumn = new ColumnDefinition("height", DataType.Integer);
            heightColumn.Property = "_height";
            heightColumn.IsPrimary = false;
            heightColumn.IsIdentity = false;
            heightColumn.MaxNumKey = 0;
            ColumnDefinition renderflagsColumn = new ColumnDefinition("renderflags", DataType.Integer);
            renderflagsColumn.Property = "_renderflags";
            renderflagsColumn.IsPrimary = false;
            renderflagsColumn.IsIdentity = false;
            renderflagsColumn.MaxNumKey = 0;
            ColumnDefinition fontnumColumn = new ColumnDefinition("fontnum", DataType.Integer);
            fontnumColumn.Property = "_fontnum";
            fontnumColumn.IsPrimary = false;
            fontnumColumn.IsIdentity = false;
            fontnumColumn.MaxNumKey = 0;
            ColumnDefinition alignmentflagsColumn = new ColumnDefinition("alignmentflags", DataType.Integer);
            alignmentflagsColumn.Property = "_alignmentflags";
            alignmentflagsColumn.IsPrimary = false;
            alignmentflagsColumn.IsIdentity = false;
            alignmentflagsColumn.MaxNumKey = 0;
            // The empty index array means this table declares no indexes, not even one on its
            // primary key, unlike the other two tables here.
            return new TableDefinition("dcimgtmplfields", new ColumnDefinition[] {
                    dctemplatefldnumColumn, 
                    pagenumColumn, 
                    xposColumn, 
                    yposColumn, 
                    widthColumn, 
                    heightColumn, 
                    renderflagsColumn, 
                    fontnumColumn, 
                    alignmentflagsColumn }, new IndexDefinition[] {}, DbSpace.Table, typeof(dcimgtmplfields), "dranerel");
        }
        #endregion Static Schema methods
        #region tableDef

        /// <summary>
        /// Initialized when the type is first used. Columns reads this field, so initTableDef must
        /// not refer to Columns, or the handles would be built from a null definition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
        #region ColumnObjects
        #region Columns

        /// <summary>
        /// Typed handles for mapping and queries, each found by its column name in _tableDef; a
        /// name missing from the schema would fail when Columns is first touched.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn DCTEMPLATEFLDNUM = DatabaseColumn.Create<IntegerColumn>("dctemplatefldnum", _tableDef);

            public static readonly IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>("pagenum", _tableDef);

            public static readonly IntegerColumn XPOS = DatabaseColumn.Create<IntegerColumn>("xpos", _tableDef);

            public static readonly IntegerColumn YPOS = DatabaseColumn.Create<IntegerColumn>("ypos", _tableDef);

            public static readonly IntegerColumn WIDTH = DatabaseColumn.Create<IntegerColumn>("width", _tableDef);

            public static readonly IntegerColumn HEIGHT = DatabaseColumn.Create<IntegerColumn>("height", _tableDef);

            public static readonly IntegerColumn RENDERFLAGS = DatabaseColumn.Create<IntegerColumn>("renderflags", _tableDef);

            public static readonly IntegerColumn FONTNUM = DatabaseColumn.Create<IntegerColumn>("fontnum", _tableDef);

            public static readonly IntegerColumn ALIGNMENTFLAGS = DatabaseColumn.Create<IntegerColumn>("alignmentflags", _tableDef);

            /// <summary>
            /// All nine handles, in the same order as the schema and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                DCTEMPLATEFLDNUM,
                PAGENUM,
                XPOS,
                YPOS,
                WIDTH,
                HEIGHT,
                RENDERFLAGS,
                FONTNUM,
                ALIGNMENTFLAGS });
        }
        #endregion
        #region ColumnNames

        /// <summary>
        /// Column names as compile-time constants, equal to the schema names. Callers embed these
        /// values at build time, so changing one needs them rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            public const string DCTEMPLATEFLDNUM = "dctemplatefldnum";

            public const string PAGENUM = "pagenum";

            public const string XPOS = "xpos";

            public const string YPOS = "ypos";

            public const string WIDTH = "width";

            public const string HEIGHT = "height";

            public const string RENDERFLAGS = "renderflags";

            public const string FONTNUM = "fontnum";

            public const string ALIGNMENTFLAGS = "alignmentflags";

        }
        #endregion
        #endregion
    }
}
