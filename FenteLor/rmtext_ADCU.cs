using System;
using System.ComponentModel;
using Meldanix.Data;
using Meldanix;
namespace FenteLor
{
	/// <summary>
   /// This class is used to interact with the rmtext database table.
   /// Do not edit this class to add properties, database tables should not be added to this project.
   /// </summary>
   [Serializable]
   internal sealed class rmtext_ADCU : DataObject
   {
	   #region Table definition 
		
		/// <summary>
      /// Gets the table definition.
      /// </summary>
      /// <returns>Table definition.</returns>
      protected internal override TableDefinition GetTableDefinition() 
      {
         return _tableDef; 
      }
		internal static TableDefinition initTableDef()
		{
			var columnDef1 = new ColumnDefinition("textid", DataType.Integer) { Property = "_textid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
			var columnDef2 = new ColumnDefinition("sourceattrid", DataType.Integer) { Property = "_sourceattrid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var columnDef3 = new ColumnDefinition("rmtext", DataType.String, 2000) { Property = "_rmtext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			return new TableDefinition(
				"rmtext",
				new ColumnDefinition[]
				{
					columnDef1,
					columnDef2,
					columnDef3,
				},
				new IndexDefinition[1] { new IndexDefinition("rmtext3", new ColumnDefinition[] {columnDef1}, DbSpace.INDEX) { IsUnique = true, IsClustered = true } },
				DbSpace.INDEX,
				typeof(rmtext),
				"dranerel"
			);
		}
		[NonSerialized] private static TableDefinition _tableDef = initTableDef (); 
		
		#endregion
		
		#region Field declarations
		private long _textid;
		private long _sourceattrid;
		private string _rmtext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		#endregion
		
		#region Typed column accessor properties
		
      /// <summary>
      /// This is used to represent the textid DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public long textid
      {
         get { return _textid; }
         set { this.setFieldIfDifferent(ref _textid, value, "textid"); }
      }

      /// <summary>
      /// This is used to represent the sourceattrid DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public long sourceattrid
      {
         get { return _sourceattrid; }
         set { this.setFieldIfDifferent(ref _sourceattrid, value, "sourceattrid"); }
      }

      /// <summary>
      /// This is used to represent the rmtext DB field's value at the time of data retrieval from the database (i.e. - most commonly select).
      /// </summary>
      public string rmtext_
      {
         get { return _rmtext; }
         set { this.setFieldIfDifferent(ref _rmtext, value, "rmtext"); }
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
            if (_tableName == null)
               _tableName = typeof (rmtext).Name;

            return _tableName; 
         }
      }
		
		#endregion
		
		#region Deserializing constructor
		
		public rmtext_ADCU()
		{
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
         {
            objectMapper.MapColumn(ref _textid, Columns.TEXTID);
            objectMapper.MapColumn(ref _sourceattrid, Columns.SOURCEATTRID);
            objectMapper.MapColumn(ref _rmtext, Columns.RMTEXT);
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
      public override bool UseNonStandardKeyGeneration
      {
         get
         {
            return true;
            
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
      /// Gets the textid column for use in data queries.
      /// </summary>
      public readonly static IntegerColumn TEXTID = DatabaseColumn.Create<IntegerColumn>("textid", _tableDef);

      /// <summary>
      /// Gets the sourceattrid column for use in data queries.
      /// </summary>
      public readonly static IntegerColumn SOURCEATTRID = DatabaseColumn.Create<IntegerColumn>("sourceattrid", _tableDef);

      /// <summary>
      /// Gets the rmtext column for use in data queries.
      /// </summary>
      public readonly static VarcharColumn RMTEXT = DatabaseColumn.Create<VarcharColumn>("rmtext", _tableDef);
	
	  /// <summary>
     /// Provides a definition to represent all columns used for this class. This can be used when using the experimental caching functionality
     /// for specifying that every column should be cached for the DataObject type. This object can also be passed to the first parameter of 
     /// CreateSelectQuery for creating a Select query that selects all columns, without having to explicitly specify each one.
     /// </summary>
     public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                                                        TEXTID,
                                                        SOURCEATTRID,
                                                        RMTEXT});

   }
   public static class ColumnNames
   {
      public const string TEXTID = "textid";
      public const string SOURCEATTRID = "sourceattrid";
      public const string RMTEXT = "rmtext";
   }
   
	    #endregion
   }
}
