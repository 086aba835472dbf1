/*
 * Maps rows of the doctypexextsystem table onto objects holding three long values and one string.
 * Values move through the mapping registered in InitializeColumns. A row is keyed by extsystemnum
 * plus itemtypenum. The one index is on extsystemnum alone and is not marked unique here. The
 * shared static TableDefinition from initTableDef is returned by GetTableDefinition and is used to
 * create the Columns fields.
 */
using System;
using Meldanix.Data;
using FenteLor;




namespace FenteLor
{
    [Serializable]
    public sealed class doctypexextsystem : DataObject
    {

        private long _extsystemnum;
        private long _itemtypenum;
        private long _flags;
        /// <summary>
        /// The field starts at the shared default string constant, not null, so an unassigned
        /// object still carries that value.
        /// </summary>
        private string _extsysvalname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// This is the first key column, and the only column in the table's index.
        /// </summary>
        public long extsystemnum
        {
            get
            {
                return _extsystemnum;
            }
            set
            {
                setFieldIfDifferent(ref _extsystemnum, value);
            }
        }

        

        /// <summary>
        /// This is the second key column. Together with extsystemnum it identifies a row.
        /// </summary>
        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                setFieldIfDifferent(ref _itemtypenum, value);
            }
        }

        

        /// <summary>
        /// This is stored as one long in an Integer column. This class reads no individual bits of
        /// it and sets none.
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value);
            }
        }

        

        /// <summary>
        /// This maps to a Char column of width 60. The setter does no length or null check of its
        /// own.
        /// </summary>
        public string extsysvalname
        {
            get
            {
                return _extsysvalname;
            }
            set
            {
                setFieldIfDifferent(ref _extsysvalname, value);
            }
        }

        
        /// <summary>
        /// The name is worked out from the CLR type name on first read, cached, and equal to the
        /// table name in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(doctypexextsystem).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// The MapColumn calls follow the definition order, with the two key fields first.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _extsystemnum, Columns.EXTSYSTEMNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _extsysvalname, Columns.EXTSYSVALNAME);
            });
        }        

        /// <summary>
        /// This does nothing. Neither key column is an identity and every MaxNumKey is 0, so the
        /// caller supplies both key values.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

		/// <summary>
		/// The first two columns are marked primary, and flags and extsysvalname are not. The text
		/// column is Char with width 60.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = {
		        new ColumnDefinition("extsystemnum", DataType.Integer)
		        {
		            Property ="_extsystemnum",
		            IsPrimary = true,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("itemtypenum", DataType.Integer)
		        {
		            Property ="_itemtypenum",
		            IsPrimary = true,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("flags", DataType.Integer)
		        {
		            Property ="_flags",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("extsysvalname", DataType.Char, 60)
		        {
		            Property ="_extsysvalname",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        }
		    };
		    // This uses only columns[0], extsystemnum, with no IsUnique, so one extsystemnum may
		    // appear with several itemtypenum values.
		    IndexDefinition[] indexes = {
		        new IndexDefinition("doctypexextsystem1",
		            new ColumnDefinition[] { columns[0] }, DbSpace.None)
		    };
			return new TableDefinition("doctypexextsystem", columns, indexes, DbSpace.None, typeof(doctypexextsystem),"dranerel");
		}

        /// <summary>
        /// This is assigned once by the type initializer. Columns reads it, so initTableDef must
        /// not use Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly IntegerColumn EXTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("extsystemnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn EXTSYSVALNAME = DatabaseColumn.Create<CharColumn>("extsysvalname", _tableDef);

            
            /// <summary>
            /// This lists the four columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {EXTSYSTEMNUM,           
                                                                                                ITEMTYPENUM,           
                                                                                                FLAGS,           
                                                                                                EXTSYSVALNAME });
        }
        /// <summary>
        /// These are compile-time constants copied into callers, so callers need rebuilding if a
        /// value changes. They must match the names in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXTSYSTEMNUM = "extsystemnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FLAGS = "flags";
            public const string EXTSYSVALNAME = "extsysvalname";
        }
    }
}
