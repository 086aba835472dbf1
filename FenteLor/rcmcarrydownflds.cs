/*
 * Defines a serializable data object for a three-column table, holding one row as two integer
 * fields and one string field. A static table definition is built by initTableDef when the type
 * initializes and is shared by every instance. The Columns class binds its column objects to that
 * definition by name, and InitializeColumns maps those columns onto the backing fields. Property
 * setters pass through setFieldIfDifferent, while the map action writes the fields directly, and
 * no key value is assigned before an insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class rcmcarrydownflds: DataObject
	{
		#region Private Fields
		
		private long _userdefinednum;
		/// <summary>
		/// Starts at the library default string instead of null, so a new object has a non-null
		/// column name before any load or set.
		/// </summary>
		private string _rcmcolumnname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _interfacenum;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		
		#endregion
		
		#region Constructor
		
		public rcmcarrydownflds() : base()
		{
			
		}
		
		#endregion
		
		#region GetTableDefinition
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion
		
		#region Public Properties
		
		public long userdefinednum 
		{			
			get { return this._userdefinednum; }
			set { this.setFieldIfDifferent(ref this._userdefinednum, value, "userdefinednum"); }
		}
		
		public string rcmcolumnname 
		{			
			get { return this._rcmcolumnname; }
			// The name string passed to setFieldIfDifferent is the same as the ColumnDefinition
			// name in initTableDef. Keep both in step when renaming a column.
			set { this.setFieldIfDifferent(ref this._rcmcolumnname, value, "rcmcolumnname"); }
		}
		
		public long interfacenum 
		{			
			get { return this._interfacenum; }
			set { this.setFieldIfDifferent(ref this._interfacenum, value, "interfacenum"); }
		}
		#endregion
		
		#region Schema Refactoring
		
		public static class Columns
		{
        		/// <summary>
        		/// Each Create call binds to the shared definition by name, so the string has to
        		/// equal a ColumnDefinition name in initTableDef exactly.
        		/// </summary>
        		public static readonly Meldanix.Data.IntegerColumn USERDEFINEDNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("userdefinednum", rcmcarrydownflds._tableDef);
        		public static readonly Meldanix.Data.CharColumn RCMCOLUMNNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmcolumnname", rcmcarrydownflds._tableDef);
        		public static readonly Meldanix.Data.IntegerColumn INTERFACENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("interfacenum", rcmcarrydownflds._tableDef);
        		/// <summary>
        		/// The order here matches the column array in initTableDef. Update both together.
        		/// </summary>
        		public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { USERDEFINEDNUM, RCMCOLUMNNAME, INTERFACENUM });
		}
		
		public static class ColumnNames
		{
			public const string USERDEFINEDNUM = "userdefinednum";
			public const string RCMCOLUMNNAME = "rcmcolumnname";
			public const string INTERFACENUM = "interfacenum";
		}
		
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The type name "rcmcarrydownflds" equals the table name passed to
					// TableDefinition. The two agree only while the class keeps that name.
					_tableName = typeof(rcmcarrydownflds).Name;
				}
				return _tableName;
			}
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
				{
										// The mapper takes the backing fields by ref. Loading a
										// row therefore sets them without calling the property
										// setters.
										objectMapper.MapColumn(ref this._userdefinednum, Columns.USERDEFINEDNUM);
										objectMapper.MapColumn(ref this._rcmcolumnname, Columns.RCMCOLUMNNAME);
										objectMapper.MapColumn(ref this._interfacenum, Columns.INTERFACENUM);
				});
		}
		
		#endregion
		
		#region Primary Key
		
		/// <summary>
		/// This is empty because there is no key column to number.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Together with the empty SetMaxnumKey, returning false means nothing assigns a
				// key value to a row before it is inserted.
				return false;
			}
		}
		
		#endregion
		
		#region initTableDef
		
		internal static TableDefinition initTableDef()
		{
			// None of the three columns is a primary key or identity. Because of that, duplicate
			// rows are not prevented by the schema.
			ColumnDefinition[] columns = new ColumnDefinition[3];

			columns[0] = new ColumnDefinition("userdefinednum", DataType.Integer);
			// Property holds the backing field name, not the public property name. It matches the
			// fields passed by ref in the map action.
			columns[0].Property = "_userdefinednum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;

			// The column name is limited to 50 characters.
			columns[1] = new ColumnDefinition("rcmcolumnname", DataType.Char, 50);
			columns[1].Property = "_rcmcolumnname";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			columns[2] = new ColumnDefinition("interfacenum", DataType.Integer);
			columns[2].Property = "_interfacenum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[0];
			// With no indexes, every lookup on this table scans it. The table is placed in
			// DbSpace.Index rather than DbSpace.Default.
			return new TableDefinition("rcmcarrydownflds", columns, indexes, Meldanix.Data.DbSpace.Index, typeof(rcmcarrydownflds), "dranerel");
		}
		
		#endregion
	}
}
