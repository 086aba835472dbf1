using System;
using System.ComponentModel;
using Meldanix.Data;
using Meldanix;
namespace FenteLor
{
	/// <summary>
   /// This class is used to interact with the tripleinteger database table. This is a record table, so it will not be created, 
   /// and the installation validity check in the engine will not enforce the expected schema.
   /// </summary>
   [Serializable]
   [DoNotCreateTable("This table is a record")]
   public  sealed class tripleinteger : DataObject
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
		/// All three columns are flagged primary, forming one composite key. A row is unique only
		/// by the combination, for example (3, 2, 1) and (3, 2, 2) are distinct rows.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The columns are declared in the order intfield3, intfield2, intfield1, and the same
			// order is repeated in the fields, the mapping and All. Keep every list in this order.
			return new TableDefinition(
				"tripleinteger",
				new ColumnDefinition[]
				{
					new ColumnDefinition("intfield3", DataType.Integer) { Property = "_intfield3", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("intfield2", DataType.Integer) { Property = "_intfield2", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("intfield1", DataType.Integer) { Property = "_intfield1", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				},
				new IndexDefinition[0],
				DbSpace.Default,
				typeof(tripleinteger),
				"dranerel"
			);
		}
		/// <summary>
		/// Static initializer that the nested Columns class reads when its statics run.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef (); 
		
		#endregion
		
		#region Field declarations
		/// <summary>
		/// All three fields default to 0 until they are mapped or set.
		/// </summary>
		private long _intfield3;
		private long _intfield2;
		private long _intfield1;
		
		#endregion
		
		#region Typed column accessor properties
		
      /// <summary>
      /// This is used to represent the intfield3 DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public long intfield3
      {
         get { return _intfield3; }
         // The name argument must equal the property name.
         set { this.setFieldIfDifferent(ref _intfield3, value, "intfield3"); }
      }

      /// <summary>
      /// This is used to represent the intfield2 DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public long intfield2
      {
         get { return _intfield2; }
         set { this.setFieldIfDifferent(ref _intfield2, value, "intfield2"); }
      }

      /// <summary>
      /// This is used to represent the intfield1 DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public long intfield1
      {
         get { return _intfield1; }
         set { this.setFieldIfDifferent(ref _intfield1, value, "intfield1"); }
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
            // Unlocked lazy fill. A race only recomputes the same name.
            if (_tableName == null)
               _tableName = typeof (tripleinteger).Name;

            return _tableName; 
         }
      }
		
		#endregion
		
		#region Deserializing constructor
		
		public tripleinteger()
		{
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         // The mapping follows the declared column order, from intfield3 down to intfield1.
         builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
         {
            objectMapper.MapColumn(ref _intfield3, Columns.INTFIELD3);
            objectMapper.MapColumn(ref _intfield2, Columns.INTFIELD2);
            objectMapper.MapColumn(ref _intfield1, Columns.INTFIELD1);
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
      /// False, matching MaxNumKey = 0 on all three key columns.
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
      /// Gets the intfield3 column for use in data queries.
      /// </summary>
      public readonly static IntegerColumn INTFIELD3 = DatabaseColumn.Create<IntegerColumn>("intfield3", _tableDef);

      /// <summary>
      /// Gets the intfield2 column for use in data queries.
      /// </summary>
      public readonly static IntegerColumn INTFIELD2 = DatabaseColumn.Create<IntegerColumn>("intfield2", _tableDef);

      /// <summary>
      /// Gets the intfield1 column for use in data queries.
      /// </summary>
      public readonly static IntegerColumn INTFIELD1 = DatabaseColumn.Create<IntegerColumn>("intfield1", _tableDef);
	
	  /// <summary>
     /// Provides a definition to represent all columns used for this class. This can be used when using the experimental caching functionality
     /// for specifying that every column should be cached for the DataObject type. This object can also be passed to the first parameter of 
     /// CreateSelectQuery for creating a Select query that selects all columns, without having to explicitly specify each one.
     /// </summary>
     public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                                                        INTFIELD3,
                                                        INTFIELD2,
                                                        INTFIELD1});

   }
   /// <summary>
   /// Must stay identical to the column strings in initTableDef, in the same descending order.
   /// </summary>
   public static class ColumnNames
   {
      public const string INTFIELD3 = "intfield3";
      public const string INTFIELD2 = "intfield2";
      public const string INTFIELD1 = "intfield1";
   }
   
	    #endregion
   }
}
