/*
 * Maps one row of the rsplatlandindex table onto a serializable data object made of private
 * backing fields and public properties. Each setter goes through the base class's
 * setFieldIfDifferent, and an InitializeColumns callback binds the fields by ref to the typed
 * entries in Columns. plinum, plitype and pldnum are Integer columns held in longs, and the six
 * land and plat fields are Character columns of length 25. All nine columns live in one static
 * definition from initTableDef, with a single unique index on plinum. SetMaxnumKey assigns plinum
 * from the key generator only while it is 0.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class rsplatlandindex : DataObject
    {
        /// <summary>
        /// The six string fields start from the shared Default string. plinum, plitype and pldnum
        /// are declared further down without initializers, so they start at 0, the value
        /// SetMaxnumKey treats as unassigned.
        /// </summary>
        private string _landlot = Default.ONBASE_DEFAULT_STRING;
        private string _landblock = Default.ONBASE_DEFAULT_STRING;
        private string _landsection = Default.ONBASE_DEFAULT_STRING;
        private string _landsubdivision = Default.ONBASE_DEFAULT_STRING;
        private string _landtract = Default.ONBASE_DEFAULT_STRING;
        private string _platname = Default.ONBASE_DEFAULT_STRING;

        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        /// <summary>
        /// Each entry is created by name against the outer static _tableDef. initTableDef does not
        /// use Columns, so initializing the definition cannot loop back into this class.
        /// </summary>
        public static class Columns
        {
                public static readonly IntegerColumn PLINUM
                    = DatabaseColumn.Create<IntegerColumn>("plinum", _tableDef);

                public static readonly IntegerColumn PLITYPE
                    = DatabaseColumn.Create<IntegerColumn>("plitype", _tableDef);

                public static readonly CharColumn LANDLOT
                    = DatabaseColumn.Create<CharColumn>("landlot", _tableDef);

                public static readonly CharColumn LANDBLOCK
                    = DatabaseColumn.Create<CharColumn>("landblock", _tableDef);

                public static readonly CharColumn LANDSECTION
                    = DatabaseColumn.Create<CharColumn>("landsection", _tableDef);

                public static readonly CharColumn LANDSUBDIVISION
                    = DatabaseColumn.Create<CharColumn>("landsubdivision", _tableDef);

                public static readonly CharColumn LANDTRACT
                    = DatabaseColumn.Create<CharColumn>("landtract", _tableDef);

                public static readonly CharColumn PLATNAME
                    = DatabaseColumn.Create<CharColumn>("platname", _tableDef);

                public static readonly IntegerColumn PLDNUM
                    = DatabaseColumn.Create<IntegerColumn>("pldnum", _tableDef);

                /// <summary>
                /// Lists all nine column objects in the same order as ColumnNames, the MapColumn
                /// calls and columnDefs in initTableDef.
                /// </summary>
                public static readonly AllColumns All
                    = DatabaseColumn.Create(new DatabaseColumn[] {
                        PLINUM,
                        PLITYPE,
                        LANDLOT,
                        LANDBLOCK,
                        LANDSECTION,
                        LANDSUBDIVISION,
                        LANDTRACT,
                        PLATNAME,
                        PLDNUM,
                    });
        }
		
        public static class ColumnNames
        {
            public const string PLINUM = "plinum";
            public const string PLITYPE = "plitype";
            public const string LANDLOT = "landlot";
            public const string LANDBLOCK = "landblock";
            public const string LANDSECTION = "landsection";
            public const string LANDSUBDIVISION = "landsubdivision";
            public const string LANDTRACT = "landtract";
            public const string PLATNAME = "platname";
            public const string PLDNUM = "pldnum";
        }

        //  Primary Key "plinum"
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Primary key field, a long backing an Integer column; it stays 0 until it is loaded or
        /// assigned by SetMaxnumKey.
        /// </summary>
        private long _plinum;

        public long plinum
        {
            get
            {
                return _plinum;
            }
            set
            {
                base.setFieldIfDifferent(ref _plinum, value, "plinum");
            }
        }

        /// <summary>
        /// A plain long with no allowed values defined in this class; the setter accepts any long.
        /// </summary>
        private long _plitype;

        public long plitype
        {
            get
            {
                return _plitype;
            }
            set
            {
                base.setFieldIfDifferent(ref _plitype, value, "plitype");
            }
        }

        /// <summary>
        /// Backed by a Character column of length 25 in initTableDef, as are the other five string
        /// properties.
        /// </summary>
        public string landlot
        {
            get
            {
                 return _landlot;
            }
            set
            {
                base.setFieldIfDifferent(ref _landlot, value, "landlot");
            }
        }

        public string landblock
        {
            get
            {
                 return _landblock;
            }
            set
            {
                base.setFieldIfDifferent(ref _landblock, value, "landblock");
            }
        }

        public string landsection
        {
            get
            {
                 return _landsection;
            }
            set
            {
                base.setFieldIfDifferent(ref _landsection, value, "landsection");
            }
        }

        public string landsubdivision
        {
            get
            {
                 return _landsubdivision;
            }
            set
            {
                base.setFieldIfDifferent(ref _landsubdivision, value, "landsubdivision");
            }
        }

        public string landtract
        {
            get
            {
                 return _landtract;
            }
            set
            {
                base.setFieldIfDifferent(ref _landtract, value, "landtract");
            }
        }

        public string platname
        {
            get
            {
                 return _platname;
            }
            set
            {
                base.setFieldIfDifferent(ref _platname, value, "platname");
            }
        }

        /// <summary>
        /// Last column in every ordering in this class; its position, 8, in columnDefs is not used
        /// by the index.
        /// </summary>
        private long _pldnum;

        public long pldnum
        {
            get
            {
                return _pldnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _pldnum, value, "pldnum");
            }
        }

        private static string _tableName;
        /// <summary>
        /// Reflection-based name cached on first read. It matches the "rsplatlandindex" literal in
        /// initTableDef only while the class keeps that name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(rsplatlandindex).Name;
                }
                return _tableName;
            }
        }


        /// <summary>
        /// Additoinal logic during initialization of the Object Mapper
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each backing field by ref to its typed column in declaration order. Because
            // the fields go by ref, values moved through this pairing do not pass through the
            // property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _plinum, Columns.PLINUM);
                objectMapper.MapColumn(ref _plitype, Columns.PLITYPE);
                objectMapper.MapColumn(ref _landlot, Columns.LANDLOT);
                objectMapper.MapColumn(ref _landblock, Columns.LANDBLOCK);
                objectMapper.MapColumn(ref _landsection, Columns.LANDSECTION);
                objectMapper.MapColumn(ref _landsubdivision, Columns.LANDSUBDIVISION);
                objectMapper.MapColumn(ref _landtract, Columns.LANDTRACT);
                objectMapper.MapColumn(ref _platname, Columns.PLATNAME);
                objectMapper.MapColumn(ref _pldnum, Columns.PLDNUM);
            });
        }

        /// <summary>
        /// Generates a new unique key only if Primary Key value = 0
        /// </summary>
        /// <param name="dataSourceName">
        /// The OnBase data source name to associate with these objects
        /// </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A new object starts with plinum 0 and gets a generated key. An object holding, say,
            // plinum 12 keeps it, so calling this again after a nonzero key is set changes
            // nothing.
            if (plinum == 0)
            {
                // The local shadows the property, so the key generated for the PLINum legacy key
                // and the given data source is held here first. It is then written through
                // this.plinum, which routes it through setFieldIfDifferent.
                var plinum = KeyGenerator
                    .GenerateLegacyKey(dataSourceName, LegacyKeys.PLINum);
                this.plinum = plinum;
            }
        }

        // Standard:  plinum
        public override bool UseNonStandardKeyGeneration
        {
            // A constant false; plinum is filled in by SetMaxnumKey.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Initializes the TableDefinition shared object for the rsplatlandindex class
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Keep this column order in step with Columns and the MapColumn calls. The index below
            // refers to position 0, so plinum has to stay first.
            var columnDefs = new ColumnDefinition[] {

                new ColumnDefinition("plinum", DataType.Integer)
                {
                    // Property holds the backing field's name as a string, so renaming _plinum
                    // requires updating it. plinum is the only primary column and the only one
                    // with a nonzero MaxNumKey.
                    Property = "_plinum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 415
                },

                new ColumnDefinition("plitype", DataType.Integer)
                {
                    Property = "_plitype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("landlot", DataType.Character, 25)
                {
                    Property = "_landlot",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("landblock", DataType.Character, 25)
                {
                    Property = "_landblock",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("landsection", DataType.Character, 25)
                {
                    Property = "_landsection",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("landsubdivision", DataType.Character, 25)
                {
                    Property = "_landsubdivision",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("landtract", DataType.Character, 25)
                {
                    Property = "_landtract",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("platname", DataType.Character, 25)
                {
                    Property = "_platname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("pldnum", DataType.Integer)
                {
                    Property = "_pldnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }					        
            };
			
            // The single index covers columnDefs[0], plinum, and nothing else; unlike rspayment,
            // there is no secondary index.
            var indexDefs = new IndexDefinition[] {
                new IndexDefinition("rsplatlandindex1", new ColumnDefinition[] {
                    columnDefs[0]
                    }, DbSpace.user)
                {
                    // Declares the primary key index unique.
                    IsUnique = true,
                }
            };

            // Bundles the column and index definitions with the table name literal, the storage
            // space and typeof(rsplatlandindex) into the shared definition stored in _tableDef.
            return new TableDefinition(
                "rsplatlandindex", columnDefs, indexDefs, DbSpace.user, typeof(rsplatlandindex), "dranerel" );
        }
    }
}
