using System;
using System.ComponentModel;
using Meldanix.Data;
using Meldanix;
namespace FenteLor
{
	/// <summary>
   /// This class is used to interact with the sqluser database table. This is a record table, so it will not be created, 
   /// and the installation validity check in the engine will not enforce the expected schema.
   /// </summary>
   [Serializable]
   [DoNotCreateTable("This table is a record")]
   public  sealed class sqluser : DataObject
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
		/// One Char column of width 128 with no key and no index. Duplicate names are not excluded
		/// by this definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			return new TableDefinition(
				"sqluser",
				new ColumnDefinition[]
				{
					new ColumnDefinition("dbusername", DataType.Char, 128) { Property = "_dbusername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				},
				new IndexDefinition[0],
				DbSpace.Default,
				typeof(sqluser),
				"dranerel"
			);
		}
		/// <summary>
		/// Static initializer read by the nested Columns class. Keep it as a static field
		/// initializer.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef (); 
		
		#endregion
		
		#region Field declarations
		/// <summary>
		/// Starts at the shared schema default rather than the CLR default for strings.
		/// </summary>
		private string _dbusername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		#endregion
		
		#region Typed column accessor properties
		
      /// <summary>
      /// This is used to represent the dbusername DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public string dbusername
      {
         get { return _dbusername; }
         // The name argument must equal the property name.
         set { this.setFieldIfDifferent(ref _dbusername, value, "dbusername"); }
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
            // Unlocked lazy fill. Concurrent first reads produce the same string.
            if (_tableName == null)
               _tableName = typeof (sqluser).Name;

            return _tableName; 
         }
      }
		
		#endregion
		
		#region Deserializing constructor
		
		public sqluser()
		{
		}
		
		/// <summary>
		/// The single mapped field must match the only column defined.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
         {
            objectMapper.MapColumn(ref _dbusername, Columns.DBUSERNAME);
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
      /// False, since there is no key column to generate.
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
      /// Gets the dbusername column for use in data queries.
      /// </summary>
      public readonly static CharColumn DBUSERNAME = DatabaseColumn.Create<CharColumn>("dbusername", _tableDef);
	
	  /// <summary>
     /// Provides a definition to represent all columns used for this class. This can be used when using the experimental caching functionality
     /// for specifying that every column should be cached for the DataObject type. This object can also be passed to the first parameter of 
     /// CreateSelectQuery for creating a Select query that selects all columns, without having to explicitly specify each one.
     /// </summary>
     public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                                                        DBUSERNAME});

   }
   /// <summary>
   /// Must stay identical to the column string in initTableDef.
   /// </summary>
   public static class ColumnNames
   {
      public const string DBUSERNAME = "dbusername";
   }
   
	    #endregion
   }
}
