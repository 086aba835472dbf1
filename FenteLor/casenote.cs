using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	#region casenote class

	/// <summary>
	/// Represents notes for a given case
	/// </summary>
	[Serializable]
	public sealed class casenote : DataObject
	{
		#region private fields
		/// <summary>
		/// Zero means no key has been assigned yet. SetMaxnumKey tests for this value.
		/// </summary>
		private long _casenotenum;
		private long _caseinstancenum;
		/// <summary>
		/// Title and text start at the shared default string, not null.
		/// </summary>
		private string _casenotetitle = Common.Default.ONBASE_DEFAULT_STRING;
		private string _casenotetext = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The creation and modification dates start at the shared default. A note that was never
		/// edited may keep the default modification date.
		/// </summary>
		private DateTime _createdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _createdusernum;
		private DateTime _modifieddate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _modifiedusernum;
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
		/// Gets or sets the casenotenum property value
		/// </summary>
		public long casenotenum 
		{ 
			get{return this._casenotenum;}
			set{ base.setFieldIfDifferent(ref this._casenotenum, 
					value, "casenotenum");}
		}
		/// <summary>
		/// Gets or sets the caseinstancenum property value
		/// </summary>
		public long caseinstancenum 
		{ 
			get{return this._caseinstancenum;}
			set{ base.setFieldIfDifferent(ref this._caseinstancenum, 
					value, "caseinstancenum");}
		}
		/// <summary>
		/// Gets or sets the casenotetitle property value
		/// </summary>
		public string casenotetitle 
		{ 
			get{return this._casenotetitle;}
			set{ base.setFieldIfDifferent(ref this._casenotetitle, 
					value, "casenotetitle");}
		}
		/// <summary>
		/// Gets or sets the casenotetext property value
		/// </summary>
		public string casenotetext 
		{ 
			get{return this._casenotetext;}
			set{ base.setFieldIfDifferent(ref this._casenotetext, 
					value, "casenotetext");}
		}
		/// <summary>
		/// Gets or sets the createdate property value
		/// </summary>
		public DateTime createdate 
		{ 
			get{return this._createdate;}
			set{ base.setFieldIfDifferent(ref this._createdate, 
					value, "createdate");}
		}
		/// <summary>
		/// Gets or sets the createdusernum property value
		/// </summary>
		public long createdusernum 
		{ 
			get{return this._createdusernum;}
			set{ base.setFieldIfDifferent(ref this._createdusernum, 
					value, "createdusernum");}
		}
		/// <summary>
		/// Gets or sets the modifieddate property value
		/// </summary>
		public DateTime modifieddate 
		{ 
			get{return this._modifieddate;}
			set{ base.setFieldIfDifferent(ref this._modifieddate, 
					value, "modifieddate");}
		}
		/// <summary>
		/// Gets or sets the modifiedusernum property value
		/// </summary>
		public long modifiedusernum 
		{ 
			get{return this._modifiedusernum;}
			set{ base.setFieldIfDifferent(ref this._modifiedusernum, 
					value, "modifiedusernum");}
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
					_tableName = typeof(casenote).Name; 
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
			// The eight fields are mapped in the same order as initTableDef and Columns.All. These
			// lists must be kept in step.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _casenotenum, Columns.CASENOTENUM);
				objectMapper.MapColumn(ref _caseinstancenum, Columns.CASEINSTANCENUM);
				objectMapper.MapColumn(ref _casenotetitle, Columns.CASENOTETITLE);
				objectMapper.MapColumn(ref _casenotetext, Columns.CASENOTETEXT);
				objectMapper.MapColumn(ref _createdate, Columns.CREATEDATE);
				objectMapper.MapColumn(ref _createdusernum, Columns.CREATEDUSERNUM);
				objectMapper.MapColumn(ref _modifieddate, Columns.MODIFIEDDATE);
				objectMapper.MapColumn(ref _modifiedusernum, Columns.MODIFIEDUSERNUM);
			});
		}
		#endregion
		
		#region SetMaxnumKey method

		/// <summary>
		/// Generate a new max num key for this record
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key is generated only while the note has none. An existing key is kept, and a
			// repeated call does not use up a second key.
			if(casenotenum == 0)
			{
				// Keys come from the legacy counter for this table, because the key column is not
				// an identity column.
				casenotenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CaseNoteNum);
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
		/// Build a TableDefinition describing the table 'casenote'
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// create column definitions
			ColumnDefinition[] cols = new ColumnDefinition[8];
			cols[0]=new ColumnDefinition("casenotenum", DataType.Integer);
			cols[0].Property="_casenotenum";
			cols[0].IsPrimary=true;
			cols[0].IsIdentity=false;
			// Only the primary key has a nonzero MaxNumKey. It is the column filled by
			// SetMaxnumKey.
			cols[0].MaxNumKey=1333;
			cols[1]=new ColumnDefinition("caseinstancenum", DataType.Integer);
			cols[1].Property="_caseinstancenum";
			cols[1].IsPrimary=false;
			cols[1].IsIdentity=false;
			cols[1].MaxNumKey=0;
			// The title is a fixed char column of at most 150 characters.
			cols[2]=new ColumnDefinition("casenotetitle", DataType.Char, 150);
			cols[2].Property="_casenotetitle";
			cols[2].IsPrimary=false;
			cols[2].IsIdentity=false;
			cols[2].MaxNumKey=0;
			// The note body is a long text column capped at 64000 characters.
			cols[3]=new ColumnDefinition("casenotetext", DataType.String, 64000);
			cols[3].Property="_casenotetext";
			cols[3].IsPrimary=false;
			cols[3].IsIdentity=false;
			cols[3].MaxNumKey=0;
			cols[4]=new ColumnDefinition("createdate", DataType.DateAndTime);
			cols[4].Property="_createdate";
			cols[4].IsPrimary=false;
			cols[4].IsIdentity=false;
			cols[4].MaxNumKey=0;
			cols[5]=new ColumnDefinition("createdusernum", DataType.Integer);
			cols[5].Property="_createdusernum";
			cols[5].IsPrimary=false;
			cols[5].IsIdentity=false;
			cols[5].MaxNumKey=0;
			// Modification time and user are stored separately from creation, so an edit leaves
			// the original author and date unchanged.
			cols[6]=new ColumnDefinition("modifieddate", DataType.DateAndTime);
			cols[6].Property="_modifieddate";
			cols[6].IsPrimary=false;
			cols[6].IsIdentity=false;
			cols[6].MaxNumKey=0;
			cols[7]=new ColumnDefinition("modifiedusernum", DataType.Integer);
			cols[7].Property="_modifiedusernum";
			cols[7].IsPrimary=false;
			cols[7].IsIdentity=false;
			cols[7].MaxNumKey=0;
			// create index definitions
			IndexDefinition[] indexes = new IndexDefinition[2];
			indexes[0]=new IndexDefinition("casenote1", // name
				new ColumnDefinition[]{	// columns
						cols[0],}, DbSpace.Index);
			// The unique index on the primary key rejects two notes with the same casenotenum.
			indexes[0].IsUnique=true;
			// This index is not unique, so a case may have any number of notes. It serves lookups
			// of all notes for one case.
			indexes[1]=new IndexDefinition("casenote2", // name
				new ColumnDefinition[]{	// columns
						cols[1],}, DbSpace.Index);
			return new TableDefinition
				("casenote", cols, indexes, DbSpace.Index, typeof(casenote), "dranerel");
		}
		/// <summary>
		/// Obtains a singleton TableDefinition for this object
		/// </summary>
		[NonSerialized] 
		private static readonly TableDefinition _tableDef = initTableDef();
		#endregion

		#region class Columns

		/// <summary>
		/// Provides access to the column names for table casenote
		/// </summary>
		public static class Columns
		{
			/// <summary>
			///  Columns for casenote.casenotenum
			/// </summary>
			public static readonly IntegerColumn CASENOTENUM = 
				DatabaseColumn.Create<IntegerColumn>("casenotenum", _tableDef);
			/// <summary>
			///  Columns for casenote.caseinstancenum
			/// </summary>
			public static readonly IntegerColumn CASEINSTANCENUM = 
				DatabaseColumn.Create<IntegerColumn>("caseinstancenum", _tableDef);
			/// <summary>
			///  Columns for casenote.casenotetitle
			/// </summary>
			public static readonly CharColumn CASENOTETITLE = 
				DatabaseColumn.Create<CharColumn>("casenotetitle", _tableDef);
			/// <summary>
			///  Columns for casenote.casenotetext
			/// </summary>
			public static readonly VarcharColumn CASENOTETEXT = 
				DatabaseColumn.Create<VarcharColumn>("casenotetext", _tableDef);
			/// <summary>
			///  Columns for casenote.createdate
			/// </summary>
			public static readonly DateTimeColumn CREATEDATE = 
				DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);
			/// <summary>
			///  Columns for casenote.createdusernum
			/// </summary>
			public static readonly IntegerColumn CREATEDUSERNUM = 
				DatabaseColumn.Create<IntegerColumn>("createdusernum", _tableDef);
			/// <summary>
			///  Columns for casenote.modifieddate
			/// </summary>
			public static readonly DateTimeColumn MODIFIEDDATE = 
				DatabaseColumn.Create<DateTimeColumn>("modifieddate", _tableDef);
			/// <summary>
			///  Columns for casenote.modifiedusernum
			/// </summary>
			public static readonly IntegerColumn MODIFIEDUSERNUM = 
				DatabaseColumn.Create<IntegerColumn>("modifiedusernum", _tableDef);
			
			/// <summary>
			/// Pseudo-column that represents all columns in the table
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{ CASENOTENUM,CASEINSTANCENUM,CASENOTETITLE,CASENOTETEXT,CREATEDATE,CREATEDUSERNUM,MODIFIEDDATE,MODIFIEDUSERNUM});
		}
		
		#endregion
		
		#region class ColumnNames

		/// <summary>
		/// Provides access to the column names for table casenote as string literals
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Column name for casenote.casenotenum
			/// </summary>
			public const string CASENOTENUM = "casenotenum";
			/// <summary>
			/// Column name for casenote.caseinstancenum
			/// </summary>
			public const string CASEINSTANCENUM = "caseinstancenum";
			/// <summary>
			/// Column name for casenote.casenotetitle
			/// </summary>
			public const string CASENOTETITLE = "casenotetitle";
			/// <summary>
			/// Column name for casenote.casenotetext
			/// </summary>
			public const string CASENOTETEXT = "casenotetext";
			/// <summary>
			/// Column name for casenote.createdate
			/// </summary>
			public const string CREATEDATE = "createdate";
			/// <summary>
			/// Column name for casenote.createdusernum
			/// </summary>
			public const string CREATEDUSERNUM = "createdusernum";
			/// <summary>
			/// Column name for casenote.modifieddate
			/// </summary>
			public const string MODIFIEDDATE = "modifieddate";
			/// <summary>
			/// Column name for casenote.modifiedusernum
			/// </summary>
			public const string MODIFIEDUSERNUM = "modifiedusernum";
		}
		
		#endregion
	}
	#endregion
}
