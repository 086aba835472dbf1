/*
 * Maps one row of the statementtype table, 43 columns keyed by statementnum, onto private fields
 * of a DataObject. A single static TableDefinition built by initTableDef describes every column's
 * name, type and length, plus one unique index on the key. Columns binds named column objects to
 * that definition, and InitializeColumns hands each backing field by reference to the mapper that
 * loads and saves rows. Callers change values through properties, each of which passes its field
 * and column name to setFieldIfDifferent. Before a new row is saved, SetMaxnumKey replaces a zero
 * statementnum with a key from the legacy generator.
 */
namespace FenteLor
{
	using Microsoft.Extensions.Logging;

	using System;
	using Meldanix.Data;

    /// <summary>
    /// Serialization carries the instance fields, that is the 43 column values held in the backing
    /// fields. Static members such as _tableDef and _tableName belong to the type, so a
    /// deserialized object reads the same shared definition as every other instance in the process.
    /// </summary>
    [Serializable]
    public sealed class statementtype: DataObject
	{
        /// <summary>
        /// The constructor sets nothing itself. Every value comes from the field initializers or,
        /// for loaded rows, from the column mapping.
        /// </summary>
        public statementtype()
		{
			
		}
		
		/// <summary>
		/// Backing field for the primary key, the only column the unique index statementtype1
		/// covers. Two objects saved with the same value here collide on that index, so this is the
		/// one field whose value has to differ between rows.
		/// </summary>
		private long _statementnum;
        /// <summary>
        /// String columns start at this shared default rather than null. Numeric columns start at
        /// 0, which SetMaxnumKey treats as having no key yet.
        /// </summary>
        private string _statementname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Every long field in this class backs an INTEGER column in initTableDef, and every string
        /// field backs a CHAR column. For instance _bitmapnum is long and columns[2] is INTEGER,
        /// while _formatalias is string and columns[10] is CHAR with length 8. Changing a field's
        /// C# type therefore means changing its column's DataType and its column object in Columns
        /// along with it.
        /// </summary>
        private long _bitmapnum;
        private long _matchfileflags;
        /// <summary>
        /// Starts at the same shared default as _statementname, but its column is defined with a
        /// length of 250 instead of 60.
        /// </summary>
        private string _matchfilename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Held as a plain long rather than an enum, like every numeric field here, so the class
        /// itself puts no limit on which values it may take.
        /// </summary>
        private long _outputtype;
        private long _processtype;
        private long _savefileflags;
        private long _diskgroupnum;
        private long _itemtypenum;
        /// <summary>
        /// Its column allows 8 characters, the tightest limit among the five string fields, so this
        /// is the string most easily made too long for its column.
        /// </summary>
        private string _formatalias = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _omrbcodex;
        private long _omrbcodey;
        private long _omrkeytypenum;
        private long _omrmidkeytypenum;
        private long _omrlastkeytypenum;
        private long _postnetx;
        private long _postnety;
        private long _postnetkeytypenum;
        /// <summary>
        /// Backs a column 150 characters long; like the other four string fields it begins at the
        /// shared default rather than null.
        /// </summary>
        private string _printautoname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _printautox;
        private long _printautoy;
        private long _printautofontnum;
        private long _renderitgroupnum;
        private long _renderkeygroupnum;
        private long _exportmgrnum;
        private long _enclosureitemnum;
        private long _firstpageformat;
        private long _reconciliationnum;
        private long _omrfontnum;
        private long _postnetfontnum;
        private long _omrnum;
        private long _backsideoverlay;
        private long _omrrotation;
        private long _secbitmapnum;
        private long _divertcount;
        /// <summary>
        /// A separate column from _savefileflags. Nothing in this class copies, combines or
        /// compares the two, so each is loaded, saved and changed on its own.
        /// </summary>
        private long _savefileflags2;
        private long _printjobmaxsize;
        private long _cripplelimit;
        /// <summary>
        /// Backs the widest character column in the table, 255 characters.
        /// </summary>
        private string _outputpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _aggregationmethod;
        private long _primaryrendertype;
        /// <summary>
        /// Last of the 43 column fields. The fields are declared in the same order as indexes 0 to
        /// 42 in initTableDef and the entries of Columns.All, so comparing the lists side by side
        /// shows a missing or shifted column quickly.
        /// </summary>
        private long _secondaryrendertype;
        
        /// <summary>
        /// This must be initialized before any member of Columns is read, because every column
        /// there is created against it. Accessing this static field from Columns makes C# run this
        /// class's static initializers first.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Every instance returns the same shared definition, which is built once per type.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
		    // No null check is needed: reading _tableDef makes the runtime run this class's static
		    // initialization first if it has not run yet, so initTableDef has already produced the
		    // definition by the time it is returned.
		    return _tableDef;
		}
		
        /// <summary>
        /// The only property the class writes itself, from SetMaxnumKey. Every other field changes
        /// only through its own setter or through the mapper set up in InitializeColumns.
        /// </summary>
        public long statementnum
        {
            get
            {
                // For a loaded row this returns whatever the mapper wrote through the reference
                // set up in InitializeColumns; for a new object that has not been keyed yet it
                // returns 0.
                return _statementnum;
            }
            set
            {
                // The string passed here is the column name, and it must match
                // ColumnNames.STATEMENTNUM. The other setters follow the same rule for their own
                // columns.
                setFieldIfDifferent<long>(ref _statementnum, value, "statementnum");
            }
        }
        
        public string statementname
        {
            get
            {
                // On a new object this returns the shared default string, not null; after a load
                // it returns whatever text the mapper placed in the field.
                return _statementname;
            }
            set
            {
                // String values are passed through as given; the setter does no length check
                // against the CHAR 60 limit.
                setFieldIfDifferent<string>(ref _statementname, value, "statementname");
            }
        }
        
        /// <summary>
        /// bitmapnum at column index 2 and secbitmapnum at index 34 are separate columns with
        /// separate setters. This class stores each number only and does no lookup with either.
        /// </summary>
        public long bitmapnum
        {
            get
            {
                return _bitmapnum;
            }
            // Assigning the value the field already holds still calls setFieldIfDifferent; any
            // decision about whether that counts as a change is made there, not in this class.
            set
            {
                setFieldIfDifferent<long>(ref _bitmapnum, value, "bitmapnum");
            }
        }
        
        public long matchfileflags
        {
            get
            {
                return _matchfileflags;
            }
            set
            {
                setFieldIfDifferent<long>(ref _matchfileflags, value, "matchfileflags");
            }
        }
        
        public string matchfilename
        {
            get
            {
                return _matchfilename;
            }
            set
            {
                setFieldIfDifferent<string>(ref _matchfilename, value, "matchfilename");
            }
        }
        
        public long outputtype
        {
            get
            {
                return _outputtype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _outputtype, value, "outputtype");
            }
        }
        
        public long processtype
        {
            get
            {
                return _processtype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _processtype, value, "processtype");
            }
        }
        
        public long savefileflags
        {
            get
            {
                return _savefileflags;
            }
            set
            {
                setFieldIfDifferent<long>(ref _savefileflags, value, "savefileflags");
            }
        }
        
        public long diskgroupnum
        {
            get
            {
                return _diskgroupnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum");
            }
        }
        
        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
            }
        }
        
        public string formatalias
        {
            get
            {
                return _formatalias;
            }
            set
            {
                // The column holds 8 characters, yet assigning a 12-character string here still
                // hands all 12 characters to setFieldIfDifferent; nothing in this class trims or
                // rejects it before the row is written.
                setFieldIfDifferent<string>(ref _formatalias, value, "formatalias");
            }
        }
        
        public long omrbcodex
        {
            get
            {
                return _omrbcodex;
            }
            set
            {
                // Any long is accepted, including negative values; no range is checked here or
                // anywhere else in this class.
                setFieldIfDifferent<long>(ref _omrbcodex, value, "omrbcodex");
            }
        }
        
        public long omrbcodey
        {
            get
            {
                return _omrbcodey;
            }
            set
            {
                setFieldIfDifferent<long>(ref _omrbcodey, value, "omrbcodey");
            }
        }
        
        public long omrkeytypenum
        {
            get
            {
                return _omrkeytypenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _omrkeytypenum, value, "omrkeytypenum");
            }
        }
        
        public long omrmidkeytypenum
        {
            get
            {
                return _omrmidkeytypenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _omrmidkeytypenum, value, "omrmidkeytypenum");
            }
        }
        
        public long omrlastkeytypenum
        {
            get
            {
                return _omrlastkeytypenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _omrlastkeytypenum, value, "omrlastkeytypenum");
            }
        }
        
        public long postnetx
        {
            get
            {
                return _postnetx;
            }
            set
            {
                setFieldIfDifferent<long>(ref _postnetx, value, "postnetx");
            }
        }
        
        public long postnety
        {
            get
            {
                return _postnety;
            }
            set
            {
                setFieldIfDifferent<long>(ref _postnety, value, "postnety");
            }
        }
        
        public long postnetkeytypenum
        {
            get
            {
                return _postnetkeytypenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _postnetkeytypenum, value, "postnetkeytypenum");
            }
        }
        
        public string printautoname
        {
            get
            {
                return _printautoname;
            }
            set
            {
                setFieldIfDifferent<string>(ref _printautoname, value, "printautoname");
            }
        }
        
        public long printautox
        {
            get
            {
                return _printautox;
            }
            set
            {
                setFieldIfDifferent<long>(ref _printautox, value, "printautox");
            }
        }
        
        public long printautoy
        {
            get
            {
                return _printautoy;
            }
            set
            {
                setFieldIfDifferent<long>(ref _printautoy, value, "printautoy");
            }
        }
        
        public long printautofontnum
        {
            get
            {
                return _printautofontnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _printautofontnum, value, "printautofontnum");
            }
        }
        
        public long renderitgroupnum
        {
            get
            {
                return _renderitgroupnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _renderitgroupnum, value, "renderitgroupnum");
            }
        }
        
        public long renderkeygroupnum
        {
            get
            {
                return _renderkeygroupnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _renderkeygroupnum, value, "renderkeygroupnum");
            }
        }
        
        public long exportmgrnum
        {
            get
            {
                return _exportmgrnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _exportmgrnum, value, "exportmgrnum");
            }
        }
        
        public long enclosureitemnum
        {
            get
            {
                return _enclosureitemnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _enclosureitemnum, value, "enclosureitemnum");
            }
        }
        
        public long firstpageformat
        {
            get
            {
                return _firstpageformat;
            }
            set
            {
                setFieldIfDifferent<long>(ref _firstpageformat, value, "firstpageformat");
            }
        }
        
        public long reconciliationnum
        {
            get
            {
                return _reconciliationnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _reconciliationnum, value, "reconciliationnum");
            }
        }
        
        public long omrfontnum
        {
            get
            {
                return _omrfontnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _omrfontnum, value, "omrfontnum");
            }
        }
        
        public long postnetfontnum
        {
            get
            {
                return _postnetfontnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _postnetfontnum, value, "postnetfontnum");
            }
        }
        
        public long omrnum
        {
            get
            {
                return _omrnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _omrnum, value, "omrnum");
            }
        }
        
        public long backsideoverlay
        {
            get
            {
                return _backsideoverlay;
            }
            set
            {
                setFieldIfDifferent<long>(ref _backsideoverlay, value, "backsideoverlay");
            }
        }
        
        public long omrrotation
        {
            get
            {
                return _omrrotation;
            }
            set
            {
                setFieldIfDifferent<long>(ref _omrrotation, value, "omrrotation");
            }
        }
        
        public long secbitmapnum
        {
            get
            {
                return _secbitmapnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _secbitmapnum, value, "secbitmapnum");
            }
        }
        
        public long divertcount
        {
            get
            {
                return _divertcount;
            }
            set
            {
                setFieldIfDifferent<long>(ref _divertcount, value, "divertcount");
            }
        }
        
        public long savefileflags2
        {
            get
            {
                return _savefileflags2;
            }
            set
            {
                setFieldIfDifferent<long>(ref _savefileflags2, value, "savefileflags2");
            }
        }
        
        public long printjobmaxsize
        {
            get
            {
                return _printjobmaxsize;
            }
            set
            {
                // A value of 0 is accepted and stored like any other. Of all the numeric fields,
                // only statementnum gives 0 a special meaning, in SetMaxnumKey.
                setFieldIfDifferent<long>(ref _printjobmaxsize, value, "printjobmaxsize");
            }
        }
        
        public long cripplelimit
        {
            get
            {
                return _cripplelimit;
            }
            set
            {
                setFieldIfDifferent<long>(ref _cripplelimit, value, "cripplelimit");
            }
        }
        
        /// <summary>
        /// The text is stored as given; this class does not check, create or open anything with it.
        /// </summary>
        public string outputpath
        {
            get
            {
                return _outputpath;
            }
            set
            {
                // Assigning null passes null on as it is. The shared default is only the field's
                // starting value, and this setter does not put it back.
                setFieldIfDifferent<string>(ref _outputpath, value, "outputpath");
            }
        }
        
        public long aggregationmethod
        {
            get
            {
                return _aggregationmethod;
            }
            set
            {
                setFieldIfDifferent<long>(ref _aggregationmethod, value, "aggregationmethod");
            }
        }
        
        public long primaryrendertype
        {
            get
            {
                return _primaryrendertype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _primaryrendertype, value, "primaryrendertype");
            }
        }
        
        /// <summary>
        /// Last property. A new column also needs a property like this one whose setter passes its
        /// own column name to setFieldIfDifferent, in addition to the field, the mapping and the
        /// table-definition entry.
        /// </summary>
        public long secondaryrendertype
        {
            get
            {
                return _secondaryrendertype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _secondaryrendertype, value, "secondaryrendertype");
            }
        }
        
        /// <summary>
        /// This is filled on first read and then reused.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Static, so the name can be read without creating an instance.
        /// </summary>
        public static string TableName
        {
            get 
            {
                // If two threads reach this check at the same time, both compute the same class
                // name and store it, so every caller gets the same string either way.
                if (_tableName == null)
                {
                    // The value is the class name, which is "statementtype" while the class keeps
                    // that name.
                    _tableName = typeof(statementtype).Name;
                }
                // After the first read this returns the cached string with no further reflection
                // call.
                return _tableName;
            }
		}

        /// <summary>
        /// Container for all TableDefinition column information of the statementtype table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is bound to _tableDef by name. Each name must match a name given
            /// in initTableDef exactly.
            /// </summary>
            public static readonly IntegerColumn STATEMENTNUM = DatabaseColumn.Create<IntegerColumn>("statementnum", _tableDef);
            /// <summary>
            /// CHAR columns from initTableDef are paired with CharColumn here and INTEGER columns
            /// with IntegerColumn. The five CharColumns are STATEMENTNAME, MATCHFILENAME,
            /// FORMATALIAS, PRINTAUTONAME and OUTPUTPATH, one for each string field; formatalias,
            /// for example, is CHAR of length 8 at index 10, so FORMATALIAS is a CharColumn.
            /// </summary>
            public static readonly CharColumn STATEMENTNAME = DatabaseColumn.Create<CharColumn>("statementname", _tableDef);
            public static readonly IntegerColumn BITMAPNUM = DatabaseColumn.Create<IntegerColumn>("bitmapnum", _tableDef);
            public static readonly IntegerColumn MATCHFILEFLAGS = DatabaseColumn.Create<IntegerColumn>("matchfileflags", _tableDef);
            public static readonly CharColumn MATCHFILENAME = DatabaseColumn.Create<CharColumn>("matchfilename", _tableDef);
            public static readonly IntegerColumn OUTPUTTYPE = DatabaseColumn.Create<IntegerColumn>("outputtype", _tableDef);
            public static readonly IntegerColumn PROCESSTYPE = DatabaseColumn.Create<IntegerColumn>("processtype", _tableDef);
            public static readonly IntegerColumn SAVEFILEFLAGS = DatabaseColumn.Create<IntegerColumn>("savefileflags", _tableDef);
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly CharColumn FORMATALIAS = DatabaseColumn.Create<CharColumn>("formatalias", _tableDef);
            public static readonly IntegerColumn OMRBCODEX = DatabaseColumn.Create<IntegerColumn>("omrbcodex", _tableDef);
            public static readonly IntegerColumn OMRBCODEY = DatabaseColumn.Create<IntegerColumn>("omrbcodey", _tableDef);
            public static readonly IntegerColumn OMRKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("omrkeytypenum", _tableDef);
            public static readonly IntegerColumn OMRMIDKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("omrmidkeytypenum", _tableDef);
            public static readonly IntegerColumn OMRLASTKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("omrlastkeytypenum", _tableDef);
            public static readonly IntegerColumn POSTNETX = DatabaseColumn.Create<IntegerColumn>("postnetx", _tableDef);
            public static readonly IntegerColumn POSTNETY = DatabaseColumn.Create<IntegerColumn>("postnety", _tableDef);
            public static readonly IntegerColumn POSTNETKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("postnetkeytypenum", _tableDef);
            public static readonly CharColumn PRINTAUTONAME = DatabaseColumn.Create<CharColumn>("printautoname", _tableDef);
            public static readonly IntegerColumn PRINTAUTOX = DatabaseColumn.Create<IntegerColumn>("printautox", _tableDef);
            public static readonly IntegerColumn PRINTAUTOY = DatabaseColumn.Create<IntegerColumn>("printautoy", _tableDef);
            public static readonly IntegerColumn PRINTAUTOFONTNUM = DatabaseColumn.Create<IntegerColumn>("printautofontnum", _tableDef);
            public static readonly IntegerColumn RENDERITGROUPNUM = DatabaseColumn.Create<IntegerColumn>("renderitgroupnum", _tableDef);
            public static readonly IntegerColumn RENDERKEYGROUPNUM = DatabaseColumn.Create<IntegerColumn>("renderkeygroupnum", _tableDef);
            public static readonly IntegerColumn EXPORTMGRNUM = DatabaseColumn.Create<IntegerColumn>("exportmgrnum", _tableDef);
            public static readonly IntegerColumn ENCLOSUREITEMNUM = DatabaseColumn.Create<IntegerColumn>("enclosureitemnum", _tableDef);
            public static readonly IntegerColumn FIRSTPAGEFORMAT = DatabaseColumn.Create<IntegerColumn>("firstpageformat", _tableDef);
            public static readonly IntegerColumn RECONCILIATIONNUM = DatabaseColumn.Create<IntegerColumn>("reconciliationnum", _tableDef);
            public static readonly IntegerColumn OMRFONTNUM = DatabaseColumn.Create<IntegerColumn>("omrfontnum", _tableDef);
            public static readonly IntegerColumn POSTNETFONTNUM = DatabaseColumn.Create<IntegerColumn>("postnetfontnum", _tableDef);
            public static readonly IntegerColumn OMRNUM = DatabaseColumn.Create<IntegerColumn>("omrnum", _tableDef);
            public static readonly IntegerColumn BACKSIDEOVERLAY = DatabaseColumn.Create<IntegerColumn>("backsideoverlay", _tableDef);
            public static readonly IntegerColumn OMRROTATION = DatabaseColumn.Create<IntegerColumn>("omrrotation", _tableDef);
            public static readonly IntegerColumn SECBITMAPNUM = DatabaseColumn.Create<IntegerColumn>("secbitmapnum", _tableDef);
            public static readonly IntegerColumn DIVERTCOUNT = DatabaseColumn.Create<IntegerColumn>("divertcount", _tableDef);
            public static readonly IntegerColumn SAVEFILEFLAGS2 = DatabaseColumn.Create<IntegerColumn>("savefileflags2", _tableDef);
            public static readonly IntegerColumn PRINTJOBMAXSIZE = DatabaseColumn.Create<IntegerColumn>("printjobmaxsize", _tableDef);
            public static readonly IntegerColumn CRIPPLELIMIT = DatabaseColumn.Create<IntegerColumn>("cripplelimit", _tableDef);
            public static readonly CharColumn OUTPUTPATH = DatabaseColumn.Create<CharColumn>("outputpath", _tableDef);
            public static readonly IntegerColumn AGGREGATIONMETHOD = DatabaseColumn.Create<IntegerColumn>("aggregationmethod", _tableDef);
            public static readonly IntegerColumn PRIMARYRENDERTYPE = DatabaseColumn.Create<IntegerColumn>("primaryrendertype", _tableDef);
            /// <summary>
            /// Last column object. Each one created here must also be listed in All below, or All
            /// no longer covers every column of the table.
            /// </summary>
            public static readonly IntegerColumn SECONDARYRENDERTYPE = DatabaseColumn.Create<IntegerColumn>("secondaryrendertype", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as the array built in initTableDef. Keep its
            /// 43 entries in step with that array when adding or removing a column.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { STATEMENTNUM, STATEMENTNAME, BITMAPNUM, MATCHFILEFLAGS, MATCHFILENAME, OUTPUTTYPE, PROCESSTYPE, SAVEFILEFLAGS, DISKGROUPNUM, ITEMTYPENUM, FORMATALIAS, OMRBCODEX, OMRBCODEY, OMRKEYTYPENUM, OMRMIDKEYTYPENUM, OMRLASTKEYTYPENUM, POSTNETX, POSTNETY, POSTNETKEYTYPENUM, PRINTAUTONAME, PRINTAUTOX, PRINTAUTOY, PRINTAUTOFONTNUM, RENDERITGROUPNUM, RENDERKEYGROUPNUM, EXPORTMGRNUM, ENCLOSUREITEMNUM, FIRSTPAGEFORMAT, RECONCILIATIONNUM, OMRFONTNUM, POSTNETFONTNUM, OMRNUM, BACKSIDEOVERLAY, OMRROTATION, SECBITMAPNUM, DIVERTCOUNT, SAVEFILEFLAGS2, PRINTJOBMAXSIZE, CRIPPLELIMIT, OUTPUTPATH, AGGREGATIONMETHOD, PRIMARYRENDERTYPE, SECONDARYRENDERTYPE });
        }

        /// <summary>
        /// Container for all TableDefinition column names of the statementtype table
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are compile-time constants, so code in other assemblies copies the text into
            /// itself when it is built; changing a value here reaches that code only after it is
            /// rebuilt.
            /// </summary>
            public const string STATEMENTNUM = "statementnum";
            /// <summary>
            /// The same text the statementname setter passes to setFieldIfDifferent, so callers can
            /// name the column through this constant instead of typing the literal again.
            /// </summary>
            public const string STATEMENTNAME = "statementname";
            public const string BITMAPNUM = "bitmapnum";
            public const string MATCHFILEFLAGS = "matchfileflags";
            public const string MATCHFILENAME = "matchfilename";
            public const string OUTPUTTYPE = "outputtype";
            public const string PROCESSTYPE = "processtype";
            public const string SAVEFILEFLAGS = "savefileflags";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FORMATALIAS = "formatalias";
            public const string OMRBCODEX = "omrbcodex";
            public const string OMRBCODEY = "omrbcodey";
            public const string OMRKEYTYPENUM = "omrkeytypenum";
            public const string OMRMIDKEYTYPENUM = "omrmidkeytypenum";
            public const string OMRLASTKEYTYPENUM = "omrlastkeytypenum";
            public const string POSTNETX = "postnetx";
            public const string POSTNETY = "postnety";
            public const string POSTNETKEYTYPENUM = "postnetkeytypenum";
            public const string PRINTAUTONAME = "printautoname";
            public const string PRINTAUTOX = "printautox";
            public const string PRINTAUTOY = "printautoy";
            public const string PRINTAUTOFONTNUM = "printautofontnum";
            public const string RENDERITGROUPNUM = "renderitgroupnum";
            public const string RENDERKEYGROUPNUM = "renderkeygroupnum";
            public const string EXPORTMGRNUM = "exportmgrnum";
            public const string ENCLOSUREITEMNUM = "enclosureitemnum";
            public const string FIRSTPAGEFORMAT = "firstpageformat";
            public const string RECONCILIATIONNUM = "reconciliationnum";
            public const string OMRFONTNUM = "omrfontnum";
            public const string POSTNETFONTNUM = "postnetfontnum";
            public const string OMRNUM = "omrnum";
            public const string BACKSIDEOVERLAY = "backsideoverlay";
            public const string OMRROTATION = "omrrotation";
            public const string SECBITMAPNUM = "secbitmapnum";
            public const string DIVERTCOUNT = "divertcount";
            public const string SAVEFILEFLAGS2 = "savefileflags2";
            public const string PRINTJOBMAXSIZE = "printjobmaxsize";
            public const string CRIPPLELIMIT = "cripplelimit";
            public const string OUTPUTPATH = "outputpath";
            public const string AGGREGATIONMETHOD = "aggregationmethod";
            public const string PRIMARYRENDERTYPE = "primaryrendertype";
            /// <summary>
            /// Each constant repeats a literal that also appears in Columns, in initTableDef and in
            /// the matching property setter. Nothing derives one from another, so renaming a column
            /// means editing all four places by hand.
            /// </summary>
            public const string SECONDARYRENDERTYPE = "secondaryrendertype";
        }
		
        /// <summary>
        /// The map action passes each backing field by reference. The mapper therefore works on the
        /// fields directly rather than through the property setters.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
		    // A new field must be mapped here, declared in Columns and ColumnNames, and added to
		    // initTableDef. If any one of these is missing, that column will not line up with the
		    // others.
		    builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper)
		        {
                    // The key is mapped like any other field. A load writes the stored key into
                    // _statementnum through this reference, which is how SetMaxnumKey later finds
                    // it nonzero and leaves an existing row's key alone.
                    objectMapper.MapColumn(ref this._statementnum, Columns.STATEMENTNUM);
                    // Mapped right after the key. When a row is loaded, the stored text replaces
                    // the shared default the field started with.
                    objectMapper.MapColumn(ref this._statementname, Columns.STATEMENTNAME);
                    objectMapper.MapColumn(ref this._bitmapnum, Columns.BITMAPNUM);
                    objectMapper.MapColumn(ref this._matchfileflags, Columns.MATCHFILEFLAGS);
                    objectMapper.MapColumn(ref this._matchfilename, Columns.MATCHFILENAME);
                    objectMapper.MapColumn(ref this._outputtype, Columns.OUTPUTTYPE);
                    objectMapper.MapColumn(ref this._processtype, Columns.PROCESSTYPE);
                    objectMapper.MapColumn(ref this._savefileflags, Columns.SAVEFILEFLAGS);
                    objectMapper.MapColumn(ref this._diskgroupnum, Columns.DISKGROUPNUM);
                    objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                    // A string field paired with a CharColumn; each of the five string fields is
                    // mapped to the CharColumn of the same name.
                    objectMapper.MapColumn(ref this._formatalias, Columns.FORMATALIAS);
                    objectMapper.MapColumn(ref this._omrbcodex, Columns.OMRBCODEX);
                    objectMapper.MapColumn(ref this._omrbcodey, Columns.OMRBCODEY);
                    objectMapper.MapColumn(ref this._omrkeytypenum, Columns.OMRKEYTYPENUM);
                    objectMapper.MapColumn(ref this._omrmidkeytypenum, Columns.OMRMIDKEYTYPENUM);
                    objectMapper.MapColumn(ref this._omrlastkeytypenum, Columns.OMRLASTKEYTYPENUM);
                    objectMapper.MapColumn(ref this._postnetx, Columns.POSTNETX);
                    objectMapper.MapColumn(ref this._postnety, Columns.POSTNETY);
                    objectMapper.MapColumn(ref this._postnetkeytypenum, Columns.POSTNETKEYTYPENUM);
                    objectMapper.MapColumn(ref this._printautoname, Columns.PRINTAUTONAME);
                    objectMapper.MapColumn(ref this._printautox, Columns.PRINTAUTOX);
                    objectMapper.MapColumn(ref this._printautoy, Columns.PRINTAUTOY);
                    objectMapper.MapColumn(ref this._printautofontnum, Columns.PRINTAUTOFONTNUM);
                    objectMapper.MapColumn(ref this._renderitgroupnum, Columns.RENDERITGROUPNUM);
                    objectMapper.MapColumn(ref this._renderkeygroupnum, Columns.RENDERKEYGROUPNUM);
                    objectMapper.MapColumn(ref this._exportmgrnum, Columns.EXPORTMGRNUM);
                    objectMapper.MapColumn(ref this._enclosureitemnum, Columns.ENCLOSUREITEMNUM);
                    objectMapper.MapColumn(ref this._firstpageformat, Columns.FIRSTPAGEFORMAT);
                    objectMapper.MapColumn(ref this._reconciliationnum, Columns.RECONCILIATIONNUM);
                    objectMapper.MapColumn(ref this._omrfontnum, Columns.OMRFONTNUM);
                    objectMapper.MapColumn(ref this._postnetfontnum, Columns.POSTNETFONTNUM);
                    objectMapper.MapColumn(ref this._omrnum, Columns.OMRNUM);
                    objectMapper.MapColumn(ref this._backsideoverlay, Columns.BACKSIDEOVERLAY);
                    objectMapper.MapColumn(ref this._omrrotation, Columns.OMRROTATION);
                    objectMapper.MapColumn(ref this._secbitmapnum, Columns.SECBITMAPNUM);
                    objectMapper.MapColumn(ref this._divertcount, Columns.DIVERTCOUNT);
                    objectMapper.MapColumn(ref this._savefileflags2, Columns.SAVEFILEFLAGS2);
                    objectMapper.MapColumn(ref this._printjobmaxsize, Columns.PRINTJOBMAXSIZE);
                    objectMapper.MapColumn(ref this._cripplelimit, Columns.CRIPPLELIMIT);
                    objectMapper.MapColumn(ref this._outputpath, Columns.OUTPUTPATH);
                    objectMapper.MapColumn(ref this._aggregationmethod, Columns.AGGREGATIONMETHOD);
                    objectMapper.MapColumn(ref this._primaryrendertype, Columns.PRIMARYRENDERTYPE);
                    // Last of the 43 mappings, given in the same order as Columns.All.
                    objectMapper.MapColumn(ref this._secondaryrendertype, Columns.SECONDARYRENDERTYPE);
            });
		}
		
        /// <summary>
        /// Builds the single static description of the table: 43 columns, with statementnum first
        /// as the primary key, and one unique index on that key. The array size, the indexes used
        /// below, and the order in Columns.All all have to agree.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The size must equal the number of columns assigned below, indexes 0 through 42. If a
            // column is added without enlarging the array, the assignment to the new index fails
            // at type initialization.
            ColumnDefinition[] columns = new ColumnDefinition[43];
            // The INTEGER type here has to agree with the IntegerColumn created for statementnum
            // in Columns, since both describe the same column by name.
            columns[0] = new ColumnDefinition("statementnum", Meldanix.Data.DataType.INTEGER);
            // Property holds the private field name as a string, so renaming a backing field also
            // means updating this string.
            columns[0].Property = "_statementnum";
            // This is the only primary column in the table, and it is also the only one given a
            // nonzero MaxNumKey.
            columns[0].IsPrimary = true;
            // Not an identity column; new keys come from SetMaxnumKey instead.
            columns[0].IsIdentity = false;
            // This value is set only on the column definition. SetMaxnumKey draws its key with
            // LegacyKeys.StatementNum, and nothing in this class compares the two values.
            columns[0].MaxNumKey = 26;

        	
            // CHAR with a length of 60; the other character columns use 250, 8, 150 and 255.
            columns[1] = new ColumnDefinition("statementname", Meldanix.Data.DataType.CHAR, 60L);
            // As with every Property string in this method, this is the private field name with
            // its leading underscore, not the public property name statementname.
            columns[1].Property = "_statementname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

        	
            // Each column from here on repeats the same five lines: create the definition with
            // name and type, then set Property, IsPrimary, IsIdentity and MaxNumKey. When copying
            // a block for a new column, the index has to change in all five lines; an old index
            // left in one of them overwrites another column's settings.
            columns[2] = new ColumnDefinition("bitmapnum", Meldanix.Data.DataType.INTEGER);
            columns[2].Property = "_bitmapnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

        	
            columns[3] = new ColumnDefinition("matchfileflags", Meldanix.Data.DataType.INTEGER);
            columns[3].Property = "_matchfileflags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;

        	
            // 250 characters, the second widest CHAR column after outputpath at 255.
            columns[4] = new ColumnDefinition("matchfilename", Meldanix.Data.DataType.CHAR, 250L);
            columns[4].Property = "_matchfilename";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

        	
            columns[5] = new ColumnDefinition("outputtype", Meldanix.Data.DataType.INTEGER);
            columns[5].Property = "_outputtype";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;

        	
            columns[6] = new ColumnDefinition("processtype", Meldanix.Data.DataType.INTEGER);
            columns[6].Property = "_processtype";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;

        	
            // savefileflags sits at index 7; the separate savefileflags2 column is defined much
            // later, at index 36.
            columns[7] = new ColumnDefinition("savefileflags", Meldanix.Data.DataType.INTEGER);
            columns[7].Property = "_savefileflags";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;

        	
            columns[8] = new ColumnDefinition("diskgroupnum", Meldanix.Data.DataType.INTEGER);
            columns[8].Property = "_diskgroupnum";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;

        	
            columns[9] = new ColumnDefinition("itemtypenum", Meldanix.Data.DataType.INTEGER);
            columns[9].Property = "_itemtypenum";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;

        	
            // A length of only 8 applies to formatalias, the shortest character column in this
            // table.
            columns[10] = new ColumnDefinition("formatalias", Meldanix.Data.DataType.CHAR, 8L);
            // This is plain text, so the compiler cannot tell whether a field named _formatalias
            // exists; a misspelling here is not caught when building.
            columns[10].Property = "_formatalias";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;

        	
            columns[11] = new ColumnDefinition("omrbcodex", Meldanix.Data.DataType.INTEGER);
            columns[11].Property = "_omrbcodex";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;

        	
            columns[12] = new ColumnDefinition("omrbcodey", Meldanix.Data.DataType.INTEGER);
            columns[12].Property = "_omrbcodey";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;

        	
            // omrkeytypenum, omrmidkeytypenum and omrlastkeytypenum take consecutive indexes 13 to
            // 15, matching their order in the field list, the map action and Columns.All.
            columns[13] = new ColumnDefinition("omrkeytypenum", Meldanix.Data.DataType.INTEGER);
            columns[13].Property = "_omrkeytypenum";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;

        	
            columns[14] = new ColumnDefinition("omrmidkeytypenum", Meldanix.Data.DataType.INTEGER);
            columns[14].Property = "_omrmidkeytypenum";
            columns[14].IsPrimary = false;
            columns[14].IsIdentity = false;
            columns[14].MaxNumKey = 0;

        	
            columns[15] = new ColumnDefinition("omrlastkeytypenum", Meldanix.Data.DataType.INTEGER);
            columns[15].Property = "_omrlastkeytypenum";
            columns[15].IsPrimary = false;
            columns[15].IsIdentity = false;
            columns[15].MaxNumKey = 0;

        	
            // postnetx, postnety and postnetkeytypenum take indexes 16 to 18; postnetfontnum is
            // defined apart from them, at index 30.
            columns[16] = new ColumnDefinition("postnetx", Meldanix.Data.DataType.INTEGER);
            columns[16].Property = "_postnetx";
            columns[16].IsPrimary = false;
            columns[16].IsIdentity = false;
            columns[16].MaxNumKey = 0;

        	
            columns[17] = new ColumnDefinition("postnety", Meldanix.Data.DataType.INTEGER);
            columns[17].Property = "_postnety";
            columns[17].IsPrimary = false;
            columns[17].IsIdentity = false;
            columns[17].MaxNumKey = 0;

        	
            columns[18] = new ColumnDefinition("postnetkeytypenum", Meldanix.Data.DataType.INTEGER);
            columns[18].Property = "_postnetkeytypenum";
            columns[18].IsPrimary = false;
            columns[18].IsIdentity = false;
            columns[18].MaxNumKey = 0;

        	
            // printautoname gets 150 characters, between statementname's 60 and matchfilename's
            // 250.
            columns[19] = new ColumnDefinition("printautoname", Meldanix.Data.DataType.CHAR, 150L);
            columns[19].Property = "_printautoname";
            columns[19].IsPrimary = false;
            columns[19].IsIdentity = false;
            columns[19].MaxNumKey = 0;

        	
            // printautox, printautoy and printautofontnum follow printautoname directly, at
            // indexes 20 to 22.
            columns[20] = new ColumnDefinition("printautox", Meldanix.Data.DataType.INTEGER);
            columns[20].Property = "_printautox";
            columns[20].IsPrimary = false;
            columns[20].IsIdentity = false;
            columns[20].MaxNumKey = 0;

        	
            columns[21] = new ColumnDefinition("printautoy", Meldanix.Data.DataType.INTEGER);
            columns[21].Property = "_printautoy";
            columns[21].IsPrimary = false;
            columns[21].IsIdentity = false;
            columns[21].MaxNumKey = 0;

        	
            columns[22] = new ColumnDefinition("printautofontnum", Meldanix.Data.DataType.INTEGER);
            columns[22].Property = "_printautofontnum";
            columns[22].IsPrimary = false;
            columns[22].IsIdentity = false;
            columns[22].MaxNumKey = 0;

        	
            columns[23] = new ColumnDefinition("renderitgroupnum", Meldanix.Data.DataType.INTEGER);
            columns[23].Property = "_renderitgroupnum";
            columns[23].IsPrimary = false;
            columns[23].IsIdentity = false;
            columns[23].MaxNumKey = 0;

        	
            columns[24] = new ColumnDefinition("renderkeygroupnum", Meldanix.Data.DataType.INTEGER);
            columns[24].Property = "_renderkeygroupnum";
            columns[24].IsPrimary = false;
            columns[24].IsIdentity = false;
            columns[24].MaxNumKey = 0;

        	
            columns[25] = new ColumnDefinition("exportmgrnum", Meldanix.Data.DataType.INTEGER);
            columns[25].Property = "_exportmgrnum";
            columns[25].IsPrimary = false;
            columns[25].IsIdentity = false;
            columns[25].MaxNumKey = 0;

        	
            columns[26] = new ColumnDefinition("enclosureitemnum", Meldanix.Data.DataType.INTEGER);
            columns[26].Property = "_enclosureitemnum";
            columns[26].IsPrimary = false;
            columns[26].IsIdentity = false;
            columns[26].MaxNumKey = 0;

        	
            columns[27] = new ColumnDefinition("firstpageformat", Meldanix.Data.DataType.INTEGER);
            columns[27].Property = "_firstpageformat";
            columns[27].IsPrimary = false;
            columns[27].IsIdentity = false;
            columns[27].MaxNumKey = 0;

        	
            columns[28] = new ColumnDefinition("reconciliationnum", Meldanix.Data.DataType.INTEGER);
            columns[28].Property = "_reconciliationnum";
            columns[28].IsPrimary = false;
            columns[28].IsIdentity = false;
            columns[28].MaxNumKey = 0;

        	
            // omrfontnum at index 29 is defined apart from the other OMR columns, which sit at 11
            // to 15, 31 and 33.
            columns[29] = new ColumnDefinition("omrfontnum", Meldanix.Data.DataType.INTEGER);
            columns[29].Property = "_omrfontnum";
            columns[29].IsPrimary = false;
            columns[29].IsIdentity = false;
            columns[29].MaxNumKey = 0;

        	
            columns[30] = new ColumnDefinition("postnetfontnum", Meldanix.Data.DataType.INTEGER);
            columns[30].Property = "_postnetfontnum";
            columns[30].IsPrimary = false;
            columns[30].IsIdentity = false;
            columns[30].MaxNumKey = 0;

        	
            columns[31] = new ColumnDefinition("omrnum", Meldanix.Data.DataType.INTEGER);
            columns[31].Property = "_omrnum";
            columns[31].IsPrimary = false;
            columns[31].IsIdentity = false;
            columns[31].MaxNumKey = 0;

        	
            columns[32] = new ColumnDefinition("backsideoverlay", Meldanix.Data.DataType.INTEGER);
            columns[32].Property = "_backsideoverlay";
            columns[32].IsPrimary = false;
            columns[32].IsIdentity = false;
            columns[32].MaxNumKey = 0;

        	
            columns[33] = new ColumnDefinition("omrrotation", Meldanix.Data.DataType.INTEGER);
            columns[33].Property = "_omrrotation";
            columns[33].IsPrimary = false;
            columns[33].IsIdentity = false;
            columns[33].MaxNumKey = 0;

        	
            columns[34] = new ColumnDefinition("secbitmapnum", Meldanix.Data.DataType.INTEGER);
            columns[34].Property = "_secbitmapnum";
            columns[34].IsPrimary = false;
            columns[34].IsIdentity = false;
            columns[34].MaxNumKey = 0;

        	
            columns[35] = new ColumnDefinition("divertcount", Meldanix.Data.DataType.INTEGER);
            columns[35].Property = "_divertcount";
            columns[35].IsPrimary = false;
            columns[35].IsIdentity = false;
            columns[35].MaxNumKey = 0;

        	
            columns[36] = new ColumnDefinition("savefileflags2", Meldanix.Data.DataType.INTEGER);
            columns[36].Property = "_savefileflags2";
            columns[36].IsPrimary = false;
            columns[36].IsIdentity = false;
            columns[36].MaxNumKey = 0;

        	
            columns[37] = new ColumnDefinition("printjobmaxsize", Meldanix.Data.DataType.INTEGER);
            columns[37].Property = "_printjobmaxsize";
            columns[37].IsPrimary = false;
            columns[37].IsIdentity = false;
            columns[37].MaxNumKey = 0;

        	
            columns[38] = new ColumnDefinition("cripplelimit", Meldanix.Data.DataType.INTEGER);
            columns[38].Property = "_cripplelimit";
            columns[38].IsPrimary = false;
            columns[38].IsIdentity = false;
            columns[38].MaxNumKey = 0;

        	
            // The widest CHAR column, 255 characters. It sits at index 39, the same position
            // OUTPUTPATH takes in Columns.All.
            columns[39] = new ColumnDefinition("outputpath", Meldanix.Data.DataType.CHAR, 255L);
            columns[39].Property = "_outputpath";
            columns[39].IsPrimary = false;
            columns[39].IsIdentity = false;
            columns[39].MaxNumKey = 0;

        	
            columns[40] = new ColumnDefinition("aggregationmethod", Meldanix.Data.DataType.INTEGER);
            columns[40].Property = "_aggregationmethod";
            columns[40].IsPrimary = false;
            columns[40].IsIdentity = false;
            columns[40].MaxNumKey = 0;

        	
            columns[41] = new ColumnDefinition("primaryrendertype", Meldanix.Data.DataType.INTEGER);
            columns[41].Property = "_primaryrendertype";
            columns[41].IsPrimary = false;
            columns[41].IsIdentity = false;
            columns[41].MaxNumKey = 0;

        	
            // Index 42 is the last slot of the 43-element array. A 44th column needs the array
            // size raised to 44 and its entry placed at index 43, after this one.
            columns[42] = new ColumnDefinition("secondaryrendertype", Meldanix.Data.DataType.INTEGER);
            columns[42].Property = "_secondaryrendertype";
            columns[42].IsPrimary = false;
            columns[42].IsIdentity = false;
            columns[42].MaxNumKey = 0;
        	    
        	
            // There is one index only, so nothing other than statementnum is indexed by this
            // definition.
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The index covers columns[0] alone, so it depends on statementnum staying at position
            // 0.
            indexes[0] = new IndexDefinition("statementtype1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.None);
            // Being unique, a second row with the same statementnum is rejected. That is why a
            // zero key must be replaced before saving.
            indexes[0].IsUnique = true;
            
            // The table name passed here is the literal "statementtype". TableName derives its
            // value from the class name instead, so the two agree only while the class keeps this
            // name.
            return new TableDefinition("statementtype", columns, indexes, Meldanix.Data.DbSpace.None, typeof(statementtype), "dranerel");
        }
		
		/// <summary>
		/// Assigns a key only while statementnum is still 0, the value a new instance has because
		/// the field has no initializer. A record that already carries a key, whether loaded or set
		/// by the caller, keeps it. Calling this twice on the same object therefore draws at most
		/// one key from the generator.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
            // Only exactly 0 triggers a new key. A loaded row holding 57 skips the call and keeps
            // 57, while a new object still at 0 takes whatever number the generator returns for
            // the named data source. A negative value is kept as well, since the test is for 0
            // alone.
            if (this.statementnum == 0 )
            {
                 // The key comes from the legacy generator for the named data source under
                 // LegacyKeys.StatementNum. The table definition marks statementnum as
                 // non-identity, so the database does not fill it in.
                 // This goes through the property setter rather than the field, so the new key is
                 // reported under the "statementnum" name like any other change.
                 this.statementnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.StatementNum);
            }
        }
		
		/// <summary>
		/// Returning false keeps this table on the standard key path, where SetMaxnumKey supplies
		/// the primary key.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
        {
            // The value is a constant and depends on no field or data source, so every
            // statementtype object gives the same answer.
            get { return false; }
        }
    }
}
