/*
 * Maps one row of the xferpackkeytype table, four integer columns, onto an object in the same way
 * as the other table classes. It has properties over private fields, a static table definition
 * shared by every instance, Columns and ColumnNames for queries and binding, and a map action
 * linking fields to columns. The primary key is made of three columns: xferpackagenum, itemtypenum
 * and keytypenum. Nothing here generates those key values, so they stay as the caller set them, or
 * 0 if never assigned.
 */
using System;
using System.Collections.Generic;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// XFERPACKKEYTYPE has indexing field definitions for particular package types.
	/// </summary>
	[Serializable]
	public sealed class xferpackkeytype : DataObject 
	{
		static string _tableName;
        /// <summary>
        /// Built once when the class is first used. Columns depends on this field already being
        /// set, so initTableDef must not refer to Columns.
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
		/// keytypenum is the third part of the primary key, alongside xferpackagenum and
		/// itemtypenum; fieldrequired is the only column outside the key.
		/// </summary>
		private long _keytypenum;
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
		/// Get/set 'keytypenum'.
		/// </summary>
		public long keytypenum
		{
			get  { return _keytypenum; }
			set  { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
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
		/// Database column definitions: use for Column objects in queries, e.g., xferpackkeytype.Columns.XFERPACKAGENUM
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn XFERPACKAGENUM = DatabaseColumn.Create<IntegerColumn>("xferpackagenum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly IntegerColumn FIELDREQUIRED = DatabaseColumn.Create<IntegerColumn>("fieldrequired", _tableDef);
			/// <summary>
			/// All keeps the same four columns in definition order, so a new column needs to be
			/// added here as well as in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { XFERPACKAGENUM, ITEMTYPENUM, KEYTYPENUM, FIELDREQUIRED });

		}

		/// <summary>
		/// Database column name definitions: useful for data binding.
		/// </summary>
		public static class ColumnNames
		{
			public const string XFERPACKAGENUM  = "xferpackagenum";
			public const string ITEMTYPENUM  = "itemtypenum";
			public const string KEYTYPENUM  = "keytypenum";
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
					// This yields "xferpackkeytype", matching the table name given in
					// initTableDef.
					_tableName = typeof(xferpackkeytype).Name;
				}
				return _tableName;
			}
		} 

        /// <summary>
        /// Initialize the column buffer.  
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are handed to the mapper by reference, in the same order as the column
            // definitions.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                                     {
                                         objectMapper.MapColumn(ref _xferpackagenum, Columns.XFERPACKAGENUM);
                                         objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                                         objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                                         objectMapper.MapColumn(ref _fieldrequired, Columns.FIELDREQUIRED);
                                     });
        }
        /// <summary>
        /// Left empty, unlike xferpackageinfo, so no key is generated and all three key fields keep
        /// whatever the caller assigned, which is 0 for a new object.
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
            // Three columns are flagged primary, each with MaxNumKey 0, and the Property strings
            // must stay in step with the backing field names.
            ColumnDefinition[] defs = new ColumnDefinition[]
                             {
                                 new ColumnDefinition("xferpackagenum", DataType.Integer) { Property = "_xferpackagenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("fieldrequired", DataType.Integer) { Property = "_fieldrequired", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                             };

            // The single index spans defs[0] and defs[1], the package and item type numbers,
            // rather than the full three-column key.
            IndexDefinition[] indexDef = new IndexDefinition[]
                              {
                                 new IndexDefinition("xferpackkeytype1", new ColumnDefinition[] { defs[0], defs[1] }, DbSpace.Data)

                              };

            // Uses the same Data space and owner as xferpackageinfo, and the name here has to stay
            // equal to TableName.
            return new TableDefinition(
                    "xferpackkeytype", defs, indexDef, Meldanix.Data.DbSpace.Data, typeof(xferpackkeytype), "dranerel");
        }

		/// <summary>
		/// Construct a new xferpackkeytype with uninitialized values.
		/// </summary>
		public xferpackkeytype () { }

	}
}
