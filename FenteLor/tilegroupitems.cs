using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// OnBase Schema object for backing table tilegroupitems.
    /// </summary>
    [Serializable()]
    public sealed class tilegroupitems: DataObject
    {
        // backing fields for columns
        private long _tilegroupitemnum;
        /// <summary>
        /// Links the item to its tile group; the tilegroupitems3 index on this column serves
        /// lookups of all items in one group.
        /// </summary>
        private long _tilegroupnum;
        /// <summary>
        /// Starts from the shared default string rather than null, so a new item that never sets a
        /// title still maps a defined value on save.
        /// </summary>
        private string _tiletitle = Common.Default.ONBASE_DEFAULT_STRING;
        private string _tiledesc = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Stored as a plain integer; this class neither checks nor limits which values are valid.
        /// </summary>
        private long _tiletype;
        /// <summary>
        /// Grid row of the tile; nothing here checks the range or stops two items sharing one row
        /// and column.
        /// </summary>
        private long _tilerow;
        private long _tilecol;
        /// <summary>
        /// Colour is kept as one integer and is not range-checked here.
        /// </summary>
        private long _tilecolor;
        /// <summary>
        /// Both timestamps start at the shared default date rather than DateTime.MinValue, and
        /// neither is set automatically by this class on insert or update.
        /// </summary>
        private DateTime _createtime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _updatedtime = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Bit flags stored as an integer; no bit is read or set in this class.
        /// </summary>
        private long _flags;

        /// <summary>
        /// Implements the base <see cref="DataObject"/>s abstract method that gets the <see cref="TableDefinition"/> for the DataObject.
        /// </summary>
        /// <returns>Returns the <see cref="TableDefinition"/> for the DataObject.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one static definition that every instance shares, so nothing per
            // instance should ever change it.
            return _tableDef;
        }
    
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitems.tilegroupitemnum"/> column.
        /// </summary>
        public long tilegroupitemnum
        {
            get
            {
                return this._tilegroupitemnum;
            }
            set
            {
                // Writes and flags the column as changed only when the value differs, so assigning
                // the same key again leaves the object unchanged. SetMaxnumKey depends on this key
                // staying 0 until one is assigned.
                setFieldIfDifferent(ref this._tilegroupitemnum, value, "tilegroupitemnum");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitems.tilegroupnum"/> column.
        /// </summary>
        public long tilegroupnum
        {
            get
            {
                return this._tilegroupnum;
            }
            set
            {
                // Setting the same group number again does not mark the row as modified.
                setFieldIfDifferent(ref this._tilegroupnum, value, "tilegroupnum");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitems.tiletitle"/> column.
        /// </summary>
        public string tiletitle
        {
            get
            {
                return this._tiletitle;
            }
            set
            {
                // Title is limited to 255 characters by the column definition, and this setter
                // does not truncate longer text.
                setFieldIfDifferent(ref this._tiletitle, value, "tiletitle");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitems.tiledesc"/> column.
        /// </summary>
        public string tiledesc
        {
            get
            {
                return this._tiledesc;
            }
            set
            {
                // Description has the same 255-character limit as the title and is likewise not
                // truncated here.
                setFieldIfDifferent(ref this._tiledesc, value, "tiledesc");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitems.tiletype"/> column.
        /// </summary>
        public long tiletype
        {
            get
            {
                return this._tiletype;
            }
            set
            {
                setFieldIfDifferent(ref this._tiletype, value, "tiletype");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitems.tilerow"/> column.
        /// </summary>
        public long tilerow
        {
            get
            {
                return this._tilerow;
            }
            set
            {
                setFieldIfDifferent(ref this._tilerow, value, "tilerow");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitems.tilecol"/> column.
        /// </summary>
        public long tilecol
        {
            get
            {
                return this._tilecol;
            }
            set
            {
                setFieldIfDifferent(ref this._tilecol, value, "tilecol");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitems.tilecolor"/> column.
        /// </summary>
        public long tilecolor
        {
            get
            {
                return this._tilecolor;
            }
            set
            {
                setFieldIfDifferent(ref this._tilecolor, value, "tilecolor");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitems.createtime"/> column.
        /// </summary>
        public DateTime createtime
        {
            get
            {
                return this._createtime;
            }
            set
            {
                setFieldIfDifferent(ref this._createtime, value, "createtime");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitems.updatedtime"/> column.
        /// </summary>
        public DateTime updatedtime
        {
            get
            {
                return this._updatedtime;
            }
            set
            {
                setFieldIfDifferent(ref this._updatedtime, value, "updatedtime");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitems.flags"/> column.
        /// </summary>
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        /// Filled on first read of TableName. Two threads reading it at once both write the same
        /// type name, so the race does no harm.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Gets the name of the table the <see cref="tilegroupitems"/> object is backed by.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Uses the class name, which must stay the same as the table name "tilegroupitems"
                // given in initTableDef; renaming the class would change this value.
                if (null == tilegroupitems._tableName)
                    tilegroupitems._tableName = typeof(tilegroupitems).Name;

                return tilegroupitems._tableName;
            }
        }

        /// <summary>
        /// Must be declared before the nested Columns class reads it. Each column object is created
        /// against this definition, so it has to exist first.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Column definitions for <see cref="tilegroupitems"/>.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Represents the {@link tilegroupitems#tilegroupitemnum} database column from the {@link tilegroupitems} db table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TILEGROUPITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tilegroupitemnum", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupitems#tilegroupnum} database column from the {@link tilegroupitems} db table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TILEGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tilegroupnum", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupitems#tiletitle} database column from the {@link tilegroupitems} db table.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn TILETITLE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("tiletitle", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupitems#tiledesc} database column from the {@link tilegroupitems} db table.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn TILEDESC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("tiledesc", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupitems#tiletype} database column from the {@link tilegroupitems} db table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TILETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tiletype", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupitems#tilerow} database column from the {@link tilegroupitems} db table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TILEROW = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tilerow", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupitems#tilecol} database column from the {@link tilegroupitems} db table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TILECOL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tilecol", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupitems#tilecolor} database column from the {@link tilegroupitems} db table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TILECOLOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tilecolor", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupitems#createtime} database column from the {@link tilegroupitems} db table.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn CREATETIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("createtime", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupitems#updatedtime} database column from the {@link tilegroupitems} db table.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn UPDATEDTIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("updatedtime", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupitems#flags} database column from the {@link tilegroupitems} db table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Represents all the {@link tilegroupitems} database columns.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { TILEGROUPITEMNUM, TILEGROUPNUM, TILETITLE, TILEDESC, TILETYPE, TILEROW, TILECOL, TILECOLOR, CREATETIME, UPDATEDTIME, FLAGS });
        }

        /// <summary>
        /// Column names for <see cref="tilegroupitems"/>.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the {@link tilegroupitems#tilegroupitemnum} database column.
            /// </summary>
            public const string TILEGROUPITEMNUM = "tilegroupitemnum";
            /// <summary>
            /// The name of the {@link tilegroupitems#tilegroupnum} database column.
            /// </summary>
            public const string TILEGROUPNUM = "tilegroupnum";
            /// <summary>
            /// The name of the {@link tilegroupitems#tiletitle} database column.
            /// </summary>
            public const string TILETITLE = "tiletitle";
            /// <summary>
            /// The name of the {@link tilegroupitems#tiledesc} database column.
            /// </summary>
            public const string TILEDESC = "tiledesc";
            /// <summary>
            /// The name of the {@link tilegroupitems#tiletype} database column.
            /// </summary>
            public const string TILETYPE = "tiletype";
            /// <summary>
            /// The name of the {@link tilegroupitems#tilerow} database column.
            /// </summary>
            public const string TILEROW = "tilerow";
            /// <summary>
            /// The name of the {@link tilegroupitems#tilecol} database column.
            /// </summary>
            public const string TILECOL = "tilecol";
            /// <summary>
            /// The name of the {@link tilegroupitems#tilecolor} database column.
            /// </summary>
            public const string TILECOLOR = "tilecolor";
            /// <summary>
            /// The name of the {@link tilegroupitems#createtime} database column.
            /// </summary>
            public const string CREATETIME = "createtime";
            /// <summary>
            /// The name of the {@link tilegroupitems#updatedtime} database column.
            /// </summary>
            public const string UPDATEDTIME = "updatedtime";
            /// <summary>
            /// The name of the {@link tilegroupitems#flags} database column.
            /// </summary>
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Implements the DataObject's abstract method that initializes the <see cref="DatabaseColumn"/>s to be mapped to the database. Each backing field that maps to a column in the database should be initialized here.
        /// </summary>
        /// <param name="builder"> In the method body, call builder.SetMapAction, and then pass the command method that will be used to map the columns.  This will be executed during save or load of the DataObject.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper runs this action on both load and save. Every column in initTableDef
            // needs a matching MapColumn call, or that column will not be read or written.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _tilegroupitemnum, Columns.TILEGROUPITEMNUM);
                objectMapper.MapColumn(ref _tilegroupnum, Columns.TILEGROUPNUM);
                objectMapper.MapColumn(ref _tiletitle, Columns.TILETITLE);
                objectMapper.MapColumn(ref _tiledesc, Columns.TILEDESC);
                objectMapper.MapColumn(ref _tiletype, Columns.TILETYPE);
                objectMapper.MapColumn(ref _tilerow, Columns.TILEROW);
                objectMapper.MapColumn(ref _tilecol, Columns.TILECOL);
                objectMapper.MapColumn(ref _tilecolor, Columns.TILECOLOR);
                objectMapper.MapColumn(ref _createtime, Columns.CREATETIME);
                objectMapper.MapColumn(ref _updatedtime, Columns.UPDATEDTIME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

    
        /// <summary>
        /// The <see cref="DataObject"/>.SetMaxnumKey is overriden here to set a particular type of DataObject's key to a value settable by the client.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source that is associated with the database containing this {@link DataObject}.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        // for tables without standard maxnums.
            if (tilegroupitemnum == 0)
            {
                // A key is generated only when tilegroupitemnum is 0. A key set beforehand by the
                // caller is kept, and calling this again after a key exists does nothing.
                this.tilegroupitemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TileGroupItemNum);
            }
        }
        
        /// <summary>
        /// Gets the property which indicates if the "Non-Standard" (not using MAXNUM) key-generation should be used in the DataObject for any (or all) keys.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // false keeps the standard maxnum path, which relies on the MaxNumKey value set on
                // the primary column.
                return false;
            }
        }

        // Initialize the TableDefinition object.
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[]
            {
                new ColumnDefinition("tilegroupitemnum", DataType.Integer)
                {
                    // Property must name the backing field exactly. It is a string, so renaming
                    // the field breaks the mapping without any compile error.
                    Property = "_tilegroupitemnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 900L
                },
                new ColumnDefinition("tilegroupnum", DataType.Integer)
                {
                    Property = "_tilegroupnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("tiletitle", DataType.Char, 255L)
                {
                    Property = "_tiletitle",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("tiledesc", DataType.Char, 255L)
                {
                    Property = "_tiledesc",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("tiletype", DataType.Integer)
                {
                    Property = "_tiletype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("tilerow", DataType.Integer)
                {
                    Property = "_tilerow",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("tilecol", DataType.Integer)
                {
                    Property = "_tilecol",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("tilecolor", DataType.Integer)
                {
                    Property = "_tilecolor",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("createtime", DataType.DateTime)
                {
                    Property = "_createtime",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("updatedtime", DataType.DateTime)
                {
                    Property = "_updatedtime",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                }
            };




            // The unique index tilegroupitems1 on the primary key blocks a duplicate
            // tilegroupitemnum, for example one caused by a key generation clash.
            IndexDefinition[] indexes = new IndexDefinition[] { 
                new IndexDefinition("tilegroupitems1", new ColumnDefinition[] { colDefs[0] }, DbSpace.index)
                {
                    IsUnique = true
                }
                , 
                new IndexDefinition("tilegroupitems3", new ColumnDefinition[] { colDefs[1] }, DbSpace.index)
            };

            // The table name, index storage space and owner "dranerel" given here are the ones the
            // schema uses.
            return new TableDefinition("tilegroupitems", colDefs, indexes, DbSpace.index, typeof(tilegroupitems), "dranerel");
        }
    }
}
