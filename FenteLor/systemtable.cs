/*
 * Defines the systemtable database table as a data object. It holds 27 columns: 17 long fields
 * mapped to Integer columns and 10 string fields mapped to Char columns, with diskidname as the
 * only key and no indexes. initTableDef builds a static TableDefinition when the type initializes.
 * GetTableDefinition hands that definition to the base class, and the nested Columns handles
 * register against the same object. Property setters report each change to setFieldIfDifferent
 * under the column's name, while the map action from InitializeColumns binds the private fields by
 * reference. No key is generated: SetMaxnumKey is empty and UseNonStandardKeyGeneration returns
 * false.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// The attribute marks instances for runtime serialization, and only instance fields take part
	/// in it. The static definition, table name and column handles are not carried with a
	/// serialized object; each process rebuilds them when the type initializes.
	/// </summary>
	[Serializable]
    public sealed class systemtable : DataObject
    {
        /// <summary>
        /// Each field backs one column of the single settings row. Long fields map to Integer
        /// columns and string fields map to Char columns; the lengths of the Char columns are set
        /// in initTableDef.
        /// </summary>
        private long _maxpendbackups;
        /// <summary>
        /// maxqitems, like every other long field here, has no initializer and so starts at 0. A
        /// new instance reports 0 for every Integer column until it is loaded or set.
        /// </summary>
        private long _maxqitems;
        /// <summary>
        /// String fields start at the shared default string rather than null, so a new instance
        /// holds that value in every Char column until it is loaded or set.
        /// </summary>
        private string _diskidname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// itfileversionnum is fourth in declaration order, matching its place as the fourth
        /// ColumnDefinition and the fourth line of the map action.
        /// </summary>
        private long _itfileversionnum;
        /// <summary>
        /// The four updatefileflag fields are separate Integer columns numbered 1 to 4. Nothing
        /// here combines them, so each is read, written and reported on its own.
        /// </summary>
        private long _updatefileflag1;
        private long _updatefileflag2;
        private long _updatefileflag3;
        private long _updatefileflag4;
        /// <summary>
        /// wfdefimagenum and wfdeftextnum are plain long values; the class only stores and maps
        /// them and checks nothing about what they hold.
        /// </summary>
        private long _wfdefimagenum;
        private long _wfdeftextnum;
        /// <summary>
        /// liteloadpath and exeupdatepath map to Char columns of length 255, the same length used
        /// for passworddllpath, errorlogfile and passwordhash.
        /// </summary>
        private string _liteloadpath = Common.Default.ONBASE_DEFAULT_STRING;
        private string _exeupdatepath = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// exeupdate and exeupdateflags are two independent Integer columns, each with its own
        /// setter and its own map line.
        /// </summary>
        private long _exeupdate;
        private long _exeupdateflags;
        /// <summary>
        /// ftwebsite maps to a Char column of length 250, five less than the path columns. Its
        /// limit has to be read from its own ColumnDefinition and not assumed to be 255.
        /// </summary>
        private string _ftwebsite = Common.Default.ONBASE_DEFAULT_STRING;
        private long _dosinterface;
        /// <summary>
        /// fatpartitionname maps to a Char column of length 50.
        /// </summary>
        private string _fatpartitionname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _maxbadlogins;
        /// <summary>
        /// defaultdbspace and tempdbspace both map to Char columns of length 60. They are ordinary
        /// columns: initTableDef places the table with a DbSpace value written in code and does not
        /// read these fields.
        /// </summary>
        private string _defaultdbspace = Common.Default.ONBASE_DEFAULT_STRING;
        private string _tempdbspace = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// flags holds one whole long value, which is stored and handed to setFieldIfDifferent as a
        /// single number.
        /// </summary>
        private long _flags;
        private long _definstitution;
        private string _passworddllpath = Common.Default.ONBASE_DEFAULT_STRING;
        private string _errorlogfile = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// centurypivotyear is stored as a long, and this class applies no range to it.
        /// </summary>
        private long _centurypivotyear;
        private string _passwordhash = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// slowqueryminimum is last here and last in each ordered list in the class: the map
        /// action, Columns.All, ColumnNames and the ColumnDefinition array.
        /// </summary>
        private long _slowqueryminimum;

        /// <summary>
        /// Field initializers run before the base constructor and this empty body. By then every
        /// long is 0 and every string holds the shared default string.
        /// </summary>
        public systemtable()
        {
        }

        #region Override methods

        /// <summary>
        /// This returns the single static definition built by initTableDef. Every instance shares
        /// it, so changing it affects all systemtable objects.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The static initializer that fills _tableDef runs before the first instance is
            // constructed, so once an instance exists the field holds the definition. If
            // initTableDef throws, the type fails to initialize and no instance can be created.
            return _tableDef;
        }

        /* Properties */
        public long maxpendbackups
        {
            // The map action writes this field by ref and does not go through the setter, so
            // loaded values reach the getter without passing through setFieldIfDifferent.
            get { return _maxpendbackups; }
            set
            {
                // Every setter goes through setFieldIfDifferent with the column name. That name
                // string must match the ColumnNames entry, or the change is recorded against the
                // wrong column.
                setFieldIfDifferent<long>(ref _maxpendbackups, value, "maxpendbackups");
            }
        }
        /// <summary>
        /// Reads and writes use the same backing field that the map action binds. A value set here
        /// is what the mapper finds in that field the next time it runs.
        /// </summary>
        public long maxqitems
        {
            get { return _maxqitems; }
            set
            {
                setFieldIfDifferent<long>(ref _maxqitems, value, "maxqitems");
            }
        }
        /// <summary>
        /// This class generates no value for the key column. The caller supplies diskidname, and
        /// until then the instance's key is the shared default string.
        /// </summary>
        public string diskidname
        {
            get { return _diskidname; }
            set
            {
                // diskidname is the only column marked IsPrimary, so it identifies the row. It is
                // a Char column of length 12.
                setFieldIfDifferent<string>(ref _diskidname, value, "diskidname");
            }
        }
        /// <summary>
        /// The setter passes the long value on without conversion, even though the column it maps
        /// to is declared as DataType.Integer.
        /// </summary>
        public long itfileversionnum
        {
            get { return _itfileversionnum; }
            set
            {
                setFieldIfDifferent<long>(ref _itfileversionnum, value, "itfileversionnum");
            }
        }
        /// <summary>
        /// The four updatefileflag properties differ only by the digit in the field and in the
        /// column-name string. Copying one setter to make another needs both digits changed, or the
        /// change is reported under the wrong flag.
        /// </summary>
        public long updatefileflag1
        {
            get { return _updatefileflag1; }
            set
            {
                setFieldIfDifferent<long>(ref _updatefileflag1, value, "updatefileflag1");
            }
        }
        public long updatefileflag2
        {
            get { return _updatefileflag2; }
            set
            {
                setFieldIfDifferent<long>(ref _updatefileflag2, value, "updatefileflag2");
            }
        }
        public long updatefileflag3
        {
            get { return _updatefileflag3; }
            set
            {
                setFieldIfDifferent<long>(ref _updatefileflag3, value, "updatefileflag3");
            }
        }
        public long updatefileflag4
        {
            get { return _updatefileflag4; }
            set
            {
                setFieldIfDifferent<long>(ref _updatefileflag4, value, "updatefileflag4");
            }
        }
        public long wfdefimagenum
        {
            get { return _wfdefimagenum; }
            set
            {
                setFieldIfDifferent<long>(ref _wfdefimagenum, value, "wfdefimagenum");
            }
        }
        public long wfdeftextnum
        {
            get { return _wfdeftextnum; }
            set
            {
                setFieldIfDifferent<long>(ref _wfdeftextnum, value, "wfdeftextnum");
            }
        }
        /// <summary>
        /// The setter passes any string on unchanged, including null or one longer than 255
        /// characters. This property does not trim it or check it against the column length.
        /// </summary>
        public string liteloadpath
        {
            get { return _liteloadpath; }
            set
            {
                setFieldIfDifferent<string>(ref _liteloadpath, value, "liteloadpath");
            }
        }
        public string exeupdatepath
        {
            get { return _exeupdatepath; }
            set
            {
                setFieldIfDifferent<string>(ref _exeupdatepath, value, "exeupdatepath");
            }
        }
        public long exeupdate
        {
            get { return _exeupdate; }
            set
            {
                setFieldIfDifferent<long>(ref _exeupdate, value, "exeupdate");
            }
        }
        public long exeupdateflags
        {
            get { return _exeupdateflags; }
            set
            {
                setFieldIfDifferent<long>(ref _exeupdateflags, value, "exeupdateflags");
            }
        }
        public string ftwebsite
        {
            get { return _ftwebsite; }
            set
            {
                setFieldIfDifferent<string>(ref _ftwebsite, value, "ftwebsite");
            }
        }
        public long dosinterface
        {
            get { return _dosinterface; }
            set
            {
                setFieldIfDifferent<long>(ref _dosinterface, value, "dosinterface");
            }
        }
        public string fatpartitionname
        {
            get { return _fatpartitionname; }
            set
            {
                setFieldIfDifferent<string>(ref _fatpartitionname, value, "fatpartitionname");
            }
        }
        public long maxbadlogins
        {
            get { return _maxbadlogins; }
            set
            {
                setFieldIfDifferent<long>(ref _maxbadlogins, value, "maxbadlogins");
            }
        }
        public string defaultdbspace
        {
            get { return _defaultdbspace; }
            set
            {
                setFieldIfDifferent<string>(ref _defaultdbspace, value, "defaultdbspace");
            }
        }
        public string tempdbspace
        {
            get { return _tempdbspace; }
            set
            {
                setFieldIfDifferent<string>(ref _tempdbspace, value, "tempdbspace");
            }
        }
        /// <summary>
        /// Get and set work on the whole long. No bit masking happens here, so a caller changing
        /// one bit must read the value, change it and write the full result back.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set
            {
                setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }
        public long definstitution
        {
            get { return _definstitution; }
            set
            {
                setFieldIfDifferent<long>(ref _definstitution, value, "definstitution");
            }
        }
        public string passworddllpath
        {
            get { return _passworddllpath; }
            set
            {
                setFieldIfDifferent<string>(ref _passworddllpath, value, "passworddllpath");
            }
        }
        public string errorlogfile
        {
            get { return _errorlogfile; }
            set
            {
                setFieldIfDifferent<string>(ref _errorlogfile, value, "errorlogfile");
            }
        }
        /// <summary>
        /// This setter checks no range, so any long value, including a negative one, is passed on
        /// as given.
        /// </summary>
        public long centurypivotyear
        {
            get { return _centurypivotyear; }
            set
            {
                setFieldIfDifferent<long>(ref _centurypivotyear, value, "centurypivotyear");
            }
        }
        /// <summary>
        /// The string is stored exactly as given. This class neither computes nor compares it; it
        /// only maps it to its Char column of length 255.
        /// </summary>
        public string passwordhash
        {
            get { return _passwordhash; }
            set
            {
                setFieldIfDifferent<string>(ref _passwordhash, value, "passwordhash");
            }
        }
        /// <summary>
        /// Adding a column means touching seven places: a field, a property, a map line, a Columns
        /// handle, the All array, a ColumnNames constant and a ColumnDefinition. Leaving one out
        /// breaks the pairing between the lists.
        /// </summary>
        public long slowqueryminimum
        {
            get { return _slowqueryminimum; }
            set
            {
                setFieldIfDifferent<long>(ref _slowqueryminimum, value, "slowqueryminimum");
            }
        }

        /// <summary>
        /// This field is filled lazily on first read. Concurrent first reads may each assign it,
        /// but all of them store the same class name.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// The name is taken by reflection on the type, not read from _tableDef. It follows the
        /// class name even if the string given to the TableDefinition is different.
        /// </summary>
        public static string TableName
        {
            get
            {
                // After the first read stores the name, later reads skip the reflection lookup and
                // return the cached string.
                if (_tableName == null)
                {
                    // typeof(...).Name gives the class name without its namespace. Here that is
                    // "systemtable", which is also the name given to the TableDefinition.
                    _tableName = typeof(systemtable).Name;
                }
                return _tableName;
            }
        }

        #endregion

        /// <summary>
        /// MapColumn binds each field by reference to its column. The list has to cover every
        /// ColumnDefinition, and each field must be paired with the column of the same name and a
        /// matching type.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action is stored on the builder and runs later against this instance. The
            // fields are passed by ref, so values are read into and written from this object's own
            // fields.
            builder.SetMapAction(objectMapper =>
            {
                // Each line passes a field by ref together with its Columns handle, so the mapper
                // can both fill the field from a row and read it back out. The first reference to
                // Columns here also starts its static initialization if nothing has started it
                // yet.
                objectMapper.MapColumn(ref _maxpendbackups, Columns.MAXPENDBACKUPS);
                objectMapper.MapColumn(ref _maxqitems, Columns.MAXQITEMS);
                // diskidname, the key column, is a string field paired with a CharColumn handle.
                // It is third here, as it is in the definition.
                objectMapper.MapColumn(ref _diskidname, Columns.DISKIDNAME);
                objectMapper.MapColumn(ref _itfileversionnum, Columns.ITFILEVERSIONNUM);
                // Each updatefileflag field must be paired with the handle that has the same
                // digit. All four are long fields with IntegerColumn handles, so a swapped pair
                // still passes type checking and would put values into the wrong properties.
                objectMapper.MapColumn(ref _updatefileflag1, Columns.UPDATEFILEFLAG1);
                objectMapper.MapColumn(ref _updatefileflag2, Columns.UPDATEFILEFLAG2);
                objectMapper.MapColumn(ref _updatefileflag3, Columns.UPDATEFILEFLAG3);
                objectMapper.MapColumn(ref _updatefileflag4, Columns.UPDATEFILEFLAG4);
                objectMapper.MapColumn(ref _wfdefimagenum, Columns.WFDEFIMAGENUM);
                objectMapper.MapColumn(ref _wfdeftextnum, Columns.WFDEFTEXTNUM);
                // From here on the fields alternate between strings and longs, each paired with
                // the handle type that matches its column's DataType.
                objectMapper.MapColumn(ref _liteloadpath, Columns.LITELOADPATH);
                objectMapper.MapColumn(ref _exeupdatepath, Columns.EXEUPDATEPATH);
                objectMapper.MapColumn(ref _exeupdate, Columns.EXEUPDATE);
                objectMapper.MapColumn(ref _exeupdateflags, Columns.EXEUPDATEFLAGS);
                objectMapper.MapColumn(ref _ftwebsite, Columns.FTWEBSITE);
                objectMapper.MapColumn(ref _dosinterface, Columns.DOSINTERFACE);
                objectMapper.MapColumn(ref _fatpartitionname, Columns.FATPARTITIONNAME);
                objectMapper.MapColumn(ref _maxbadlogins, Columns.MAXBADLOGINS);
                objectMapper.MapColumn(ref _defaultdbspace, Columns.DEFAULTDBSPACE);
                objectMapper.MapColumn(ref _tempdbspace, Columns.TEMPDBSPACE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _definstitution, Columns.DEFINSTITUTION);
                objectMapper.MapColumn(ref _passworddllpath, Columns.PASSWORDDLLPATH);
                objectMapper.MapColumn(ref _errorlogfile, Columns.ERRORLOGFILE);
                objectMapper.MapColumn(ref _centurypivotyear, Columns.CENTURYPIVOTYEAR);
                objectMapper.MapColumn(ref _passwordhash, Columns.PASSWORDHASH);
                objectMapper.MapColumn(ref _slowqueryminimum, Columns.SLOWQUERYMINIMUM);
            });
        }

        /// <summary>
        /// Static fields are never part of an instance's serialized state. Its place below the
        /// properties does not matter, because it is the only static field of the outer class with
        /// an initializer.
        /// </summary>
        [NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// This class holds typed column handles for building queries. Because it is nested and
        /// static, it starts up only on first use, after the outer class's _tableDef already
        /// exists.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Every column is registered against _tableDef. Each name string must match a
            /// ColumnDefinition name in initTableDef and the matching ColumnNames constant. A
            /// misspelt name here would not match any defined column.
            /// </summary>
            public static readonly IntegerColumn MAXPENDBACKUPS = DatabaseColumn.Create<IntegerColumn>("maxpendbackups", _tableDef);
            public static readonly IntegerColumn MAXQITEMS = DatabaseColumn.Create<IntegerColumn>("maxqitems", _tableDef);
            /// <summary>
            /// DISKIDNAME is a CharColumn because its definition uses DataType.Char. Each handle's
            /// generic type follows the DataType of its column, and Integer columns get
            /// IntegerColumn.
            /// </summary>
            public static readonly CharColumn DISKIDNAME = DatabaseColumn.Create<CharColumn>("diskidname", _tableDef);
            public static readonly IntegerColumn ITFILEVERSIONNUM = DatabaseColumn.Create<IntegerColumn>("itfileversionnum", _tableDef);
            /// <summary>
            /// The four UPDATEFILEFLAG handles share one type and differ only by the digit in their
            /// name string.
            /// </summary>
            public static readonly IntegerColumn UPDATEFILEFLAG1 = DatabaseColumn.Create<IntegerColumn>("updatefileflag1", _tableDef);
            public static readonly IntegerColumn UPDATEFILEFLAG2 = DatabaseColumn.Create<IntegerColumn>("updatefileflag2", _tableDef);
            public static readonly IntegerColumn UPDATEFILEFLAG3 = DatabaseColumn.Create<IntegerColumn>("updatefileflag3", _tableDef);
            public static readonly IntegerColumn UPDATEFILEFLAG4 = DatabaseColumn.Create<IntegerColumn>("updatefileflag4", _tableDef);
            public static readonly IntegerColumn WFDEFIMAGENUM = DatabaseColumn.Create<IntegerColumn>("wfdefimagenum", _tableDef);
            public static readonly IntegerColumn WFDEFTEXTNUM = DatabaseColumn.Create<IntegerColumn>("wfdeftextnum", _tableDef);
            public static readonly CharColumn LITELOADPATH = DatabaseColumn.Create<CharColumn>("liteloadpath", _tableDef);
            public static readonly CharColumn EXEUPDATEPATH = DatabaseColumn.Create<CharColumn>("exeupdatepath", _tableDef);
            public static readonly IntegerColumn EXEUPDATE = DatabaseColumn.Create<IntegerColumn>("exeupdate", _tableDef);
            public static readonly IntegerColumn EXEUPDATEFLAGS = DatabaseColumn.Create<IntegerColumn>("exeupdateflags", _tableDef);
            public static readonly CharColumn FTWEBSITE = DatabaseColumn.Create<CharColumn>("ftwebsite", _tableDef);
            public static readonly IntegerColumn DOSINTERFACE = DatabaseColumn.Create<IntegerColumn>("dosinterface", _tableDef);
            public static readonly CharColumn FATPARTITIONNAME = DatabaseColumn.Create<CharColumn>("fatpartitionname", _tableDef);
            public static readonly IntegerColumn MAXBADLOGINS = DatabaseColumn.Create<IntegerColumn>("maxbadlogins", _tableDef);
            public static readonly CharColumn DEFAULTDBSPACE = DatabaseColumn.Create<CharColumn>("defaultdbspace", _tableDef);
            public static readonly CharColumn TEMPDBSPACE = DatabaseColumn.Create<CharColumn>("tempdbspace", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn DEFINSTITUTION = DatabaseColumn.Create<IntegerColumn>("definstitution", _tableDef);
            public static readonly CharColumn PASSWORDDLLPATH = DatabaseColumn.Create<CharColumn>("passworddllpath", _tableDef);
            public static readonly CharColumn ERRORLOGFILE = DatabaseColumn.Create<CharColumn>("errorlogfile", _tableDef);
            public static readonly IntegerColumn CENTURYPIVOTYEAR = DatabaseColumn.Create<IntegerColumn>("centurypivotyear", _tableDef);
            public static readonly CharColumn PASSWORDHASH = DatabaseColumn.Create<CharColumn>("passwordhash", _tableDef);
            /// <summary>
            /// SLOWQUERYMINIMUM is the last handle declared, so it is initialized just before All,
            /// which lists it last.
            /// </summary>
            public static readonly IntegerColumn SLOWQUERYMINIMUM = DatabaseColumn.Create<IntegerColumn>("slowqueryminimum", _tableDef);
            /// <summary>
            /// All must stay below the individual columns. Static initializers run top to bottom,
            /// so a column referenced before its own initializer has run would go into this array
            /// as null.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MAXPENDBACKUPS, 
                MAXQITEMS, 
                DISKIDNAME, 
                ITFILEVERSIONNUM, 
                UPDATEFILEFLAG1, 
                UPDATEFILEFLAG2, 
                UPDATEFILEFLAG3, 
                UPDATEFILEFLAG4, 
                WFDEFIMAGENUM, 
                WFDEFTEXTNUM, 
                LITELOADPATH, 
                EXEUPDATEPATH, 
                EXEUPDATE, 
                EXEUPDATEFLAGS, 
                FTWEBSITE, 
                DOSINTERFACE, 
                FATPARTITIONNAME, 
                MAXBADLOGINS, 
                DEFAULTDBSPACE, 
                TEMPDBSPACE, 
                FLAGS, 
                DEFINSTITUTION, 
                PASSWORDDLLPATH, 
                ERRORLOGFILE, 
                CENTURYPIVOTYEAR, 
                PASSWORDHASH, 
                SLOWQUERYMINIMUM });
        }

        /// <summary>
        /// These are compile-time constants, so they get copied into any assembly that uses them. A
        /// renamed column needs those assemblies rebuilt as well.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The property setters pass their own string literals and do not use these constants.
            /// Renaming a column means changing the setter literal, this constant, the Columns name
            /// and the ColumnDefinition name together.
            /// </summary>
            public const string MAXPENDBACKUPS = "maxpendbackups";
            public const string MAXQITEMS = "maxqitems";
            public const string DISKIDNAME = "diskidname";
            public const string ITFILEVERSIONNUM = "itfileversionnum";
            public const string UPDATEFILEFLAG1 = "updatefileflag1";
            public const string UPDATEFILEFLAG2 = "updatefileflag2";
            public const string UPDATEFILEFLAG3 = "updatefileflag3";
            public const string UPDATEFILEFLAG4 = "updatefileflag4";
            public const string WFDEFIMAGENUM = "wfdefimagenum";
            public const string WFDEFTEXTNUM = "wfdeftextnum";
            public const string LITELOADPATH = "liteloadpath";
            public const string EXEUPDATEPATH = "exeupdatepath";
            public const string EXEUPDATE = "exeupdate";
            public const string EXEUPDATEFLAGS = "exeupdateflags";
            public const string FTWEBSITE = "ftwebsite";
            public const string DOSINTERFACE = "dosinterface";
            public const string FATPARTITIONNAME = "fatpartitionname";
            public const string MAXBADLOGINS = "maxbadlogins";
            public const string DEFAULTDBSPACE = "defaultdbspace";
            public const string TEMPDBSPACE = "tempdbspace";
            public const string FLAGS = "flags";
            public const string DEFINSTITUTION = "definstitution";
            public const string PASSWORDDLLPATH = "passworddllpath";
            public const string ERRORLOGFILE = "errorlogfile";
            public const string CENTURYPIVOTYEAR = "centurypivotyear";
            public const string PASSWORDHASH = "passwordhash";
            /// <summary>
            /// Constants do not depend on their order. They follow the column order only so they
            /// are easy to check against the other lists.
            /// </summary>
            public const string SLOWQUERYMINIMUM = "slowqueryminimum";
        }        
        #region IDataObject Members

        /// <summary>
        /// Every column has MaxNumKey 0 and none is an identity column, so this method has no key
        /// counter to set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returning false keeps key handling on the standard path, which fits the one primary key
        /// being a Char column that is not generated.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Returns a fixed value and reads no instance state.
            get { return false; }
        }

        #endregion

        /// <summary>
        /// This builds the schema for the table: 27 columns in the same order as the fields,
        /// Columns.All and the map action. It defines no indexes and places the table in
        /// DbSpace.DRANEREL under "dranerel".
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The table name passed here must equal TableName, which is taken from the class name.
            // Renaming the class without changing this string would make the two disagree.
            TableDefinition newTableDef = new TableDefinition("systemtable"
                    , new ColumnDefinition[]
                    {
                        new ColumnDefinition("maxpendbackups", DataType.Integer)
                            {
                                // Each Property string names the private backing field, not the
                                // public property. It must be kept in step with the field names
                                // declared at the top of the class.
                                Property = "_maxpendbackups"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("maxqitems", DataType.Integer)
                            {
                                Property = "_maxqitems"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("diskidname", DataType.Char, 12)
                            {
                                Property = "_diskidname"
                                , IsPrimary = true
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("itfileversionnum", DataType.Integer)
                            {
                                Property = "_itfileversionnum"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("updatefileflag1", DataType.Integer)
                            {
                                Property = "_updatefileflag1"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("updatefileflag2", DataType.Integer)
                            {
                                Property = "_updatefileflag2"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("updatefileflag3", DataType.Integer)
                            {
                                Property = "_updatefileflag3"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("updatefileflag4", DataType.Integer)
                            {
                                Property = "_updatefileflag4"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("wfdefimagenum", DataType.Integer)
                            {
                                Property = "_wfdefimagenum"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("wfdeftextnum", DataType.Integer)
                            {
                                Property = "_wfdeftextnum"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("liteloadpath", DataType.Char, 255)
                            {
                                Property = "_liteloadpath"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("exeupdatepath", DataType.Char, 255)
                            {
                                Property = "_exeupdatepath"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("exeupdate", DataType.Integer)
                            {
                                Property = "_exeupdate"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("exeupdateflags", DataType.Integer)
                            {
                                Property = "_exeupdateflags"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("ftwebsite", DataType.Char, 250)
                            {
                                Property = "_ftwebsite"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("dosinterface", DataType.Integer)
                            {
                                Property = "_dosinterface"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("fatpartitionname", DataType.Char, 50)
                            {
                                Property = "_fatpartitionname"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("maxbadlogins", DataType.Integer)
                            {
                                Property = "_maxbadlogins"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("defaultdbspace", DataType.Char, 60)
                            {
                                Property = "_defaultdbspace"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("tempdbspace", DataType.Char, 60)
                            {
                                Property = "_tempdbspace"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("flags", DataType.Integer)
                            {
                                Property = "_flags"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("definstitution", DataType.Integer)
                            {
                                Property = "_definstitution"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("passworddllpath", DataType.Char, 255)
                            {
                                Property = "_passworddllpath"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("errorlogfile", DataType.Char, 255)
                            {
                                Property = "_errorlogfile"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("centurypivotyear", DataType.Integer)
                            {
                                Property = "_centurypivotyear"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("passwordhash", DataType.Char, 255)
                            {
                                Property = "_passwordhash"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                        , new ColumnDefinition("slowqueryminimum", DataType.Integer)
                            {
                                Property = "_slowqueryminimum"
                                , IsPrimary = false
                                , IsIdentity = false
                                , MaxNumKey = 0
                            }
                    },
                    new IndexDefinition[]
                    {
                    },
                    DbSpace.DRANEREL,
                    typeof(systemtable),
                    "dranerel");

            // The caller stores this result once in _tableDef, and every instance shares it. Each
            // call to initTableDef builds a new definition, so calling it anywhere else yields a
            // separate object that the Columns handles are not registered against.
            return newTableDef;
        }

    }
}
