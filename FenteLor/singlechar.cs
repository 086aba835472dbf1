using System;
using System.ComponentModel;
using Meldanix.Data;
using Meldanix;
namespace FenteLor
{
	/// <summary>
   /// This class is used to interact with the singlechar database table. This is a record table, so it will not be created, 
   /// and the installation validity check in the engine will not enforce the expected schema.
   /// </summary>
   [Serializable]
   [DoNotCreateTable("This table is a record")]
   public  sealed class singlechar : DataObject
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
		/// One Char column of width 255 with no key and no index. Values longer than 255 do not fit
		/// the declared width.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			return new TableDefinition(
				"singlechar",
				new ColumnDefinition[]
				{
					new ColumnDefinition("keywordchar", DataType.Char, 255) { Property = "_keywordchar", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				},
				new IndexDefinition[0],
				DbSpace.Default,
				typeof(singlechar),
				"dranerel"
			);
		}
		/// <summary>
		/// Static initializer used by the nested Columns class. Keep it as a static field
		/// initializer.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef (); 
		
		#endregion
		
		#region Field declarations
		/// <summary>
		/// Starts at the shared schema default rather than the CLR default for strings.
		/// </summary>
		private string _keywordchar = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		#endregion
		
		#region Typed column accessor properties
		
      /// <summary>
      /// This is used to represent the keywordchar DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public string keywordchar
      {
         get { return _keywordchar; }
         // The name argument must equal the property name.
         set { this.setFieldIfDifferent(ref _keywordchar, value, "keywordchar"); }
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
            // Unlocked lazy fill. Concurrent callers compute the same string.
            if (_tableName == null)
               _tableName = typeof (singlechar).Name;

            return _tableName; 
         }
      }
		
		#endregion
		
		#region Deserializing constructor
		
		public singlechar()
		{
		}
		
		/// <summary>
		/// The single mapped field must correspond to the only column in initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
         {
            objectMapper.MapColumn(ref _keywordchar, Columns.KEYWORDCHAR);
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
      /// False, because the table has no key columns at all.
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
      /// Gets the keywordchar column for use in data queries.
      /// </summary>
      public readonly static CharColumn KEYWORDCHAR = DatabaseColumn.Create<CharColumn>("keywordchar", _tableDef);
	
	  /// <summary>
     /// Provides a definition to represent all columns used for this class. This can be used when using the experimental caching functionality
     /// for specifying that every column should be cached for the DataObject type. This object can also be passed to the first parameter of 
     /// CreateSelectQuery for creating a Select query that selects all columns, without having to explicitly specify each one.
     /// </summary>
     public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                                                        KEYWORDCHAR});

   }
   /// <summary>
   /// Must stay identical to the column string in initTableDef.
   /// </summary>
   public static class ColumnNames
   {
      public const string KEYWORDCHAR = "keywordchar";
   }
   
	    #endregion
   }
}
