using Meldanix.Data;
using FenteLor.Common;
using System;
using System.Linq;

namespace FenteLor
{
    /// <summary>
    /// OnBase (classic) DataObject implementation for table 'workitemapproverstatus1'.
    /// </summary>
    [Serializable()]
    public sealed class workitemapproverstatus1 : DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static workitemapproverstatus1 TABLE_NAME => new workitemapproverstatus1();

        #region FIELDS
    /// <summary>
    /// The fields have no primary key column in this table; rows are found through the non-unique
    /// index on contentnum, contentclassnum and wfcontenttype rather than by key.
    /// </summary>
    private long _contentnum;
    private long _contentclassnum;
    private long _wfcontenttype;
    private long _approvallevelnum;
    private long _usernum;
    private long _approvalstatus;
    /// <summary>
    /// Unset dates start at the shared OnBase default rather than DateTime.MinValue, so a new row
    /// writes the same placeholder the rest of the schema uses.
    /// </summary>
    private System.DateTime _approvaldate = Default.ONBASE_DEFAULT_DATETIME;
    private long _flags;
    private long _approvalprocnum;
    private long _notifyseqnum;
      /// <summary>
      /// This initializer must stay above the Columns class's use of it: Columns reads _tableDef
      /// from its own static initializers, so the table definition has to exist before any column
      /// object is created.
      /// </summary>
      [NonSerialized()]       private static TableDefinition _tableDef = initTableDef();
      private static string _tableName;
        #endregion // FIELDS

        #region CONSTRUCTOR
    /// <summary/>
      public workitemapproverstatus1() {
      }
        #endregion // CONSTRUCTOR

        #region PROPERTIES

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
    /// Gets or sets the value for property contentclassnum.                    
    /// </summary>
    public long contentclassnum
    {
      get { return _contentclassnum; }
      set { this.setFieldIfDifferent(ref _contentclassnum, value, "contentclassnum");}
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
    /// Gets or sets the value for property approvallevelnum.                    
    /// </summary>
    public long approvallevelnum
    {
      get { return _approvallevelnum; }
      set { this.setFieldIfDifferent(ref _approvallevelnum, value, "approvallevelnum");}
    }
    /// <summary>
    /// Gets or sets the value for property usernum.                    
    /// </summary>
    public long usernum
    {
      get { return _usernum; }
      set { this.setFieldIfDifferent(ref _usernum, value, "usernum");}
    }
    /// <summary>
    /// Gets or sets the value for property approvalstatus.                    
    /// </summary>
    public long approvalstatus
    {
      get { return _approvalstatus; }
      set { this.setFieldIfDifferent(ref _approvalstatus, value, "approvalstatus");}
    }
    /// <summary>
    /// Gets or sets the value for property approvaldate.                    
    /// </summary>
    public System.DateTime approvaldate
    {
      get { return _approvaldate; }
      set { this.setFieldIfDifferent(ref _approvaldate, value, "approvaldate");}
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
    /// Gets or sets the value for property approvalprocnum.                    
    /// </summary>
    public long approvalprocnum
    {
      get { return _approvalprocnum; }
      set { this.setFieldIfDifferent(ref _approvalprocnum, value, "approvalprocnum");}
    }
    /// <summary>
    /// Gets or sets the value for property notifyseqnum.                    
    /// </summary>
    public long notifyseqnum
    {
      get { return _notifyseqnum; }
      set { this.setFieldIfDifferent(ref _notifyseqnum, value, "notifyseqnum");}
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
	    // The name is built once and cached; a race between threads only assigns the same string
	    // twice, so no lock is needed.
	    if (_tableName == null) 
	    { 
	    	 _tableName = typeof(workitemapproverstatus1).Name;
	    }
        return _tableName;
      }
    }   
    #endregion // PROPERTIES

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
          // The mapper takes each field by reference, so the same delegate both reads values from
          // a row into the fields and writes them back; every field declared above needs a line
          // here or it is neither loaded nor saved.
          builder.SetMapAction (objectMapper =>
                                {
                                  objectMapper.MapColumn (ref _contentnum, Columns.CONTENTNUM);
                                  objectMapper.MapColumn (ref _contentclassnum, Columns.CONTENTCLASSNUM);
                                  objectMapper.MapColumn (ref _wfcontenttype, Columns.WFCONTENTTYPE);
                                  objectMapper.MapColumn (ref _approvallevelnum, Columns.APPROVALLEVELNUM);
                                  objectMapper.MapColumn (ref _usernum, Columns.USERNUM);
                                  objectMapper.MapColumn (ref _approvalstatus, Columns.APPROVALSTATUS);
                                  objectMapper.MapColumn (ref _approvaldate, Columns.APPROVALDATE);
                                  objectMapper.MapColumn (ref _flags, Columns.FLAGS);
                                  objectMapper.MapColumn (ref _approvalprocnum, Columns.APPROVALPROCNUM);
                                  // The order here follows the column array in initTableDef; keep
                                  // the two lists in step when a column is added.
                                  objectMapper.MapColumn (ref _notifyseqnum, Columns.NOTIFYSEQNUM);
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

      /// <summary>
      /// Returning false means the framework treats this table as using standard key generation,
      /// which is the case SetMaxnumKey is documented for.
      /// </summary>
      public override bool UseNonStandardKeyGeneration
      {
          get
          {
              return false;
          }
      }
      /// <summary>
      /// Builds the schema description once per type; the array sizes must match the number of
      /// entries filled in below, or a null slot reaches TableDefinition.
      /// </summary>
      internal static TableDefinition initTableDef()
      {
          var indices = new IndexDefinition[1];
          var columns = new ColumnDefinition[10];

          // No column is marked primary and MaxNumKey stays 0 everywhere, so nothing in this table
          // is assigned from a key counter.
          columns [0] = new ColumnDefinition ("contentnum", DataType.Integer) { Property = "_contentnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
          columns [1] = new ColumnDefinition ("contentclassnum", DataType.Integer) { Property = "_contentclassnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
          columns [2] = new ColumnDefinition ("wfcontenttype", DataType.Integer) { Property = "_wfcontenttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
          columns [3] = new ColumnDefinition ("approvallevelnum", DataType.Integer) { Property = "_approvallevelnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
          columns [4] = new ColumnDefinition ("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
          columns [5] = new ColumnDefinition ("approvalstatus", DataType.Integer) { Property = "_approvalstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
          // YMDDateTime holds the date as year, month and day parts; keep approvaldate on this
          // type so the default value above maps to the same column type.
          columns [6] = new ColumnDefinition ("approvaldate", DataType.YMDDateTime) { Property = "_approvaldate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
          columns [7] = new ColumnDefinition ("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
          columns [8] = new ColumnDefinition ("approvalprocnum", DataType.Integer) { Property = "_approvalprocnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
          columns [9] = new ColumnDefinition ("notifyseqnum", DataType.Integer) { Property = "_notifyseqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

          // Index workitemapproverstatus12 covers columns 0, 1 and 2, that is contentnum,
          // contentclassnum and wfcontenttype, in that order; queries filtering on contentnum
          // alone can still use its leading column.
          indices [0] = new IndexDefinition ("workitemapproverstatus12", new[] { columns[0], columns[1], columns[2] }, DbSpace.Default);

          // The final argument gives the schema owner for the table, shared by all three tables
          // here.
          return new TableDefinition ("workitemapproverstatus1", columns, indices, DbSpace.Default, typeof(workitemapproverstatus1), "dranerel");
      }

      #region Database column definitions

      /// <summary>
      /// Type-safe representations of column names, along with their associated aliases.
      /// </summary>
      public static class Columns
      {
          /// <summary>
          /// Each column object is bound to _tableDef, so renaming a column means changing the
          /// string here, in ColumnNames and in initTableDef together.
          /// </summary>
          public static readonly IntegerColumn CONTENTNUM = DatabaseColumn.Create<IntegerColumn>("contentnum",_tableDef);
          public static readonly IntegerColumn CONTENTCLASSNUM = DatabaseColumn.Create<IntegerColumn>("contentclassnum",_tableDef);
          public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("wfcontenttype",_tableDef);
          public static readonly IntegerColumn APPROVALLEVELNUM = DatabaseColumn.Create<IntegerColumn>("approvallevelnum",_tableDef);
          public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum",_tableDef);
          public static readonly IntegerColumn APPROVALSTATUS = DatabaseColumn.Create<IntegerColumn>("approvalstatus",_tableDef);
          public static readonly DateTimeColumn APPROVALDATE = DatabaseColumn.Create<DateTimeColumn>("approvaldate",_tableDef);
          public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);
          public static readonly IntegerColumn APPROVALPROCNUM = DatabaseColumn.Create<IntegerColumn>("approvalprocnum",_tableDef);
          public static readonly IntegerColumn NOTIFYSEQNUM = DatabaseColumn.Create<IntegerColumn>("notifyseqnum",_tableDef);

        /// <summary>
        /// All columns selector. May be passed to WhereClauseModifier.Create().
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CONTENTNUM, CONTENTCLASSNUM, WFCONTENTTYPE, APPROVALLEVELNUM, USERNUM, APPROVALSTATUS, APPROVALDATE, FLAGS, APPROVALPROCNUM, NOTIFYSEQNUM }.AsEnumerable());
      }

      /// <summary>
      /// Column name constants.
      /// </summary>
      public static class ColumnNames
      {
          public const string CONTENTNUM = "contentnum";
          public const string CONTENTCLASSNUM = "contentclassnum";
          public const string WFCONTENTTYPE = "wfcontenttype";
          public const string APPROVALLEVELNUM = "approvallevelnum";
          public const string USERNUM = "usernum";
          public const string APPROVALSTATUS = "approvalstatus";
          public const string APPROVALDATE = "approvaldate";
          public const string FLAGS = "flags";
          public const string APPROVALPROCNUM = "approvalprocnum";
          public const string NOTIFYSEQNUM = "notifyseqnum";
      }
      #endregion // Database column definitions
   }
}
