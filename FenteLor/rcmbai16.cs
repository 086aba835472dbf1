/*
 * Maps one transaction detail record to a database table row. The class keeps one private backing
 * field per column and exposes each through a property whose setter passes the field and its
 * column name to the base class's setFieldIfDifferent. A static TableDefinition is built once,
 * when the type initializes. The nested Columns class creates typed column objects from the
 * ColumnNames constants and that definition, and InitializeColumns binds each backing field to its
 * column object. SetMaxnumKey fills the primary key from the legacy key generator only while it is
 * still zero, so a caller that sets its own nonzero key keeps it.
 */
using Meldanix.Data;
using System;
using Meldanix.Data.Oracle;

namespace FenteLor {
    /// <summary>
    ///The class rcmbai16 represents the Bank Administration Institute 16 Record 
    ///Transaction Detail data from a BAI II Wire file.
    ///</summary>
    
    [Serializable]
    public sealed class rcmbai16 : DataObject {
        /// <summary>
        /// Backs the primary key column. It starts at 0 on a new object, and 0 is the value
        /// SetMaxnumKey treats as not yet assigned.
        /// </summary>
        private long _rcmbai16num;
        /// <summary>
        /// Held as a plain integer. This column and rcmbai01num each get their own non-unique index
        /// in initTableDef.
        /// </summary>
        private long _rcmbai03num;
        private long _rcmbai01num;
        private long _bairecordcode;
        /// <summary>
        /// The four amount fields are decimal in memory and map to Currency columns in the table
        /// definition.
        /// </summary>
        private decimal _baiamt;
        private decimal _baiimmedavailamt;
        private decimal _baionedayavailamt;
        private decimal _baigtonedayavailamt;
        private long _baivaluetime;
        private long _bainumavaildistr;
        private long _rcmtwbanknum;
        /// <summary>
        /// Cache for TableName, filled on its first read.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Built by initTableDef in the static initializer. The Columns class reads
        /// rcmbai16._tableDef, which forces this initializer to run first, so the column objects
        /// never see an unset definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the one shared static definition, so every instance reports the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Each column object is created from a ColumnNames constant against the static table
        /// definition. All lists the 18 columns in the same order as the ColumnDefinition array in
        /// initTableDef.
        /// </summary>
        public static class Columns {
			public static readonly IntegerColumn RCMBAI16NUM = DatabaseColumn.Create<IntegerColumn>(rcmbai16.ColumnNames.RCMBAI16NUM, rcmbai16._tableDef);
			public static readonly IntegerColumn RCMBAI03NUM = DatabaseColumn.Create<IntegerColumn>(rcmbai16.ColumnNames.RCMBAI03NUM, rcmbai16._tableDef);
			public static readonly IntegerColumn RCMBAI01NUM = DatabaseColumn.Create<IntegerColumn>(rcmbai16.ColumnNames.RCMBAI01NUM, rcmbai16._tableDef);
			public static readonly IntegerColumn BAIRECORDCODE = DatabaseColumn.Create<IntegerColumn>(rcmbai16.ColumnNames.BAIRECORDCODE, rcmbai16._tableDef);
			public static readonly CharColumn BAITYPECODE = DatabaseColumn.Create<CharColumn>(rcmbai16.ColumnNames.BAITYPECODE, rcmbai16._tableDef);
			public static readonly CurrencyColumn BAIAMT = DatabaseColumn.Create<CurrencyColumn>(rcmbai16.ColumnNames.BAIAMT, rcmbai16._tableDef);
			public static readonly CharColumn BAIFUNDSTYPE = DatabaseColumn.Create<CharColumn>(rcmbai16.ColumnNames.BAIFUNDSTYPE, rcmbai16._tableDef);
			public static readonly CharColumn BAIBANKREFNO = DatabaseColumn.Create<CharColumn>(rcmbai16.ColumnNames.BAIBANKREFNO, rcmbai16._tableDef);
			public static readonly CharColumn BAICUSTREFNO = DatabaseColumn.Create<CharColumn>(rcmbai16.ColumnNames.BAICUSTREFNO, rcmbai16._tableDef);
			public static readonly CharColumn BAITEXT = DatabaseColumn.Create<CharColumn>(rcmbai16.ColumnNames.BAITEXT, rcmbai16._tableDef);
			public static readonly CurrencyColumn BAIIMMEDAVAILAMT = DatabaseColumn.Create<CurrencyColumn>(rcmbai16.ColumnNames.BAIIMMEDAVAILAMT, rcmbai16._tableDef);
			public static readonly CurrencyColumn BAIONEDAYAVAILAMT = DatabaseColumn.Create<CurrencyColumn>(rcmbai16.ColumnNames.BAIONEDAYAVAILAMT, rcmbai16._tableDef);
			public static readonly CurrencyColumn BAIGTONEDAYAVAILAMT = DatabaseColumn.Create<CurrencyColumn>(rcmbai16.ColumnNames.BAIGTONEDAYAVAILAMT, rcmbai16._tableDef);
			public static readonly DateTimeColumn BAIVALUEDATE = DatabaseColumn.Create<DateTimeColumn>(rcmbai16.ColumnNames.BAIVALUEDATE, rcmbai16._tableDef);
			public static readonly IntegerColumn BAIVALUETIME = DatabaseColumn.Create<IntegerColumn>(rcmbai16.ColumnNames.BAIVALUETIME, rcmbai16._tableDef);
			public static readonly IntegerColumn BAINUMAVAILDISTR = DatabaseColumn.Create<IntegerColumn>(rcmbai16.ColumnNames.BAINUMAVAILDISTR, rcmbai16._tableDef);
			public static readonly CharColumn BAIRAWTXT = DatabaseColumn.Create<CharColumn>(rcmbai16.ColumnNames.BAIRAWTXT, rcmbai16._tableDef);
			public static readonly IntegerColumn RCMTWBANKNUM = DatabaseColumn.Create<IntegerColumn>(rcmbai16.ColumnNames.RCMTWBANKNUM, rcmbai16._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				RCMBAI16NUM,
				RCMBAI03NUM,
				RCMBAI01NUM,
				BAIRECORDCODE,
				BAITYPECODE,
				BAIAMT,
				BAIFUNDSTYPE,
				BAIBANKREFNO,
				BAICUSTREFNO,
				BAITEXT,
				BAIIMMEDAVAILAMT,
				BAIONEDAYAVAILAMT,
				BAIGTONEDAYAVAILAMT,
				BAIVALUEDATE,
				BAIVALUETIME,
				BAINUMAVAILDISTR,
				BAIRAWTXT,
				RCMTWBANKNUM
			);
		}

        /// <summary>
        /// The same lower-case names also appear as string literals in every setter and in
        /// initTableDef. Renaming a column means changing all of those places together.
        /// </summary>
        public static class ColumnNames {
			public const string RCMBAI16NUM = "rcmbai16num";
			public const string RCMBAI03NUM = "rcmbai03num";
			public const string RCMBAI01NUM = "rcmbai01num";
			public const string BAIRECORDCODE = "bairecordcode";
			public const string BAITYPECODE = "baitypecode";
			public const string BAIAMT = "baiamt";
			public const string BAIFUNDSTYPE = "baifundstype";
			public const string BAIBANKREFNO = "baibankrefno";
			public const string BAICUSTREFNO = "baicustrefno";
			public const string BAITEXT = "baitext";
			public const string BAIIMMEDAVAILAMT = "baiimmedavailamt";
			public const string BAIONEDAYAVAILAMT = "baionedayavailamt";
			public const string BAIGTONEDAYAVAILAMT = "baigtonedayavailamt";
			public const string BAIVALUEDATE = "baivaluedate";
			public const string BAIVALUETIME = "baivaluetime";
			public const string BAINUMAVAILDISTR = "bainumavaildistr";
			public const string BAIRAWTXT = "bairawtxt";
			public const string RCMTWBANKNUM = "rcmtwbanknum";
		}

        /// <summary>
        /// Like every setter here, it hands the backing field by reference and the column name to
        /// the base class's setFieldIfDifferent instead of assigning the field directly.
        /// </summary>
        public long rcmbai16num {
			get {
				return _rcmbai16num;
			}
			set {
                setFieldIfDifferent(ref _rcmbai16num, value, "rcmbai16num");
			}
		}

		public long rcmbai03num {
			get {
				return _rcmbai03num;
			}
			set {
                setFieldIfDifferent(ref _rcmbai03num, value, "rcmbai03num");
			}
		}

		public long rcmbai01num {
			get {
				return _rcmbai01num;
			}
			set {
                setFieldIfDifferent(ref _rcmbai01num, value, "rcmbai01num");
			}
		}

		public long bairecordcode {
			get {
				return _bairecordcode;
			}
			set {
                setFieldIfDifferent(ref _bairecordcode, value, "bairecordcode");
			}
		}

		//Transaction type code: First three characters are manual with a document otherwise
		//                       systematic
        private string _baitypecode = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Stored in a Char column 10 wide.
		/// </summary>
		public string baitypecode {
			get {
				return _baitypecode;
			}
			set {
                setFieldIfDifferent(ref _baitypecode, value, "baitypecode");
			}
		}

		/// <summary>
		/// Mapped to a Currency column.
		/// </summary>
		public decimal baiamt {
			get {
				return _baiamt;
			}
			set {
                setFieldIfDifferent(ref _baiamt, value, "baiamt");
			}
		}

		//Blank is skip
        private string _baifundstype = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Stored in a Char column 10 wide.
		/// </summary>
		public string baifundstype {
			get {
				return _baifundstype;
			}
			set {
                setFieldIfDifferent(ref _baifundstype, value, "baifundstype");
			}
		}

		//The reference number, if present, is placed in this field.
        private string _baibankrefno = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Stored in a Char column 20 wide and indexed by rcmbai164.
		/// </summary>
		public string baibankrefno {
			get {
				return _baibankrefno;
			}
			set {
                setFieldIfDifferent(ref _baibankrefno, value, "baibankrefno");
			}
		}

		//This field used by the customer for DDA transactions
        private string _baicustrefno = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Stored in a Char column 20 wide and indexed by rcmbai165.
		/// </summary>
		public string baicustrefno {
			get {
				return _baicustrefno;
			}
			set {
                setFieldIfDifferent(ref _baicustrefno, value, "baicustrefno");
			}
		}

		//If the text field is present in the file it is placed here.
        private string _baitext = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Stored in a Char column 255 wide.
		/// </summary>
		public string baitext {
			get {
				return _baitext;
			}
			set {
                setFieldIfDifferent(ref _baitext, value, "baitext");
			}
		}

		/// <summary>
		/// The first of three availability amounts, this one and the next two, each mapped to its
		/// own Currency column.
		/// </summary>
		public decimal baiimmedavailamt {
			get {
				return _baiimmedavailamt;
			}
			set {
                setFieldIfDifferent(ref _baiimmedavailamt, value, "baiimmedavailamt");
			}
		}

		public decimal baionedayavailamt {
			get {
				return _baionedayavailamt;
			}
			set {
                setFieldIfDifferent(ref _baionedayavailamt, value, "baionedayavailamt");
			}
		}

		public decimal baigtonedayavailamt {
			get {
				return _baigtonedayavailamt;
			}
			set {
                setFieldIfDifferent(ref _baigtonedayavailamt, value, "baigtonedayavailamt");
			}
		}

        /// <summary>
        /// Starts at the shared default DateTime constant rather than at default(DateTime).
        /// </summary>
        private DateTime _baivaluedate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime baivaluedate {
			get {
				return _baivaluedate;
			}
			set {
                setFieldIfDifferent(ref _baivaluedate, value, "baivaluedate");
			}
		}

		//INT TIME NOT IN DOCUMENT.
		public long baivaluetime {
			get {
				return _baivaluetime;
			}
			set {
                setFieldIfDifferent(ref _baivaluetime, value, "baivaluetime");
			}
		}

		//Number of availability distribution sub groups.
		public long bainumavaildistr {
			get {
				return _bainumavaildistr;
			}
			set {
                setFieldIfDifferent(ref _bainumavaildistr, value, "bainumavaildistr");
			}
		}

        /// <summary>
        /// Stored in a Char column 255 wide, like baitext.
        /// </summary>
        private string _bairawtxt = Common.Default.ONBASE_DEFAULT_STRING;
        public string bairawtxt {
            get {
                return _bairawtxt;
            }
            set {
                setFieldIfDifferent(ref _bairawtxt, value, "bairawtxt");
            }
        }

		/// <summary>
		/// Indexed by rcmbai166, which points at columns[17], the last entry in the definition
		/// array.
		/// </summary>
		public long rcmtwbanknum {
			get {
				return _rcmtwbanknum;
			}
			set {
                setFieldIfDifferent(ref _rcmtwbanknum, value, "rcmtwbanknum");
			}
		}

        /// <summary>
        /// The field initializers already set the string and date defaults, and the numeric fields
        /// start at zero.
        /// </summary>
        public rcmbai16() {
            // no initialization needed.
        }

        /// <summary>
        /// The first read caches typeof(rcmbai16).Name, which is "rcmbai16". That equals the
        /// literal table name passed to TableDefinition only while the class keeps this name.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(rcmbai16).Name;
                }
                
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a map action instead of mapping right away. The lambda hands the mapper each
        /// backing field by reference, not the property, so values written through the mapper land
        /// in the fields without passing through setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _rcmbai16num, Columns.RCMBAI16NUM);
				objectMapper.MapColumn(ref _rcmbai03num, Columns.RCMBAI03NUM);
				objectMapper.MapColumn(ref _rcmbai01num, Columns.RCMBAI01NUM);
				objectMapper.MapColumn(ref _bairecordcode, Columns.BAIRECORDCODE);
				objectMapper.MapColumn(ref _baitypecode, Columns.BAITYPECODE);
				objectMapper.MapColumn(ref _baiamt, Columns.BAIAMT);
				objectMapper.MapColumn(ref _baifundstype, Columns.BAIFUNDSTYPE);
				objectMapper.MapColumn(ref _baibankrefno, Columns.BAIBANKREFNO);
				objectMapper.MapColumn(ref _baicustrefno, Columns.BAICUSTREFNO);
				objectMapper.MapColumn(ref _baitext, Columns.BAITEXT);
				objectMapper.MapColumn(ref _baiimmedavailamt, Columns.BAIIMMEDAVAILAMT);
				objectMapper.MapColumn(ref _baionedayavailamt, Columns.BAIONEDAYAVAILAMT);
				objectMapper.MapColumn(ref _baigtonedayavailamt, Columns.BAIGTONEDAYAVAILAMT);
				objectMapper.MapColumn(ref _baivaluedate, Columns.BAIVALUEDATE);
				objectMapper.MapColumn(ref _baivaluetime, Columns.BAIVALUETIME);
				objectMapper.MapColumn(ref _bainumavaildistr, Columns.BAINUMAVAILDISTR);
				objectMapper.MapColumn(ref _bairawtxt, Columns.BAIRAWTXT);
				objectMapper.MapColumn(ref _rcmtwbanknum, Columns.RCMTWBANKNUM);
			});
        }


        /// <summary>
        /// Builds 18 column definitions, whose Property strings name the private backing fields.
        /// The indexes then pick columns by array position. For example, columns[7] is baibankrefno
        /// and columns[17] is rcmtwbanknum, so inserting or reordering an entry silently changes
        /// what rcmbai164 through rcmbai166 cover.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("rcmbai16num", DataType.Integer) { Property = "_rcmbai16num", IsPrimary = true, IsIdentity = false, MaxNumKey = 1072 },
				new ColumnDefinition("rcmbai03num", DataType.Integer) { Property = "_rcmbai03num", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("rcmbai01num", DataType.Integer) { Property = "_rcmbai01num", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("bairecordcode", DataType.Integer) { Property = "_bairecordcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("baitypecode", DataType.Char, 10) { Property = "_baitypecode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("baiamt", DataType.Currency) { Property = "_baiamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("baifundstype", DataType.Char, 10) { Property = "_baifundstype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("baibankrefno", DataType.Char, 20) { Property = "_baibankrefno", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("baicustrefno", DataType.Char, 20) { Property = "_baicustrefno", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("baitext", DataType.Char, 255) { Property = "_baitext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("baiimmedavailamt", DataType.Currency) { Property = "_baiimmedavailamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("baionedayavailamt", DataType.Currency) { Property = "_baionedayavailamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("baigtonedayavailamt", DataType.Currency) { Property = "_baigtonedayavailamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("baivaluedate", DataType.DateTime) { Property = "_baivaluedate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("baivaluetime", DataType.Integer) { Property = "_baivaluetime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("bainumavaildistr", DataType.Integer) { Property = "_bainumavaildistr", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("bairawtxt", DataType.Char, 255) { Property = "_bairawtxt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("rcmtwbanknum", DataType.Integer) { Property = "_rcmtwbanknum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			
			// Only rcmbai161, on the primary key, is unique. The other five indexes allow
			// duplicates.
			IndexDefinition[] indices = new IndexDefinition[] {
				new IndexDefinition("rcmbai161", new ColumnDefinition[] { columns[0] }, DbSpace.DEFAULT_DATA_SPACE) { IsUnique = true },
				new IndexDefinition("rcmbai162", new ColumnDefinition[] { columns[1] }, DbSpace.DEFAULT_DATA_SPACE),
				new IndexDefinition("rcmbai163", new ColumnDefinition[] { columns[2] }, DbSpace.DEFAULT_DATA_SPACE),
				new IndexDefinition("rcmbai164", new ColumnDefinition[] { columns[7] }, DbSpace.DEFAULT_DATA_SPACE),
				new IndexDefinition("rcmbai165", new ColumnDefinition[] { columns[8] }, DbSpace.DEFAULT_DATA_SPACE),
				new IndexDefinition("rcmbai166", new ColumnDefinition[] { columns[17] }, DbSpace.DEFAULT_DATA_SPACE)
			};

            // Ties together the table name literal, the column and index arrays, the default data
            // space and this class type.
            return new TableDefinition("rcmbai16", columns, indices, DbSpace.DEFAULT_DATA_SPACE, typeof(rcmbai16), "dranerel");
        }

		/// <summary>
		/// Draws a key under LegacyKeys.BankAdministrationInstitute16Num only when rcmbai16num is
		/// 0. A nonzero key, whether set by a caller or by an earlier call, is left as it is, so
		/// calling this twice yields one key. The new key is assigned through the property setter.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if (rcmbai16num == 0) {
				rcmbai16num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BankAdministrationInstitute16Num);
            }
		}

		/// <summary>
		/// Always reports false to the base class for this type.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;
    }
}
