using Meldanix.Data;
using FenteLor.Common;
using System;
using System.Linq;

namespace FenteLor
{
    /// <summary>
    /// OnBase (classic) DataObject implementation for table 'workitemcontainer'.
    /// </summary>
    [Serializable()]
    public sealed class workitemcontainer : DataObject
    {
        #region FIELDS
        private long _contentnum;
        private long _wfcontenttype;
        private long _portfolionum;
        private long _flags;
        private long _contentclassnum;
        /// <summary>
        /// As in the other tables, this must be initialized before Columns reads it.
        /// </summary>
        [NonSerialized()]       private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        #endregion // FIELDS

      #region CONSTRUCTOR
      /// <summary/>
      public workitemcontainer ()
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
      /// Gets or sets the value for property portfolionum.                    
      /// </summary>
      public long portfolionum
      {
        get { return _portfolionum; }
        set { this.setFieldIfDifferent(ref _portfolionum, value, "portfolionum");}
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
	    	 _tableName = typeof(workitemcontainer).Name;
	    }
        return _tableName;
      }
    }   
        #endregion // PROPERTIES

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
          builder.SetMapAction (objectMapper =>
                                {
                                  // Keep these mappings matched one for one with the column
                                  // definitions in initTableDef.
                                  objectMapper.MapColumn (ref _contentnum, Columns.CONTENTNUM);
                                  objectMapper.MapColumn (ref _wfcontenttype, Columns.WFCONTENTTYPE);
                                  objectMapper.MapColumn (ref _portfolionum, Columns.PORTFOLIONUM);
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
          var columns = new ColumnDefinition[5];

          // contentnum and wfcontenttype make up the primary key, so a work item of a given
          // content type belongs to only one portfolionum row.
          columns [0] = new ColumnDefinition ("contentnum", DataType.Integer) { Property = "_contentnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
          columns [1] = new ColumnDefinition ("wfcontenttype", DataType.Integer) { Property = "_wfcontenttype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
          columns [2] = new ColumnDefinition ("portfolionum", DataType.Integer) { Property = "_portfolionum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
          columns [3] = new ColumnDefinition ("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
          columns [4] = new ColumnDefinition ("contentclassnum", DataType.Integer) { Property = "_contentclassnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

          // Index workitemcontainer2 orders its columns as contentnum, contentclassnum,
          // wfcontenttype, which differs from the key order, so lookups that also filter on
          // content class can use it.
          indices [0] = new IndexDefinition ("workitemcontainer2", new[] { columns[0], columns[4], columns[1] }, DbSpace.Default);

          return new TableDefinition ("workitemcontainer", columns, indices, DbSpace.Default, typeof(workitemcontainer), "dranerel");
      }

        #region Database column definitions

      /// <summary>
      /// Type-safe representations of column names, along with their associated aliases.
      /// </summary>
      public static class Columns
      {
          public static readonly IntegerColumn CONTENTNUM = DatabaseColumn.Create<IntegerColumn>("contentnum",_tableDef);
          public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("wfcontenttype",_tableDef);
          public static readonly IntegerColumn PORTFOLIONUM = DatabaseColumn.Create<IntegerColumn>("portfolionum",_tableDef);
          public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);
          public static readonly IntegerColumn CONTENTCLASSNUM = DatabaseColumn.Create<IntegerColumn>("contentclassnum",_tableDef);

        /// <summary>
        /// All columns selector. May be passed to WhereClauseModifier.Create().
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CONTENTNUM, WFCONTENTTYPE, PORTFOLIONUM, FLAGS, CONTENTCLASSNUM }.AsEnumerable());
      }

        
      /// <summary>
      /// Column name constants.
      /// </summary>
      public static class ColumnNames
      {
          public const string CONTENTNUM = "contentnum";
          public const string WFCONTENTTYPE = "wfcontenttype";
          public const string PORTFOLIONUM = "portfolionum";
          public const string FLAGS = "flags";
          public const string CONTENTCLASSNUM = "contentclassnum";

      }

    #endregion // Database column definitions
   }
}
