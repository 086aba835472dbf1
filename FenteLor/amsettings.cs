/*
 * Maps the single-table amsettings row, which holds date and time formats, three integer flag
 * fields and two URL strings, onto a serializable DataObject. As in the sibling data classes, a
 * static TableDefinition built by initTableDef feeds both the nested Columns handles and
 * GetTableDefinition. InitializeColumns binds each private field to its handle. The property
 * setters pass each change, with its column name, to the base class helper. The table has no
 * primary column and no indexes, and SetMaxnumKey is empty, so no key is ever generated here.
 */
using System;
using Meldanix.Data;

namespace FenteLor 
{
    [Serializable()]
    public sealed class amsettings : DataObject
    {
        /// <summary>
        /// Created by the static initializer on first use of the type. Columns reads it, which
        /// forces this initializer to run before any handle is built.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// String fields start from the shared default string constant rather than null, so a new
        /// object that has not been loaded still holds that value in each text column.
        /// </summary>
        private string _amdateformat = Common.Default.ONBASE_DEFAULT_STRING;

        private string _amtimeformat = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Integer fields keep the language default of zero until they are set or mapped.
        /// </summary>
        private long _amagendaflags;

        private long _amminutesflags;

        private long _flags;

        private string _intvotingserverurl = Common.Default.ONBASE_DEFAULT_STRING;

        private string _extvotingserverurl = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Cache for TableName, filled on its first read.
        /// </summary>
        private static string _tableName = null;
        
        /// <summary>
        /// Returns the one shared definition, so every instance reports the same seven columns.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        public string amdateformat 
        { 
            get
            {
                return _amdateformat;
            }
            set
            {
                // The column name passed here must match the ColumnDefinition name exactly,
                // because the helper receives it as a plain string.
                setFieldIfDifferent(ref _amdateformat, value, "amdateformat");
            }
        }

        public string amtimeformat 
        { 
            get
            {
                return _amtimeformat;
            }
            set
            {
                setFieldIfDifferent(ref _amtimeformat, value, "amtimeformat");
            }
        }

        public long amagendaflags 
        { 
            get
            {
                return _amagendaflags;
            }
            set
            {
                setFieldIfDifferent(ref _amagendaflags, value, "amagendaflags");
            }
        }

        public long amminutesflags 
        { 
            get
            {
                return _amminutesflags;
            }
            set
            {
                setFieldIfDifferent(ref _amminutesflags, value, "amminutesflags");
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
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public string intvotingserverurl 
        { 
            get
            {
                return _intvotingserverurl;
            }
            set
            {
                setFieldIfDifferent(ref _intvotingserverurl, value, "intvotingserverurl");
            }
        }

        public string extvotingserverurl 
        { 
            get
            {
                return _extvotingserverurl;
            }
            set
            {
                setFieldIfDifferent(ref _extvotingserverurl, value, "extvotingserverurl");
            }
        }

        /// <summary>
        /// Lazily caches typeof(amsettings).Name, which equals the table name used in initTableDef
        /// only as long as the class keeps that name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(amsettings).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each of the seven private fields is bound by reference to its handle in Columns. A
            // field missing from this list would not be mapped even though it has a column
            // definition.
            builder.SetMapAction(
                objectMapper =>
                {
                    objectMapper.MapColumn(ref _amdateformat, Columns.AMDATEFORMAT);
                    objectMapper.MapColumn(ref _amtimeformat, Columns.AMTIMEFORMAT);
                    objectMapper.MapColumn(ref _amagendaflags, Columns.AMAGENDAFLAGS);
                    objectMapper.MapColumn(ref _amminutesflags, Columns.AMMINUTESFLAGS);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _intvotingserverurl, Columns.INTVOTINGSERVERURL);
                    objectMapper.MapColumn(ref _extvotingserverurl, Columns.EXTVOTINGSERVERURL);
                }
            );
        }
        /// <summary>
        /// Empty because the table has no primary column and every MaxNumKey is zero.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

        }

        /// <summary>
        /// False keeps this type on the standard key path, consistent with the empty SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // Text columns are declared with a length: 50 for the two format strings and 255 for
            // the two URLs. The three flag columns are plain integers.
            var colsNchars = new ColumnDefinition[]
            {

                new ColumnDefinition("amdateformat", DataType.Char, 50L)
                {
                    // nameof binds the column to the private field name, so renaming the field
                    // keeps this reference in step.
                    Property = nameof(_amdateformat),
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("amtimeformat", DataType.Char, 50L)
                {
                    Property = nameof(_amtimeformat),
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("amagendaflags", DataType.Integer)
                {
                    Property = nameof(_amagendaflags),
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("amminutesflags", DataType.Integer)
                {
                    Property = nameof(_amminutesflags),
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = nameof(_flags),
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("intvotingserverurl", DataType.Char, 255L)
                {
                    Property = nameof(_intvotingserverurl),
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("extvotingserverurl", DataType.Char, 255L)
                {
                    Property = nameof(_extvotingserverurl),
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
            };        var tableDef = new TableDefinition(
                            "amsettings",
                            colsNchars,
                            new IndexDefinition[0],
                            DbSpace.Default,
                            typeof(amsettings),
                            "dranerel");

            // The definition is built with an empty index array, so the table is described with no
            // indexes and no unique constraint.
            return tableDef;
        }

        /// <summary>
        /// Handles are typed by column kind, CharColumn for the text columns and IntegerColumn for
        /// the flags. The generic argument must agree with the DataType given in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly CharColumn AMDATEFORMAT = DatabaseColumn.Create<CharColumn>("amdateformat", _tableDef);

            public static readonly CharColumn AMTIMEFORMAT = DatabaseColumn.Create<CharColumn>("amtimeformat", _tableDef);

            public static readonly IntegerColumn AMAGENDAFLAGS = DatabaseColumn.Create<IntegerColumn>("amagendaflags", _tableDef);

            public static readonly IntegerColumn AMMINUTESFLAGS = DatabaseColumn.Create<IntegerColumn>("amminutesflags", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly CharColumn INTVOTINGSERVERURL = DatabaseColumn.Create<CharColumn>("intvotingserverurl", _tableDef);

            public static readonly CharColumn EXTVOTINGSERVERURL = DatabaseColumn.Create<CharColumn>("extvotingserverurl", _tableDef);

            /// <summary>
            /// Groups all seven handles in definition order.
            /// </summary>
            public static readonly AllColumns All =
                DatabaseColumn.Create(
                    AMDATEFORMAT,
                    AMTIMEFORMAT,
                    AMAGENDAFLAGS,
                    AMMINUTESFLAGS,
                    FLAGS,
                    INTVOTINGSERVERURL,
                    EXTVOTINGSERVERURL);
        }

        /// <summary>
        /// Constant copies of the seven column names. They are not derived from the definition, so
        /// any rename must be made here as well.
        /// </summary>
        public static class ColumnNames
        {
            public const string AMDATEFORMAT = "amdateformat";
            
            public const string AMTIMEFORMAT = "amtimeformat";
            
            public const string AMAGENDAFLAGS = "amagendaflags";
            
            public const string AMMINUTESFLAGS = "amminutesflags";
            
            public const string FLAGS = "flags";
            
            public const string INTVOTINGSERVERURL = "intvotingserverurl";
            
            public const string EXTVOTINGSERVERURL = "extvotingserverurl";
            
        }
    }
}
