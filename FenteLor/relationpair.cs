using System;
using System.ComponentModel;
using Meldanix.Data;
using Meldanix;
namespace FenteLor
{
	/// <summary>
   /// This class is used to interact with the relationpair database table. This is a record table, so it will not be created, 
   /// and the installation validity check in the engine will not enforce the expected schema.
   /// </summary>
   [Serializable]
   [DoNotCreateTable("This table is a record")]
   public  sealed class relationpair : DataObject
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
		/// A two-column pair with no primary key and no index. The same pair may appear more than
		/// once as far as this definition is concerned.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			return new TableDefinition(
				"relationpair",
				new ColumnDefinition[]
				{
					new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("verifyitemnum", DataType.Integer) { Property = "_verifyitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				},
				new IndexDefinition[0],
				DbSpace.Default,
				typeof(relationpair),
				"dranerel"
			);
		}
		/// <summary>
		/// Static initializer that the nested Columns class reads. It must be set before those
		/// column references are built.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef (); 
		
		#endregion
		
		#region Field declarations
		/// <summary>
		/// Both fields default to 0 until they are mapped or set.
		/// </summary>
		private long _itemnum;
		private long _verifyitemnum;
		
		#endregion
		
		#region Typed column accessor properties
		
      /// <summary>
      /// This is used to represent the itemnum DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public long itemnum
      {
         get { return _itemnum; }
         // The name passed must equal the property name. Update it together with the property.
         set { this.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
      }

      /// <summary>
      /// This is used to represent the verifyitemnum DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public long verifyitemnum
      {
         get { return _verifyitemnum; }
         set { this.setFieldIfDifferent(ref _verifyitemnum, value, "verifyitemnum"); }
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
            // Unlocked lazy fill. A race only recomputes the same value.
            if (_tableName == null)
               _tableName = typeof (relationpair).Name;

            return _tableName; 
         }
      }
		
		#endregion
		
		#region Deserializing constructor
		
		public relationpair()
		{
		}
		
		/// <summary>
		/// Map order mirrors the column order in initTableDef. Keep them aligned.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
         {
            objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
            objectMapper.MapColumn(ref _verifyitemnum, Columns.VERIFYITEMNUM);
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
      /// False, since the table has no key columns to generate.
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
      /// Gets the itemnum column for use in data queries.
      /// </summary>
      public readonly static IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

      /// <summary>
      /// Gets the verifyitemnum column for use in data queries.
      /// </summary>
      public readonly static IntegerColumn VERIFYITEMNUM = DatabaseColumn.Create<IntegerColumn>("verifyitemnum", _tableDef);
	
	  /// <summary>
     /// Provides a definition to represent all columns used for this class. This can be used when using the experimental caching functionality
     /// for specifying that every column should be cached for the DataObject type. This object can also be passed to the first parameter of 
     /// CreateSelectQuery for creating a Select query that selects all columns, without having to explicitly specify each one.
     /// </summary>
     public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                                                        ITEMNUM,
                                                        VERIFYITEMNUM});

   }
   /// <summary>
   /// These strings must match initTableDef exactly.
   /// </summary>
   public static class ColumnNames
   {
      public const string ITEMNUM = "itemnum";
      public const string VERIFYITEMNUM = "verifyitemnum";
   }
   
	    #endregion
   }
}
