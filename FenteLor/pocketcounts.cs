using System;
using System.ComponentModel;
using Meldanix.Data;
using Meldanix;
namespace FenteLor
{
	/// <summary>
   /// This class is used to interact with the pocketcounts database table. This is a record table, so it will not be created, 
   /// and the installation validity check in the engine will not enforce the expected schema.
   /// </summary>
   [Serializable]
   [DoNotCreateTable("This table is a record")]
   public  sealed class pocketcounts : DataObject
   {
	   #region Table definition 
		
		/// <summary>
      /// Gets the table definition.
      /// </summary>
      /// <returns>Table definition.</returns>
      protected internal override TableDefinition GetTableDefinition() 
      {
         // Every instance returns the same static definition.
         return _tableDef; 
      }
		/// <summary>
		/// Builds the schema once for the type. The column strings must match Columns and
		/// ColumnNames, and each Property string must name a private field below.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var tableDef = new TableDefinition(
				"pocketcounts",
				new ColumnDefinition[]
				{
					new ColumnDefinition("pocketnum", DataType.Integer) { Property = "_pocketnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("abacount", DataType.Integer) { Property = "_abacount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("checkcount", DataType.Integer) { Property = "_checkcount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("totalamount", DataType.Currency) { Property = "_totalamount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("errorcount", DataType.Integer) { Property = "_errorcount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				},
				new IndexDefinition[0],
				DbSpace.Default,
				typeof(pocketcounts),
				"dranerel"
			);
			return tableDef; 
		}
		/// <summary>
		/// Static initializer read by the nested Columns class. It must be assigned before any
		/// column reference is created, so keep it a static field initializer.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef (); 
		
		#endregion
		
		#region Field declarations
		/// <summary>
		/// The numeric fields default to 0 by the language until they are mapped or set, so a zero
		/// can mean either a stored zero or an unread value.
		/// </summary>
		private long _pocketnum;
		private long _abacount;
		private long _checkcount;
		/// <summary>
		/// decimal, not long, so that currency amounts keep their fractional part.
		/// </summary>
		private decimal _totalamount;
		private long _errorcount;
		
		#endregion
		
		#region Typed column accessor properties
		
      /// <summary>
      /// This is used to represent the pocketnum DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public long pocketnum
      {
         get { return _pocketnum; }
         // The third argument must equal the property name. Keep it in step on rename.
         set { this.setFieldIfDifferent(ref _pocketnum, value, "pocketnum"); }
      }

      /// <summary>
      /// This is used to represent the abacount DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public long abacount
      {
         get { return _abacount; }
         set { this.setFieldIfDifferent(ref _abacount, value, "abacount"); }
      }

      /// <summary>
      /// This is used to represent the checkcount DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public long checkcount
      {
         get { return _checkcount; }
         set { this.setFieldIfDifferent(ref _checkcount, value, "checkcount"); }
      }

      /// <summary>
      /// This is used to represent the totalamount DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public decimal totalamount
      {
         get { return _totalamount; }
         set { this.setFieldIfDifferent(ref _totalamount, value, "totalamount"); }
      }

      /// <summary>
      /// This is used to represent the errorcount DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public long errorcount
      {
         get { return _errorcount; }
         set { this.setFieldIfDifferent(ref _errorcount, value, "errorcount"); }
      }
		
		#endregion
		
		#region Misc non-column properties

      private static string _tableName; 
      /// <summary>
      /// Gets the name of the table as it appears in the database for this model class.
      /// </summary>
      /// <value>Table name.</value>
      public static string TableName 
      {
         get 
         { 
            // Unlocked lazy fill. Concurrent first reads all store the same string.
            if (_tableName == null)
               _tableName = typeof (pocketcounts).Name;

            return _tableName; 
         }
      }
		
		#endregion
		
		#region Deserializing constructor
		
		public pocketcounts()
		{
		}
		
		/// <summary>
		/// Fields are mapped in the same order as the columns in initTableDef. Keep the two lists
		/// aligned.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
         {
            objectMapper.MapColumn(ref _pocketnum, Columns.POCKETNUM);
            objectMapper.MapColumn(ref _abacount, Columns.ABACOUNT);
            objectMapper.MapColumn(ref _checkcount, Columns.CHECKCOUNT);
            objectMapper.MapColumn(ref _totalamount, Columns.TOTALAMOUNT);
            objectMapper.MapColumn(ref _errorcount, Columns.ERRORCOUNT);
         });
      }
		#endregion
		#region Max num setting 

      /// <summary>
      /// Sets the max power key for the model, based on the contents of the data object table.
      /// </summary>
      /// <param name="dataSourceName">Name of the data source</param>
      public override void SetMaxnumKey(string dataSourceName)
      {
      }
      /// <summary>
      /// False, consistent with MaxNumKey = 0 and the empty SetMaxnumKey. The primary key pocketnum
      /// is not generated here.
      /// </summary>
      public override bool UseNonStandardKeyGeneration
      {
         get
         {
            return false;
            
         }
      }
		
		#endregion
		#region Static IDatabaseColumn references for DataObject class
		
		
		/// <summary>
      /// A reference to all IDatabaseColumn fields for this class; this can be used when using the experimental caching functionality for 
      /// specifying that every column should be cached for the DataObject type. This object can also be passed to the first parameter of 
      /// CreateSelectQuery for creating a Select query that selects all columns, without having to explicitly specify each one.
      /// </summary>
      public static class Columns 
      {
	   
      /// <summary>
      /// Gets the pocketnum column for use in data queries.
      /// </summary>
      public readonly static IntegerColumn POCKETNUM = DatabaseColumn.Create<IntegerColumn>("pocketnum", _tableDef);

      /// <summary>
      /// Gets the abacount column for use in data queries.
      /// </summary>
      public readonly static IntegerColumn ABACOUNT = DatabaseColumn.Create<IntegerColumn>("abacount", _tableDef);

      /// <summary>
      /// Gets the checkcount column for use in data queries.
      /// </summary>
      public readonly static IntegerColumn CHECKCOUNT = DatabaseColumn.Create<IntegerColumn>("checkcount", _tableDef);

      /// <summary>
      /// Gets the totalamount column for use in data queries.
      /// </summary>
      public readonly static CurrencyColumn TOTALAMOUNT = DatabaseColumn.Create<CurrencyColumn>("totalamount", _tableDef);

      /// <summary>
      /// Gets the errorcount column for use in data queries.
      /// </summary>
      public readonly static IntegerColumn ERRORCOUNT = DatabaseColumn.Create<IntegerColumn>("errorcount", _tableDef);
	
	  /// <summary>
     /// Provides a definition to represent all columns used for this class. This can be used when using the experimental caching functionality
     /// for specifying that every column should be cached for the DataObject type. This object can also be passed to the first parameter of 
     /// CreateSelectQuery for creating a Select query that selects all columns, without having to explicitly specify each one.
     /// </summary>
     public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                                                        POCKETNUM,
                                                        ABACOUNT,
                                                        CHECKCOUNT,
                                                        TOTALAMOUNT,
                                                        ERRORCOUNT});

   }
   /// <summary>
   /// Constants must stay identical to the column strings in initTableDef.
   /// </summary>
   public static class ColumnNames
   {
      public const string POCKETNUM = "pocketnum";
      public const string ABACOUNT = "abacount";
      public const string CHECKCOUNT = "checkcount";
      public const string TOTALAMOUNT = "totalamount";
      public const string ERRORCOUNT = "errorcount";
   }
   
	    #endregion
   }
}
