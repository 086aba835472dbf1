/*
 * Maps rows of the doctypexblockattr table onto objects holding two long values and two strings.
 * Values move between fields and columns through the mapping registered in InitializeColumns. No
 * column is marked primary, so this class gives a row no key. The only index covers itemtypenum
 * alone and is not marked unique here, which allows several rows per itemtypenum. The static
 * TableDefinition built by initTableDef is shared by every instance and underlies the Columns
 * fields.
 */
using System;
using Meldanix.Data;
using FenteLor;




namespace FenteLor
{
    [Serializable]
    public sealed class doctypexblockattr : DataObject
    {

        private long _itemtypenum;
        private long _keytypenum;
        /// <summary>
        /// The string fields start at the shared default string constant, not null, so a new object
        /// that is never assigned still carries that value.
        /// </summary>
        private string _blockname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _attributename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// This is the column behind the table's only index. Several objects may hold the same
        /// value.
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
        /// This is a plain Integer column, stored without a check in this setter.
        /// </summary>
        public long keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                setFieldIfDifferent(ref _keytypenum, value);
            }
        }

        

        /// <summary>
        /// This maps to a Char column of width 255. The setter itself checks neither length nor
        /// null before passing the value to setFieldIfDifferent.
        /// </summary>
        public string blockname
        {
            get
            {
                return _blockname;
            }
            set
            {
                setFieldIfDifferent(ref _blockname, value);
            }
        }

        

        /// <summary>
        /// This is the second 255-wide Char column. It is handled the same way as blockname.
        /// </summary>
        public string attributename
        {
            get
            {
                return _attributename;
            }
            set
            {
                setFieldIfDifferent(ref _attributename, value);
            }
        }

        
        /// <summary>
        /// The name comes from the CLR type name on first read and is then cached. It matches the
        /// table name given in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(doctypexblockattr).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// The four MapColumn calls follow the order of the column definitions. The two string
        /// fields are passed by ref like the numeric ones.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _blockname, Columns.BLOCKNAME);
                objectMapper.MapColumn(ref _attributename, Columns.ATTRIBUTENAME);
            });
        }        

        /// <summary>
        /// This does nothing. No column is an identity and every MaxNumKey is 0.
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
		/// All four columns have IsPrimary set to false. The two text columns are Char with width
		/// 255.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = {
		        new ColumnDefinition("itemtypenum", DataType.Integer)
		        {
		            Property ="_itemtypenum",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("keytypenum", DataType.Integer)
		        {
		            Property ="_keytypenum",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("blockname", DataType.Char, 255)
		        {
		            Property ="_blockname",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("attributename", DataType.Char, 255)
		        {
		            Property ="_attributename",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        }
		    };
		    // This index is built from columns[0] only and sets no IsUnique, so it is just a
		    // lookup by itemtypenum.
		    IndexDefinition[] indexes = {
		        new IndexDefinition("doctypexblockattr1",
		            new ColumnDefinition[] { columns[0] }, DbSpace.None)
		    };
			return new TableDefinition("doctypexblockattr", columns, indexes, DbSpace.None, typeof(doctypexblockattr),"dranerel");
		}

        /// <summary>
        /// This is assigned by the type initializer, which Columns relies on. initTableDef must not
        /// touch Columns, or the columns would bind to a null definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            /// <summary>
            /// These are CharColumn, not IntegerColumn, to match the Char type given in
            /// initTableDef.
            /// </summary>
            public static readonly CharColumn BLOCKNAME = DatabaseColumn.Create<CharColumn>("blockname", _tableDef);
            public static readonly CharColumn ATTRIBUTENAME = DatabaseColumn.Create<CharColumn>("attributename", _tableDef);

            
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ITEMTYPENUM,           
                                                                                                KEYTYPENUM,           
                                                                                                BLOCKNAME,           
                                                                                                ATTRIBUTENAME });
        }
        /// <summary>
        /// These are compile-time constants copied into callers. They must stay equal to the names
        /// in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMTYPENUM = "itemtypenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string BLOCKNAME = "blockname";
            public const string ATTRIBUTENAME = "attributename";
        }
    }
}
