/*
 * Maps one row of the itemtypegroup table onto an object with fifteen typed fields, and describes
 * that table's schema once per process. initTableDef builds the shared TableDefinition, and every
 * Columns handle and GetTableDefinition read that same definition. Property setters route each
 * change through setFieldIfDifferent with the column's name. InitializeColumns binds each private
 * field by reference to its column for reading and writing. SetMaxnumKey fills the primary key
 * from KeyGenerator only while it is still 0.
 */
using System;
using System.Transactions;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor 
{
/// <summary>
/// Each instance holds one row's values in its private fields, while the schema it is read and
/// written with is shared static state rather than per-instance data.
/// </summary>
[Serializable()]
public sealed class itemtypegroup : DataObject
{

	#region Schema

	/// <summary>
	/// Built once by initTableDef when the class's statics initialize. The Columns entries read
	/// this field, and touching Columns forces the outer class's statics to initialize first, so
	/// each handle is created against an already assigned definition.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	/// <summary>
	/// Typed column handles, each looked up by name in _tableDef. Every name here must equal a
	/// ColumnDefinition name in initTableDef, or the handle is created against a column the
	/// definition does not contain.
	/// </summary>
	public static class Columns
	{
		public static readonly IntegerColumn ITEMTYPEGROUPNUM = DatabaseColumn.Create<IntegerColumn>("itemtypegroupnum", _tableDef);
		public static readonly CharColumn ITEMTYPEGROUPNAME = DatabaseColumn.Create<CharColumn>("itemtypegroupname", _tableDef);
		public static readonly IntegerColumn INUSE = DatabaseColumn.Create<IntegerColumn>("inuse", _tableDef);
		public static readonly IntegerColumn ITEMTYPEGROUPUSED = DatabaseColumn.Create<IntegerColumn>("itemtypegroupused", _tableDef);
		public static readonly IntegerColumn NUMROWS = DatabaseColumn.Create<IntegerColumn>("numrows", _tableDef);
		public static readonly IntegerColumn DOCSOURCEFLAG = DatabaseColumn.Create<IntegerColumn>("docsourceflag", _tableDef);
		public static readonly CharColumn DMASOURCENAME = DatabaseColumn.Create<CharColumn>("dmasourcename", _tableDef);
		public static readonly IntegerColumn DMACONNECTFLAG = DatabaseColumn.Create<IntegerColumn>("dmaconnectflag", _tableDef);
		public static readonly CharColumn DMAUSERNAME = DatabaseColumn.Create<CharColumn>("dmausername", _tableDef);
		public static readonly CharColumn DMAUSERPASSWORD = DatabaseColumn.Create<CharColumn>("dmauserpassword", _tableDef);
		public static readonly CharColumn DMASYSTEMNAME = DatabaseColumn.Create<CharColumn>("dmasystemname", _tableDef);
		public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
		public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
		/// <summary>
		/// Lists all fifteen columns in the same order as columnList in initTableDef, so a new
		/// column must be added both here and there.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
        {
			ITEMTYPEGROUPNUM, ITEMTYPEGROUPNAME, INUSE, ITEMTYPEGROUPUSED, NUMROWS, DOCSOURCEFLAG, DMASOURCENAME, DMACONNECTFLAG, DMAUSERNAME, DMAUSERPASSWORD, DMASYSTEMNAME, DISKGROUPNUM, FLAGS, INITVECTORDATA, CRYPTOTYPE
        });
    }
    /// <summary>
    /// The same fifteen names as compile-time string constants, usable where a const is required.
    /// Renaming a column means changing it here, in Columns, in initTableDef and in the matching
    /// property setter.
    /// </summary>
    public static class ColumnNames
    {
        public const String ITEMTYPEGROUPNUM = "itemtypegroupnum";
        public const String ITEMTYPEGROUPNAME = "itemtypegroupname";
        public const String INUSE = "inuse";
        public const String ITEMTYPEGROUPUSED = "itemtypegroupused";
        public const String NUMROWS = "numrows";
        public const String DOCSOURCEFLAG = "docsourceflag";
        public const String DMASOURCENAME = "dmasourcename";
        public const String DMACONNECTFLAG = "dmaconnectflag";
        public const String DMAUSERNAME = "dmausername";
        public const String DMAUSERPASSWORD = "dmauserpassword";
        public const String DMASYSTEMNAME = "dmasystemname";
        public const String DISKGROUPNUM = "diskgroupnum";
        public const String FLAGS = "flags";
        public const String INITVECTORDATA = "initvectordata";
        public const String CRYPTOTYPE = "cryptotype";
    }

        #endregion

        #region Overriden properties

        /// <summary>
        /// Returns the single static definition, so every instance reports the identical schema.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each setter passes the backing field by ref together with the column name as a literal
        /// string. That string must match the column name in initTableDef, and every property below
        /// follows this pattern.
        /// </summary>
        public long itemtypegroupnum
        {
            get { return _itemtypegroupnum; }
            set { setFieldIfDifferent(ref _itemtypegroupnum, value, "itemtypegroupnum"); }
        }

        public string itemtypegroupname
        {
            get { return _itemtypegroupname; }
            set { setFieldIfDifferent(ref _itemtypegroupname, value, "itemtypegroupname"); }
        }

        public long inuse
        {
            get { return _inuse; }
            set { setFieldIfDifferent(ref _inuse, value, "inuse"); }
        }

        public long itemtypegroupused
        {
            get { return _itemtypegroupused; }
            set { setFieldIfDifferent(ref _itemtypegroupused, value, "itemtypegroupused"); }
        }

        public long numrows
        {
            get { return _numrows; }
            set { setFieldIfDifferent(ref _numrows, value, "numrows"); }
        }

        public long docsourceflag
        {
            get { return _docsourceflag; }
            set { setFieldIfDifferent(ref _docsourceflag, value, "docsourceflag"); }
        }

        public string dmasourcename
        {
            get { return _dmasourcename; }
            set { setFieldIfDifferent(ref _dmasourcename, value, "dmasourcename"); }
        }

        public long dmaconnectflag
        {
            get { return _dmaconnectflag; }
            set { setFieldIfDifferent(ref _dmaconnectflag, value, "dmaconnectflag"); }
        }

        public string dmausername
        {
            get { return _dmausername; }
            set { setFieldIfDifferent(ref _dmausername, value, "dmausername"); }
        }

        public string dmauserpassword
        {
            get { return _dmauserpassword; }
            set { setFieldIfDifferent(ref _dmauserpassword, value, "dmauserpassword"); }
        }

        public string dmasystemname
        {
            get { return _dmasystemname; }
            set { setFieldIfDifferent(ref _dmasystemname, value, "dmasystemname"); }
        }

        public long diskgroupnum
        {
            get { return _diskgroupnum; }
            set { setFieldIfDifferent(ref _diskgroupnum, value, "diskgroupnum"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public string initvectordata
        {
            get { return _initvectordata; }
            set { setFieldIfDifferent(ref _initvectordata, value, "initvectordata"); }
        }

        public long cryptotype
        {
            get { return _cryptotype; }
            set { setFieldIfDifferent(ref _cryptotype, value, "cryptotype"); }
        }

        /// <summary>
        /// Computed lazily from the class name and cached in _tableName, giving "itemtypegroup",
        /// the same text initTableDef passes to TableDefinition. Renaming the class changes this
        /// value but not the name in the definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(itemtypegroup).Name;
                }

                return _tableName;
            }
        }

    #endregion

        #region Protected functions

        /// <summary>
        /// The map action binds each private field by reference to its typed column, one MapColumn
        /// call for each of the fifteen columns in All. A column added to the schema needs its own
        /// call here.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemtypegroupnum, Columns.ITEMTYPEGROUPNUM);
                objectMapper.MapColumn(ref _itemtypegroupname, Columns.ITEMTYPEGROUPNAME);
                objectMapper.MapColumn(ref _inuse, Columns.INUSE);
                objectMapper.MapColumn(ref _itemtypegroupused, Columns.ITEMTYPEGROUPUSED);
                objectMapper.MapColumn(ref _numrows, Columns.NUMROWS);
                objectMapper.MapColumn(ref _docsourceflag, Columns.DOCSOURCEFLAG);
                objectMapper.MapColumn(ref _dmasourcename, Columns.DMASOURCENAME);
                objectMapper.MapColumn(ref _dmaconnectflag, Columns.DMACONNECTFLAG);
                objectMapper.MapColumn(ref _dmausername, Columns.DMAUSERNAME);
                objectMapper.MapColumn(ref _dmauserpassword, Columns.DMAUSERPASSWORD);
                objectMapper.MapColumn(ref _dmasystemname, Columns.DMASYSTEMNAME);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
                objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
            });
        }

        /// <summary>
        /// Generates a key only while itemtypegroupnum is still 0, which is the default of a new
        /// instance. For example, a fresh object gets a value from KeyGenerator for dataSourceName
        /// under LegacyKeys.ItemTypeGroupNum, while an object already holding 42 keeps 42, so
        /// calling this twice leaves the first generated key unchanged.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
            if (itemtypegroupnum == 0)
            {
                itemtypegroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ItemTypeGroupNum);
            }
        }

        /// <summary>
        /// A constant false, independent of any field value.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        #region Table definition

        /// <summary>
        /// Builds the columns in the same order as the properties. Each Property string names the
        /// private backing field and must be kept in step if a field is renamed. The Char columns
        /// carry their declared lengths (66, 100, 30, 255, 128 and 255).
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnList =
            {
                new ColumnDefinition("itemtypegroupnum", DataType.Int)
                {
                    // The only primary-key column, and the only column here with a nonzero
                    // MaxNumKey.
                    Property = "_itemtypegroupnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 15
                },
                new ColumnDefinition("itemtypegroupname", DataType.Char, 66)
                {
                    Property = "_itemtypegroupname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("inuse", DataType.Int)
                {
                    Property = "_inuse",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("itemtypegroupused", DataType.Int)
                {
                    Property = "_itemtypegroupused",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("numrows", DataType.Int)
                {
                    Property = "_numrows",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("docsourceflag", DataType.Int)
                {
                    Property = "_docsourceflag",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("dmasourcename", DataType.Char, 100)
                {
                    Property = "_dmasourcename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("dmaconnectflag", DataType.Int)
                {
                    Property = "_dmaconnectflag",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("dmausername", DataType.Char, 30)
                {
                    Property = "_dmausername",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("dmauserpassword", DataType.Char, 255)
                {
                    Property = "_dmauserpassword",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("dmasystemname", DataType.Char, 128)
                {
                    Property = "_dmasystemname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("diskgroupnum", DataType.Int)
                {
                    Property = "_diskgroupnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.Int)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("initvectordata", DataType.Char, 255)
                {
                    Property = "_initvectordata",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("cryptotype", DataType.Int)
                {
                    Property = "_cryptotype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // A single unique index, itemtypegroup1. It refers to columnList[0] by position, so
            // reordering columnList would silently move the index to a different column.
            IndexDefinition[] indexList =
            {
                new IndexDefinition("itemtypegroup1", new[]
                {
                    columnList[0]
                }, DbSpace.HSD)
                {
                    IsUnique = true
                }
            };

            // Combines the table name, both lists, DbSpace.HSD, this class's type and the string
            // "dranerel", passed as it stands.
            return new TableDefinition("itemtypegroup", columnList, indexList, DbSpace.HSD, typeof(itemtypegroup), "dranerel");
        }

        #endregion
        /// <summary> Creates a new itemtypegroup. </summary>
        public itemtypegroup()
        {
        }

        #region Private Fields

        /// <summary>
        /// Numeric fields start at 0. For _itemtypegroupnum, 0 is the value SetMaxnumKey treats as
        /// not yet assigned.
        /// </summary>
        private long _itemtypegroupnum;
        private long _inuse;
        private long _itemtypegroupused;
        private long _numrows;
        private long _docsourceflag;
        private long _dmaconnectflag;
        private long _diskgroupnum;
        private long _flags;
        private long _cryptotype;
        /// <summary>
        /// Shared cache behind TableName; null until the first read.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// String fields start from the shared default string constant rather than null, so a new,
        /// unsaved row already carries that value in every Char column.
        /// </summary>
        private string _itemtypegroupname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _dmasourcename = Common.Default.ONBASE_DEFAULT_STRING;
        private string _dmausername = Common.Default.ONBASE_DEFAULT_STRING;
        private string _dmauserpassword = Common.Default.ONBASE_DEFAULT_STRING;
        private string _dmasystemname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
    } // class

} // namespace
