using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
 
   /// <summary>
   /// Hold information about daily repass items.
   /// </summary>
   [Serializable()]
   public sealed class dailyrepassitems : DataObject 
   {
      
      /// <summary>
      /// Initializes a new instance of the dailyrepassitems class.
      /// </summary>
      public dailyrepassitems() {}
      
      /// <summary>
      /// Gets and sets the table definition.
      /// </summary>
      [NonSerialized]
      static TableDefinition _tableDef = initTableDef();
      	
      /// <summary>
      /// This table repeats the dailyitems layout without a status column. Its primary key is
      /// likewise institution, tracenum, postingdate and itemnum.
      /// </summary>
      private long _institution;
      
      private string _tracenum = Default.ONBASE_DEFAULT_STRING;
      
      private string _postingdate = Default.ONBASE_DEFAULT_STRING;
      
      private string _transcode = Default.ONBASE_DEFAULT_STRING;
      
      private string _accountnum = Default.ONBASE_DEFAULT_STRING;
      
      private string _checknumber = Default.ONBASE_DEFAULT_STRING;
      
      private string _routingnum = Default.ONBASE_DEFAULT_STRING;
      
      private string _tranamount = Default.ONBASE_DEFAULT_STRING;
      
      private long _batchnum;
      
      private long _itemnum;
      
      /// <summary>
      /// Returns the single static definition shared by all instances of this type.
      /// </summary>
      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }
      
      #region Column Property Get/Set Methods

      /// <summary>
      /// Gets and sets the institution property.
      /// 
      /// </summary>
      public long institution 
      {
         get { return _institution; }
         // setFieldIfDifferent skips assignments that leave the value unchanged, so no change is
         // recorded for them. The name passed must match the column name in initTableDef.
         set { setFieldIfDifferent(ref _institution, value, "institution"); }
      }
      
      /// <summary>
      /// Gets and sets the tracenum property.
      /// 
      /// </summary>
      public string tracenum 
      {
         get { return _tracenum; }
         set { setFieldIfDifferent(ref _tracenum, value, "tracenum"); }
      }
      
      /// <summary>
      /// Gets and sets the postingdate property.
      /// 
      /// </summary>
      public string postingdate 
      {
         get { return _postingdate; }
         // The posting date is text in a Char(20) column, so it compares as a string. Values
         // should share one format for ordering to hold.
         set { setFieldIfDifferent(ref _postingdate, value, "postingdate"); }
      }
      
      /// <summary>
      /// Gets and sets the transcode property.
      /// 
      /// </summary>
      public string transcode 
      {
         get { return _transcode; }
         set { setFieldIfDifferent(ref _transcode, value, "transcode"); }
      }
      
      /// <summary>
      /// Gets and sets the accountnum property.
      /// 
      /// </summary>
      public string accountnum 
      {
         get { return _accountnum; }
         set { setFieldIfDifferent(ref _accountnum, value, "accountnum"); }
      }
      
      /// <summary>
      /// Gets and sets the checknumber property.
      /// 
      /// </summary>
      public string checknumber 
      {
         get { return _checknumber; }
         set { setFieldIfDifferent(ref _checknumber, value, "checknumber"); }
      }
      
      /// <summary>
      /// Gets and sets the routingnum property.
      /// 
      /// </summary>
      public string routingnum 
      {
         get { return _routingnum; }
         set { setFieldIfDifferent(ref _routingnum, value, "routingnum"); }
      }
      
      /// <summary>
      /// Gets and sets the tranamount property.
      /// 
      /// </summary>
      public string tranamount 
      {
         get { return _tranamount; }
         // The amount is text in a Char(20) column. Arithmetic needs the string parsed first.
         set { setFieldIfDifferent(ref _tranamount, value, "tranamount"); }
      }
      
      /// <summary>
      /// Gets and sets the batchnum property.
      /// 
      /// </summary>
      public long batchnum 
      {
         get { return _batchnum; }
         set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
      }
      
      /// <summary>
      /// Gets and sets the itemnum property.
      /// 
      /// </summary>
      public long itemnum 
      {
         get { return _itemnum; }
         set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
      }
      #endregion

      #region Additional Methods
               /// <summary>
               /// The cached value is the class name, "dailyrepassitems", which matches the table
               /// name given to TableDefinition below.
               /// </summary>
               private static string _tableName;
         /// <summary>
         /// The database table name that corresponds to this object.
         /// </summary>
         public static string TableName
         {
             get
             {
               // A race here only assigns the same string twice, so the result does not change.
               if(_tableName == null) 
               {
                  _tableName = typeof(dailyrepassitems).Name;
               }
               return _tableName;
             }
         }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper binds fields by reference and skips the setters' change tracking. Every
            // mapped field must appear here for it to be loaded and saved.
            builder.SetMapAction(objectMapper =>
            {
            objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
            objectMapper.MapColumn(ref _tracenum, Columns.TRACENUM);
            objectMapper.MapColumn(ref _postingdate, Columns.POSTINGDATE);
            objectMapper.MapColumn(ref _transcode, Columns.TRANSCODE);
            objectMapper.MapColumn(ref _accountnum, Columns.ACCOUNTNUM);
            objectMapper.MapColumn(ref _checknumber, Columns.CHECKNUMBER);
            objectMapper.MapColumn(ref _routingnum, Columns.ROUTINGNUM);
            objectMapper.MapColumn(ref _tranamount, Columns.TRANAMOUNT);
            objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
            objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
            });
        }
        /// <summary>
        /// No key column here uses a counter, since every MaxNumKey is 0. All key values must come
        /// from the caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Standard key generation applies, and with the empty SetMaxnumKey nothing is
                // generated.
                return false;
            }
        }

        #region Column Object and Name Lists
   	
         /// <summary>
         /// Contains all the DatabaseColumn objects for this table.
         /// </summary>
         public static class Columns
         {
            /// <summary>
            /// Corresponds to the institution column in the dailyrepassitems table.
            /// </summary>
            public static readonly IntegerColumn INSTITUTION                = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
            /// <summary>
            /// Corresponds to the tracenum column in the dailyrepassitems table.
            /// </summary>
            public static readonly CharColumn TRACENUM                = DatabaseColumn.Create<CharColumn>("tracenum", _tableDef);
            /// <summary>
            /// Corresponds to the postingdate column in the dailyrepassitems table.
            /// </summary>
            public static readonly CharColumn POSTINGDATE                = DatabaseColumn.Create<CharColumn>("postingdate", _tableDef);
            /// <summary>
            /// Corresponds to the transcode column in the dailyrepassitems table.
            /// </summary>
            public static readonly CharColumn TRANSCODE                = DatabaseColumn.Create<CharColumn>("transcode", _tableDef);
            /// <summary>
            /// Corresponds to the accountnum column in the dailyrepassitems table.
            /// </summary>
            public static readonly CharColumn ACCOUNTNUM                = DatabaseColumn.Create<CharColumn>("accountnum", _tableDef);
            /// <summary>
            /// Corresponds to the checknumber column in the dailyrepassitems table.
            /// </summary>
            public static readonly CharColumn CHECKNUMBER                = DatabaseColumn.Create<CharColumn>("checknumber", _tableDef);
            /// <summary>
            /// Corresponds to the routingnum column in the dailyrepassitems table.
            /// </summary>
            public static readonly CharColumn ROUTINGNUM                = DatabaseColumn.Create<CharColumn>("routingnum", _tableDef);
            /// <summary>
            /// Corresponds to the tranamount column in the dailyrepassitems table.
            /// </summary>
            public static readonly CharColumn TRANAMOUNT                = DatabaseColumn.Create<CharColumn>("tranamount", _tableDef);
            /// <summary>
            /// Corresponds to the batchnum column in the dailyrepassitems table.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM                = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            /// <summary>
            /// Corresponds to the itemnum column in the dailyrepassitems table.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM                = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

            /// <summary>
            /// The entire set of Column objects in the dailyrepassitems table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(INSTITUTION,TRACENUM,POSTINGDATE,TRANSCODE,ACCOUNTNUM,CHECKNUMBER,ROUTINGNUM,TRANAMOUNT,BATCHNUM,ITEMNUM);
         }
         /// <summary>
         /// A collection of name (string) constants that reflects the columns in dailyrepassitems.
         /// </summary>
         public static class ColumnNames
         {
            /// <summary>
            /// Corresponds to the institution column in the dailyrepassitems table.
            /// </summary>
            public const string INSTITUTION                = "institution";
            /// <summary>
            /// Corresponds to the tracenum column in the dailyrepassitems table.
            /// </summary>
            public const string TRACENUM                = "tracenum";
            /// <summary>
            /// Corresponds to the postingdate column in the dailyrepassitems table.
            /// </summary>
            public const string POSTINGDATE                = "postingdate";
            /// <summary>
            /// Corresponds to the transcode column in the dailyrepassitems table.
            /// </summary>
            public const string TRANSCODE                = "transcode";
            /// <summary>
            /// Corresponds to the accountnum column in the dailyrepassitems table.
            /// </summary>
            public const string ACCOUNTNUM                = "accountnum";
            /// <summary>
            /// Corresponds to the checknumber column in the dailyrepassitems table.
            /// </summary>
            public const string CHECKNUMBER                = "checknumber";
            /// <summary>
            /// Corresponds to the routingnum column in the dailyrepassitems table.
            /// </summary>
            public const string ROUTINGNUM                = "routingnum";
            /// <summary>
            /// Corresponds to the tranamount column in the dailyrepassitems table.
            /// </summary>
            public const string TRANAMOUNT                = "tranamount";
            /// <summary>
            /// Corresponds to the batchnum column in the dailyrepassitems table.
            /// </summary>
            public const string BATCHNUM                = "batchnum";
            /// <summary>
            /// Corresponds to the itemnum column in the dailyrepassitems table.
            /// </summary>
            public const string ITEMNUM                = "itemnum";
         }
   	#endregion

   	/// <summary>
   	/// Called by the static initializer. It must finish before the Columns fields are built,
   	/// because they take _tableDef as an argument.
   	/// </summary>
   	internal static TableDefinition initTableDef()
   	{
   		ColumnDefinition _institution = new ColumnDefinition("institution", DataType.Long);
   			_institution.Property = "_institution";
   			_institution.IsPrimary = true;
   			_institution.IsIdentity = false;
   			_institution.MaxNumKey = 0;
   		ColumnDefinition _tracenum = new ColumnDefinition("tracenum", DataType.Char, 20);
   			_tracenum.Property = "_tracenum";
   			_tracenum.IsPrimary = true;
   			_tracenum.IsIdentity = false;
   			_tracenum.MaxNumKey = 0;
   		ColumnDefinition _postingdate = new ColumnDefinition("postingdate", DataType.Char, 20);
   			_postingdate.Property = "_postingdate";
   			_postingdate.IsPrimary = true;
   			_postingdate.IsIdentity = false;
   			_postingdate.MaxNumKey = 0;
   		ColumnDefinition _transcode = new ColumnDefinition("transcode", DataType.Char, 20);
   			_transcode.Property = "_transcode";
   			_transcode.IsPrimary = false;
   			_transcode.IsIdentity = false;
   			_transcode.MaxNumKey = 0;
   		ColumnDefinition _accountnum = new ColumnDefinition("accountnum", DataType.Char, 20);
   			_accountnum.Property = "_accountnum";
   			_accountnum.IsPrimary = false;
   			_accountnum.IsIdentity = false;
   			_accountnum.MaxNumKey = 0;
   		ColumnDefinition _checknumber = new ColumnDefinition("checknumber", DataType.Char, 50);
   			_checknumber.Property = "_checknumber";
   			_checknumber.IsPrimary = false;
   			_checknumber.IsIdentity = false;
   			_checknumber.MaxNumKey = 0;
   		ColumnDefinition _routingnum = new ColumnDefinition("routingnum", DataType.Char, 20);
   			_routingnum.Property = "_routingnum";
   			_routingnum.IsPrimary = false;
   			_routingnum.IsIdentity = false;
   			_routingnum.MaxNumKey = 0;
   		ColumnDefinition _tranamount = new ColumnDefinition("tranamount", DataType.Char, 20);
   			_tranamount.Property = "_tranamount";
   			_tranamount.IsPrimary = false;
   			_tranamount.IsIdentity = false;
   			_tranamount.MaxNumKey = 0;
   		ColumnDefinition _batchnum = new ColumnDefinition("batchnum", DataType.Long);
   			_batchnum.Property = "_batchnum";
   			_batchnum.IsPrimary = false;
   			_batchnum.IsIdentity = false;
   			_batchnum.MaxNumKey = 0;
   		ColumnDefinition _itemnum = new ColumnDefinition("itemnum", DataType.Long);
   			_itemnum.Property = "_itemnum";
   			// itemnum belongs to the primary key. Unlike dailyitems, this table has no separate
   			// index on itemnum alone.
   			_itemnum.IsPrimary = true;
   			_itemnum.IsIdentity = false;
   			_itemnum.MaxNumKey = 0;

   		ColumnDefinition[] cols = { _institution, _tracenum, _postingdate, _transcode, _accountnum, _checknumber, _routingnum, _tranamount, _batchnum, _itemnum };
   	
   		// There is one index only, so the array length must equal the number of entries filled in.
   		// An unfilled slot would stay null.
   		IndexDefinition[] indexes = new IndexDefinition[1];

   		// The index leads with institution and postingdate, then tracenum. Queries should fix the
   		// leading columns to use it.
   		indexes[0] = new IndexDefinition("dailyrepassitems1", new ColumnDefinition[] { _institution, _postingdate, _tracenum }, DbSpace.Indexes1);
   
   		// The name "dailyrepassitems" must stay equal to the class name returned by TableName.
   		return new TableDefinition("dailyrepassitems", cols, indexes, DbSpace.Indexes1, typeof(dailyrepassitems), "dranerel");
   	}
   	#endregion
   }

}
