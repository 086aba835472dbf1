/*
 * Maps rows of the uffield table, each identified by a form number, a form revision number and a
 * text key, and carrying integer settings and text columns from 75 to 255 characters wide. The
 * three key columns are flagged IsPrimary in initTableDef, and SetMaxnumKey is empty, so every
 * part of the key comes from the caller. The static definition built once in initTableDef feeds
 * GetTableDefinition and the nested Columns query objects. InitializeColumns binds all nineteen
 * backing fields to those columns by ref. Adding a column means changing the field, its property,
 * the map action, the column definitions, Columns, Columns.All and ColumnNames together.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class uffield : Meldanix.Data.DataObject
    {
        /// <summary>
        /// First of three primary-key parts; with _formrevnum and _uffieldkey it identifies a row,
        /// and none of the three is generated here.
        /// </summary>
        private long _ufformnum;
        /// <summary>
        /// Second key part and also the second column of the uffield1 index, which leads with
        /// _ufformnum.
        /// </summary>
        private long _formrevnum;
        private static string _tableName;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // All instances share the one static definition, so any change to columns or keys is
            // made in initTableDef.
            return _tableDef;
        }
        public long ufformnum
        {
            get
            {
                return _ufformnum;
            }
            set
            {
                // Like every setter in this class, it passes the field, the new value and the
                // literal column name to setFieldIfDifferent; that literal matches
                // ColumnNames.UFFORMNUM, so a rename must change both.
                setFieldIfDifferent<long>(ref _ufformnum, value, "ufformnum"); 
            }
        } 
        public long formrevnum
        {
            get
            {
                return _formrevnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _formrevnum, value, "formrevnum"); 
            }
        } 
        
        /// <summary>
        /// Not part of the key, though it has the same 75-character width as uffieldkey and
        /// datasetparent.
        /// </summary>
        private string _ufparentkey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string ufparentkey
        {
            get
            {
                return _ufparentkey;
            }
            set
            {
                setFieldIfDifferent<string>(ref _ufparentkey, value, "ufparentkey"); 
            }
        } 
        
        /// <summary>
        /// Text part of the composite key, defined as CHAR with length 75; it holds the shared
        /// default string until a value is assigned.
        /// </summary>
        private string _uffieldkey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string uffieldkey
        {
            get
            {
                return _uffieldkey;
            }
            set
            {
                setFieldIfDifferent<string>(ref _uffieldkey, value, "uffieldkey"); 
            }
        } 
        /// <summary>
        /// Integer settings such as this one have no initialiser and so start at 0; each INTEGER
        /// column is held in a long.
        /// </summary>
        private long _fielddatatype;
        public long fielddatatype
        {
            get
            {
                return _fielddatatype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _fielddatatype, value, "fielddatatype"); 
            }
        } 
        private long _fieldtype;
        public long fieldtype
        {
            get
            {
                return _fieldtype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _fieldtype, value, "fieldtype"); 
            }
        } 
        private long _dstype;
        public long dstype
        {
            get
            {
                return _dstype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _dstype, value, "dstype"); 
            }
        } 
        /// <summary>
        /// Stored as an INTEGER column directly before fieldsourceparam, which is CHAR 255; nothing
        /// in this class links the two values.
        /// </summary>
        private long _fieldsource;
        public long fieldsource
        {
            get
            {
                return _fieldsource;
            }
            set
            {
                setFieldIfDifferent<long>(ref _fieldsource, value, "fieldsource"); 
            }
        } 
        
        private string _fieldsourceparam = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string fieldsourceparam
        {
            get
            {
                return _fieldsourceparam;
            }
            set
            {
                setFieldIfDifferent<string>(ref _fieldsourceparam, value, "fieldsourceparam"); 
            }
        } 
        /// <summary>
        /// A plain long column; the class defines no constants or bit tests for it and reads and
        /// writes it only as a whole number.
        /// </summary>
        private long _flags;
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent<long>(ref _flags, value, "flags"); 
            }
        } 
        
        /// <summary>
        /// CHAR column with a length of 255, mapped directly before maskstatics.
        /// </summary>
        private string _ufmask = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string ufmask
        {
            get
            {
                return _ufmask;
            }
            set
            {
                setFieldIfDifferent<string>(ref _ufmask, value, "ufmask"); 
            }
        } 
        
        /// <summary>
        /// Its column is CHAR with length 101, the only text width in this table other than 75 or
        /// 255.
        /// </summary>
        private string _maskstatics = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string maskstatics
        {
            get
            {
                return _maskstatics;
            }
            set
            {
                setFieldIfDifferent<string>(ref _maskstatics, value, "maskstatics"); 
            }
        } 
        /// <summary>
        /// Stored as its own INTEGER column; no code in this class compares it with the length of
        /// any text field.
        /// </summary>
        private long _length;
        public long length
        {
            get
            {
                return _length;
            }
            set
            {
                setFieldIfDifferent<long>(ref _length, value, "length"); 
            }
        } 
        
        /// <summary>
        /// Kept as raw text in a CHAR 255 column; the class does no parsing or conversion of it,
        /// nor of defaultval below.
        /// </summary>
        private string _ufrange = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string ufrange
        {
            get
            {
                return _ufrange;
            }
            set
            {
                setFieldIfDifferent<string>(ref _ufrange, value, "ufrange"); 
            }
        } 
        
        private string _defaultval = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string defaultval
        {
            get
            {
                return _defaultval;
            }
            set
            {
                setFieldIfDifferent<string>(ref _defaultval, value, "defaultval"); 
            }
        } 
        /// <summary>
        /// Here a plain INTEGER column rather than a key, unlike the primary-key column of the same
        /// name in ufdataset; it starts at 0.
        /// </summary>
        private long _ufdatasetnum;
        public long ufdatasetnum
        {
            get
            {
                return _ufdatasetnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _ufdatasetnum, value, "ufdatasetnum"); 
            }
        } 
        private long _currencyformatnum;
        public long currencyformatnum
        {
            get
            {
                return _currencyformatnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _currencyformatnum, value, "currencyformatnum"); 
            }
        } 
        
        /// <summary>
        /// CHAR 75, the same width as ufparentkey and uffieldkey.
        /// </summary>
        private string _datasetparent = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string datasetparent
        {
            get
            {
                return _datasetparent;
            }
            set
            {
                setFieldIfDifferent<string>(ref _datasetparent, value, "datasetparent"); 
            }
        } 
        /// <summary>
        /// Last column in every list this class keeps; a new column placed after it has to be
        /// appended at the same position in each list.
        /// </summary>
        private long _sigdefnum;
        public long sigdefnum
        {
            get
            {
                return _sigdefnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _sigdefnum, value, "sigdefnum"); 
            }
        } 
        
        /// <summary>
        /// Gets the name of the database table for this class.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Produces "uffield", matching the table name given to TableDefinition, and
                    // caches it after the first call.
                    _tableName = typeof(uffield).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Setup all the database columns for this class.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Nineteen MapColumn calls, one per backing field, each passed by ref so the mapper
            // reads and writes the fields directly and no setter runs; the order follows
            // initTableDef.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._ufformnum, Columns.UFFORMNUM); // ufformnum
                objectMapper.MapColumn(ref this._formrevnum, Columns.FORMREVNUM); // formrevnum
                objectMapper.MapColumn(ref this._ufparentkey, Columns.UFPARENTKEY); // ufparentkey
                objectMapper.MapColumn(ref this._uffieldkey, Columns.UFFIELDKEY); // uffieldkey
                objectMapper.MapColumn(ref this._fielddatatype, Columns.FIELDDATATYPE); // fielddatatype
                objectMapper.MapColumn(ref this._fieldtype, Columns.FIELDTYPE); // fieldtype
                objectMapper.MapColumn(ref this._dstype, Columns.DSTYPE); // dstype
                objectMapper.MapColumn(ref this._fieldsource, Columns.FIELDSOURCE); // fieldsource
                objectMapper.MapColumn(ref this._fieldsourceparam, Columns.FIELDSOURCEPARAM); // fieldsourceparam
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS); // flags
                objectMapper.MapColumn(ref this._ufmask, Columns.UFMASK); // ufmask
                objectMapper.MapColumn(ref this._maskstatics, Columns.MASKSTATICS); // maskstatics
                objectMapper.MapColumn(ref this._length, Columns.LENGTH); // length
                objectMapper.MapColumn(ref this._ufrange, Columns.UFRANGE); // ufrange
                objectMapper.MapColumn(ref this._defaultval, Columns.DEFAULTVAL); // defaultval
                objectMapper.MapColumn(ref this._ufdatasetnum, Columns.UFDATASETNUM); // ufdatasetnum
                objectMapper.MapColumn(ref this._currencyformatnum, Columns.CURRENCYFORMATNUM); // currencyformatnum
                objectMapper.MapColumn(ref this._datasetparent, Columns.DATASETPARENT); // datasetparent
                objectMapper.MapColumn(ref this._sigdefnum, Columns.SIGDEFNUM); // sigdefnum
            });
        }
        
        /// <summary>
        /// Sets the maxnum generated PK(s) for this class with the external PK(s).
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Returns false unconditionally; with SetMaxnumKey empty, this class never calls
        /// KeyGenerator.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
  
            // IsPrimary is true on three definitions, making ufformnum, formrevnum and uffieldkey
            // a composite key, and MaxNumKey is 0 on all nineteen, which matches the empty
            // SetMaxnumKey; the Property strings name backing fields and the compiler does not
            // check them.
            Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[] { 
				new Meldanix.Data.ColumnDefinition("ufformnum", Meldanix.Data.DataType.INTEGER) { Property = "_ufformnum", IsPrimary=true, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("formrevnum", Meldanix.Data.DataType.INTEGER) { Property = "_formrevnum", IsPrimary=true, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("ufparentkey", Meldanix.Data.DataType.CHAR, 75L) { Property = "_ufparentkey", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("uffieldkey", Meldanix.Data.DataType.CHAR, 75L) { Property = "_uffieldkey", IsPrimary=true, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("fielddatatype", Meldanix.Data.DataType.INTEGER) { Property = "_fielddatatype", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("fieldtype", Meldanix.Data.DataType.INTEGER) { Property = "_fieldtype", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("dstype", Meldanix.Data.DataType.INTEGER) { Property = "_dstype", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("fieldsource", Meldanix.Data.DataType.INTEGER) { Property = "_fieldsource", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("fieldsourceparam", Meldanix.Data.DataType.CHAR, 255L) { Property = "_fieldsourceparam", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER) { Property = "_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("ufmask", Meldanix.Data.DataType.CHAR, 255L) { Property = "_ufmask", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("maskstatics", Meldanix.Data.DataType.CHAR, 101L) { Property = "_maskstatics", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("length", Meldanix.Data.DataType.INTEGER) { Property = "_length", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("ufrange", Meldanix.Data.DataType.CHAR, 255L) { Property = "_ufrange", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("defaultval", Meldanix.Data.DataType.CHAR, 255L) { Property = "_defaultval", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("ufdatasetnum", Meldanix.Data.DataType.INTEGER) { Property = "_ufdatasetnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("currencyformatnum", Meldanix.Data.DataType.INTEGER) { Property = "_currencyformatnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("datasetparent", Meldanix.Data.DataType.CHAR, 75L) { Property = "_datasetparent", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("sigdefnum", Meldanix.Data.DataType.INTEGER) { Property = "_sigdefnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0, }
			};
			// uffield1 spans ufformnum and formrevnum but not uffieldkey, and does not set
			// IsUnique.
			Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[] {
				new Meldanix.Data.IndexDefinition("uffield1", new Meldanix.Data.ColumnDefinition[] { columnDefs[0], columnDefs[1], }, Meldanix.Data.DbSpace.Default),
			};

            // Uses the same space and schema arguments as ufdataset and ufdatasetvalues.
            return new Meldanix.Data.TableDefinition("uffield", columnDefs, indexDefs, Meldanix.Data.DbSpace.Dranerel, typeof(uffield), "dranerel");
		}

        /// <summary>
        /// Columns reads this field in its own static initialiser, so initTableDef must stay free
        /// of references to Columns, or those column objects would be built from a null definition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        #region Query Columns
        /// <summary>
        /// Each query column is created from _tableDef using the same literal name that
        /// initTableDef gives its ColumnDefinition.
        /// </summary>
        public static class Columns
        {
			public static readonly Meldanix.Data.IntegerColumn UFFORMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ufformnum",_tableDef);
			public static readonly Meldanix.Data.IntegerColumn FORMREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("formrevnum",_tableDef);
			public static readonly Meldanix.Data.CharColumn UFPARENTKEY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ufparentkey",_tableDef);
			public static readonly Meldanix.Data.CharColumn UFFIELDKEY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("uffieldkey",_tableDef);
			public static readonly Meldanix.Data.IntegerColumn FIELDDATATYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fielddatatype",_tableDef);
			public static readonly Meldanix.Data.IntegerColumn FIELDTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fieldtype",_tableDef);
			public static readonly Meldanix.Data.IntegerColumn DSTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dstype",_tableDef);
			public static readonly Meldanix.Data.IntegerColumn FIELDSOURCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fieldsource",_tableDef);
			public static readonly Meldanix.Data.CharColumn FIELDSOURCEPARAM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fieldsourceparam",_tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags",_tableDef);
			public static readonly Meldanix.Data.CharColumn UFMASK = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ufmask",_tableDef);
			public static readonly Meldanix.Data.CharColumn MASKSTATICS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("maskstatics",_tableDef);
			public static readonly Meldanix.Data.IntegerColumn LENGTH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("length",_tableDef);
			public static readonly Meldanix.Data.CharColumn UFRANGE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ufrange",_tableDef);
			public static readonly Meldanix.Data.CharColumn DEFAULTVAL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("defaultval",_tableDef);
			public static readonly Meldanix.Data.IntegerColumn UFDATASETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ufdatasetnum",_tableDef);
			public static readonly Meldanix.Data.IntegerColumn CURRENCYFORMATNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("currencyformatnum",_tableDef);
			public static readonly Meldanix.Data.CharColumn DATASETPARENT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("datasetparent",_tableDef);
			public static readonly Meldanix.Data.IntegerColumn SIGDEFNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("sigdefnum",_tableDef);
			/// <summary>
			/// All gathers the nineteen query columns in definition order; a new column left out of
			/// this array is absent from All.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { UFFORMNUM, FORMREVNUM, UFPARENTKEY, UFFIELDKEY, FIELDDATATYPE, FIELDTYPE, DSTYPE, FIELDSOURCE, FIELDSOURCEPARAM, FLAGS, UFMASK, MASKSTATICS, LENGTH, UFRANGE, DEFAULTVAL, UFDATASETNUM, CURRENCYFORMATNUM, DATASETPARENT, SIGDEFNUM });
        }
        #endregion

        #region Column Names
        /// <summary>
        /// Compile-time constants for the same nineteen names, usable where a constant is required,
        /// such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
			public const string UFFORMNUM = "ufformnum";
			public const string FORMREVNUM = "formrevnum";
			public const string UFPARENTKEY = "ufparentkey";
			public const string UFFIELDKEY = "uffieldkey";
			public const string FIELDDATATYPE = "fielddatatype";
			public const string FIELDTYPE = "fieldtype";
			public const string DSTYPE = "dstype";
			public const string FIELDSOURCE = "fieldsource";
			public const string FIELDSOURCEPARAM = "fieldsourceparam";
			public const string FLAGS = "flags";
			public const string UFMASK = "ufmask";
			public const string MASKSTATICS = "maskstatics";
			public const string LENGTH = "length";
			public const string UFRANGE = "ufrange";
			public const string DEFAULTVAL = "defaultval";
			public const string UFDATASETNUM = "ufdatasetnum";
			public const string CURRENCYFORMATNUM = "currencyformatnum";
			public const string DATASETPARENT = "datasetparent";
			public const string SIGDEFNUM = "sigdefnum";
        }
        #endregion
    }
}
