/*
 * Maps one row of the gidiagramshape table to an object with twelve long fields, each exposed by a
 * property whose setter routes changes through the base class's setFieldIfDifferent. One static
 * TableDefinition, built by initTableDef, describes the columns and three indexes.
 * GetTableDefinition, the Columns column objects and the mapping delegate all refer to that same
 * instance. InitializeColumns registers a delegate that binds each private field by reference to
 * its column. SetMaxnumKey fills the gidiagramshapenum primary key from KeyGenerator only while
 * that key is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class gidiagramshape : DataObject
    {
        #region Private Fields
        /// <summary>
        /// Backing fields for the twelve integer columns; the mapping delegate in InitializeColumns
        /// binds them by reference, so a mapper writing through those references changes them
        /// without going through the property setters.
        /// </summary>
        private long  _gidiagramshapenum;
        private long  _gireportnum;
        private long  _gifindtypenum;
        private long  _gifindingnum;
        private long  _positionx;
        private long  _positiony;
        private long  _lengthx;
        private long  _lengthy;
        private long  _color;
        private long  _shapetype;
        private long  _seqnum;
        private long  _flags;
        #endregion

        #region TableDefs and Columns
        /// <summary>
        /// Built once by initTableDef while the type is initialized, and shared by every instance
        /// and by the nested Columns class.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Returns the shared definition instead of building a new one, so every instance describes
        /// the table with the same column and index objects.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Primary key column; SetMaxnumKey treats a value of zero as a key that has not been
        /// assigned yet.
        /// </summary>
        public long gidiagramshapenum
        {
            get { return _gidiagramshapenum; }

            // nameof ties the passed name to the property itself, and that name is the same string
            // as ColumnNames.GIDIAGRAMSHAPENUM.
            set { setFieldIfDifferent(ref _gidiagramshapenum, value, nameof(gidiagramshapenum)); }
        }

        public long gireportnum
        {
            get { return _gireportnum; }

            set { setFieldIfDifferent(ref _gireportnum, value, nameof(gireportnum)); }
        }

        /// <summary>
        /// This column leads the composite index gidiagramshape3, with gifindingnum second.
        /// </summary>
        public long gifindtypenum
        {
            get { return _gifindtypenum; }

            set { setFieldIfDifferent(ref _gifindtypenum, value, nameof(gifindtypenum)); }
        }

        public long gifindingnum
        {
            get { return _gifindingnum; }

            set { setFieldIfDifferent(ref _gifindingnum, value, nameof(gifindingnum)); }
        }

        public long positionx
        {
            get { return _positionx; }

            set { setFieldIfDifferent(ref _positionx, value, nameof(positionx)); }
        }

        public long positiony
        {
            get { return _positiony; }

            set { setFieldIfDifferent(ref _positiony, value, nameof(positiony)); }
        }

        public long lengthx
        {
            get { return _lengthx; }

            set { setFieldIfDifferent(ref _lengthx, value, nameof(lengthx)); }
        }

        public long lengthy
        {
            get { return _lengthy; }

            set { setFieldIfDifferent(ref _lengthy, value, nameof(lengthy)); }
        }

        public long color
        {
            get { return _color; }

            set { setFieldIfDifferent(ref _color, value, nameof(color)); }
        }

        public long shapetype
        {
            get { return _shapetype; }

            set { setFieldIfDifferent(ref _shapetype, value, nameof(shapetype)); }
        }

        public long seqnum
        {
            get { return _seqnum; }

            set { setFieldIfDifferent(ref _seqnum, value, nameof(seqnum)); }
        }

        public long flags
        {
            get { return _flags; }

            set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }
        #endregion

        #region Table And Column Name Constants
        private static string _tableName;
        /// <summary>
        /// Computed on first read from the type name, which gives "gidiagramshape", the same string
        /// initTableDef passes to TableDefinition; two concurrent first reads would each store that
        /// identical value.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(gidiagramshape).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Each constant must equal the name given to the matching ColumnDefinition in
        /// initTableDef, because both are plain strings and nothing here checks that they agree.
        /// </summary>
        public static class ColumnNames
        {
            public const string GIDIAGRAMSHAPENUM = "gidiagramshapenum";
            public const string GIREPORTNUM = "gireportnum";
            public const string GIFINDTYPENUM = "gifindtypenum";
            public const string GIFINDINGNUM = "gifindingnum";
            public const string POSITIONX = "positionx";
            public const string POSITIONY = "positiony";
            public const string LENGTHX = "lengthx";
            public const string LENGTHY = "lengthy";
            public const string COLOR = "color";
            public const string SHAPETYPE = "shapetype";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
        }
        #endregion

        #region Column Definition Class
        /// <summary>
        /// Reading gidiagramshape._tableDef here makes the runtime finish the outer type's static
        /// initialization first, so the definition already exists when these column objects are
        /// created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn GIDIAGRAMSHAPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIDIAGRAMSHAPENUM, gidiagramshape._tableDef);
            public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIREPORTNUM, gidiagramshape._tableDef);
            public static readonly IntegerColumn GIFINDTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIFINDTYPENUM, gidiagramshape._tableDef);
            public static readonly IntegerColumn GIFINDINGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIFINDINGNUM, gidiagramshape._tableDef);
            public static readonly IntegerColumn POSITIONX = DatabaseColumn.Create<IntegerColumn>(ColumnNames.POSITIONX, gidiagramshape._tableDef);
            public static readonly IntegerColumn POSITIONY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.POSITIONY, gidiagramshape._tableDef);
            public static readonly IntegerColumn LENGTHX = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LENGTHX, gidiagramshape._tableDef);
            public static readonly IntegerColumn LENGTHY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LENGTHY, gidiagramshape._tableDef);
            public static readonly IntegerColumn COLOR = DatabaseColumn.Create<IntegerColumn>(ColumnNames.COLOR, gidiagramshape._tableDef);
            public static readonly IntegerColumn SHAPETYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SHAPETYPE, gidiagramshape._tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, gidiagramshape._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, gidiagramshape._tableDef);
            /// <summary>
            /// All lists every column in the same order as the table definition's column array and
            /// the mapping delegate.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { GIDIAGRAMSHAPENUM, GIREPORTNUM, GIFINDTYPENUM, GIFINDINGNUM, POSITIONX, POSITIONY, LENGTHX, LENGTHY, COLOR, SHAPETYPE, SEQNUM, FLAGS });
        }
        #endregion

        #region Column Binding
        /// <summary>
        /// Registers the mapping rather than running it: the builder stores the delegate and later
        /// calls it with a mapper, and each MapColumn call pairs a field reference with its column
        /// so the mapper can read or write that field directly.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _gidiagramshapenum, Columns.GIDIAGRAMSHAPENUM);
                objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
                objectMapper.MapColumn(ref _gifindtypenum, Columns.GIFINDTYPENUM);
                objectMapper.MapColumn(ref _gifindingnum, Columns.GIFINDINGNUM);
                objectMapper.MapColumn(ref _positionx, Columns.POSITIONX);
                objectMapper.MapColumn(ref _positiony, Columns.POSITIONY);
                objectMapper.MapColumn(ref _lengthx, Columns.LENGTHX);
                objectMapper.MapColumn(ref _lengthy, Columns.LENGTHY);
                objectMapper.MapColumn(ref _color, Columns.COLOR);
                objectMapper.MapColumn(ref _shapetype, Columns.SHAPETYPE);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        #endregion

        #region Max Num
        /// <summary>
        /// Only a zero key is replaced, so an object given an explicit key keeps it, and a second
        /// call does not draw a new one. For example, a new shape with gidiagramshapenum 0 gets a
        /// key from GenerateLegacyKey for dataSourceName, while one already holding 57 stays at 57.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.gidiagramshapenum == 0)
            {
                this.gidiagramshapenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIDiagramShapeNum);
            }
        }
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion

        #region XML_TableDefinition
        /// <summary>
        /// Builds twelve Integer columns and three indexes, all in DbSpace.Dynamic. Only
        /// gidiagramshapenum is marked primary and carries a nonzero MaxNumKey. The Property
        /// strings hold the private field names as literals, so renaming a field means updating its
        /// string by hand.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition cGIDIAGRAMSHAPENUM = new ColumnDefinition("gidiagramshapenum", DataType.Integer) { Property = "_gidiagramshapenum", IsPrimary= true, IsIdentity= false, MaxNumKey= 1149 };
            ColumnDefinition cGIREPORTNUM = new ColumnDefinition("gireportnum", DataType.Integer) { Property = "_gireportnum", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cGIFINDTYPENUM = new ColumnDefinition("gifindtypenum", DataType.Integer) { Property = "_gifindtypenum", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cGIFINDINGNUM = new ColumnDefinition("gifindingnum", DataType.Integer) { Property = "_gifindingnum", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cPOSITIONX = new ColumnDefinition("positionx", DataType.Integer) { Property = "_positionx", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cPOSITIONY = new ColumnDefinition("positiony", DataType.Integer) { Property = "_positiony", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cLENGTHX = new ColumnDefinition("lengthx", DataType.Integer) { Property = "_lengthx", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cLENGTHY = new ColumnDefinition("lengthy", DataType.Integer) { Property = "_lengthy", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cCOLOR = new ColumnDefinition("color", DataType.Integer) { Property = "_color", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cSHAPETYPE = new ColumnDefinition("shapetype", DataType.Integer) { Property = "_shapetype", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cSEQNUM = new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cFLAGS = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            // Unique index on the primary key alone; gidiagramshape2 and gidiagramshape3 are not
            // unique, so many rows may share one report number or one finding pair.
            IndexDefinition idx1 = new IndexDefinition("gidiagramshape1", new ColumnDefinition[] {cGIDIAGRAMSHAPENUM}, DbSpace.Dynamic) { IsUnique= true } ;
            IndexDefinition idx2 = new IndexDefinition("gidiagramshape2", new ColumnDefinition[] {cGIREPORTNUM}, DbSpace.Dynamic) ;
            // In this composite index, gifindtypenum comes first and gifindingnum second.
            IndexDefinition idx3 = new IndexDefinition("gidiagramshape3", new ColumnDefinition[] {cGIFINDTYPENUM,cGIFINDINGNUM}, DbSpace.Dynamic) ;
            // The column array follows the same order as Columns.All, and the table name matches
            // what TableName returns.
            return new TableDefinition("gidiagramshape", new ColumnDefinition[] {cGIDIAGRAMSHAPENUM,cGIREPORTNUM,cGIFINDTYPENUM,cGIFINDINGNUM,cPOSITIONX,cPOSITIONY,cLENGTHX,cLENGTHY,cCOLOR,cSHAPETYPE,cSEQNUM,cFLAGS}, new IndexDefinition[] {idx1,idx2,idx3}, DbSpace.Dynamic, typeof(gidiagramshape), "dranerel");
        }
        #endregion
    }
}
