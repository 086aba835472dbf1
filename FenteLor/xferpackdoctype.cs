using System;
using System.Collections.Generic;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// XFERPACKDOCTYPE describes the document types included in a package, required or optional.
	/// </summary>
	[Serializable]
	public sealed class xferpackdoctype : DataObject 
	{
		static string _tableName;
        /// <summary>
        /// Static definition shared by all instances. It is not serialized and is rebuilt when the
        /// type loads.
        /// </summary>
        [System.NonSerialized] private static Meldanix.Data.TableDefinition _tableDef = initTableDef(); 
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
		///<summary>
		///xferpackagenum is the key field for cross-ref between xferpackageinfo and xferpackdoctype tables.
		///</summary>
		private long _xferpackagenum;

		private long _itemtypenum;
		/// <summary>
		/// fieldrequired is stored as an integer rather than a bool, matching the other numeric
		/// columns.
		/// </summary>
		private long _fieldrequired;

		#region Properties
		/// <summary>
		/// Get/set 'xferpackagenum'.
		/// </summary>
		public long xferpackagenum
		{
			get  { return _xferpackagenum; }
			set  { setFieldIfDifferent(ref _xferpackagenum, value, "xferpackagenum"); }
		}

		/// <summary>
		/// Get/set 'itemtypenum'.
		/// </summary>
		public long itemtypenum
		{
			get  { return _itemtypenum; }
			set  { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}

		/// <summary>
		/// Get/set 'fieldrequired'.
		/// </summary>
		public long fieldrequired
		{
			get  { return _fieldrequired; }
			set  { setFieldIfDifferent(ref _fieldrequired, value, "fieldrequired"); }
		}

		#endregion
		#region Inner classes to describe database characteristics
		/// <summary>
		/// Database column definitions: use for Column objects in queries, e.g., xferpackdoctype.Columns.XFERPACKAGENUM
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Column names must match initTableDef and ColumnNames exactly.
			/// </summary>
			public static readonly IntegerColumn XFERPACKAGENUM = DatabaseColumn.Create<IntegerColumn>("xferpackagenum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn FIELDREQUIRED = DatabaseColumn.Create<IntegerColumn>("fieldrequired", _tableDef);
			/// <summary>
			/// Must list every column; a column left out is dropped from any query that selects
			/// All.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { XFERPACKAGENUM, ITEMTYPENUM, FIELDREQUIRED });

		}

		/// <summary>
		/// Database column name definitions: useful for data binding.
		/// </summary>
		public static class ColumnNames
		{
			public const string XFERPACKAGENUM  = "xferpackagenum";
			public const string ITEMTYPENUM  = "itemtypenum";
			public const string FIELDREQUIRED  = "fieldrequired";
		}

        #endregion

		/// <summary>
		/// Name of the table to which this object belongs
		/// </summary>
		public static string TableName
		{
			get 
			{
				if(_tableName == null)
				{
					_tableName = typeof(xferpackdoctype).Name;
				}
				return _tableName;
			}
		} 

        /// <summary>
        /// Initialize the column buffer.  
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds fields directly by reference, so every defined column needs a mapping line.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                                     {
                                         objectMapper.MapColumn(ref _xferpackagenum, Columns.XFERPACKAGENUM);
                                         objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                                         objectMapper.MapColumn(ref _fieldrequired, Columns.FIELDREQUIRED);
                                     });
        }
        /// <summary>
        /// Left empty because no column here has a MaxNumKey. The caller supplies both key parts,
        /// xferpackagenum and itemtypenum, before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Initialize the table definition information.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The primary key is the pair (xferpackagenum, itemtypenum), so each document type
            // appears at most once per package.
            ColumnDefinition[] defs = new ColumnDefinition[]
                             {
                                 new ColumnDefinition("xferpackagenum", DataType.Integer) { Property = "_xferpackagenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("fieldrequired", DataType.Integer) { Property = "_fieldrequired", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                             };

            // The index covers only defs[0], to serve lookups by package; the primary key still
            // spans both columns.
            IndexDefinition[] indexDef = new IndexDefinition[]
                              {
                                 new IndexDefinition("xferpackdoctype1", new ColumnDefinition[] { defs[0] }, DbSpace.Data)

                              };

            return new TableDefinition(
                    "xferpackdoctype", defs, indexDef, Meldanix.Data.DbSpace.Data, typeof(xferpackdoctype), "dranerel");
        }

		/// <summary>
		/// Construct a new xferpackdoctype with uninitialized values.
		/// </summary>
		public xferpackdoctype () { }

	}
}
