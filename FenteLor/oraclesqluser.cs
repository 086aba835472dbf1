using System;
using System.ComponentModel;
using Meldanix.Data;
using Meldanix;
namespace FenteLor
{
	/// <summary>
   /// This class is used to interact with the oraclesqluser database table. This is a record table, so it will not be created, 
   /// and the installation validity check in the engine will not enforce the expected schema.
   /// </summary>
   [Serializable]
   [DoNotCreateTable("This table is a record")]
   public  sealed class oraclesqluser : DataObject
   {
	   #region Table definition 
		
		/// <summary>
      /// Gets the table definition.
      /// </summary>
      /// <returns>Table definition.</returns>
      protected internal override TableDefinition GetTableDefinition() 
      {
         // Every instance returns the same static definition, so nothing read through it may be
         // changed per instance.
         return _tableDef; 
      }
		/// <summary>
		/// Builds the schema once for the whole type. The column strings here must match the ones
		/// used in Columns and ColumnNames, and each Property string must name a private field
		/// declared below.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// All three columns are fixed-width Char with no primary key and no index, so rows
			// have no declared identity and duplicate rows are not prevented by this definition.
			return new TableDefinition(
				"oraclesqluser",
				new ColumnDefinition[]
				{
					new ColumnDefinition("username", DataType.Char, 75) { Property = "_username", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("default_tablespace", DataType.Char, 30) { Property = "_default_tablespace", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("temporary_tablespace", DataType.Char, 30) { Property = "_temporary_tablespace", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				},
				new IndexDefinition[0],
				DbSpace.Default,
				typeof(oraclesqluser),
				"dranerel"
			);
		}
		/// <summary>
		/// Static initializer. The nested Columns class reads this field when its own statics run,
		/// so it must stay a static field initialized at type load and must not become lazy or
		/// per-instance.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef (); 
		
		#endregion
		
		#region Field declarations
		/// <summary>
		/// The string fields start from the shared schema default rather than the CLR default, so
		/// an object that was never mapped still holds that common value.
		/// </summary>
		private string _username = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _default_tablespace = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _temporary_tablespace = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		#endregion
		
		#region Typed column accessor properties
		
      /// <summary>
      /// This is used to represent the username DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public string username
      {
         get { return _username; }
         // The third argument is the public property name. Keep it in step with the property if
         // the property is renamed.
         set { this.setFieldIfDifferent(ref _username, value, "username"); }
      }

      /// <summary>
      /// This is used to represent the default_tablespace DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public string default_tablespace
      {
         get { return _default_tablespace; }
         set { this.setFieldIfDifferent(ref _default_tablespace, value, "default_tablespace"); }
      }

      /// <summary>
      /// This is used to represent the temporary_tablespace DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public string temporary_tablespace
      {
         get { return _temporary_tablespace; }
         set { this.setFieldIfDifferent(ref _temporary_tablespace, value, "temporary_tablespace"); }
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
            // Lazy fill without a lock. A race is harmless because every thread computes the same
            // string.
            if (_tableName == null)
               _tableName = typeof (oraclesqluser).Name;

            return _tableName; 
         }
      }
		
		#endregion
		
		#region Deserializing constructor
		
		public oraclesqluser()
		{
		}
		
		/// <summary>
		/// The mapping order follows the column order in initTableDef. Keep both lists aligned when
		/// adding or removing a column.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
         {
            objectMapper.MapColumn(ref _username, Columns.USERNAME);
            objectMapper.MapColumn(ref _default_tablespace, Columns.DEFAULT_TABLESPACE);
            objectMapper.MapColumn(ref _temporary_tablespace, Columns.TEMPORARY_TABLESPACE);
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
      /// False, matching the empty SetMaxnumKey above and MaxNumKey = 0 on every column. This
      /// record table generates no keys.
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
      /// Gets the username column for use in data queries.
      /// </summary>
      public readonly static CharColumn USERNAME = DatabaseColumn.Create<CharColumn>("username", _tableDef);

      /// <summary>
      /// Gets the default_tablespace column for use in data queries.
      /// </summary>
      public readonly static CharColumn DEFAULT_TABLESPACE = DatabaseColumn.Create<CharColumn>("default_tablespace", _tableDef);

      /// <summary>
      /// Gets the temporary_tablespace column for use in data queries.
      /// </summary>
      public readonly static CharColumn TEMPORARY_TABLESPACE = DatabaseColumn.Create<CharColumn>("temporary_tablespace", _tableDef);
	
	  /// <summary>
     /// Provides a definition to represent all columns used for this class. This can be used when using the experimental caching functionality
     /// for specifying that every column should be cached for the DataObject type. This object can also be passed to the first parameter of 
     /// CreateSelectQuery for creating a Select query that selects all columns, without having to explicitly specify each one.
     /// </summary>
     public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                                                        USERNAME,
                                                        DEFAULT_TABLESPACE,
                                                        TEMPORARY_TABLESPACE});

   }
   /// <summary>
   /// Compile-time copies of the column names, usable where a const is required. They must stay
   /// identical to the strings in initTableDef.
   /// </summary>
   public static class ColumnNames
   {
      public const string USERNAME = "username";
      public const string DEFAULT_TABLESPACE = "default_tablespace";
      public const string TEMPORARY_TABLESPACE = "temporary_tablespace";
   }
   
	    #endregion
   }
}
