using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	#region casekeywordtypes class

	/// <summary>
	/// Allowable keyword types associated with a CaseDef
	/// </summary>
	[Serializable]
	public sealed class casekeywordtypes : DataObject
	{
		#region private fields
		/// <summary>
		/// This table has no key column of its own. A row is identified only by the pair of
		/// casedefnum and keytypenum.
		/// </summary>
		private long _casedefnum;
		private long _keytypenum;
		#endregion

		#region DataObject abstract methods
		
		/// <summary>
		/// obtains the table definition for this class
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns the same static definition.
			return _tableDef;
		}

		#endregion

		#region public properties
		/// <summary>
		/// Gets or sets the casedefnum property value
		/// </summary>
		public long casedefnum 
		{ 
			get{return this._casedefnum;}
			set{ base.setFieldIfDifferent(ref this._casedefnum, 
					value, "casedefnum");}
		}
		/// <summary>
		/// Gets or sets the keytypenum property value
		/// </summary>
		public long keytypenum 
		{ 
			get{return this._keytypenum;}
			set{ base.setFieldIfDifferent(ref this._keytypenum, 
					value, "keytypenum");}
		}
		
		#endregion

		#region TableName static property
		private static string _tableName;
		/// <summary>
		/// Gets the name of the datatable that contains the
		/// columns that this object reads and writes
		/// </summary>
		public static string TableName
		{
			get
			{	
				if (_tableName == null)
				{ 
					// The table name follows the class name, so renaming the class changes the
					// table it uses.
					_tableName = typeof(casekeywordtypes).Name; 
				} 
				return _tableName;
			}
		}
		#endregion
		#region InitializeColumns method

		/// <summary>
		/// Setup object relationships
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Both columns must be mapped, because together they are the row's identity.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _casedefnum, Columns.CASEDEFNUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
			});
		}
		#endregion
		
		#region SetMaxnumKey method

		/// <summary>
		/// Generate a new max num key for this record
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			
		}
		#endregion

		#region UseNonStandardKeyGeneration property
		/// <summary>
		/// Gets whether generating keys on this object use the
		/// new key generation
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// False keeps this table on the legacy path, where SetMaxnumKey does nothing because
			// no column takes a generated key.
			get { return false; }
		}
		#endregion

		#region class factory method

		/// <summary>
		/// Build a TableDefinition describing the table 'casekeywordtypes'
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// create column definitions
			ColumnDefinition[] cols = new ColumnDefinition[2];
			cols[0]=new ColumnDefinition("casedefnum", DataType.Integer);
			cols[0].Property="_casedefnum";
			cols[0].IsPrimary=false;
			cols[0].IsIdentity=false;
			// Neither column is primary or generated, so every row must have both values set by
			// the caller.
			cols[0].MaxNumKey=0;
			cols[1]=new ColumnDefinition("keytypenum", DataType.Integer);
			cols[1].Property="_keytypenum";
			cols[1].IsPrimary=false;
			cols[1].IsIdentity=false;
			cols[1].MaxNumKey=0;
			// create index definitions
			IndexDefinition[] indexes = new IndexDefinition[1];
			// The composite unique index allows a keyword type only once per casedefnum. Inserting
			// the same pair again is rejected.
			indexes[0]=new IndexDefinition("casekeywordtypes1", // name
				new ColumnDefinition[]{	// columns
						cols[0],
						cols[1],}, DbSpace.Temporary);
			indexes[0].IsUnique=true;
			// Both the table and its index are placed in the Temporary space, unlike the other
			// case tables, which use Index.
			return new TableDefinition
				("casekeywordtypes", cols, indexes, DbSpace.Temporary, typeof(casekeywordtypes), "dranerel");
		}
		/// <summary>
		/// Obtains a singleton TableDefinition for this object
		/// </summary>
		[NonSerialized] 
		private static readonly TableDefinition _tableDef = initTableDef();
		#endregion

		#region class Columns

		/// <summary>
		/// Provides access to the column names for table casekeywordtypes
		/// </summary>
		public static class Columns
		{
			/// <summary>
			///  Columns for casekeywordtypes.casedefnum
			/// </summary>
			public static readonly IntegerColumn CASEDEFNUM = 
				DatabaseColumn.Create<IntegerColumn>("casedefnum", _tableDef);
			/// <summary>
			///  Columns for casekeywordtypes.keytypenum
			/// </summary>
			public static readonly IntegerColumn KEYTYPENUM = 
				DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			
			/// <summary>
			/// Pseudo-column that represents all columns in the table
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{ CASEDEFNUM,KEYTYPENUM});
		}
		
		#endregion
		
		#region class ColumnNames

		/// <summary>
		/// Provides access to the column names for table casekeywordtypes as string literals
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Column name for casekeywordtypes.casedefnum
			/// </summary>
			public const string CASEDEFNUM = "casedefnum";
			/// <summary>
			/// Column name for casekeywordtypes.keytypenum
			/// </summary>
			public const string KEYTYPENUM = "keytypenum";
		}
		
		#endregion
	}
	#endregion
}
