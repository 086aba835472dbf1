namespace FenteLor
{
   using System;
   using System.ComponentModel;
   using System.Collections.Concurrent;
   using Meldanix.Data;

   /// <summary>
   /// LegacyKey: RcmWorkListReasonQueryNum
   /// 
   /// </summary>
   [Serializable]
   
   public sealed class rcmworklistreasonquery : DataObject 
      {
      private Int64 _rcmwlresnquerynum;
      private Int64 _rcmworklistnum;
      private Int64 _rcmwlreasonnum;
      private String _qualifyingquery = Common.Default.ONBASE_DEFAULT_STRING;
      private static string _tableName;
      #region Interface Implementation

      ///<summary>
      /// Retrieves the table definition for the type.
      ///</summary>
      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }

      #endregion

      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();

      public Int64 rcmwlresnquerynum
      {
         get {
            return _rcmwlresnquerynum;
         }
         set {
                        base.setFieldIfDifferent<Int64>( ref _rcmwlresnquerynum, value, "rcmwlresnquerynum");
         }
      }

      public Int64 rcmworklistnum
      {
         get {
            return _rcmworklistnum;
         }
         set {
                        base.setFieldIfDifferent<Int64>( ref _rcmworklistnum, value, "rcmworklistnum");
         }
      }

      public Int64 rcmwlreasonnum
      {
         get {
            return _rcmwlreasonnum;
         }
         set {
                        base.setFieldIfDifferent<Int64>( ref _rcmwlreasonnum, value, "rcmwlreasonnum");
         }
      }

      public String qualifyingquery
      {
         get {
            return _qualifyingquery;
         }
         set {
                        base.setFieldIfDifferent<String>( ref _qualifyingquery, value, "qualifyingquery");
         }
      }


      public static string TableName
      {
         get
         {
            if( _tableName == null)
            {
               _tableName = typeof( rcmworklistreasonquery ).Name;
            }

            return _tableName;
         }
      }

       

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
         {
             objectMapper.MapColumn(ref _rcmwlresnquerynum, Columns.RCMWLRESNQUERYNUM );

             objectMapper.MapColumn(ref _rcmworklistnum, Columns.RCMWORKLISTNUM );

             objectMapper.MapColumn(ref _rcmwlreasonnum, Columns.RCMWLREASONNUM );

             objectMapper.MapColumn(ref _qualifyingquery, Columns.QUALIFYINGQUERY );

         });
      }

      ///<summary>
      ///Because this table has a single column key, set it to $LEGACYKEYS.
      ///</summary>
      public override void SetMaxnumKey(string dataSourceName)
      {
         if(this.rcmwlresnquerynum == 0)
         {
            this.rcmwlresnquerynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementWorklistReasonQueryNum);
         }
      }

      
      ///<summary> 
      ///True if table is configured to use method database_key for standard key generation. 
      ///</summary> 
      public override bool UseNonStandardKeyGeneration 
      { 
         get 
         { 
           return false; 
         } 
      }

      ///<summary>
      ///Static method to retrieve table definition.
      ///</summary>
      internal static TableDefinition initTableDef()
      {
         ColumnDefinition[] def = new ColumnDefinition[4];
         def[0] = new ColumnDefinition( "rcmwlresnquerynum", DataType.Integer );
         def[0].Property = "_rcmwlresnquerynum";
	      def[0].IsPrimary = true;
	      def[0].IsIdentity = false;
	      def[0].MaxNumKey = 1215;

         def[1] = new ColumnDefinition( "rcmworklistnum", DataType.Integer );
         def[1].Property = "_rcmworklistnum";
	      def[1].IsPrimary = false;
	      def[1].IsIdentity = false;
	      def[1].MaxNumKey = 0;

         def[2] = new ColumnDefinition( "rcmwlreasonnum", DataType.Integer );
         def[2].Property = "_rcmwlreasonnum";
	      def[2].IsPrimary = false;
	      def[2].IsIdentity = false;
	      def[2].MaxNumKey = 0;

         def[3] = new ColumnDefinition( "qualifyingquery", DataType.VarcharMax, 64000L );
         def[3].Property = "_qualifyingquery";
	      def[3].IsPrimary = false;
	      def[3].IsIdentity = false;
	      def[3].MaxNumKey = 0;
         IndexDefinition[] index = new IndexDefinition[2];
         index[0] = new IndexDefinition("rcmworklistreasonquery1", new ColumnDefinition[] {def[0]} ,DbSpace.HyperStorage );         index[0].IsUnique=true;
         index[1] = new IndexDefinition("rcmworklistreasonquery2", new ColumnDefinition[] {def[1]},DbSpace.HyperStorage );         
         
         return new TableDefinition("rcmworklistreasonquery", def, index, DbSpace.HyperStorage, typeof(rcmworklistreasonquery),"dranerel");
      }

      ///<summary>
      /// Initializes a new instance of this class.
      ///</summary>
      public rcmworklistreasonquery()
      {
      }
      public static class Columns
      {
         public static readonly IntegerColumn RCMWLRESNQUERYNUM = DatabaseColumn.Create<IntegerColumn>("rcmwlresnquerynum", _tableDef);
         public static readonly IntegerColumn RCMWORKLISTNUM = DatabaseColumn.Create<IntegerColumn>("rcmworklistnum", _tableDef);
         public static readonly IntegerColumn RCMWLREASONNUM = DatabaseColumn.Create<IntegerColumn>("rcmwlreasonnum", _tableDef);
         public static readonly VarcharColumn QUALIFYINGQUERY = DatabaseColumn.Create<VarcharColumn>("qualifyingquery", _tableDef);

         public static readonly AllColumns All = DatabaseColumn.Create( RCMWLRESNQUERYNUM,
RCMWORKLISTNUM,
RCMWLREASONNUM,
QUALIFYINGQUERY);
      }

      // here to provide static access to names
      // in cases where it's needed in Dimensions
      public static class ColumnNames
      {
         public const string RCMWLRESNQUERYNUM = "rcmwlresnquerynum";
         public const string RCMWORKLISTNUM = "rcmworklistnum";
         public const string RCMWLREASONNUM = "rcmwlreasonnum";
         public const string QUALIFYINGQUERY = "qualifyingquery";
      }

   }

   /// <summary>
   /// RcmWorkListTwBank table definition
   /// 
   /// </summary>
   [Serializable]
   
   public sealed class rcmworklisttwbank : DataObject 
      {
      private Int64 _rcmwlcommonnum;
      private Int64 _rcmtwbanknum;
      private static string _tableName;
      #region Interface Implementation

      ///<summary>
      /// Retrieves the table definition for the type.
      ///</summary>
      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }

      #endregion

      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();

      public Int64 rcmwlcommonnum
      {
         get {
            return _rcmwlcommonnum;
         }
         set {
                        base.setFieldIfDifferent<Int64>( ref _rcmwlcommonnum, value, "rcmwlcommonnum");
         }
      }

      public Int64 rcmtwbanknum
      {
         get {
            return _rcmtwbanknum;
         }
         set {
                        base.setFieldIfDifferent<Int64>( ref _rcmtwbanknum, value, "rcmtwbanknum");
         }
      }


      public static string TableName
      {
         get
         {
            if( _tableName == null)
            {
               _tableName = typeof( rcmworklisttwbank ).Name;
            }

            return _tableName;
         }
      }

       

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
         {
             objectMapper.MapColumn(ref _rcmwlcommonnum, Columns.RCMWLCOMMONNUM );

             objectMapper.MapColumn(ref _rcmtwbanknum, Columns.RCMTWBANKNUM );

         });
      }

      ///<summary>
      ///Because this table does not have one column key there is no legacy key to set.
      ///</summary>
      public override void SetMaxnumKey(string dataSourceName)
      {
         // does not have one column key, there is no legacy key to set
      }

      
      ///<summary> 
      ///True if table is configured to use method database_key for standard key generation. 
      ///</summary> 
      public override bool UseNonStandardKeyGeneration 
      { 
         get 
         { 
           return false; 
         } 
      }

      ///<summary>
      ///Static method to retrieve table definition.
      ///</summary>
      internal static TableDefinition initTableDef()
      {
         ColumnDefinition[] def = new ColumnDefinition[2];
         def[0] = new ColumnDefinition( "rcmwlcommonnum", DataType.Integer );
         def[0].Property = "_rcmwlcommonnum";
	      def[0].IsPrimary = false;
	      def[0].IsIdentity = false;
	      def[0].MaxNumKey = 0;

         def[1] = new ColumnDefinition( "rcmtwbanknum", DataType.Integer );
         def[1].Property = "_rcmtwbanknum";
	      def[1].IsPrimary = false;
	      def[1].IsIdentity = false;
	      def[1].MaxNumKey = 0;

         IndexDefinition[] index = new IndexDefinition[1];
         index[0] = new IndexDefinition("rcmworklisttwbank1", new ColumnDefinition[] {def[0],def[1]} ,DbSpace.Default );         
         
         return new TableDefinition("rcmworklisttwbank", def, index, DbSpace.Default, typeof(rcmworklisttwbank),"dranerel");
      }

      ///<summary>
      /// Initializes a new instance of this class.
      ///</summary>
      public rcmworklisttwbank()
      {
      }
      public static class Columns
      {
         public static readonly IntegerColumn RCMWLCOMMONNUM = DatabaseColumn.Create<IntegerColumn>("rcmwlcommonnum", _tableDef);
         public static readonly IntegerColumn RCMTWBANKNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwbanknum", _tableDef);

         public static readonly AllColumns All = DatabaseColumn.Create( RCMWLCOMMONNUM,
RCMTWBANKNUM);
      }

      // here to provide static access to names
      // in cases where it's needed in Dimensions
      public static class ColumnNames
      {
         public const string RCMWLCOMMONNUM = "rcmwlcommonnum";
         public const string RCMTWBANKNUM = "rcmtwbanknum";
      }

   }

   /// <summary>
   /// RcmWorkListTwFinance table definition
   /// 
   /// </summary>
   [Serializable]
   
   public sealed class rcmworklisttwfinance : DataObject 
      {
      private Int64 _rcmwlcommonnum;
      private Int64 _rcmtwfinancenum;
      private static string _tableName;
      #region Interface Implementation

      ///<summary>
      /// Retrieves the table definition for the type.
      ///</summary>
      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }

      #endregion

      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();

      public Int64 rcmwlcommonnum
      {
         get {
            return _rcmwlcommonnum;
         }
         set {
                        base.setFieldIfDifferent<Int64>( ref _rcmwlcommonnum, value, "rcmwlcommonnum");
         }
      }

      public Int64 rcmtwfinancenum
      {
         get {
            return _rcmtwfinancenum;
         }
         set {
                        base.setFieldIfDifferent<Int64>( ref _rcmtwfinancenum, value, "rcmtwfinancenum");
         }
      }


      public static string TableName
      {
         get
         {
            if( _tableName == null)
            {
               _tableName = typeof( rcmworklisttwfinance ).Name;
            }

            return _tableName;
         }
      }

       

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
         {
             objectMapper.MapColumn(ref _rcmwlcommonnum, Columns.RCMWLCOMMONNUM );

             objectMapper.MapColumn(ref _rcmtwfinancenum, Columns.RCMTWFINANCENUM );

         });
      }

      ///<summary>
      ///Because this table does not have one column key there is no legacy key to set.
      ///</summary>
      public override void SetMaxnumKey(string dataSourceName)
      {
         // does not have one column key, there is no legacy key to set
      }

      
      ///<summary> 
      ///True if table is configured to use method database_key for standard key generation. 
      ///</summary> 
      public override bool UseNonStandardKeyGeneration 
      { 
         get 
         { 
           return false; 
         } 
      }

      ///<summary>
      ///Static method to retrieve table definition.
      ///</summary>
      internal static TableDefinition initTableDef()
      {
         ColumnDefinition[] def = new ColumnDefinition[2];
         def[0] = new ColumnDefinition( "rcmwlcommonnum", DataType.Integer );
         def[0].Property = "_rcmwlcommonnum";
	      def[0].IsPrimary = false;
	      def[0].IsIdentity = false;
	      def[0].MaxNumKey = 0;

         def[1] = new ColumnDefinition( "rcmtwfinancenum", DataType.Integer );
         def[1].Property = "_rcmtwfinancenum";
	      def[1].IsPrimary = false;
	      def[1].IsIdentity = false;
	      def[1].MaxNumKey = 0;

         IndexDefinition[] index = new IndexDefinition[1];
         index[0] = new IndexDefinition("rcmworklisttwfinance1", new ColumnDefinition[] {def[0],def[1]} ,DbSpace.Default );         
         
         return new TableDefinition("rcmworklisttwfinance", def, index, DbSpace.Default, typeof(rcmworklisttwfinance),"dranerel");
      }

      ///<summary>
      /// Initializes a new instance of this class.
      ///</summary>
      public rcmworklisttwfinance()
      {
      }
      public static class Columns
      {
         public static readonly IntegerColumn RCMWLCOMMONNUM = DatabaseColumn.Create<IntegerColumn>("rcmwlcommonnum", _tableDef);
         public static readonly IntegerColumn RCMTWFINANCENUM = DatabaseColumn.Create<IntegerColumn>("rcmtwfinancenum", _tableDef);

         public static readonly AllColumns All = DatabaseColumn.Create( RCMWLCOMMONNUM,
RCMTWFINANCENUM);
      }

      // here to provide static access to names
      // in cases where it's needed in Dimensions
      public static class ColumnNames
      {
         public const string RCMWLCOMMONNUM = "rcmwlcommonnum";
         public const string RCMTWFINANCENUM = "rcmtwfinancenum";
      }

   }

   /// <summary>
   /// RcmWorkListTwHost table definition
   /// 
   /// </summary>
   [Serializable]
   
   public sealed class rcmworklisttwhost : DataObject 
      {
      private Int64 _rcmwlcommonnum;
      private Int64 _rcmtwhostnum;
      private static string _tableName;
      #region Interface Implementation

      ///<summary>
      /// Retrieves the table definition for the type.
      ///</summary>
      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }

      #endregion

      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();

      public Int64 rcmwlcommonnum
      {
         get {
            return _rcmwlcommonnum;
         }
         set {
                        base.setFieldIfDifferent<Int64>( ref _rcmwlcommonnum, value, "rcmwlcommonnum");
         }
      }

      public Int64 rcmtwhostnum
      {
         get {
            return _rcmtwhostnum;
         }
         set {
                        base.setFieldIfDifferent<Int64>( ref _rcmtwhostnum, value, "rcmtwhostnum");
         }
      }


      public static string TableName
      {
         get
         {
            if( _tableName == null)
            {
               _tableName = typeof( rcmworklisttwhost ).Name;
            }

            return _tableName;
         }
      }

       

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
         {
             objectMapper.MapColumn(ref _rcmwlcommonnum, Columns.RCMWLCOMMONNUM );

             objectMapper.MapColumn(ref _rcmtwhostnum, Columns.RCMTWHOSTNUM );

         });
      }

      ///<summary>
      ///Because this table does not have one column key there is no legacy key to set.
      ///</summary>
      public override void SetMaxnumKey(string dataSourceName)
      {
         // does not have one column key, there is no legacy key to set
      }

      
      ///<summary> 
      ///True if table is configured to use method database_key for standard key generation. 
      ///</summary> 
      public override bool UseNonStandardKeyGeneration 
      { 
         get 
         { 
           return false; 
         } 
      }

      ///<summary>
      ///Static method to retrieve table definition.
      ///</summary>
      internal static TableDefinition initTableDef()
      {
         ColumnDefinition[] def = new ColumnDefinition[2];
         def[0] = new ColumnDefinition( "rcmwlcommonnum", DataType.Integer );
         def[0].Property = "_rcmwlcommonnum";
	      def[0].IsPrimary = false;
	      def[0].IsIdentity = false;
	      def[0].MaxNumKey = 0;

         def[1] = new ColumnDefinition( "rcmtwhostnum", DataType.Integer );
         def[1].Property = "_rcmtwhostnum";
	      def[1].IsPrimary = false;
	      def[1].IsIdentity = false;
	      def[1].MaxNumKey = 0;

         IndexDefinition[] index = new IndexDefinition[1];
         index[0] = new IndexDefinition("rcmworklisttwhost1", new ColumnDefinition[] {def[0],def[1]} ,DbSpace.Default );         
         
         return new TableDefinition("rcmworklisttwhost", def, index, DbSpace.Default, typeof(rcmworklisttwhost),"dranerel");
      }

      ///<summary>
      /// Initializes a new instance of this class.
      ///</summary>
      public rcmworklisttwhost()
      {
      }
      public static class Columns
      {
         public static readonly IntegerColumn RCMWLCOMMONNUM = DatabaseColumn.Create<IntegerColumn>("rcmwlcommonnum", _tableDef);
         public static readonly IntegerColumn RCMTWHOSTNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwhostnum", _tableDef);

         public static readonly AllColumns All = DatabaseColumn.Create( RCMWLCOMMONNUM,
RCMTWHOSTNUM);
      }

      // here to provide static access to names
      // in cases where it's needed in Dimensions
      public static class ColumnNames
      {
         public const string RCMWLCOMMONNUM = "rcmwlcommonnum";
         public const string RCMTWHOSTNUM = "rcmtwhostnum";
      }

   }

   /// <summary>
   /// RcmWorkListTwPmt table definition
   /// 
   /// </summary>
   [Serializable]
   
   public sealed class rcmworklisttwpmt : DataObject 
      {
      private Int64 _rcmwlcommonnum;
      private Int64 _rcmtwpaymentnum;
      private static string _tableName;
      #region Interface Implementation

      ///<summary>
      /// Retrieves the table definition for the type.
      ///</summary>
      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }

      #endregion

      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();

      public Int64 rcmwlcommonnum
      {
         get {
            return _rcmwlcommonnum;
         }
         set {
                        base.setFieldIfDifferent<Int64>( ref _rcmwlcommonnum, value, "rcmwlcommonnum");
         }
      }

      public Int64 rcmtwpaymentnum
      {
         get {
            return _rcmtwpaymentnum;
         }
         set {
                        base.setFieldIfDifferent<Int64>( ref _rcmtwpaymentnum, value, "rcmtwpaymentnum");
         }
      }


      public static string TableName
      {
         get
         {
            if( _tableName == null)
            {
               _tableName = typeof( rcmworklisttwpmt ).Name;
            }

            return _tableName;
         }
      }

       

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
         {
             objectMapper.MapColumn(ref _rcmwlcommonnum, Columns.RCMWLCOMMONNUM );

             objectMapper.MapColumn(ref _rcmtwpaymentnum, Columns.RCMTWPAYMENTNUM );

         });
      }

      ///<summary>
      ///Because this table does not have one column key there is no legacy key to set.
      ///</summary>
      public override void SetMaxnumKey(string dataSourceName)
      {
         // does not have one column key, there is no legacy key to set
      }

      
      ///<summary> 
      ///True if table is configured to use method database_key for standard key generation. 
      ///</summary> 
      public override bool UseNonStandardKeyGeneration 
      { 
         get 
         { 
           return false; 
         } 
      }

      ///<summary>
      ///Static method to retrieve table definition.
      ///</summary>
      internal static TableDefinition initTableDef()
      {
         ColumnDefinition[] def = new ColumnDefinition[2];
         def[0] = new ColumnDefinition( "rcmwlcommonnum", DataType.Integer );
         def[0].Property = "_rcmwlcommonnum";
	      def[0].IsPrimary = false;
	      def[0].IsIdentity = false;
	      def[0].MaxNumKey = 0;

         def[1] = new ColumnDefinition( "rcmtwpaymentnum", DataType.Integer );
         def[1].Property = "_rcmtwpaymentnum";
	      def[1].IsPrimary = false;
	      def[1].IsIdentity = false;
	      def[1].MaxNumKey = 0;

         IndexDefinition[] index = new IndexDefinition[1];
         index[0] = new IndexDefinition("rcmworklisttwpmt1", new ColumnDefinition[] {def[0],def[1]} ,DbSpace.Default );         
         
         return new TableDefinition("rcmworklisttwpmt", def, index, DbSpace.Default, typeof(rcmworklisttwpmt),"dranerel");
      }

      ///<summary>
      /// Initializes a new instance of this class.
      ///</summary>
      public rcmworklisttwpmt()
      {
      }
      public static class Columns
      {
         public static readonly IntegerColumn RCMWLCOMMONNUM = DatabaseColumn.Create<IntegerColumn>("rcmwlcommonnum", _tableDef);
         public static readonly IntegerColumn RCMTWPAYMENTNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwpaymentnum", _tableDef);

         public static readonly AllColumns All = DatabaseColumn.Create( RCMWLCOMMONNUM,
RCMTWPAYMENTNUM);
      }

      // here to provide static access to names
      // in cases where it's needed in Dimensions
      public static class ColumnNames
      {
         public const string RCMWLCOMMONNUM = "rcmwlcommonnum";
         public const string RCMTWPAYMENTNUM = "rcmtwpaymentnum";
      }

   }

   /// <summary>
   /// LegacyKey: RcmWorkListUserColsNum
   /// 
   /// </summary>
   [Serializable]
   
   public sealed class rcmworklistusercolumns : DataObject 
      {
      private Int64 _rcmwlusercolsnum;
      private Int64 _rcmworklistnum;
      private String _rcmcolumnid = Common.Default.ONBASE_DEFAULT_STRING;
      private String _rcmcolumnname = Common.Default.ONBASE_DEFAULT_STRING;
      private Int64 _entitydatatype;
      private String _displayquery = Common.Default.ONBASE_DEFAULT_STRING;
      private Int64 _flags;
      private static string _tableName;
      #region Interface Implementation

      ///<summary>
      /// Retrieves the table definition for the type.
      ///</summary>
      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }

      #endregion

      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();

      public Int64 rcmwlusercolsnum
      {
         get {
            return _rcmwlusercolsnum;
         }
         set {
                        base.setFieldIfDifferent<Int64>( ref _rcmwlusercolsnum, value, "rcmwlusercolsnum");
         }
      }

      public Int64 rcmworklistnum
      {
         get {
            return _rcmworklistnum;
         }
         set {
                        base.setFieldIfDifferent<Int64>( ref _rcmworklistnum, value, "rcmworklistnum");
         }
      }

      public String rcmcolumnid
      {
         get {
            return _rcmcolumnid;
         }
         set {
                        base.setFieldIfDifferent<String>( ref _rcmcolumnid, value, "rcmcolumnid");
         }
      }

      public String rcmcolumnname
      {
         get {
            return _rcmcolumnname;
         }
         set {
                        base.setFieldIfDifferent<String>( ref _rcmcolumnname, value, "rcmcolumnname");
         }
      }

      public Int64 entitydatatype
      {
         get {
            return _entitydatatype;
         }
         set {
                        base.setFieldIfDifferent<Int64>( ref _entitydatatype, value, "entitydatatype");
         }
      }

      public String displayquery
      {
         get {
            return _displayquery;
         }
         set {
                        base.setFieldIfDifferent<String>( ref _displayquery, value, "displayquery");
         }
      }

      public Int64 flags
      {
         get {
            return _flags;
         }
         set {
                        base.setFieldIfDifferent<Int64>( ref _flags, value, "flags");
         }
      }


      public static string TableName
      {
         get
         {
            if( _tableName == null)
            {
               _tableName = typeof( rcmworklistusercolumns ).Name;
            }

            return _tableName;
         }
      }

       

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
         {
             objectMapper.MapColumn(ref _rcmwlusercolsnum, Columns.RCMWLUSERCOLSNUM );

             objectMapper.MapColumn(ref _rcmworklistnum, Columns.RCMWORKLISTNUM );

             objectMapper.MapColumn(ref _rcmcolumnid, Columns.RCMCOLUMNID );

             objectMapper.MapColumn(ref _rcmcolumnname, Columns.RCMCOLUMNNAME );

             objectMapper.MapColumn(ref _entitydatatype, Columns.ENTITYDATATYPE );

             objectMapper.MapColumn(ref _displayquery, Columns.DISPLAYQUERY );

             objectMapper.MapColumn(ref _flags, Columns.FLAGS );

         });
      }

      ///<summary>
      ///Because this table has a single column key, set it to $LEGACYKEYS.
      ///</summary>
      public override void SetMaxnumKey(string dataSourceName)
      {
         if(this.rcmwlusercolsnum == 0)
         {
            this.rcmwlusercolsnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementWorklistUserColumnsNum);
         }
      }

      
      ///<summary> 
      ///True if table is configured to use method database_key for standard key generation. 
      ///</summary> 
      public override bool UseNonStandardKeyGeneration 
      { 
         get 
         { 
           return false; 
         } 
      }

      ///<summary>
      ///Static method to retrieve table definition.
      ///</summary>
      internal static TableDefinition initTableDef()
      {
         ColumnDefinition[] def = new ColumnDefinition[7];
         def[0] = new ColumnDefinition( "rcmwlusercolsnum", DataType.Integer );
         def[0].Property = "_rcmwlusercolsnum";
	      def[0].IsPrimary = true;
	      def[0].IsIdentity = false;
	      def[0].MaxNumKey = 1214;

         def[1] = new ColumnDefinition( "rcmworklistnum", DataType.Integer );
         def[1].Property = "_rcmworklistnum";
	      def[1].IsPrimary = false;
	      def[1].IsIdentity = false;
	      def[1].MaxNumKey = 0;

         def[2] = new ColumnDefinition( "rcmcolumnid", DataType.Char, 100L );
         def[2].Property = "_rcmcolumnid";
	      def[2].IsPrimary = false;
	      def[2].IsIdentity = false;
	      def[2].MaxNumKey = 0;

         def[3] = new ColumnDefinition( "rcmcolumnname", DataType.Char, 50L );
         def[3].Property = "_rcmcolumnname";
	      def[3].IsPrimary = false;
	      def[3].IsIdentity = false;
	      def[3].MaxNumKey = 0;

         def[4] = new ColumnDefinition( "entitydatatype", DataType.Integer );
         def[4].Property = "_entitydatatype";
	      def[4].IsPrimary = false;
	      def[4].IsIdentity = false;
	      def[4].MaxNumKey = 0;

         def[5] = new ColumnDefinition( "displayquery", DataType.VarcharMax, 64000L );
         def[5].Property = "_displayquery";
	      def[5].IsPrimary = false;
	      def[5].IsIdentity = false;
	      def[5].MaxNumKey = 0;

         def[6] = new ColumnDefinition( "flags", DataType.Integer );
         def[6].Property = "_flags";
	      def[6].IsPrimary = false;
	      def[6].IsIdentity = false;
	      def[6].MaxNumKey = 0;
         IndexDefinition[] index = new IndexDefinition[2];
         index[0] = new IndexDefinition("rcmworklistusercolumns1", new ColumnDefinition[] {def[0]} ,DbSpace.HyperStorage );         index[0].IsUnique=true;
         index[1] = new IndexDefinition("rcmworklistusercolumns2", new ColumnDefinition[] {def[1]},DbSpace.HyperStorage );         
         
         return new TableDefinition("rcmworklistusercolumns", def, index, DbSpace.HyperStorage, typeof(rcmworklistusercolumns),"dranerel");
      }

      ///<summary>
      /// Initializes a new instance of this class.
      ///</summary>
      public rcmworklistusercolumns()
      {
      }
      public static class Columns
      {
         public static readonly IntegerColumn RCMWLUSERCOLSNUM = DatabaseColumn.Create<IntegerColumn>("rcmwlusercolsnum", _tableDef);
         public static readonly IntegerColumn RCMWORKLISTNUM = DatabaseColumn.Create<IntegerColumn>("rcmworklistnum", _tableDef);
         public static readonly CharColumn RCMCOLUMNID = DatabaseColumn.Create<CharColumn>("rcmcolumnid", _tableDef);
         public static readonly CharColumn RCMCOLUMNNAME = DatabaseColumn.Create<CharColumn>("rcmcolumnname", _tableDef);
         public static readonly IntegerColumn ENTITYDATATYPE = DatabaseColumn.Create<IntegerColumn>("entitydatatype", _tableDef);
         public static readonly VarcharColumn DISPLAYQUERY = DatabaseColumn.Create<VarcharColumn>("displayquery", _tableDef);
         public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

         public static readonly AllColumns All = DatabaseColumn.Create( RCMWLUSERCOLSNUM,
RCMWORKLISTNUM,
RCMCOLUMNID,
RCMCOLUMNNAME,
ENTITYDATATYPE,
DISPLAYQUERY,
FLAGS);
      }

      // here to provide static access to names
      // in cases where it's needed in Dimensions
      public static class ColumnNames
      {
         public const string RCMWLUSERCOLSNUM = "rcmwlusercolsnum";
         public const string RCMWORKLISTNUM = "rcmworklistnum";
         public const string RCMCOLUMNID = "rcmcolumnid";
         public const string RCMCOLUMNNAME = "rcmcolumnname";
         public const string ENTITYDATATYPE = "entitydatatype";
         public const string DISPLAYQUERY = "displayquery";
         public const string FLAGS = "flags";
      }

   }
}
