/*
 * Maps rows of the doctyperevision table onto objects holding twelve long values. The data layer
 * reads and writes these through the mapping registered in InitializeColumns. A row is identified
 * by itemtypenum plus itrevnum. The other ten Integer columns (fontnum, printformatnum, the four
 * page-layout counts and the four sig values) are plain data that this class stores as given,
 * without relating them to one another. One static TableDefinition, built by initTableDef, is
 * shared by every instance through GetTableDefinition. The Columns fields are created against that
 * definition, and ColumnNames repeats the same names as constants.
 */
using System;
using Meldanix.Data;
using FenteLor;




namespace FenteLor
{
    [Serializable]
    public sealed class doctyperevision : DataObject
    {

        /// <summary>
        /// Every field is a long matched to an Integer column. They are handed by ref to the
        /// mapper, so loaded values land here without passing through the setters.
        /// </summary>
        private long _itemtypenum;
        private long _itrevnum;
        private long _fontnum;
        private long _printformatnum;
        private long _charsperline;
        private long _linesperpage;
        private long _headerlines;
        private long _footerlines;
        private long _sigstartleft;
        private long _sigstarttop;
        private long _sigwidth;
        private long _sigheight;
        private static string _tableName;
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// This is the first part of the composite key. Changing it on an object changes which row
        /// that object stands for.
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
        /// This is the second key column. A column with the same name also appears in
        /// doctyperevbyinst, where it is the non-key value.
        /// </summary>
        public long itrevnum
        {
            get
            {
                return _itrevnum;
            }
            set
            {
                setFieldIfDifferent(ref _itrevnum, value);
            }
        }

        

        /// <summary>
        /// This is not part of the key. The setter adds no range check of its own and passes the
        /// value to setFieldIfDifferent.
        /// </summary>
        public long fontnum
        {
            get
            {
                return _fontnum;
            }
            set
            {
                setFieldIfDifferent(ref _fontnum, value);
            }
        }

        

        /// <summary>
        /// Like fontnum, this is a non-key Integer column stored exactly as assigned.
        /// </summary>
        public long printformatnum
        {
            get
            {
                return _printformatnum;
            }
            set
            {
                setFieldIfDifferent(ref _printformatnum, value);
            }
        }

        

        /// <summary>
        /// This class does no arithmetic with this value or the other layout counts. Zero or
        /// negative values reach setFieldIfDifferent unchanged.
        /// </summary>
        public long charsperline
        {
            get
            {
                return _charsperline;
            }
            set
            {
                setFieldIfDifferent(ref _charsperline, value);
            }
        }

        

        /// <summary>
        /// This is stored as given. Nothing here checks it against headerlines or footerlines.
        /// </summary>
        public long linesperpage
        {
            get
            {
                return _linesperpage;
            }
            set
            {
                setFieldIfDifferent(ref _linesperpage, value);
            }
        }

        

        /// <summary>
        /// This is a non-key count column. Its value is kept separate from linesperpage in this
        /// class.
        /// </summary>
        public long headerlines
        {
            get
            {
                return _headerlines;
            }
            set
            {
                setFieldIfDifferent(ref _headerlines, value);
            }
        }

        

        /// <summary>
        /// This is a non-key count column with the same handling as headerlines.
        /// </summary>
        public long footerlines
        {
            get
            {
                return _footerlines;
            }
            set
            {
                setFieldIfDifferent(ref _footerlines, value);
            }
        }

        

        /// <summary>
        /// This is the first of the four sig columns: sigstartleft, sigstarttop, sigwidth and
        /// sigheight. They are mapped and defined in that order, and each is an independent Integer
        /// column.
        /// </summary>
        public long sigstartleft
        {
            get
            {
                return _sigstartleft;
            }
            set
            {
                setFieldIfDifferent(ref _sigstartleft, value);
            }
        }

        

        /// <summary>
        /// This is the second sig column. No combined check with sigstartleft is made here.
        /// </summary>
        public long sigstarttop
        {
            get
            {
                return _sigstarttop;
            }
            set
            {
                setFieldIfDifferent(ref _sigstarttop, value);
            }
        }

        

        /// <summary>
        /// This is the third sig column, stored as a long like the rest.
        /// </summary>
        public long sigwidth
        {
            get
            {
                return _sigwidth;
            }
            set
            {
                setFieldIfDifferent(ref _sigwidth, value);
            }
        }

        

        /// <summary>
        /// This is the last sig column and the last entry in every column list of this class.
        /// </summary>
        public long sigheight
        {
            get
            {
                return _sigheight;
            }
            set
            {
                setFieldIfDifferent(ref _sigheight, value);
            }
        }

        
        /// <summary>
        /// The name is built from the CLR type name on first read and then cached. It equals the
        /// table name given to TableDefinition in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(doctyperevision).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// The twelve MapColumn calls follow the same order as the column array in initTableDef and
        /// the All list. A field added in one place needs a matching entry in the other places.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
                objectMapper.MapColumn(ref _fontnum, Columns.FONTNUM);
                objectMapper.MapColumn(ref _printformatnum, Columns.PRINTFORMATNUM);
                objectMapper.MapColumn(ref _charsperline, Columns.CHARSPERLINE);
                objectMapper.MapColumn(ref _linesperpage, Columns.LINESPERPAGE);
                objectMapper.MapColumn(ref _headerlines, Columns.HEADERLINES);
                objectMapper.MapColumn(ref _footerlines, Columns.FOOTERLINES);
                objectMapper.MapColumn(ref _sigstartleft, Columns.SIGSTARTLEFT);
                objectMapper.MapColumn(ref _sigstarttop, Columns.SIGSTARTTOP);
                objectMapper.MapColumn(ref _sigwidth, Columns.SIGWIDTH);
                objectMapper.MapColumn(ref _sigheight, Columns.SIGHEIGHT);
            });
        }        

        /// <summary>
        /// This is left empty. No column is an identity and every MaxNumKey is 0, so both key
        /// values come from the caller.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
        }
        /// <summary>
        /// This always returns false, for every instance, so the standard key handling of the base
        /// class applies.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

		/// <summary>
		/// This builds twelve Integer columns, and only the first two are marked primary. The
		/// returned definition ties the table name, columns and indexes to the doctyperevision
		/// type.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = {
		        new ColumnDefinition("itemtypenum", DataType.Integer)
		        {
		            Property ="_itemtypenum",
		            IsPrimary = true,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("itrevnum", DataType.Integer)
		        {
		            Property ="_itrevnum",
		            IsPrimary = true,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("fontnum", DataType.Integer)
		        {
		            Property ="_fontnum",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("printformatnum", DataType.Integer)
		        {
		            Property ="_printformatnum",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("charsperline", DataType.Integer)
		        {
		            Property ="_charsperline",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("linesperpage", DataType.Integer)
		        {
		            Property ="_linesperpage",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("headerlines", DataType.Integer)
		        {
		            Property ="_headerlines",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("footerlines", DataType.Integer)
		        {
		            Property ="_footerlines",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("sigstartleft", DataType.Integer)
		        {
		            Property ="_sigstartleft",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("sigstarttop", DataType.Integer)
		        {
		            Property ="_sigstarttop",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("sigwidth", DataType.Integer)
		        {
		            Property ="_sigwidth",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("sigheight", DataType.Integer)
		        {
		            Property ="_sigheight",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        }
		    };
		    // The unique index picks columns by array position, 0 and 1, which are itemtypenum and
		    // itrevnum. Inserting a column ahead of them would shift which columns it covers.
		    IndexDefinition[] indexes = {
		        new IndexDefinition("doctyperevision1",
		            new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.None)
		        {
		            IsUnique = true
		        }
		    };
			return new TableDefinition("doctyperevision", columns, indexes, DbSpace.None, typeof(doctyperevision),"dranerel");
		}

        /// <summary>
        /// This is built once by the type initializer. Columns depends on it, so initTableDef must
        /// not reach into Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Each field is created from a name string plus the shared definition, so every string
        /// here must equal a name defined in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
            public static readonly IntegerColumn FONTNUM = DatabaseColumn.Create<IntegerColumn>("fontnum", _tableDef);
            public static readonly IntegerColumn PRINTFORMATNUM = DatabaseColumn.Create<IntegerColumn>("printformatnum", _tableDef);
            public static readonly IntegerColumn CHARSPERLINE = DatabaseColumn.Create<IntegerColumn>("charsperline", _tableDef);
            public static readonly IntegerColumn LINESPERPAGE = DatabaseColumn.Create<IntegerColumn>("linesperpage", _tableDef);
            public static readonly IntegerColumn HEADERLINES = DatabaseColumn.Create<IntegerColumn>("headerlines", _tableDef);
            public static readonly IntegerColumn FOOTERLINES = DatabaseColumn.Create<IntegerColumn>("footerlines", _tableDef);
            public static readonly IntegerColumn SIGSTARTLEFT = DatabaseColumn.Create<IntegerColumn>("sigstartleft", _tableDef);
            public static readonly IntegerColumn SIGSTARTTOP = DatabaseColumn.Create<IntegerColumn>("sigstarttop", _tableDef);
            public static readonly IntegerColumn SIGWIDTH = DatabaseColumn.Create<IntegerColumn>("sigwidth", _tableDef);
            public static readonly IntegerColumn SIGHEIGHT = DatabaseColumn.Create<IntegerColumn>("sigheight", _tableDef);

            
            /// <summary>
            /// This lists all twelve columns in definition order, for callers that need the full
            /// column set.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ITEMTYPENUM,           
                                                                                                ITREVNUM,           
                                                                                                FONTNUM,           
                                                                                                PRINTFORMATNUM,           
                                                                                                CHARSPERLINE,           
                                                                                                LINESPERPAGE,           
                                                                                                HEADERLINES,           
                                                                                                FOOTERLINES,           
                                                                                                SIGSTARTLEFT,           
                                                                                                SIGSTARTTOP,           
                                                                                                SIGWIDTH,           
                                                                                                SIGHEIGHT });
        }
        /// <summary>
        /// These are compile-time constants, so callers hold copies and need rebuilding if a value
        /// changes. They mirror the strings in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMTYPENUM = "itemtypenum";
            public const string ITREVNUM = "itrevnum";
            public const string FONTNUM = "fontnum";
            public const string PRINTFORMATNUM = "printformatnum";
            public const string CHARSPERLINE = "charsperline";
            public const string LINESPERPAGE = "linesperpage";
            public const string HEADERLINES = "headerlines";
            public const string FOOTERLINES = "footerlines";
            public const string SIGSTARTLEFT = "sigstartleft";
            public const string SIGSTARTTOP = "sigstarttop";
            public const string SIGWIDTH = "sigwidth";
            public const string SIGHEIGHT = "sigheight";
        }
    }
}
