/*
 * Maps one row of the diskgroup table onto a DataObject subclass with 25 columns, each held in a
 * private backing field behind a public property. Table metadata is built once by initTableDef
 * into the shared static _tableDef, which both GetTableDefinition and the nested Columns objects
 * depend on. Property setters pass every change through the inherited setFieldIfDifferent together
 * with the column's ColumnNames constant, while InitializeColumns hands the same backing fields by
 * reference to an object mapper. SetMaxnumKey fills the primary key diskgroupnum from a legacy key
 * generator only when it is still zero.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Serializable covers the instance backing fields; the table metadata lives in static fields,
    /// so it is not part of a serialized instance and is rebuilt by the type's own static
    /// initialization in whatever process loads the class.
    /// </summary>
    [Serializable]
    public sealed class diskgroup : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Defines column names for the diskgroup table.
        /// </summary>
        /// <remarks>
        /// This class is generated, and any changes will be lost. 
        /// Please do not make manual modifications.
        /// </remarks>
        public static class ColumnNames
        {
            /// <summary>
            /// Represents the diskgroupnum column's name.
            /// </summary>
            public const string DISKGROUPNUM = "diskgroupnum";

            /// <summary>
            /// Represents the diskgroupname column's name.
            /// </summary>
            public const string DISKGROUPNAME = "diskgroupname";

            /// <summary>
            /// Represents the currentdirectory column's name.
            /// </summary>
            public const string CURRENTDIRECTORY = "currentdirectory";

            /// <summary>
            /// Represents the diskgrouptype column's name.
            /// </summary>
            public const string DISKGROUPTYPE = "diskgrouptype";

            /// <summary>
            /// Represents the diskthreshold column's name.
            /// </summary>
            public const string DISKTHRESHOLD = "diskthreshold";

            /// <summary>
            /// Represents the filesindirectory column's name.
            /// </summary>
            public const string FILESINDIRECTORY = "filesindirectory";

            /// <summary>
            /// Represents the filesperdirectory column's name.
            /// </summary>
            public const string FILESPERDIRECTORY = "filesperdirectory";

            /// <summary>
            /// Represents the lifespan column's name.
            /// </summary>
            public const string LIFESPAN = "lifespan";

            /// <summary>
            /// Represents the numberofbackups column's name.
            /// </summary>
            public const string NUMBEROFBACKUPS = "numberofbackups";

            /// <summary>
            /// Represents the ucautopromotespace column's name.
            /// </summary>
            public const string UCAUTOPROMOTESPACE = "ucautopromotespace";

            /// <summary>
            /// Represents the autopromotespace column's name.
            /// </summary>
            public const string AUTOPROMOTESPACE = "autopromotespace";

            /// <summary>
            /// Represents the lastlogicalplatter column's name.
            /// </summary>
            public const string LASTLOGICALPLATTER = "lastlogicalplatter";

            /// <summary>
            /// Represents the cachepath column's name.
            /// </summary>
            public const string CACHEPATH = "cachepath";

            /// <summary>
            /// Represents the lpnumsyscache column's name.
            /// </summary>
            public const string LPNUMSYSCACHE = "lpnumsyscache";

            /// <summary>
            /// Represents the cachelpnum column's name.
            /// </summary>
            public const string CACHELPNUM = "cachelpnum";

            /// <summary>
            /// Represents the lpcachethreshold column's name.
            /// </summary>
            public const string LPCACHETHRESHOLD = "lpcachethreshold";

            /// <summary>
            /// Represents the formatnum column's name.
            /// </summary>
            public const string FORMATNUM = "formatnum";

            /// <summary>
            /// Represents the committedlp column's name.
            /// </summary>
            public const string COMMITTEDLP = "committedlp";

            /// <summary>
            /// Represents the numberofexports column's name.
            /// </summary>
            public const string NUMBEROFEXPORTS = "numberofexports";

            /// <summary>
            /// Represents the prepathed column's name.
            /// </summary>
            public const string PREPATHED = "prepathed";

            /// <summary>
            /// Represents the exportmgrnum column's name.
            /// </summary>
            public const string EXPORTMGRNUM = "exportmgrnum";

            /// <summary>
            /// Represents the adminusernum column's name.
            /// </summary>
            public const string ADMINUSERNUM = "adminusernum";

            /// <summary>
            /// Represents the retentionyears column's name.
            /// </summary>
            public const string RETENTIONYEARS = "retentionyears";

            /// <summary>
            /// Represents the flags column's name.
            /// </summary>
            public const string FLAGS = "flags";

            /// <summary>
            /// Represents the description column's name.
            /// </summary>
            public const string DESCRIPTION = "description";

        }

        /// <summary>
        /// Defines column objects for the diskgroup table.
        /// </summary>
        /// <remarks>
        /// This class is generated, and any changes will be lost. 
        /// Please do not make manual modifications.
        /// </remarks>
        public static class Columns
        {
            /// <summary>
            /// Represents the diskgroupnum column.
            /// </summary>
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            /// <summary>
            /// Represents the diskgroupname column.
            /// </summary>
            public static readonly CharColumn DISKGROUPNAME = DatabaseColumn.Create<CharColumn>("diskgroupname", _tableDef);
            /// <summary>
            /// Represents the currentdirectory column.
            /// </summary>
            public static readonly IntegerColumn CURRENTDIRECTORY = DatabaseColumn.Create<IntegerColumn>("currentdirectory", _tableDef);
            /// <summary>
            /// Represents the diskgrouptype column.
            /// </summary>
            public static readonly IntegerColumn DISKGROUPTYPE = DatabaseColumn.Create<IntegerColumn>("diskgrouptype", _tableDef);
            /// <summary>
            /// Represents the diskthreshold column.
            /// </summary>
            public static readonly IntegerColumn DISKTHRESHOLD = DatabaseColumn.Create<IntegerColumn>("diskthreshold", _tableDef);
            /// <summary>
            /// Represents the filesindirectory column.
            /// </summary>
            public static readonly IntegerColumn FILESINDIRECTORY = DatabaseColumn.Create<IntegerColumn>("filesindirectory", _tableDef);
            /// <summary>
            /// Represents the filesperdirectory column.
            /// </summary>
            public static readonly IntegerColumn FILESPERDIRECTORY = DatabaseColumn.Create<IntegerColumn>("filesperdirectory", _tableDef);
            /// <summary>
            /// Represents the lifespan column.
            /// </summary>
            public static readonly IntegerColumn LIFESPAN = DatabaseColumn.Create<IntegerColumn>("lifespan", _tableDef);
            /// <summary>
            /// Represents the numberofbackups column.
            /// </summary>
            public static readonly IntegerColumn NUMBEROFBACKUPS = DatabaseColumn.Create<IntegerColumn>("numberofbackups", _tableDef);
            /// <summary>
            /// Represents the ucautopromotespace column.
            /// </summary>
            public static readonly IntegerColumn UCAUTOPROMOTESPACE = DatabaseColumn.Create<IntegerColumn>("ucautopromotespace", _tableDef);
            /// <summary>
            /// Represents the autopromotespace column.
            /// </summary>
            public static readonly IntegerColumn AUTOPROMOTESPACE = DatabaseColumn.Create<IntegerColumn>("autopromotespace", _tableDef);
            /// <summary>
            /// Represents the lastlogicalplatter column.
            /// </summary>
            public static readonly IntegerColumn LASTLOGICALPLATTER = DatabaseColumn.Create<IntegerColumn>("lastlogicalplatter", _tableDef);
            /// <summary>
            /// Represents the cachepath column.
            /// </summary>
            public static readonly CharColumn CACHEPATH = DatabaseColumn.Create<CharColumn>("cachepath", _tableDef);
            /// <summary>
            /// Represents the lpnumsyscache column.
            /// </summary>
            public static readonly IntegerColumn LPNUMSYSCACHE = DatabaseColumn.Create<IntegerColumn>("lpnumsyscache", _tableDef);
            /// <summary>
            /// Represents the cachelpnum column.
            /// </summary>
            public static readonly IntegerColumn CACHELPNUM = DatabaseColumn.Create<IntegerColumn>("cachelpnum", _tableDef);
            /// <summary>
            /// Represents the lpcachethreshold column.
            /// </summary>
            public static readonly IntegerColumn LPCACHETHRESHOLD = DatabaseColumn.Create<IntegerColumn>("lpcachethreshold", _tableDef);
            /// <summary>
            /// Represents the formatnum column.
            /// </summary>
            public static readonly IntegerColumn FORMATNUM = DatabaseColumn.Create<IntegerColumn>("formatnum", _tableDef);
            /// <summary>
            /// Represents the committedlp column.
            /// </summary>
            public static readonly IntegerColumn COMMITTEDLP = DatabaseColumn.Create<IntegerColumn>("committedlp", _tableDef);
            /// <summary>
            /// Represents the numberofexports column.
            /// </summary>
            public static readonly IntegerColumn NUMBEROFEXPORTS = DatabaseColumn.Create<IntegerColumn>("numberofexports", _tableDef);
            /// <summary>
            /// Represents the prepathed column.
            /// </summary>
            public static readonly IntegerColumn PREPATHED = DatabaseColumn.Create<IntegerColumn>("prepathed", _tableDef);
            /// <summary>
            /// Represents the exportmgrnum column.
            /// </summary>
            public static readonly IntegerColumn EXPORTMGRNUM = DatabaseColumn.Create<IntegerColumn>("exportmgrnum", _tableDef);
            /// <summary>
            /// Represents the adminusernum column.
            /// </summary>
            public static readonly IntegerColumn ADMINUSERNUM = DatabaseColumn.Create<IntegerColumn>("adminusernum", _tableDef);
            /// <summary>
            /// Represents the retentionyears column.
            /// </summary>
            public static readonly IntegerColumn RETENTIONYEARS = DatabaseColumn.Create<IntegerColumn>("retentionyears", _tableDef);
            /// <summary>
            /// Represents the flags column.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Represents the description column.
            /// </summary>
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
            
            /// <summary>
            /// Represents all columns in the diskgroup table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
                DISKGROUPNUM,
                DISKGROUPNAME,
                CURRENTDIRECTORY,
                DISKGROUPTYPE,
                DISKTHRESHOLD,
                FILESINDIRECTORY,
                FILESPERDIRECTORY,
                LIFESPAN,
                NUMBEROFBACKUPS,
                UCAUTOPROMOTESPACE,
                AUTOPROMOTESPACE,
                LASTLOGICALPLATTER,
                CACHEPATH,
                LPNUMSYSCACHE,
                CACHELPNUM,
                LPCACHETHRESHOLD,
                FORMATNUM,
                COMMITTEDLP,
                NUMBEROFEXPORTS,
                PREPATHED,
                EXPORTMGRNUM,
                ADMINUSERNUM,
                RETENTIONYEARS,
                FLAGS,
                DESCRIPTION
            });
        };
        

        /// <summary>
        /// Every instance returns the same static definition, so the metadata is built once per
        /// type rather than once per row object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // _tableDef is assigned by a static field initializer, so by the time any instance
            // exists it already holds the result of initTableDef.
            return _tableDef;
        }

        /// <summary>
        /// Primary key of the table according to its ColumnDefinition; as a long it defaults to 0,
        /// which SetMaxnumKey reads as no key assigned yet.
        /// </summary>
        private long _diskgroupnum;
        public long diskgroupnum
        {
            get { return _diskgroupnum; }
            // Setters go through setFieldIfDifferent with the matching ColumnNames constant rather
            // than assigning the field directly; the same pattern repeats for every property
            // below, and each constant must name the same column that the field is mapped to in
            // InitializeColumns.
            set { setFieldIfDifferent(ref _diskgroupnum, value, ColumnNames.DISKGROUPNUM); }
        }

        /// <summary>
        /// String fields start at Common.Default.ONBASE_DEFAULT_STRING instead of null, so a new
        /// object that has not been loaded already carries that value; initTableDef declares this
        /// column as CHAR of length 100.
        /// </summary>
        private string _diskgroupname = Common.Default.ONBASE_DEFAULT_STRING;
        public string diskgroupname
        {
            get { return _diskgroupname; }
            set { setFieldIfDifferent(ref _diskgroupname, value, ColumnNames.DISKGROUPNAME); }
        }

        /// <summary>
        /// Long fields such as this one default to 0, and the property applies no range check, so
        /// any long that is set is handed to setFieldIfDifferent unchanged.
        /// </summary>
        private long _currentdirectory;
        public long currentdirectory
        {
            get { return _currentdirectory; }
            set { setFieldIfDifferent(ref _currentdirectory, value, ColumnNames.CURRENTDIRECTORY); }
        }

        private long _diskgrouptype;
        public long diskgrouptype
        {
            get { return _diskgrouptype; }
            set { setFieldIfDifferent(ref _diskgrouptype, value, ColumnNames.DISKGROUPTYPE); }
        }

        private long _diskthreshold;
        public long diskthreshold
        {
            get { return _diskthreshold; }
            set { setFieldIfDifferent(ref _diskthreshold, value, ColumnNames.DISKTHRESHOLD); }
        }

        private long _filesindirectory;
        public long filesindirectory
        {
            get { return _filesindirectory; }
            set { setFieldIfDifferent(ref _filesindirectory, value, ColumnNames.FILESINDIRECTORY); }
        }

        private long _filesperdirectory;
        public long filesperdirectory
        {
            get { return _filesperdirectory; }
            set { setFieldIfDifferent(ref _filesperdirectory, value, ColumnNames.FILESPERDIRECTORY); }
        }

        private long _lifespan;
        public long lifespan
        {
            get { return _lifespan; }
            set { setFieldIfDifferent(ref _lifespan, value, ColumnNames.LIFESPAN); }
        }

        private long _numberofbackups;
        public long numberofbackups
        {
            get { return _numberofbackups; }
            set { setFieldIfDifferent(ref _numberofbackups, value, ColumnNames.NUMBEROFBACKUPS); }
        }

        private long _ucautopromotespace;
        public long ucautopromotespace
        {
            get { return _ucautopromotespace; }
            set { setFieldIfDifferent(ref _ucautopromotespace, value, ColumnNames.UCAUTOPROMOTESPACE); }
        }

        private long _autopromotespace;
        public long autopromotespace
        {
            get { return _autopromotespace; }
            set { setFieldIfDifferent(ref _autopromotespace, value, ColumnNames.AUTOPROMOTESPACE); }
        }

        private long _lastlogicalplatter;
        public long lastlogicalplatter
        {
            get { return _lastlogicalplatter; }
            set { setFieldIfDifferent(ref _lastlogicalplatter, value, ColumnNames.LASTLOGICALPLATTER); }
        }

        /// <summary>
        /// Declared as CHAR of length 70 in initTableDef, the shortest of the three string columns;
        /// the property itself does not trim or check the length of the value it is given.
        /// </summary>
        private string _cachepath = Common.Default.ONBASE_DEFAULT_STRING;
        public string cachepath
        {
            get { return _cachepath; }
            set { setFieldIfDifferent(ref _cachepath, value, ColumnNames.CACHEPATH); }
        }

        /// <summary>
        /// Like the other integer properties, this is stored as a long while its column is declared
        /// DataType.INTEGER; no narrowing or range check happens anywhere in this class.
        /// </summary>
        private long _lpnumsyscache;
        public long lpnumsyscache
        {
            get { return _lpnumsyscache; }
            set { setFieldIfDifferent(ref _lpnumsyscache, value, ColumnNames.LPNUMSYSCACHE); }
        }

        private long _cachelpnum;
        public long cachelpnum
        {
            get { return _cachelpnum; }
            set { setFieldIfDifferent(ref _cachelpnum, value, ColumnNames.CACHELPNUM); }
        }

        private long _lpcachethreshold;
        public long lpcachethreshold
        {
            get { return _lpcachethreshold; }
            set { setFieldIfDifferent(ref _lpcachethreshold, value, ColumnNames.LPCACHETHRESHOLD); }
        }

        private long _formatnum;
        public long formatnum
        {
            get { return _formatnum; }
            set { setFieldIfDifferent(ref _formatnum, value, ColumnNames.FORMATNUM); }
        }

        private long _committedlp;
        public long committedlp
        {
            get { return _committedlp; }
            set { setFieldIfDifferent(ref _committedlp, value, ColumnNames.COMMITTEDLP); }
        }

        private long _numberofexports;
        public long numberofexports
        {
            get { return _numberofexports; }
            set { setFieldIfDifferent(ref _numberofexports, value, ColumnNames.NUMBEROFEXPORTS); }
        }

        private long _prepathed;
        public long prepathed
        {
            get { return _prepathed; }
            set { setFieldIfDifferent(ref _prepathed, value, ColumnNames.PREPATHED); }
        }

        private long _exportmgrnum;
        public long exportmgrnum
        {
            get { return _exportmgrnum; }
            set { setFieldIfDifferent(ref _exportmgrnum, value, ColumnNames.EXPORTMGRNUM); }
        }

        private long _adminusernum;
        public long adminusernum
        {
            get { return _adminusernum; }
            set { setFieldIfDifferent(ref _adminusernum, value, ColumnNames.ADMINUSERNUM); }
        }

        private long _retentionyears;
        public long retentionyears
        {
            get { return _retentionyears; }
            set { setFieldIfDifferent(ref _retentionyears, value, ColumnNames.RETENTIONYEARS); }
        }

        /// <summary>
        /// Held as a plain long like the other integer columns; this class reads no individual bits
        /// from it.
        /// </summary>
        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }

        /// <summary>
        /// Declared as CHAR of length 255, the widest string column here; it starts from the same
        /// shared default string as diskgroupname and cachepath.
        /// </summary>
        private string _description = Common.Default.ONBASE_DEFAULT_STRING;
        public string description
        {
            get { return _description; }
            set { setFieldIfDifferent(ref _description, value, ColumnNames.DESCRIPTION); }
        }

        /// <summary>
        /// Cache for TableName; it stays null until the getter first runs.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Gets the name of the table represented by this class.
        /// </summary>
        public static string TableName
        {
            get 
            {
                // The check only avoids reassigning; because the value is a compile-time constant,
                // calls that pass it at the same moment each store the same string and return
                // equal results.
                if (_tableName == null)
                {
                    // nameof(diskgroup) yields the class name "diskgroup" at compile time, which
                    // matches the literal passed to TableDefinition in initTableDef; renaming the
                    // class changes this value but not that literal, so the two would then
                    // disagree.
                    _tableName = nameof(diskgroup);
                }
                // Never null here, since the branch above has filled the cache on the first call.
                return _tableName; 
            }
        }

	
        /// <summary>
        /// Registers one map action with the builder; the lambda body runs only when the action
        /// given to SetMapAction is invoked, not at the point where it is created.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is passed by ref, so the mapper works on the fields themselves and
            // bypasses the property setters and their setFieldIfDifferent calls.
            builder.SetMapAction(objectMapper =>
            {
                // The calls follow the same 25-column order as Columns.All and initTableDef;
                // adding a column needs a field, a property, a ColumnNames constant, a Columns
                // entry, a ColumnDefinition and a call in this list.
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _diskgroupname, Columns.DISKGROUPNAME);
                objectMapper.MapColumn(ref _currentdirectory, Columns.CURRENTDIRECTORY);
                objectMapper.MapColumn(ref _diskgrouptype, Columns.DISKGROUPTYPE);
                objectMapper.MapColumn(ref _diskthreshold, Columns.DISKTHRESHOLD);
                objectMapper.MapColumn(ref _filesindirectory, Columns.FILESINDIRECTORY);
                objectMapper.MapColumn(ref _filesperdirectory, Columns.FILESPERDIRECTORY);
                objectMapper.MapColumn(ref _lifespan, Columns.LIFESPAN);
                objectMapper.MapColumn(ref _numberofbackups, Columns.NUMBEROFBACKUPS);
                objectMapper.MapColumn(ref _ucautopromotespace, Columns.UCAUTOPROMOTESPACE);
                objectMapper.MapColumn(ref _autopromotespace, Columns.AUTOPROMOTESPACE);
                objectMapper.MapColumn(ref _lastlogicalplatter, Columns.LASTLOGICALPLATTER);
                // The three string fields are mapped against CharColumn objects and every long
                // against an IntegerColumn, matching the DataType given to each column in
                // initTableDef.
                objectMapper.MapColumn(ref _cachepath, Columns.CACHEPATH);
                objectMapper.MapColumn(ref _lpnumsyscache, Columns.LPNUMSYSCACHE);
                objectMapper.MapColumn(ref _cachelpnum, Columns.CACHELPNUM);
                objectMapper.MapColumn(ref _lpcachethreshold, Columns.LPCACHETHRESHOLD);
                objectMapper.MapColumn(ref _formatnum, Columns.FORMATNUM);
                objectMapper.MapColumn(ref _committedlp, Columns.COMMITTEDLP);
                objectMapper.MapColumn(ref _numberofexports, Columns.NUMBEROFEXPORTS);
                objectMapper.MapColumn(ref _prepathed, Columns.PREPATHED);
                objectMapper.MapColumn(ref _exportmgrnum, Columns.EXPORTMGRNUM);
                objectMapper.MapColumn(ref _adminusernum, Columns.ADMINUSERNUM);
                objectMapper.MapColumn(ref _retentionyears, Columns.RETENTIONYEARS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                // Last of the 25 mappings; a backing field left out of this list is never handed
                // to the mapper at all.
                objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
            });
        }
        /// <summary>
        /// Fills the primary key only for an object that has none yet; dataSourceName is passed
        /// straight to the key generator and used for nothing else here.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is treated as unassigned. Example: a fresh diskgroup has diskgroupnum 0, so a
            // key is generated; an object holding 42 keeps 42 and the call does nothing. A
            // negative value is also kept, since only exactly 0 triggers generation.
            if (diskgroupnum == 0)
            {
                // Assigns through the property rather than the field, so the generated key goes
                // through setFieldIfDifferent like any other change to diskgroupnum.
                diskgroupnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DiskGroupNum);
            }
        }
        /// <summary>
        /// Fixed at false for this type; no instance state can change it.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        /// <summary>
        /// Static field initializers run in textual order and initTableDef uses only its own local
        /// objects, not Columns, so _tableDef is set before the Columns initializers read it; if
        /// initTableDef ever referred to Columns, those initializers could run first and capture
        /// null.
        /// </summary>
        [NonSerialized]private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds the column, index and table metadata from scratch on every call; this class calls
        /// it once, from the _tableDef initializer, and because it is internal, other code in the
        /// assembly calling it gets a separate copy.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The only primary-key column, and not an identity column, so SetMaxnumKey is where
            // this class fills its value; MaxNumKey is 14 here and 0 on every other column.
            ColumnDefinition diskgroupnumDef = new ColumnDefinition("diskgroupnum", DataType.INTEGER){Property = "_diskgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 14};
            // The Property string names the private backing field, not the public property;
            // nothing ties it to the field at compile time, so renaming _diskgroupname without
            // updating it leaves this string naming a field that no longer exists.
            ColumnDefinition diskgroupnameDef = new ColumnDefinition("diskgroupname", DataType.CHAR, 100){Property = "_diskgroupname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition currentdirectoryDef = new ColumnDefinition("currentdirectory", DataType.INTEGER){Property = "_currentdirectory", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition diskgrouptypeDef = new ColumnDefinition("diskgrouptype", DataType.INTEGER){Property = "_diskgrouptype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition diskthresholdDef = new ColumnDefinition("diskthreshold", DataType.INTEGER){Property = "_diskthreshold", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition filesindirectoryDef = new ColumnDefinition("filesindirectory", DataType.INTEGER){Property = "_filesindirectory", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition filesperdirectoryDef = new ColumnDefinition("filesperdirectory", DataType.INTEGER){Property = "_filesperdirectory", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition lifespanDef = new ColumnDefinition("lifespan", DataType.INTEGER){Property = "_lifespan", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition numberofbackupsDef = new ColumnDefinition("numberofbackups", DataType.INTEGER){Property = "_numberofbackups", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition ucautopromotespaceDef = new ColumnDefinition("ucautopromotespace", DataType.INTEGER){Property = "_ucautopromotespace", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition autopromotespaceDef = new ColumnDefinition("autopromotespace", DataType.INTEGER){Property = "_autopromotespace", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition lastlogicalplatterDef = new ColumnDefinition("lastlogicalplatter", DataType.INTEGER){Property = "_lastlogicalplatter", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            // CHAR of length 70; the length argument is given only for the three CHAR columns,
            // while every INTEGER column uses the two-argument constructor.
            ColumnDefinition cachepathDef = new ColumnDefinition("cachepath", DataType.CHAR, 70){Property = "_cachepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition lpnumsyscacheDef = new ColumnDefinition("lpnumsyscache", DataType.INTEGER){Property = "_lpnumsyscache", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition cachelpnumDef = new ColumnDefinition("cachelpnum", DataType.INTEGER){Property = "_cachelpnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition lpcachethresholdDef = new ColumnDefinition("lpcachethreshold", DataType.INTEGER){Property = "_lpcachethreshold", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition formatnumDef = new ColumnDefinition("formatnum", DataType.INTEGER){Property = "_formatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition committedlpDef = new ColumnDefinition("committedlp", DataType.INTEGER){Property = "_committedlp", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition numberofexportsDef = new ColumnDefinition("numberofexports", DataType.INTEGER){Property = "_numberofexports", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition prepathedDef = new ColumnDefinition("prepathed", DataType.INTEGER){Property = "_prepathed", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition exportmgrnumDef = new ColumnDefinition("exportmgrnum", DataType.INTEGER){Property = "_exportmgrnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition adminusernumDef = new ColumnDefinition("adminusernum", DataType.INTEGER){Property = "_adminusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition retentionyearsDef = new ColumnDefinition("retentionyears", DataType.INTEGER){Property = "_retentionyears", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition flagsDef = new ColumnDefinition("flags", DataType.INTEGER){Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            // The last column definition; its length of 255 is the largest in the table.
            ColumnDefinition descriptionDef = new ColumnDefinition("description", DataType.CHAR, 255){Property = "_description", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};            
            // A unique index on diskgroupnum alone, placed in the same MEDSPACE as the table, so
            // the key column is declared unique through the index as well as flagged primary.
            IndexDefinition indexDef1 = new IndexDefinition("diskgroup1", new ColumnDefinition[]{diskgroupnumDef}, DbSpace.MEDSPACE){IsUnique=true};
            // Column order in this array matches Columns.All and the InitializeColumns calls; the
            // table name literal matches TableName, typeof(diskgroup) ties the definition back to
            // this class, and the final string argument is passed through as given.
            var tableDef = new TableDefinition("diskgroup", 
                new ColumnDefinition[]{
                    diskgroupnumDef, 
                    diskgroupnameDef, 
                    currentdirectoryDef, 
                    diskgrouptypeDef, 
                    diskthresholdDef, 
                    filesindirectoryDef, 
                    filesperdirectoryDef, 
                    lifespanDef, 
                    numberofbackupsDef, 
                    ucautopromotespaceDef, 
                    autopromotespaceDef, 
                    lastlogicalplatterDef, 
                    cachepathDef, 
                    lpnumsyscacheDef, 
                    cachelpnumDef, 
                    lpcachethresholdDef, 
                    formatnumDef, 
                    committedlpDef, 
                    numberofexportsDef, 
                    prepathedDef, 
                    exportmgrnumDef, 
                    adminusernumDef, 
                    retentionyearsDef, 
                    flagsDef, 
                    descriptionDef, 
                    }, 
                new IndexDefinition[]{
                    indexDef1
                }, 
                DbSpace.MEDSPACE, 
                typeof(diskgroup),"dranerel");
            // The returned definition is what _tableDef holds and therefore what every Columns
            // entry was created against.
            return tableDef;
        }
    }
}
