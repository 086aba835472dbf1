using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
 
   /// <summary>
   /// dashboardaction.cs
   /// </summary>
   [Serializable()]
   public sealed class dashboardaction : DataObject 
   {
      
      /// <summary>
      /// Initializes a new instance of the dashboardaction class.
      /// </summary>
      public dashboardaction() {}
      
      /// <summary>
      /// Gets and sets the table definition.
      /// </summary>
      [NonSerialized]
      static TableDefinition _tableDef = initTableDef();
      	
      /// <summary>
      /// dashboardactnum is the sole primary key, with a unique index. A zero value means it is not
      /// yet assigned, and SetMaxnumKey then fills it from the legacy counter.
      /// </summary>
      private long _dashboardactnum;
      
      private long _dashboardnum;
      
      private string _dashboarditemname = Default.ONBASE_DEFAULT_STRING;
      
      private long _actiontype;
      
      private long _dashboardcaption;
      
      private long _displayorder;
      
      private long _flags;
      
      private string _caption = Default.ONBASE_DEFAULT_STRING;
      
      /// <summary>
      /// Returns the single static definition shared by all instances.
      /// </summary>
      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }
      
      #region Column Property Get/Set Methods

      /// <summary>
      /// Gets and sets the dashboardactnum property.
      /// 
      /// </summary>
      public long dashboardactnum 
      {
         get { return _dashboardactnum; }
         // Assigning through the property records a change only when the value differs.
         // SetMaxnumKey also goes through this setter, so a generated key is tracked as a change.
         set { setFieldIfDifferent(ref _dashboardactnum, value, "dashboardactnum"); }
      }
      
      /// <summary>
      /// Gets and sets the dashboardnum property.
      /// 
      /// </summary>
      public long dashboardnum 
      {
         get { return _dashboardnum; }
         set { setFieldIfDifferent(ref _dashboardnum, value, "dashboardnum"); }
      }
      
      /// <summary>
      /// Gets and sets the dashboarditemname property.
      /// 
      /// </summary>
      public string dashboarditemname 
      {
         get { return _dashboarditemname; }
         set { setFieldIfDifferent(ref _dashboarditemname, value, "dashboarditemname"); }
      }
      
      /// <summary>
      /// Gets and sets the actiontype property.
      /// 
      /// </summary>
      public long actiontype 
      {
         get { return _actiontype; }
         set { setFieldIfDifferent(ref _actiontype, value, "actiontype"); }
      }
      
      /// <summary>
      /// Gets and sets the dashboardcaption property.
      /// 
      /// </summary>
      public long dashboardcaption 
      {
         get { return _dashboardcaption; }
         // Despite its name, dashboardcaption is a Long column, while the text caption is held
         // separately in caption.
         set { setFieldIfDifferent(ref _dashboardcaption, value, "dashboardcaption"); }
      }
      
      /// <summary>
      /// Gets and sets the displayorder property.
      /// 
      /// </summary>
      public long displayorder 
      {
         get { return _displayorder; }
         set { setFieldIfDifferent(ref _displayorder, value, "displayorder"); }
      }
      
      /// <summary>
      /// Gets and sets the flags property.
      /// 
      /// </summary>
      public long flags 
      {
         get { return _flags; }
         // The flags are stored as a single Long column.
         set { setFieldIfDifferent(ref _flags, value, "flags"); }
      }
      
      /// <summary>
      /// Gets and sets the caption property.
      /// 
      /// </summary>
      public string caption 
      {
         get { return _caption; }
         set { setFieldIfDifferent(ref _caption, value, "caption"); }
      }
      #endregion

      #region Additional Methods
               /// <summary>
               /// The cached value is the class name, "dashboardaction", which matches the name
               /// passed to TableDefinition.
               /// </summary>
               private static string _tableName;
         /// <summary>
         /// The database table name that corresponds to this object.
         /// </summary>
         public static string TableName
         {
             get
             {
               // Concurrent first calls store the same string, so the result is the same either
               // way.
               if(_tableName == null) 
               {
                  _tableName = typeof(dashboardaction).Name;
               }
               return _tableName;
             }
         }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper writes the fields directly without the setters, so a loaded row is not
            // marked as changed.
            builder.SetMapAction(objectMapper =>
            {
            objectMapper.MapColumn(ref _dashboardactnum, Columns.DASHBOARDACTNUM);
            objectMapper.MapColumn(ref _dashboardnum, Columns.DASHBOARDNUM);
            objectMapper.MapColumn(ref _dashboarditemname, Columns.DASHBOARDITEMNAME);
            objectMapper.MapColumn(ref _actiontype, Columns.ACTIONTYPE);
            objectMapper.MapColumn(ref _dashboardcaption, Columns.DASHBOARDCAPTION);
            objectMapper.MapColumn(ref _displayorder, Columns.DISPLAYORDER);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _caption, Columns.CAPTION);
            });
        }
        /// <summary>
        /// Only a zero key is replaced; a nonzero dashboardactnum is kept as it is. A caller that
        /// sets its own number therefore skips the counter, and must then keep that number unique,
        /// because dashboardaction1 is a unique index.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if(dashboardactnum == 0)
            {
                // A new number is drawn from the LegacyKeys.DashboardActionNumber counter for the
                // given data source. This matches the nonzero MaxNumKey set on dashboardactnum.
                dashboardactnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DashboardActionNumber);
            }
        }
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // False keeps standard key handling; the key itself comes from SetMaxnumKey.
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
            /// Corresponds to the dashboardactnum column in the dashboardaction table.
            /// </summary>
            public static readonly IntegerColumn DASHBOARDACTNUM                = DatabaseColumn.Create<IntegerColumn>("dashboardactnum", _tableDef);
            /// <summary>
            /// Corresponds to the dashboardnum column in the dashboardaction table.
            /// </summary>
            public static readonly IntegerColumn DASHBOARDNUM                = DatabaseColumn.Create<IntegerColumn>("dashboardnum", _tableDef);
            /// <summary>
            /// Corresponds to the dashboarditemname column in the dashboardaction table.
            /// </summary>
            public static readonly CharColumn DASHBOARDITEMNAME                = DatabaseColumn.Create<CharColumn>("dashboarditemname", _tableDef);
            /// <summary>
            /// Corresponds to the actiontype column in the dashboardaction table.
            /// </summary>
            public static readonly IntegerColumn ACTIONTYPE                = DatabaseColumn.Create<IntegerColumn>("actiontype", _tableDef);
            /// <summary>
            /// Corresponds to the dashboardcaption column in the dashboardaction table.
            /// </summary>
            public static readonly IntegerColumn DASHBOARDCAPTION                = DatabaseColumn.Create<IntegerColumn>("dashboardcaption", _tableDef);
            /// <summary>
            /// Corresponds to the displayorder column in the dashboardaction table.
            /// </summary>
            public static readonly IntegerColumn DISPLAYORDER                = DatabaseColumn.Create<IntegerColumn>("displayorder", _tableDef);
            /// <summary>
            /// Corresponds to the flags column in the dashboardaction table.
            /// </summary>
            public static readonly IntegerColumn FLAGS                = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Corresponds to the caption column in the dashboardaction table.
            /// </summary>
            public static readonly CharColumn CAPTION                = DatabaseColumn.Create<CharColumn>("caption", _tableDef);

            /// <summary>
            /// The entire set of Column objects in the dashboardaction table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(DASHBOARDACTNUM,DASHBOARDNUM,DASHBOARDITEMNAME,ACTIONTYPE,DASHBOARDCAPTION,DISPLAYORDER,FLAGS,CAPTION);
         }
         /// <summary>
         /// A collection of name (string) constants that reflects the columns in dashboardaction.
         /// </summary>
         public static class ColumnNames
         {
            /// <summary>
            /// Corresponds to the dashboardactnum column in the dashboardaction table.
            /// </summary>
            public const string DASHBOARDACTNUM                = "dashboardactnum";
            /// <summary>
            /// Corresponds to the dashboardnum column in the dashboardaction table.
            /// </summary>
            public const string DASHBOARDNUM                = "dashboardnum";
            /// <summary>
            /// Corresponds to the dashboarditemname column in the dashboardaction table.
            /// </summary>
            public const string DASHBOARDITEMNAME                = "dashboarditemname";
            /// <summary>
            /// Corresponds to the actiontype column in the dashboardaction table.
            /// </summary>
            public const string ACTIONTYPE                = "actiontype";
            /// <summary>
            /// Corresponds to the dashboardcaption column in the dashboardaction table.
            /// </summary>
            public const string DASHBOARDCAPTION                = "dashboardcaption";
            /// <summary>
            /// Corresponds to the displayorder column in the dashboardaction table.
            /// </summary>
            public const string DISPLAYORDER                = "displayorder";
            /// <summary>
            /// Corresponds to the flags column in the dashboardaction table.
            /// </summary>
            public const string FLAGS                = "flags";
            /// <summary>
            /// Corresponds to the caption column in the dashboardaction table.
            /// </summary>
            public const string CAPTION                = "caption";
         }
   	#endregion

   	/// <summary>
   	/// Runs from the static initializer, ahead of the Columns fields that depend on _tableDef.
   	/// </summary>
   	internal static TableDefinition initTableDef()
   	{
   		ColumnDefinition _dashboardactnum = new ColumnDefinition("dashboardactnum", DataType.Long);
   			_dashboardactnum.Property = "_dashboardactnum";
   			_dashboardactnum.IsPrimary = true;
   			_dashboardactnum.IsIdentity = false;
   			// This is the only column in these tables with a nonzero MaxNumKey, which ties it to
   			// key generation. It pairs with the legacy key used in SetMaxnumKey.
   			_dashboardactnum.MaxNumKey = 902;
   		ColumnDefinition _dashboardnum = new ColumnDefinition("dashboardnum", DataType.Long);
   			_dashboardnum.Property = "_dashboardnum";
   			_dashboardnum.IsPrimary = false;
   			_dashboardnum.IsIdentity = false;
   			_dashboardnum.MaxNumKey = 0;
   		ColumnDefinition _dashboarditemname = new ColumnDefinition("dashboarditemname", DataType.Char, 64);
   			_dashboarditemname.Property = "_dashboarditemname";
   			_dashboarditemname.IsPrimary = false;
   			_dashboarditemname.IsIdentity = false;
   			_dashboarditemname.MaxNumKey = 0;
   		ColumnDefinition _actiontype = new ColumnDefinition("actiontype", DataType.Long);
   			_actiontype.Property = "_actiontype";
   			_actiontype.IsPrimary = false;
   			_actiontype.IsIdentity = false;
   			_actiontype.MaxNumKey = 0;
   		ColumnDefinition _dashboardcaption = new ColumnDefinition("dashboardcaption", DataType.Long);
   			_dashboardcaption.Property = "_dashboardcaption";
   			_dashboardcaption.IsPrimary = false;
   			_dashboardcaption.IsIdentity = false;
   			_dashboardcaption.MaxNumKey = 0;
   		ColumnDefinition _displayorder = new ColumnDefinition("displayorder", DataType.Long);
   			_displayorder.Property = "_displayorder";
   			_displayorder.IsPrimary = false;
   			_displayorder.IsIdentity = false;
   			_displayorder.MaxNumKey = 0;
   		ColumnDefinition _flags = new ColumnDefinition("flags", DataType.Long);
   			_flags.Property = "_flags";
   			_flags.IsPrimary = false;
   			_flags.IsIdentity = false;
   			_flags.MaxNumKey = 0;
   		// The caption column holds up to 255 characters; dashboarditemname allows 64.
   		ColumnDefinition _caption = new ColumnDefinition("caption", DataType.Char, 255);
   			_caption.Property = "_caption";
   			_caption.IsPrimary = false;
   			_caption.IsIdentity = false;
   			_caption.MaxNumKey = 0;

   		ColumnDefinition[] cols = { _dashboardactnum, _dashboardnum, _dashboarditemname, _actiontype, _dashboardcaption, _displayorder, _flags, _caption };
   	
   		IndexDefinition[] indexes = new IndexDefinition[2];

   		indexes[0] = new IndexDefinition("dashboardaction1", new ColumnDefinition[] { _dashboardactnum }, DbSpace.Indexes8);
                // Uniqueness is set only on dashboardaction1, so two rows can never share a
                // dashboardactnum. dashboardaction2 is left non-unique, since many actions can
                // belong to one dashboardnum.
                indexes[0].IsUnique = true;
   		indexes[1] = new IndexDefinition("dashboardaction2", new ColumnDefinition[] { _dashboardnum }, DbSpace.Indexes8);
   
   		// Table and indexes use DbSpace.Indexes8, unlike the daily item tables, which use
   		// Indexes1.
   		return new TableDefinition("dashboardaction", cols, indexes, DbSpace.Indexes8, typeof(dashboardaction), "dranerel");
   	}
   	#endregion
   }

}
