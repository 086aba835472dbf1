using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;
namespace FenteLor
{
   [Serializable]
   public sealed class cicitemxpackage : DataObject
   {
      // member variables (stored as base types)
      private Int64 _itemnum;
      /// <summary>
      /// Starts at the library default string, not null.
      /// </summary>
      private String _cicpackageid = Default.ONBASE_DEFAULT_STRING;
      private Int64 _cicdocstatus;
      private Int64 _versionid;
      private static string _tableName;

      // static table object for class to share.
      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();
      /// <summary>
      /// Shared static definition, built once and returned to every instance.
      /// </summary>
      protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

      public cicitemxpackage() : base() {}

      // properties refactored to one spot. 
      // This allows us to do more logic in setting fields in the future.
      public Int64 itemnum { get { return _itemnum; } set { setFieldIfDifferent<Int64>(ref _itemnum,value,"itemnum"); } }
      /// <summary>
      /// The name string passed to setFieldIfDifferent must match the property name.
      /// </summary>
      public String cicpackageid { get { return _cicpackageid; } set { setFieldIfDifferent<String>(ref _cicpackageid,value,"cicpackageid"); } }
      public Int64 cicdocstatus { get { return _cicdocstatus; } set { setFieldIfDifferent<Int64>(ref _cicdocstatus,value,"cicdocstatus"); } }
      public Int64 versionid { get { return _versionid; } set { setFieldIfDifferent<Int64>(ref _versionid,value,"versionid"); } }

      /// <summary>
      ///	The OnBase physical table name this data object is mapped to. Recommended for use with Direct SQL.
      /// </summary>
      public static string TableName
      {
         // Derived from the class name, which must stay equal to the table name given in
         // initTableDef.
         get
         {
            if (_tableName == null)
               _tableName = typeof(cicitemxpackage).Name;
            return _tableName;
         }
      }

      /// <summary>
      /// Method to map class properties to table columns.
      /// </summary>
      protected override void InitializeColumns( DatabaseColumnBuilder builder )
      {
            // Field order here follows Columns and the ColumnDefinition array; add new columns to
            // all of them.
            builder.SetMapAction( delegate(IDataObjectMapper objectMapper) 
            {
               objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
               objectMapper.MapColumn(ref _cicpackageid, Columns.CICPACKAGEID);
               objectMapper.MapColumn(ref _cicdocstatus, Columns.CICDOCSTATUS);
               objectMapper.MapColumn(ref _versionid, Columns.VERSIONID);
            });
      }

      /// <summary>
      ///	MaxNum key or index set functions
      /// </summary>
      public override void SetMaxnumKey (string dataSourceName)
      {
      }

      /// <summary>
      /// No key column exists here, so SetMaxnumKey is empty and standard key handling applies.
      /// </summary>
      public override bool UseNonStandardKeyGeneration { get { return false; } }

      // static init table def function is used instead of static TableDef constructor
      // to avoid the .NET 2.0 static constructor bug
      internal static TableDefinition initTableDef()
		{
			ColumnDefinition itemnum = new ColumnDefinition("itemnum",DataType.INTEGER);
               // Property must name the backing field exactly, underscore included.
               itemnum.Property="_itemnum";
               itemnum.IsPrimary=false;
               itemnum.IsIdentity=false;
               itemnum.MaxNumKey=0;
               // Package ids are limited to 50 characters, the same width as cicpackageid in
               // cicpackagehist.
               ColumnDefinition cicpackageid = new ColumnDefinition("cicpackageid",DataType.CHAR,50);
               cicpackageid.Property="_cicpackageid";
               cicpackageid.IsPrimary=false;
               cicpackageid.IsIdentity=false;
               cicpackageid.MaxNumKey=0;
               ColumnDefinition cicdocstatus = new ColumnDefinition("cicdocstatus",DataType.INTEGER);
               cicdocstatus.Property="_cicdocstatus";
               cicdocstatus.IsPrimary=false;
               cicdocstatus.IsIdentity=false;
               cicdocstatus.MaxNumKey=0;
               ColumnDefinition versionid = new ColumnDefinition("versionid",DataType.INTEGER);
               versionid.Property="_versionid";
               versionid.IsPrimary=false;
               versionid.IsIdentity=false;
               versionid.MaxNumKey=0;
               
            // Two non-unique indexes let rows be found by item or by package; one item may link to
            // several packages and one package to several items.
            IndexDefinition cicitemxpackage1 = new IndexDefinition("cicitemxpackage1",new ColumnDefinition[] {itemnum},DbSpace.MELDANIX_ONBASE_INDEX);
            IndexDefinition cicitemxpackage2 = new IndexDefinition("cicitemxpackage2",new ColumnDefinition[] {cicpackageid},DbSpace.MELDANIX_ONBASE_INDEX);
      // No primary key is declared, so nothing at table level stops duplicate item/package rows.
      return new TableDefinition("cicitemxpackage",new ColumnDefinition[] {itemnum,cicpackageid,cicdocstatus,versionid},new IndexDefinition[] {cicitemxpackage1,cicitemxpackage2},DbSpace.MELDANIX_ONBASE_INDEX,typeof(cicitemxpackage), "dranerel");
		}

      /// <summary>
      ///	A collection of Column objects for all the columns in this class. Recommended for use with Class LINQ.
      /// </summary>
      public static class Columns
      {
         /// <summary>
         /// Reads _tableDef; accessing this nested class first runs the outer static initializer
         /// before this line.
         /// </summary>
         public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
         public static readonly CharColumn CICPACKAGEID = DatabaseColumn.Create<CharColumn>("cicpackageid", _tableDef);
         public static readonly IntegerColumn CICDOCSTATUS = DatabaseColumn.Create<IntegerColumn>("cicdocstatus", _tableDef);
         public static readonly IntegerColumn VERSIONID = DatabaseColumn.Create<IntegerColumn>("versionid", _tableDef);
         public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, CICPACKAGEID, CICDOCSTATUS, VERSIONID });
      }

       /// <summary>
       ///	Strings containing the names of the columns in this class. Recommended for Direct SQL usage.
       /// </summary>
       public static class ColumnNames
       {
         /// <summary>
         /// Must equal the names given in initTableDef.
         /// </summary>
         public const string ITEMNUM = "itemnum";
         public const string CICPACKAGEID = "cicpackageid";
         public const string CICDOCSTATUS = "cicdocstatus";
         public const string VERSIONID = "versionid";
       }
   }
}
