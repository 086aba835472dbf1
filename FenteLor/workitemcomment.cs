using Meldanix.Data;
using FenteLor.Common;
using System;
using System.Linq;

namespace FenteLor
{
    /// <summary>
    /// OnBase (classic) DataObject implementation for table 'workitemcomment'.
    /// </summary>
    [Serializable()]
    public sealed class workitemcomment : DataObject
    {
        #region FIELDS
        private long _statenum;
        private long _contentnum;
        private long _wfcontenttype;
        private long _ownernum;
        /// <summary>
        /// The comment text starts at the shared default string and is stored in a 255-character
        /// Char column, so longer text has to be handled before it is saved.
        /// </summary>
        private string _workitemcomment = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _contentclassnum;
        [NonSerialized()]       private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        #endregion // FIELDS

      #region CONSTRUCTOR
      /// <summary/>
      public workitemcomment ()
      {
      }
      #endregion // CONSTRUCTOR

      #region PROPERTIES

      /// <summary>
      /// Gets the used TableDefinition
      /// </summary>
      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }
      /// <summary>
      /// Gets or sets the value for property statenum.                    
      /// </summary>
      public long statenum
      {
        get { return _statenum; }
        set { this.setFieldIfDifferent(ref _statenum, value, "statenum");}
      }
      /// <summary>
      /// Gets or sets the value for property contentnum.                    
      /// </summary>
      public long contentnum
      {
        get { return _contentnum; }
        set { this.setFieldIfDifferent(ref _contentnum, value, "contentnum");}
      }
      /// <summary>
      /// Gets or sets the value for property wfcontenttype.                    
      /// </summary>
      public long wfcontenttype
      {
        get { return _wfcontenttype; }
        set { this.setFieldIfDifferent(ref _wfcontenttype, value, "wfcontenttype");}
      }
      /// <summary>
      /// Gets or sets the value for property ownernum.                    
      /// </summary>
      public long ownernum
      {
        get { return _ownernum; }
        set { this.setFieldIfDifferent(ref _ownernum, value, "ownernum");}
      }
      /// <summary>
      /// Gets or sets the value for property workitemcomment_.                    
      /// </summary>
      public string workitemcomment_
      {
        get { return _workitemcomment; }
        set { this.setFieldIfDifferent(ref _workitemcomment, value, "workitemcomment");}
      }
      /// <summary>
      /// Gets or sets the value for property flags.                    
      /// </summary>
      public long flags
      {
        get { return _flags; }
        set { this.setFieldIfDifferent(ref _flags, value, "flags");}
      }
      /// <summary>
      /// Gets or sets the value for property contentclassnum.                    
      /// </summary>
      public long contentclassnum
      {
        get { return _contentclassnum; }
        set { this.setFieldIfDifferent(ref _contentclassnum, value, "contentclassnum");}
      }
        /// <summary>
        /// This class will generate as comment at the top of the DataObject file, defining a 'Table Name' reference.  It 
        /// also contianed a const definition named 'TableName' with the same value.  By making this change to the code generator,  
        /// we have generated a 'TableName' static property which can be accessed directly, without having to instantiate a datamodel.
        /// </summary>
	public static string TableName 
	{ 
	  get 
	  { 
	    if (_tableName == null) 
	    { 
	    	 _tableName = typeof(workitemcomment).Name;
	    }
        return _tableName;
      }
    }   
        #endregion // PROPERTIES

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
          builder.SetMapAction (objectMapper =>
                                {
                                  objectMapper.MapColumn (ref _statenum, Columns.STATENUM);
                                  objectMapper.MapColumn (ref _contentnum, Columns.CONTENTNUM);
                                  objectMapper.MapColumn (ref _wfcontenttype, Columns.WFCONTENTTYPE);
                                  objectMapper.MapColumn (ref _ownernum, Columns.OWNERNUM);
                                  // The field is mapped to column WORKITEMCOMMENT even though the
                                  // property exposing it is named workitemcomment_.
                                  objectMapper.MapColumn (ref _workitemcomment, Columns.WORKITEMCOMMENT);
                                  objectMapper.MapColumn (ref _flags, Columns.FLAGS);
                                  objectMapper.MapColumn (ref _contentclassnum, Columns.CONTENTCLASSNUM);
                                });                           
      }
    /// <summary>
    /// Note:  This method should not be called for non-standard key generation tables!
    /// It is only called for standard key generation, in which case the 
    /// dataSourceName that is passed in the parameter list is the DataSource name.
    /// </summary>
      public override void SetMaxnumKey(string dataSourceName)
      {
      }

      public override bool UseNonStandardKeyGeneration
      {
          get
          {
              return false;
          }
      }
      internal static TableDefinition initTableDef()
      {
          var indices = new IndexDefinition[1];
          var columns = new ColumnDefinition[7];

          // statenum, contentnum and wfcontenttype together form the primary key, so one comment
          // row is allowed per state and work item of a given content type.
          columns [0] = new ColumnDefinition ("statenum", DataType.Integer) { Property = "_statenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
          columns [1] = new ColumnDefinition ("contentnum", DataType.Integer) { Property = "_contentnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
          columns [2] = new ColumnDefinition ("wfcontenttype", DataType.Integer) { Property = "_wfcontenttype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
          columns [3] = new ColumnDefinition ("ownernum", DataType.Integer) { Property = "_ownernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
          // 255L sets the length of the Char column; it must agree with the limit expected for
          // comment text.
          columns [4] = new ColumnDefinition ("workitemcomment", DataType.Char, 255L) { Property = "_workitemcomment", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
          columns [5] = new ColumnDefinition ("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
          columns [6] = new ColumnDefinition ("contentclassnum", DataType.Integer) { Property = "_contentclassnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

          // Index workitemcomment2 leads with ownernum and then takes contentnum, contentclassnum
          // and wfcontenttype, so queries filtering by owner first can use it.
          indices [0] = new IndexDefinition ("workitemcomment2", new[] { columns[3], columns[1], columns[6], columns[2] }, DbSpace.Default);

          return new TableDefinition ("workitemcomment", columns, indices, DbSpace.Default, typeof(workitemcomment), "dranerel");
      }

        #region Database column definitions

      /// <summary>
      /// Type-safe representations of column names, along with their associated aliases.
      /// </summary>
      public static class Columns
      {
          public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum",_tableDef);
          public static readonly IntegerColumn CONTENTNUM = DatabaseColumn.Create<IntegerColumn>("contentnum",_tableDef);
          public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("wfcontenttype",_tableDef);
          public static readonly IntegerColumn OWNERNUM = DatabaseColumn.Create<IntegerColumn>("ownernum",_tableDef);
          public static readonly CharColumn WORKITEMCOMMENT = DatabaseColumn.Create<CharColumn>("workitemcomment",_tableDef);
          public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);
          public static readonly IntegerColumn CONTENTCLASSNUM = DatabaseColumn.Create<IntegerColumn>("contentclassnum",_tableDef);

        /// <summary>
        /// All columns selector. May be passed to WhereClauseModifier.Create().
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { STATENUM, CONTENTNUM, WFCONTENTTYPE, OWNERNUM, WORKITEMCOMMENT, FLAGS, CONTENTCLASSNUM }.AsEnumerable());
      }

        
      /// <summary>
      /// Column name constants.
      /// </summary>
      public static class ColumnNames
      {
          public const string STATENUM = "statenum";
          public const string CONTENTNUM = "contentnum";
          public const string WFCONTENTTYPE = "wfcontenttype";
          public const string OWNERNUM = "ownernum";
          public const string WORKITEMCOMMENT = "workitemcomment";
          public const string FLAGS = "flags";
          public const string CONTENTCLASSNUM = "contentclassnum";

      }

    #endregion // Database column definitions
   }
}
