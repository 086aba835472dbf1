/*
 * Maps one row of the ufdataset table to an object with a numeric key, a name and a flag value. A
 * static table definition is built once by initTableDef and describes the columns, a unique key
 * index and the table's placement. GetTableDefinition hands that shared definition to the base
 * class, and the nested Columns class builds its query columns from it. InitializeColumns binds
 * each backing field to its query column. SetMaxnumKey fills the key from KeyGenerator only while
 * it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class ufdataset : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Primary key; 0 means no key has been assigned yet, which is the case SetMaxnumKey looks
        /// for.
        /// </summary>
        private long _ufdatasetnum;
        private static string _tableName;

        /// <summary>
        /// Every instance returns the same static definition, so layout changes belong in
        /// initTableDef alone.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public long ufdatasetnum
        {
            get
            {
                return _ufdatasetnum;
            }
            set
            {
                // The third argument is the literal column name and matches
                // ColumnNames.UFDATASETNUM; a rename has to update both.
                setFieldIfDifferent<long>(ref _ufdatasetnum, value, "ufdatasetnum"); 
            }
        } 
        
        /// <summary>
        /// Starts at the shared default string rather than null and keeps it until a name is
        /// assigned.
        /// </summary>
        private string _ufdatasetname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string ufdatasetname
        {
            get
            {
                return _ufdatasetname;
            }
            set
            {
                setFieldIfDifferent<string>(ref _ufdatasetname, value, "ufdatasetname"); 
            }
        } 
        private long _ufflag;
        public long ufflag
        {
            get
            {
                return _ufflag;
            }
            set
            {
                setFieldIfDifferent<long>(ref _ufflag, value, "ufflag"); 
            }
        } 
        
        /// <summary>
        /// Gets the name of the database table for this class.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Caches the class name, "ufdataset", which equals the table name passed to
                // TableDefinition; concurrent first calls would each store that same string.
                if (_tableName == null)
                {
                    _tableName = typeof(ufdataset).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Setup all the database columns for this class.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper receives each backing field by ref, so whatever it reads or writes goes
            // straight to the field without running the property setters; the order matches the
            // column definitions.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._ufdatasetnum, Columns.UFDATASETNUM); // ufdatasetnum
                objectMapper.MapColumn(ref this._ufdatasetname, Columns.UFDATASETNAME); // ufdatasetname
                objectMapper.MapColumn(ref this._ufflag, Columns.UFFLAG); // ufflag
            });
        }
        
        /// <summary>
        /// Sets the maxnum generated PK(s) for this class with the external PK(s).
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so an object whose key is already set keeps it, and
            // repeated calls generate at most one key.
            if (ufdatasetnum == 0)
            {
                this.ufdatasetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UFDatasetNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
  
            // Property names each backing field as a string the compiler does not check, so
            // renaming a field leaves it stale; MaxNumKey is non-zero only on the key column.
            Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[] { 
				new Meldanix.Data.ColumnDefinition("ufdatasetnum", Meldanix.Data.DataType.INTEGER) { Property = "_ufdatasetnum", IsPrimary=true, IsIdentity=false, MaxNumKey=652, },
				new Meldanix.Data.ColumnDefinition("ufdatasetname", Meldanix.Data.DataType.CHAR, 80L) { Property = "_ufdatasetname", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("ufflag", Meldanix.Data.DataType.INTEGER) { Property = "_ufflag", IsPrimary=false, IsIdentity=false, MaxNumKey=0, }
			};
			// The single-column index on ufdatasetnum is flagged IsUnique.
			Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[] {
				new Meldanix.Data.IndexDefinition("ufdataset1", new Meldanix.Data.ColumnDefinition[] { columnDefs[0], }, Meldanix.Data.DbSpace.Default) {IsUnique=true, },
			};

            return new Meldanix.Data.TableDefinition("ufdataset", columnDefs, indexDefs, Meldanix.Data.DbSpace.Dranerel, typeof(ufdataset), "dranerel");
		}

        /// <summary>
        /// Columns reads this field in its own initialiser, so initTableDef must not touch Columns,
        /// or those column objects would be built while _tableDef is still null.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        #region Query Columns
        public static class Columns
        {
			public static readonly Meldanix.Data.IntegerColumn UFDATASETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ufdatasetnum",_tableDef);
			public static readonly Meldanix.Data.CharColumn UFDATASETNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ufdatasetname",_tableDef);
			public static readonly Meldanix.Data.IntegerColumn UFFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ufflag",_tableDef);
			/// <summary>
			/// All lists the three query columns in the same order as the column definitions.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { UFDATASETNUM, UFDATASETNAME, UFFLAG });
        }
        #endregion

        #region Column Names
        public static class ColumnNames
        {
			public const string UFDATASETNUM = "ufdatasetnum";
			public const string UFDATASETNAME = "ufdatasetname";
			public const string UFFLAG = "ufflag";
        }
        #endregion
    }
}
