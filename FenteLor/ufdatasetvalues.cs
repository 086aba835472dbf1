/*
 * Maps rows of the ufdatasetvalues table, each holding a text value, a sequence number and the
 * ufdatasetnum column. As in ufdataset, one static table definition is built in initTableDef,
 * handed out by GetTableDefinition and used to create the Columns query objects. Unlike ufdataset,
 * SetMaxnumKey here is empty and every column has MaxNumKey 0, so callers supply ufdatasetnum
 * themselves.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class ufdatasetvalues : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The only column flagged IsPrimary in initTableDef; nothing in this class generates a
        /// value for it.
        /// </summary>
        private long _ufdatasetnum;
        private static string _tableName;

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
                setFieldIfDifferent<long>(ref _ufdatasetnum, value, "ufdatasetnum"); 
            }
        } 
        
        /// <summary>
        /// Initialised to the shared default string, not null; its column is CHAR with a length of
        /// 255.
        /// </summary>
        private string _ufdatasetvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string ufdatasetvalue
        {
            get
            {
                return _ufdatasetvalue;
            }
            set
            {
                setFieldIfDifferent<string>(ref _ufdatasetvalue, value, "ufdatasetvalue"); 
            }
        } 
        /// <summary>
        /// Second column of the ufdatasetvalues1 index, after ufdatasetnum.
        /// </summary>
        private long _seqnum;
        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); 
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
                    // Resolves to "ufdatasetvalues", the same string given to TableDefinition, and
                    // is cached after the first call.
                    _tableName = typeof(ufdatasetvalues).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Setup all the database columns for this class.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is passed by ref, so the mapper bypasses the setters; keep this order in
            // step with initTableDef and Columns.All.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._ufdatasetnum, Columns.UFDATASETNUM); // ufdatasetnum
                objectMapper.MapColumn(ref this._ufdatasetvalue, Columns.UFDATASETVALUE); // ufdatasetvalue
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM); // seqnum
            });
        }
        
        /// <summary>
        /// Sets the maxnum generated PK(s) for this class with the external PK(s).
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Returns false unconditionally; together with the empty SetMaxnumKey, this class produces
        /// no key values on its own.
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
  
            Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[] { 
				new Meldanix.Data.ColumnDefinition("ufdatasetnum", Meldanix.Data.DataType.INTEGER) { Property = "_ufdatasetnum", IsPrimary=true, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("ufdatasetvalue", Meldanix.Data.DataType.CHAR, 255L) { Property = "_ufdatasetvalue", IsPrimary=false, IsIdentity=false, MaxNumKey=0, },
				new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.INTEGER) { Property = "_seqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0, }
			};
			// The index covers ufdatasetnum then seqnum and, unlike ufdataset1, does not set
			// IsUnique.
			Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[] {
				new Meldanix.Data.IndexDefinition("ufdatasetvalues1", new Meldanix.Data.ColumnDefinition[] { columnDefs[0], columnDefs[2], }, Meldanix.Data.DbSpace.Default),
			};

            // The table is placed in the Dranerel space under the "dranerel" schema, while its index uses
            // the default space.
            return new Meldanix.Data.TableDefinition("ufdatasetvalues", columnDefs, indexDefs, Meldanix.Data.DbSpace.Dranerel, typeof(ufdatasetvalues), "dranerel");
		}

        /// <summary>
        /// Columns reads this static field during its own initialisation, so initTableDef must not
        /// refer to Columns, or those objects would see a null definition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        #region Query Columns
        public static class Columns
        {
			public static readonly Meldanix.Data.IntegerColumn UFDATASETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ufdatasetnum",_tableDef);
			public static readonly Meldanix.Data.CharColumn UFDATASETVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ufdatasetvalue",_tableDef);
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum",_tableDef);
			/// <summary>
			/// All gathers the three query columns in definition order; a column missing here is
			/// left out of All.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { UFDATASETNUM, UFDATASETVALUE, SEQNUM });
        }
        #endregion

        #region Column Names
        /// <summary>
        /// These constants repeat the literal names used in initTableDef, Columns and the setters,
        /// so a rename has to touch every one of those places.
        /// </summary>
        public static class ColumnNames
        {
			public const string UFDATASETNUM = "ufdatasetnum";
			public const string UFDATASETVALUE = "ufdatasetvalue";
			public const string SEQNUM = "seqnum";
        }
        #endregion
    }
}
