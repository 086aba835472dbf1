using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	#region caseinstance class

	/// <summary>
	/// Represents an instance of a case based on a casedef
	/// </summary>
	[Serializable]
	public sealed class caseinstance : DataObject
	{
		#region private fields
		/// <summary>
		/// Zero means no key has been assigned yet. SetMaxnumKey tests for this value, so a caller
		/// should not store zero as a real key.
		/// </summary>
		private long _caseinstancenum;
		private long _casedefnum;
		/// <summary>
		/// Strings start at the shared default rather than null, so a new record has a defined
		/// value in every mapped text column.
		/// </summary>
		private string _hashcode = Common.Default.ONBASE_DEFAULT_STRING;
		private string _searchterms = Common.Default.ONBASE_DEFAULT_STRING;
		#endregion

		#region DataObject abstract methods
		
		/// <summary>
		/// obtains the table definition for this class
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns the same static definition, so changing it affects all
			// caseinstance records.
			return _tableDef;
		}

		#endregion

		#region public properties
		/// <summary>
		/// Gets or sets the caseinstancenum property value
		/// </summary>
		public long caseinstancenum 
		{ 
			get{return this._caseinstancenum;}
			// Assigning a new key here goes through the same change path as any other column, so a
			// generated key is tracked like a user edit.
			set{ base.setFieldIfDifferent(ref this._caseinstancenum, 
					value, "caseinstancenum");}
		}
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
		/// Gets or sets the hashcode property value
		/// </summary>
		public string hashcode 
		{ 
			get{return this._hashcode;}
			set{ base.setFieldIfDifferent(ref this._hashcode, 
					value, "hashcode");}
		}
		/// <summary>
		/// Gets or sets the searchterms property value
		/// </summary>
		public string searchterms 
		{ 
			get{return this._searchterms;}
			set{ base.setFieldIfDifferent(ref this._searchterms, 
					value, "searchterms");}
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
					// The table name is taken from the class name, so renaming the class changes
					// the table it reads and writes. Every call gives the same string, so a
					// repeated first assignment does no harm.
					_tableName = typeof(caseinstance).Name; 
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
			// The order and set of mapped columns must match initTableDef and Columns.All. A field
			// left out here is never read or written.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _caseinstancenum, Columns.CASEINSTANCENUM);
				objectMapper.MapColumn(ref _casedefnum, Columns.CASEDEFNUM);
				objectMapper.MapColumn(ref _hashcode, Columns.HASHCODE);
				objectMapper.MapColumn(ref _searchterms, Columns.SEARCHTERMS);
			});
		}
		#endregion
		
		#region SetMaxnumKey method

		/// <summary>
		/// Generate a new max num key for this record
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key is generated only while the record still has none. A key set by the caller is
			// kept, and calling this again does not use up a second key.
			if(caseinstancenum == 0)
			{
				// Keys come from the legacy counter for this table, not from the database, because
				// the key column is not an identity column.
				caseinstancenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CaseInstanceNum);
			}
		}
		#endregion

		#region UseNonStandardKeyGeneration property
		/// <summary>
		/// Gets whether generating keys on this object use the
		/// new key generation
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// False keeps this table on the legacy key path in SetMaxnumKey.
			get { return false; }
		}
		#endregion

		#region class factory method

		/// <summary>
		/// Build a TableDefinition describing the table 'caseinstance'
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// create column definitions
			ColumnDefinition[] cols = new ColumnDefinition[4];
			cols[0]=new ColumnDefinition("caseinstancenum", DataType.Integer);
			// This string must match the backing field name declared above.
			cols[0].Property="_caseinstancenum";
			cols[0].IsPrimary=true;
			cols[0].IsIdentity=false;
			// A nonzero MaxNumKey marks the one column filled by legacy key generation. The other
			// columns use zero.
			cols[0].MaxNumKey=1284;
			cols[1]=new ColumnDefinition("casedefnum", DataType.Integer);
			cols[1].Property="_casedefnum";
			cols[1].IsPrimary=false;
			cols[1].IsIdentity=false;
			cols[1].MaxNumKey=0;
			// This column holds at most 100 characters.
			cols[2]=new ColumnDefinition("hashcode", DataType.Char, 100);
			cols[2].Property="_hashcode";
			cols[2].IsPrimary=false;
			cols[2].IsIdentity=false;
			cols[2].MaxNumKey=0;
			// The search text is a long text column capped at 64000 characters.
			cols[3]=new ColumnDefinition("searchterms", DataType.String, 64000);
			cols[3].Property="_searchterms";
			cols[3].IsPrimary=false;
			cols[3].IsIdentity=false;
			cols[3].MaxNumKey=0;
			// create index definitions
			IndexDefinition[] indexes = new IndexDefinition[2];
			indexes[0]=new IndexDefinition("caseinstance1", // name
				new ColumnDefinition[]{	// columns
						cols[0],}, DbSpace.Index);
			// The unique index on the primary key rejects two records with the same
			// caseinstancenum.
			indexes[0].IsUnique=true;
			// This index is not unique. Several instances may share a casedefnum and hashcode
			// pair. It serves lookups by casedefnum alone or by the pair.
			indexes[1]=new IndexDefinition("caseinstance2", // name
				new ColumnDefinition[]{	// columns
						cols[1],
						cols[2],}, DbSpace.Index);
			return new TableDefinition
				("caseinstance", cols, indexes, DbSpace.Index, typeof(caseinstance), "dranerel");
		}
		/// <summary>
		/// Obtains a singleton TableDefinition for this object
		/// </summary>
		[NonSerialized] 
		private static readonly TableDefinition _tableDef = initTableDef();
		#endregion

		#region class Columns

		/// <summary>
		/// Provides access to the column names for table caseinstance
		/// </summary>
		public static class Columns
		{
			/// <summary>
			///  Columns for caseinstance.caseinstancenum
			/// </summary>
			public static readonly IntegerColumn CASEINSTANCENUM = 
				DatabaseColumn.Create<IntegerColumn>("caseinstancenum", _tableDef);
			/// <summary>
			///  Columns for caseinstance.casedefnum
			/// </summary>
			public static readonly IntegerColumn CASEDEFNUM = 
				DatabaseColumn.Create<IntegerColumn>("casedefnum", _tableDef);
			/// <summary>
			///  Columns for caseinstance.hashcode
			/// </summary>
			public static readonly CharColumn HASHCODE = 
				DatabaseColumn.Create<CharColumn>("hashcode", _tableDef);
			/// <summary>
			///  Columns for caseinstance.searchterms
			/// </summary>
			public static readonly VarcharColumn SEARCHTERMS = 
				DatabaseColumn.Create<VarcharColumn>("searchterms", _tableDef);
			
			/// <summary>
			/// Pseudo-column that represents all columns in the table
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{ CASEINSTANCENUM,CASEDEFNUM,HASHCODE,SEARCHTERMS});
		}
		
		#endregion
		
		#region class ColumnNames

		/// <summary>
		/// Provides access to the column names for table caseinstance as string literals
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Column name for caseinstance.caseinstancenum
			/// </summary>
			public const string CASEINSTANCENUM = "caseinstancenum";
			/// <summary>
			/// Column name for caseinstance.casedefnum
			/// </summary>
			public const string CASEDEFNUM = "casedefnum";
			/// <summary>
			/// Column name for caseinstance.hashcode
			/// </summary>
			public const string HASHCODE = "hashcode";
			/// <summary>
			/// Column name for caseinstance.searchterms
			/// </summary>
			public const string SEARCHTERMS = "searchterms";
		}
		
		#endregion
	}
	#endregion
}
