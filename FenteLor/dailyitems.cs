using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
 
   /// <summary>
   /// Hold information about daily items.
   /// </summary>
   [Serializable()]
   public sealed class dailyitems : DataObject 
   {
      
      /// <summary>
      /// Initializes a new instance of the dailyitems class.
      /// </summary>
      public dailyitems() {}
      
      /// <summary>
      /// Gets and sets the table definition.
      /// </summary>
      [NonSerialized]
      static TableDefinition _tableDef = initTableDef();
      	
      /// <summary>
      /// Primary key columns here are institution, tracenum, postingdate and itemnum, as set in
      /// initTableDef. Together these four identify one daily item, so any change to them on a
      /// stored row changes which row it refers to.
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
      
      private long _status;
      
      /// <summary>
      /// Every instance shares the one static table definition built once when the type is first
      /// used. Mutating the returned object therefore affects all dailyitems objects at once.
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
         // The setter goes through setFieldIfDifferent with the column name, so assigning the
         // value already held does not record a change. The name string must match the column name
         // in initTableDef.
         set { setFieldIfDifferent(ref _institution, value, "institution"); }
      }
      
      /// <summary>
      /// Gets and sets the tracenum property.
      /// 
      /// </summary>
      public string tracenum 
      {
         get { return _tracenum; }
         // The tracenum column is defined as Char of length 20 and forms part of the primary key
         // and of the dailyitems1 index. Values longer than 20 characters do not fit the column as
         // defined.
         set { setFieldIfDifferent(ref _tracenum, value, "tracenum"); }
      }
      
      /// <summary>
      /// Gets and sets the postingdate property.
      /// 
      /// </summary>
      public string postingdate 
      {
         get { return _postingdate; }
         // The posting date is stored as text, not as a date type, in a Char column of length 20.
         // Comparisons and ordering on it are therefore by string, so "2" sorts after "10" unless
         // values share one fixed format.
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
         // The amount is held as a string in a Char column of length 20 rather than as a number.
         // Sums or range checks on it need the text converted first.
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
      
      /// <summary>
      /// Gets and sets the status property.
      /// 
      /// </summary>
      public long status 
      {
         get { return _status; }
         set { setFieldIfDifferent(ref _status, value, "status"); }
      }
      #endregion

      #region Additional Methods
               /// <summary>
               /// The cached name is taken from the class name, which equals the table name passed
               /// to TableDefinition. Renaming the class would change TableName but not the table
               /// definition.
               /// </summary>
               private static string _tableName;
         /// <summary>
         /// The database table name that corresponds to this object.
         /// </summary>
         public static string TableName
         {
             get
             {
               // The first call fills the cache and later calls reuse it. Two threads racing here
               // both assign the same string, so the result is the same either way.
               if(_tableName == null) 
               {
                  _tableName = typeof(dailyitems).Name;
               }
               return _tableName;
             }
         }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn pairs a backing field with its column object by reference. The mapper
            // reads and writes those fields directly, bypassing the property setters and their
            // change tracking.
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
            objectMapper.MapColumn(ref _status, Columns.STATUS);
            });
        }
        /// <summary>
        /// No column in this table draws from a key counter; every MaxNumKey is 0. Callers must
        /// therefore supply all key values themselves before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Returning false keeps this table on the standard key path; together with the
                // empty SetMaxnumKey, no key value is ever generated.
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
            /// Corresponds to the institution column in the dailyitems table.
            /// </summary>
            public static readonly IntegerColumn INSTITUTION                = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
            /// <summary>
            /// Corresponds to the tracenum column in the dailyitems table.
            /// </summary>
            public static readonly CharColumn TRACENUM                = DatabaseColumn.Create<CharColumn>("tracenum", _tableDef);
            /// <summary>
            /// Corresponds to the postingdate column in the dailyitems table.
            /// </summary>
            public static readonly CharColumn POSTINGDATE                = DatabaseColumn.Create<CharColumn>("postingdate", _tableDef);
            /// <summary>
            /// Corresponds to the transcode column in the dailyitems table.
            /// </summary>
            public static readonly CharColumn TRANSCODE                = DatabaseColumn.Create<CharColumn>("transcode", _tableDef);
            /// <summary>
            /// Corresponds to the accountnum column in the dailyitems table.
            /// </summary>
            public static readonly CharColumn ACCOUNTNUM                = DatabaseColumn.Create<CharColumn>("accountnum", _tableDef);
            /// <summary>
            /// Corresponds to the checknumber column in the dailyitems table.
            /// </summary>
            public static readonly CharColumn CHECKNUMBER                = DatabaseColumn.Create<CharColumn>("checknumber", _tableDef);
            /// <summary>
            /// Corresponds to the routingnum column in the dailyitems table.
            /// </summary>
            public static readonly CharColumn ROUTINGNUM                = DatabaseColumn.Create<CharColumn>("routingnum", _tableDef);
            /// <summary>
            /// Corresponds to the tranamount column in the dailyitems table.
            /// </summary>
            public static readonly CharColumn TRANAMOUNT                = DatabaseColumn.Create<CharColumn>("tranamount", _tableDef);
            /// <summary>
            /// Corresponds to the batchnum column in the dailyitems table.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM                = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            /// <summary>
            /// Corresponds to the itemnum column in the dailyitems table.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM                = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            /// <summary>
            /// Corresponds to the status column in the dailyitems table.
            /// </summary>
            public static readonly IntegerColumn STATUS                = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);


            /// <summary>
            /// The entire set of Column objects in the dailyitems table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(INSTITUTION,TRACENUM,POSTINGDATE,TRANSCODE,ACCOUNTNUM,CHECKNUMBER,ROUTINGNUM,TRANAMOUNT,BATCHNUM,ITEMNUM,STATUS);
         }
         /// <summary>
         /// A collection of name (string) constants that reflects the columns in dailyitems.
         /// </summary>
         public static class ColumnNames
         {
            /// <summary>
            /// Corresponds to the institution column in the dailyitems table.
            /// </summary>
            public const string INSTITUTION                = "institution";
            /// <summary>
            /// Corresponds to the tracenum column in the dailyitems table.
            /// </summary>
            public const string TRACENUM                = "tracenum";
            /// <summary>
            /// Corresponds to the postingdate column in the dailyitems table.
            /// </summary>
            public const string POSTINGDATE                = "postingdate";
            /// <summary>
            /// Corresponds to the transcode column in the dailyitems table.
            /// </summary>
            public const string TRANSCODE                = "transcode";
            /// <summary>
            /// Corresponds to the accountnum column in the dailyitems table.
            /// </summary>
            public const string ACCOUNTNUM                = "accountnum";
            /// <summary>
            /// Corresponds to the checknumber column in the dailyitems table.
            /// </summary>
            public const string CHECKNUMBER                = "checknumber";
            /// <summary>
            /// Corresponds to the routingnum column in the dailyitems table.
            /// </summary>
            public const string ROUTINGNUM                = "routingnum";
            /// <summary>
            /// Corresponds to the tranamount column in the dailyitems table.
            /// </summary>
            public const string TRANAMOUNT                = "tranamount";
            /// <summary>
            /// Corresponds to the batchnum column in the dailyitems table.
            /// </summary>
            public const string BATCHNUM                = "batchnum";
            /// <summary>
            /// Corresponds to the itemnum column in the dailyitems table.
            /// </summary>
            public const string ITEMNUM                = "itemnum";
            /// <summary>
            /// Corresponds to the status column in the dailyitems table.
            /// </summary>
            public const string STATUS                = "status";
         }
   	#endregion

   	/// <summary>
   	/// Runs from the static field initializer, before any Columns member is read. The Columns
   	/// fields pass _tableDef to DatabaseColumn.Create, so they need this definition to exist first.
   	/// </summary>
   	internal static TableDefinition initTableDef()
   	{
   		// The Property strings name the private fields above. A field rename must be mirrored
   		// here, or the definition points at a field that no longer exists.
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
   			// itemnum is a primary key column, making the key four columns wide. It also has its
   			// own single-column index, dailyitems2, for lookups by item number alone.
   			_itemnum.IsPrimary = true;
   			_itemnum.IsIdentity = false;
   			_itemnum.MaxNumKey = 0;
   		ColumnDefinition _status = new ColumnDefinition("status", DataType.Long);
   			_status.Property = "_status";
   			_status.IsPrimary = false;
   			_status.IsIdentity = false;
   			_status.MaxNumKey = 0;

   		// The column order in this array matches the field order, the map action and Columns.All.
   		// Keeping them aligned avoids confusion when adding or moving a column.
   		ColumnDefinition[] cols = { _institution, _tracenum, _postingdate, _transcode, _accountnum, _checknumber, _routingnum, _tranamount, _batchnum, _itemnum, _status };
   	
   		IndexDefinition[] indexes = new IndexDefinition[2];

   		// This index covers institution, postingdate and tracenum in that order. It serves lookups
   		// that fix the leading columns; a query on tracenum alone does not match its prefix.
   		indexes[0] = new IndexDefinition("dailyitems1", new ColumnDefinition[] { _institution, _postingdate, _tracenum }, DbSpace.Indexes1);
   		indexes[1] = new IndexDefinition("dailyitems2", new ColumnDefinition[] { _itemnum }, DbSpace.Indexes1);
   
   		// The definition names the table "dailyitems", the storage space DbSpace.Indexes1, the
   		// mapped type and the owner "dranerel". The table name must stay equal to the class name that
   		// TableName returns.
   		return new TableDefinition("dailyitems", cols, indexes, DbSpace.Indexes1, typeof(dailyitems), "dranerel");
   	}
   	#endregion
   }

}
