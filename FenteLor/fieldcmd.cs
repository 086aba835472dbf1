/*
 * Maps one row of the fieldcmd table to a serializable object with twenty-two columns. Three
 * integers form the primary key; the rest are foldernotdocflag, xpos, ypos, height and length
 * values for a click field, xpos, ypos and length values for a date field, date format and
 * separator values, three short symbol strings, currmask, grpdigits, decplaces, flags and a
 * currency format number. initTableDef builds one static table definition, which backs
 * GetTableDefinition and the typed descriptors in Columns, and InitializeColumns binds each
 * private field to its descriptor by reference. Setters pass every change through the base class
 * helper with the column name. SetMaxnumKey generates only fieldcmdnum, so the caller supplies the
 * other two key parts.
 */
using Meldanix.Data;
using Meldanix.ADCU;
using System;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Class fieldcmd.
    /// </summary>
    [Serializable]
    public sealed class fieldcmd : DataObject
    {
        #region configuration
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the single shared definition, so every fieldcmd instance reports the same
        /// three-part key, the same column lengths and the same two indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        /// <summary>
        /// Each descriptor is created from a column name against the shared definition. These
        /// strings, the ColumnNames constants and the names in initTableDef must stay identical
        /// whenever a column is added or renamed.
        /// </summary>
        public static class Columns
        {
            
                /// <summary>
                /// FIELDCMDNUM, ITEMTYPENUM and PAGENUM together form the primary key defined in
                /// initTableDef.
                /// </summary>
                public static readonly IntegerColumn FIELDCMDNUM = DatabaseColumn.Create<IntegerColumn>("fieldcmdnum", _tableDef);
                public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
                public static readonly IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>("pagenum", _tableDef);
                public static readonly IntegerColumn FOLDERNOTDOCFLAG = DatabaseColumn.Create<IntegerColumn>("foldernotdocflag", _tableDef);
                public static readonly IntegerColumn XPOS_CLICKFIELD = DatabaseColumn.Create<IntegerColumn>("xpos_clickfield", _tableDef);
                public static readonly IntegerColumn YPOS_CLICKFIELD = DatabaseColumn.Create<IntegerColumn>("ypos_clickfield", _tableDef);
                public static readonly IntegerColumn HEIGHT_CLICKFIELD = DatabaseColumn.Create<IntegerColumn>("height_clickfield", _tableDef);
                public static readonly IntegerColumn LENGTH_CLICKFIELD = DatabaseColumn.Create<IntegerColumn>("length_clickfield", _tableDef);
                public static readonly IntegerColumn DATEFLAG = DatabaseColumn.Create<IntegerColumn>("dateflag", _tableDef);
                public static readonly IntegerColumn XPOS_DATEFIELD = DatabaseColumn.Create<IntegerColumn>("xpos_datefield", _tableDef);
                public static readonly IntegerColumn YPOS_DATEFIELD = DatabaseColumn.Create<IntegerColumn>("ypos_datefield", _tableDef);
                public static readonly IntegerColumn LENGTH_DATEFIELD = DatabaseColumn.Create<IntegerColumn>("length_datefield", _tableDef);
                public static readonly IntegerColumn DATEFORMAT = DatabaseColumn.Create<IntegerColumn>("dateformat", _tableDef);
                public static readonly IntegerColumn DATESEPARATOR = DatabaseColumn.Create<IntegerColumn>("dateseparator", _tableDef);
                /// <summary>
                /// The three symbol columns are the only CharColumn descriptors. The other nineteen
                /// are IntegerColumn descriptors backed by Int64 fields.
                /// </summary>
                public static readonly CharColumn DECSYMBOL = DatabaseColumn.Create<CharColumn>("decsymbol", _tableDef);
                public static readonly CharColumn GRPSYMBOL = DatabaseColumn.Create<CharColumn>("grpsymbol", _tableDef);
                public static readonly CharColumn CURRSYMBOL = DatabaseColumn.Create<CharColumn>("currsymbol", _tableDef);
                public static readonly IntegerColumn CURRMASK = DatabaseColumn.Create<IntegerColumn>("currmask", _tableDef);
                public static readonly IntegerColumn GRPDIGITS = DatabaseColumn.Create<IntegerColumn>("grpdigits", _tableDef);
                public static readonly IntegerColumn DECPLACES = DatabaseColumn.Create<IntegerColumn>("decplaces", _tableDef);
                public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
                public static readonly IntegerColumn CURRENCYFORMATNUM = DatabaseColumn.Create<IntegerColumn>("currencyformatnum", _tableDef);
		
            /// <summary>
            /// Holds all twenty-two descriptors. The order differs from the field declarations,
            /// where the three strings come last, but it matches the sequence used in
            /// InitializeColumns and in the column array built by initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ FIELDCMDNUM,
										 	 ITEMTYPENUM,
										 	 PAGENUM,
										 	 FOLDERNOTDOCFLAG,
										 	 XPOS_CLICKFIELD,
										 	 YPOS_CLICKFIELD,
										 	 HEIGHT_CLICKFIELD,
										 	 LENGTH_CLICKFIELD,
										 	 DATEFLAG,
										 	 XPOS_DATEFIELD,
										 	 YPOS_DATEFIELD,
										 	 LENGTH_DATEFIELD,
										 	 DATEFORMAT,
										 	 DATESEPARATOR,
										 	 DECSYMBOL,
										 	 GRPSYMBOL,
										 	 CURRSYMBOL,
										 	 CURRMASK,
										 	 GRPDIGITS,
										 	 DECPLACES,
										 	 FLAGS,
										 	 CURRENCYFORMATNUM
										});
        }

                /// <summary>
                /// The same twenty-two names as compile-time constants, for use where a constant
                /// string is required.
                /// </summary>
                public static class ColumnNames
		{
			public const string FIELDCMDNUM = "fieldcmdnum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string PAGENUM = "pagenum";
			public const string FOLDERNOTDOCFLAG = "foldernotdocflag";
			public const string XPOS_CLICKFIELD = "xpos_clickfield";
			public const string YPOS_CLICKFIELD = "ypos_clickfield";
			public const string HEIGHT_CLICKFIELD = "height_clickfield";
			public const string LENGTH_CLICKFIELD = "length_clickfield";
			public const string DATEFLAG = "dateflag";
			public const string XPOS_DATEFIELD = "xpos_datefield";
			public const string YPOS_DATEFIELD = "ypos_datefield";
			public const string LENGTH_DATEFIELD = "length_datefield";
			public const string DATEFORMAT = "dateformat";
			public const string DATESEPARATOR = "dateseparator";
			public const string DECSYMBOL = "decsymbol";
			public const string GRPSYMBOL = "grpsymbol";
			public const string CURRSYMBOL = "currsymbol";
			public const string CURRMASK = "currmask";
			public const string GRPDIGITS = "grpdigits";
			public const string DECPLACES = "decplaces";
			public const string FLAGS = "flags";
			public const string CURRENCYFORMATNUM = "currencyformatnum";
		}

                
        #region Ctor
		/// <summary>
		/// Default programmatic constructor.
		/// </summary>
        public fieldcmd()
        {
        }
        #endregion
        


        /// <summary>
        /// Integer fields start at 0. SetMaxnumKey treats a zero fieldcmdnum as having no key yet.
        /// itemtypenum and pagenum, the other key parts, also start at 0, and nothing in this class
        /// fills them.
        /// </summary>
        private Int64 _fieldcmdnum;
        private Int64 _itemtypenum;
        private Int64 _pagenum;
        private Int64 _foldernotdocflag;
        private Int64 _xpos_clickfield;
        private Int64 _ypos_clickfield;
        private Int64 _height_clickfield;
        private Int64 _length_clickfield;
        private Int64 _dateflag;
        private Int64 _xpos_datefield;
        private Int64 _ypos_datefield;
        private Int64 _length_datefield;
        private Int64 _dateformat;
        private Int64 _dateseparator;
        private Int64 _currmask;
        private Int64 _grpdigits;
        private Int64 _decplaces;
        private Int64 _flags;
        private Int64 _currencyformatnum;
        /// <summary>
        /// Symbol fields start from the shared default string constant rather than null. Their
        /// columns allow 4, 4 and 6 characters.
        /// </summary>
        private string _decsymbol = Default.ONBASE_DEFAULT_STRING;
        private string _grpsymbol = Default.ONBASE_DEFAULT_STRING;
        private string _currsymbol = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 fieldcmdnum
		{
			get { return _fieldcmdnum; }
			set
			{
				// The field goes by reference, with the new value and the column name, to the base
				// class helper, which performs the write. The name string must match the
				// descriptor created in Columns. Every setter in this class follows this pattern.
				base.setFieldIfDifferent(ref _fieldcmdnum, value, "fieldcmdnum");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 itemtypenum
		{
			get { return _itemtypenum; }
			set
			{
				// itemtypenum is the second of the three primary-key columns, so changing it on an
				// object changes the key the object carries.
				base.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 pagenum
		{
			get { return _pagenum; }
			set
			{
				// pagenum is the third primary-key column and is also the only column in index
				// fieldcmd1.
				base.setFieldIfDifferent(ref _pagenum, value, "pagenum");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 foldernotdocflag
		{
			get { return _foldernotdocflag; }
			set
			{
				base.setFieldIfDifferent(ref _foldernotdocflag, value, "foldernotdocflag");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 xpos_clickfield
		{
			get { return _xpos_clickfield; }
			set
			{
				// The click-field and date-field values are plain integers, and the setters do not
				// check their range or sign, so a negative value is stored as given.
				base.setFieldIfDifferent(ref _xpos_clickfield, value, "xpos_clickfield");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 ypos_clickfield
		{
			get { return _ypos_clickfield; }
			set
			{
				base.setFieldIfDifferent(ref _ypos_clickfield, value, "ypos_clickfield");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 height_clickfield
		{
			get { return _height_clickfield; }
			set
			{
				base.setFieldIfDifferent(ref _height_clickfield, value, "height_clickfield");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 length_clickfield
		{
			get { return _length_clickfield; }
			set
			{
				base.setFieldIfDifferent(ref _length_clickfield, value, "length_clickfield");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 dateflag
		{
			get { return _dateflag; }
			set
			{
				// dateflag is stored as an ordinary integer column; this class defines no meaning
				// for its values.
				base.setFieldIfDifferent(ref _dateflag, value, "dateflag");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 xpos_datefield
		{
			get { return _xpos_datefield; }
			set
			{
				base.setFieldIfDifferent(ref _xpos_datefield, value, "xpos_datefield");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 ypos_datefield
		{
			get { return _ypos_datefield; }
			set
			{
				base.setFieldIfDifferent(ref _ypos_datefield, value, "ypos_datefield");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 length_datefield
		{
			get { return _length_datefield; }
			set
			{
				base.setFieldIfDifferent(ref _length_datefield, value, "length_datefield");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 dateformat
		{
			get { return _dateformat; }
			set
			{
				// dateformat and dateseparator are integer columns, and no conversion to text
				// happens in this class.
				base.setFieldIfDifferent(ref _dateformat, value, "dateformat");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 dateseparator
		{
			get { return _dateseparator; }
			set
			{
				base.setFieldIfDifferent(ref _dateseparator, value, "dateseparator");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the CharColumn
        /// </summary>
        public string decsymbol
		{
			get { return _decsymbol; }
			set
			{
				// String setters accept any value, including null or text longer than the
				// 4-character column definition; nothing here trims or checks it.
				base.setFieldIfDifferent(ref _decsymbol, value, "decsymbol");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the CharColumn
        /// </summary>
        public string grpsymbol
		{
			get { return _grpsymbol; }
			set
			{
				base.setFieldIfDifferent(ref _grpsymbol, value, "grpsymbol");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the CharColumn
        /// </summary>
        public string currsymbol
		{
			get { return _currsymbol; }
			set
			{
				// currsymbol allows 6 characters in its column definition, two more than decsymbol
				// and grpsymbol, and is likewise unchecked here.
				base.setFieldIfDifferent(ref _currsymbol, value, "currsymbol");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 currmask
		{
			get { return _currmask; }
			set
			{
				// currmask, grpdigits, decplaces and flags are stored whole as Int64, and this
				// class defines no bit values or ranges for them.
				base.setFieldIfDifferent(ref _currmask, value, "currmask");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 grpdigits
		{
			get { return _grpdigits; }
			set
			{
				base.setFieldIfDifferent(ref _grpdigits, value, "grpdigits");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 decplaces
		{
			get { return _decplaces; }
			set
			{
				base.setFieldIfDifferent(ref _decplaces, value, "decplaces");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 flags
		{
			get { return _flags; }
			set
			{
				base.setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 currencyformatnum
		{
			get { return _currencyformatnum; }
			set
			{
				// currencyformatnum is the last column in Columns.All, in InitializeColumns and in
				// the definition array, so a new column added after it must be appended in all
				// three places.
				base.setFieldIfDifferent(ref _currencyformatnum, value, "currencyformatnum");
			}
		}


        

        #region TableMapping

		/// <summary>
		/// Filled on the first read of TableName and reused afterwards.
		/// </summary>
		static string _tableName;
		/// <summary>
		/// Gets the database table name that this C# type is mapped to.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The class name "fieldcmd" equals the table name passed to TableDefinition,
					// so renaming the class changes this value.
					_tableName = typeof(fieldcmd).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The registered action passes each private field by reference with its descriptor, in
			// Columns.All order. The mapper can therefore load and read values directly, without
			// going through the setters or the base helper they call.
			builder.SetMapAction(objectMapper =>
				{
				objectMapper.MapColumn(ref _fieldcmdnum, Columns.FIELDCMDNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
				objectMapper.MapColumn(ref _foldernotdocflag, Columns.FOLDERNOTDOCFLAG);
				objectMapper.MapColumn(ref _xpos_clickfield, Columns.XPOS_CLICKFIELD);
				objectMapper.MapColumn(ref _ypos_clickfield, Columns.YPOS_CLICKFIELD);
				objectMapper.MapColumn(ref _height_clickfield, Columns.HEIGHT_CLICKFIELD);
				objectMapper.MapColumn(ref _length_clickfield, Columns.LENGTH_CLICKFIELD);
				objectMapper.MapColumn(ref _dateflag, Columns.DATEFLAG);
				objectMapper.MapColumn(ref _xpos_datefield, Columns.XPOS_DATEFIELD);
				objectMapper.MapColumn(ref _ypos_datefield, Columns.YPOS_DATEFIELD);
				objectMapper.MapColumn(ref _length_datefield, Columns.LENGTH_DATEFIELD);
				objectMapper.MapColumn(ref _dateformat, Columns.DATEFORMAT);
				objectMapper.MapColumn(ref _dateseparator, Columns.DATESEPARATOR);
				objectMapper.MapColumn(ref _decsymbol, Columns.DECSYMBOL);
				objectMapper.MapColumn(ref _grpsymbol, Columns.GRPSYMBOL);
				objectMapper.MapColumn(ref _currsymbol, Columns.CURRSYMBOL);
				objectMapper.MapColumn(ref _currmask, Columns.CURRMASK);
				objectMapper.MapColumn(ref _grpdigits, Columns.GRPDIGITS);
				objectMapper.MapColumn(ref _decplaces, Columns.DECPLACES);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _currencyformatnum, Columns.CURRENCYFORMATNUM);
				});
		}


		#endregion TableMapping

		public override void SetMaxnumKey(string dataSourceName)
		{
                                             // Only fieldcmdnum is generated. For example, an
                                             // object with itemtypenum 5, pagenum 2 and
                                             // fieldcmdnum 0 gets a new fieldcmdnum, while 5 and 2
                                             // stay as the caller set them. An object whose
                                             // fieldcmdnum is already nonzero is left untouched.
                                             if (this.fieldcmdnum == 0)
            {
                // The generated key is written through the property so the change goes through the
                // base helper like any other set.
                this.fieldcmdnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FieldCmd);
            }
        }

	    /// <summary>
	    /// Always false for this type.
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
			// First of three primary-key columns. It is not an identity column and is the only
			// column with a nonzero MaxNumKey, which fits SetMaxnumKey generating only this value.
			ColumnDefinition fieldcmdnumColumn = new ColumnDefinition("fieldcmdnum", DataType.Integer);
			// Property holds the private field name as a string, so renaming a backing field
			// requires changing this string as well. The same holds for each column below.
			fieldcmdnumColumn.Property = "_fieldcmdnum";
			fieldcmdnumColumn.IsPrimary = true;
			fieldcmdnumColumn.IsIdentity = false;
			fieldcmdnumColumn.MaxNumKey = 42		;
			ColumnDefinition itemtypenumColumn = new ColumnDefinition("itemtypenum", DataType.Integer);
			itemtypenumColumn.Property = "_itemtypenum";
			// Also marked primary but has MaxNumKey 0, so its value must be set by the caller.
			itemtypenumColumn.IsPrimary = true;
			itemtypenumColumn.IsIdentity = false;
			itemtypenumColumn.MaxNumKey =0		;
			ColumnDefinition pagenumColumn = new ColumnDefinition("pagenum", DataType.Integer);
			pagenumColumn.Property = "_pagenum";
			// Third primary-key column. It likewise has MaxNumKey 0 and is not generated here.
			pagenumColumn.IsPrimary = true;
			pagenumColumn.IsIdentity = false;
			pagenumColumn.MaxNumKey =0		;
			ColumnDefinition foldernotdocflagColumn = new ColumnDefinition("foldernotdocflag", DataType.Integer);
			foldernotdocflagColumn.Property = "_foldernotdocflag";
			// From here on, every column is neither primary nor identity and has MaxNumKey 0.
			foldernotdocflagColumn.IsPrimary = false;
			foldernotdocflagColumn.IsIdentity = false;
			foldernotdocflagColumn.MaxNumKey =0		;
			ColumnDefinition xposClickfieldColumn = new ColumnDefinition("xpos_clickfield", DataType.Integer);
			xposClickfieldColumn.Property = "_xpos_clickfield";
			xposClickfieldColumn.IsPrimary = false;
			xposClickfieldColumn.IsIdentity = false;
			xposClickfieldColumn.MaxNumKey =0		;
			ColumnDefinition yposClickfieldColumn = new ColumnDefinition("ypos_clickfield", DataType.Integer);
			yposClickfieldColumn.Property = "_ypos_clickfield";
			yposClickfieldColumn.IsPrimary = false;
			yposClickfieldColumn.IsIdentity = false;
			yposClickfieldColumn.MaxNumKey =0		;
			ColumnDefinition heightClickfieldColumn = new ColumnDefinition("height_clickfield", DataType.Integer);
			heightClickfieldColumn.Property = "_height_clickfield";
			heightClickfieldColumn.IsPrimary = false;
			heightClickfieldColumn.IsIdentity = false;
			heightClickfieldColumn.MaxNumKey =0		;
			ColumnDefinition lengthClickfieldColumn = new ColumnDefinition("length_clickfield", DataType.Integer);
			lengthClickfieldColumn.Property = "_length_clickfield";
			lengthClickfieldColumn.IsPrimary = false;
			lengthClickfieldColumn.IsIdentity = false;
			lengthClickfieldColumn.MaxNumKey =0		;
			ColumnDefinition dateflagColumn = new ColumnDefinition("dateflag", DataType.Integer);
			dateflagColumn.Property = "_dateflag";
			dateflagColumn.IsPrimary = false;
			dateflagColumn.IsIdentity = false;
			dateflagColumn.MaxNumKey =0		;
			ColumnDefinition xposDatefieldColumn = new ColumnDefinition("xpos_datefield", DataType.Integer);
			xposDatefieldColumn.Property = "_xpos_datefield";
			xposDatefieldColumn.IsPrimary = false;
			xposDatefieldColumn.IsIdentity = false;
			xposDatefieldColumn.MaxNumKey =0		;
			ColumnDefinition yposDatefieldColumn = new ColumnDefinition("ypos_datefield", DataType.Integer);
			yposDatefieldColumn.Property = "_ypos_datefield";
			yposDatefieldColumn.IsPrimary = false;
			yposDatefieldColumn.IsIdentity = false;
			yposDatefieldColumn.MaxNumKey =0		;
			ColumnDefinition lengthDatefieldColumn = new ColumnDefinition("length_datefield", DataType.Integer);
			lengthDatefieldColumn.Property = "_length_datefield";
			lengthDatefieldColumn.IsPrimary = false;
			lengthDatefieldColumn.IsIdentity = false;
			lengthDatefieldColumn.MaxNumKey =0		;
			ColumnDefinition dateformatColumn = new ColumnDefinition("dateformat", DataType.Integer);
			dateformatColumn.Property = "_dateformat";
			dateformatColumn.IsPrimary = false;
			dateformatColumn.IsIdentity = false;
			dateformatColumn.MaxNumKey =0		;
			ColumnDefinition dateseparatorColumn = new ColumnDefinition("dateseparator", DataType.Integer);
			dateseparatorColumn.Property = "_dateseparator";
			dateseparatorColumn.IsPrimary = false;
			dateseparatorColumn.IsIdentity = false;
			dateseparatorColumn.MaxNumKey =0		;
			// The symbol columns are Char with lengths 4, 4 and 6. The integer columns before and
			// after them carry no length.
			ColumnDefinition decsymbolColumn = new ColumnDefinition("decsymbol", DataType.Char, 4L);
			decsymbolColumn.Property = "_decsymbol";
			decsymbolColumn.IsPrimary = false;
			decsymbolColumn.IsIdentity = false;
			decsymbolColumn.MaxNumKey =0		;
			ColumnDefinition grpsymbolColumn = new ColumnDefinition("grpsymbol", DataType.Char, 4L);
			grpsymbolColumn.Property = "_grpsymbol";
			grpsymbolColumn.IsPrimary = false;
			grpsymbolColumn.IsIdentity = false;
			grpsymbolColumn.MaxNumKey =0		;
			ColumnDefinition currsymbolColumn = new ColumnDefinition("currsymbol", DataType.Char, 6L);
			currsymbolColumn.Property = "_currsymbol";
			currsymbolColumn.IsPrimary = false;
			currsymbolColumn.IsIdentity = false;
			currsymbolColumn.MaxNumKey =0		;
			ColumnDefinition currmaskColumn = new ColumnDefinition("currmask", DataType.Integer);
			currmaskColumn.Property = "_currmask";
			currmaskColumn.IsPrimary = false;
			currmaskColumn.IsIdentity = false;
			currmaskColumn.MaxNumKey =0		;
			ColumnDefinition grpdigitsColumn = new ColumnDefinition("grpdigits", DataType.Integer);
			grpdigitsColumn.Property = "_grpdigits";
			grpdigitsColumn.IsPrimary = false;
			grpdigitsColumn.IsIdentity = false;
			grpdigitsColumn.MaxNumKey =0		;
			ColumnDefinition decplacesColumn = new ColumnDefinition("decplaces", DataType.Integer);
			decplacesColumn.Property = "_decplaces";
			decplacesColumn.IsPrimary = false;
			decplacesColumn.IsIdentity = false;
			decplacesColumn.MaxNumKey =0		;
			ColumnDefinition flagsColumn = new ColumnDefinition("flags", DataType.Integer);
			flagsColumn.Property = "_flags";
			flagsColumn.IsPrimary = false;
			flagsColumn.IsIdentity = false;
			flagsColumn.MaxNumKey =0		;
			ColumnDefinition currencyformatnumColumn = new ColumnDefinition("currencyformatnum", DataType.Integer);
			currencyformatnumColumn.Property = "_currencyformatnum";
			currencyformatnumColumn.IsPrimary = false;
			currencyformatnumColumn.IsIdentity = false;
			currencyformatnumColumn.MaxNumKey =0		;
			// Two single-column indexes in the PdfEntry space: fieldcmd1 on pagenum and fieldcmd2
			// on fieldcmdnum. Neither is marked unique here, and neither covers the full
			// three-part key.
			IndexDefinition index1 = new IndexDefinition("fieldcmd1", new ColumnDefinition[] { pagenumColumn }, DbSpace.PdfEntry);
			IndexDefinition index2 = new IndexDefinition("fieldcmd2", new ColumnDefinition[] { fieldcmdnumColumn }, DbSpace.PdfEntry);
			// The table is placed in the PdfEntry space, with columns in the same order as
			// Columns.All and the two indexes above.
			return new TableDefinition("fieldcmd", new ColumnDefinition[] { fieldcmdnumColumn, itemtypenumColumn, pagenumColumn, foldernotdocflagColumn, xposClickfieldColumn, yposClickfieldColumn, heightClickfieldColumn, lengthClickfieldColumn, dateflagColumn, xposDatefieldColumn, yposDatefieldColumn, lengthDatefieldColumn, dateformatColumn, dateseparatorColumn, decsymbolColumn, grpsymbolColumn, currsymbolColumn, currmaskColumn, grpdigitsColumn, decplacesColumn, flagsColumn, currencyformatnumColumn }, new IndexDefinition[] { index1, index2 }, DbSpace.PdfEntry, typeof(fieldcmd), "dranerel");
		}
    }
}
