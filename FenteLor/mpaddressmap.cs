/*
 * Maps one row of the mpaddressmap table onto a DataObject. A row holds a numbered entry with a
 * name, an address type, a network address and mask, a distribution address and integer flags, and
 * each string column is declared 50 characters long. mpaddressmapnum is the primary key: a new
 * object keeps 0 there until SetMaxnumKey fills it from KeyGenerator.GenerateLegacyKey. Property
 * writes go through setFieldIfDifferent, and InitializeColumns binds the fields by reference to
 * the static Columns entries. initTableDef places the table and its unique key index in
 * DbSpace.AcceptanceTest.
 */
using Meldanix.ADCU.Common;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using FenteLor.Common;
namespace FenteLor
{
    [System.Serializable()]
    public sealed class mpaddressmap : DataObject
    {
        public mpaddressmap()
            : base()
        {        }

        /// <summary>
        /// Starts at 0, which SetMaxnumKey reads as "no key yet"; a key of 0 cannot be told apart
        /// from an unset one and would be replaced.
        /// </summary>
        private long _mpaddressmapnum;
        private string _mpaddressmapname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// addresstype and flags are plain integers; nothing in this class restricts or interprets
        /// their values.
        /// </summary>
        private long _addresstype;
        private string _mpnetworkaddress = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Like the other string fields, this starts from the shared Default constant and is
        /// declared as a Char column of length 50 in initTableDef.
        /// </summary>
        private string _mpnetworkaddressmask = Default.ONBASE_DEFAULT_STRING;
        private string _mpdistaddress = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long mpaddressmapnum
        {
            get { return _mpaddressmapnum; }
            // Writing through this property, as SetMaxnumKey does, lets setFieldIfDifferent see
            // the key change; assigning _mpaddressmapnum directly would go around it.
            set { setFieldIfDifferent<long>(ref _mpaddressmapnum, value, "mpaddressmapnum"); }
        }
        public string mpaddressmapname
        {
            get { return _mpaddressmapname; }
            set { setFieldIfDifferent<string>(ref _mpaddressmapname, value, "mpaddressmapname"); }
        }
        public long addresstype
        {
            get { return _addresstype; }
            set { setFieldIfDifferent<long>(ref _addresstype, value, "addresstype"); }
        }
        public string mpnetworkaddress
        {
            get { return _mpnetworkaddress; }
            set { setFieldIfDifferent<string>(ref _mpnetworkaddress, value, "mpnetworkaddress"); }
        }
        public string mpnetworkaddressmask
        {
            get { return _mpnetworkaddressmask; }
            set { setFieldIfDifferent<string>(ref _mpnetworkaddressmask, value, "mpnetworkaddressmask"); }
        }
        public string mpdistaddress
        {
            get { return _mpdistaddress; }
            set { setFieldIfDifferent<string>(ref _mpdistaddress, value, "mpdistaddress"); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        private static string _tableName;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                     // The cached class name equals the table name "mpaddressmap" given to the
                     // TableDefinition, so the two must be renamed together.
                     _tableName = typeof(FenteLor.mpaddressmap).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
				// Each of the seven fields is mapped once to the Columns entry of the same name,
				// so a new field needs a line here as well as entries in initTableDef, Columns and
				// ColumnNames.
				objectMapper.MapColumn(ref _mpaddressmapnum, Columns.MPADDRESSMAPNUM);
				objectMapper.MapColumn(ref _mpaddressmapname, Columns.MPADDRESSMAPNAME);
				objectMapper.MapColumn(ref _addresstype, Columns.ADDRESSTYPE);
				objectMapper.MapColumn(ref _mpnetworkaddress, Columns.MPNETWORKADDRESS);
				objectMapper.MapColumn(ref _mpnetworkaddressmask, Columns.MPNETWORKADDRESSMASK);
				objectMapper.MapColumn(ref _mpdistaddress, Columns.MPDISTADDRESS);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: a new map has mpaddressmapnum 0, so a number is drawn for dataSourceName
            // and stored; an object already holding 42 keeps 42 and draws nothing.
            if (mpaddressmapnum == 0)
            {
                // The LegacyKeys member picks which legacy counter is used, and the returned long
                // is assigned through the property setter.
                mpaddressmapnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MediaPublisherAddressMapNum);
            }
        }
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                    new ColumnDefinition("mpaddressmapnum", DataType.Integer) 
                {
                    // This is the only column marked primary and the only one with a nonzero
                    // MaxNumKey; every other column uses 0.
                    Property = "_mpaddressmapnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 990,
                },
                new ColumnDefinition("mpaddressmapname", DataType.Char, 50) 
                {
                    Property = "_mpaddressmapname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("addresstype", DataType.Integer) 
                {
                    Property = "_addresstype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("mpnetworkaddress", DataType.Char, 50) 
                {
                    Property = "_mpnetworkaddress",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("mpnetworkaddressmask", DataType.Char, 50) 
                {
                    Property = "_mpnetworkaddressmask",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("mpdistaddress", DataType.Char, 50) 
                {
                    Property = "_mpdistaddress",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("flags", DataType.Integer) 
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
            };

            // The single unique index covers columns[0], the primary key, so reordering the array
            // would move it; the index shares DbSpace.AcceptanceTest with the table.
            var indexes = new IndexDefinition[]
            {
                new IndexDefinition("mpaddressmap1", new ColumnDefinition[] { columns[0] }, DbSpace.AcceptanceTest) 
                {
                    IsUnique = true,
                },
            };

            return new TableDefinition("mpaddressmap", columns, indexes, DbSpace.AcceptanceTest, typeof(FenteLor.mpaddressmap), "dranerel");
        }

        public static class Columns
        {
            public static readonly IntegerColumn MPADDRESSMAPNUM = DatabaseColumn.Create<IntegerColumn>("mpaddressmapnum", _tableDef);
            public static readonly CharColumn MPADDRESSMAPNAME = DatabaseColumn.Create<CharColumn>("mpaddressmapname", _tableDef);
            public static readonly IntegerColumn ADDRESSTYPE = DatabaseColumn.Create<IntegerColumn>("addresstype", _tableDef);
            public static readonly CharColumn MPNETWORKADDRESS = DatabaseColumn.Create<CharColumn>("mpnetworkaddress", _tableDef);
            public static readonly CharColumn MPNETWORKADDRESSMASK = DatabaseColumn.Create<CharColumn>("mpnetworkaddressmask", _tableDef);
            public static readonly CharColumn MPDISTADDRESS = DatabaseColumn.Create<CharColumn>("mpdistaddress", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the seven columns in definition order and must stay below them, since
            /// static readonly fields initialize top to bottom and would otherwise be null here.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn [] { MPADDRESSMAPNUM, MPADDRESSMAPNAME, ADDRESSTYPE, MPNETWORKADDRESS, MPNETWORKADDRESSMASK, MPDISTADDRESS, FLAGS });
        }
        public static class ColumnNames
        {
            /// <summary>
            /// These are constant copies of the column names used in initTableDef and the setters;
            /// changing one without the others would make them disagree.
            /// </summary>
            public const string MPADDRESSMAPNUM = "mpaddressmapnum";
            public const string MPADDRESSMAPNAME = "mpaddressmapname";
            public const string ADDRESSTYPE = "addresstype";
            public const string MPNETWORKADDRESS = "mpnetworkaddress";
            public const string MPNETWORKADDRESSMASK = "mpnetworkaddressmask";
            public const string MPDISTADDRESS = "mpdistaddress";
            public const string FLAGS = "flags";
        }
    }

} //end of root namespace
