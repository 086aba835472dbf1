/*
 * Maps one row of the cicpackagehist table to an object. Eleven private fields hold the row
 * values, public properties read them and route writes through setFieldIfDifferent, and
 * InitializeColumns binds each field by reference to its column. initTableDef builds the table
 * layout (column types, widths, primary key and three indexes) once into a static TableDefinition
 * that every instance shares. The nested Columns class creates its column objects from that same
 * definition. Before a new row is stored, SetMaxnumKey fills the primary key cicpkghistnum from
 * KeyGenerator while it is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;
namespace FenteLor
{
   [Serializable]
   public sealed class cicpackagehist : DataObject
   {
      // member variables (stored as base types)
      private Int64 _cicpkghistnum;
      /// <summary>
      /// String fields start at Default.ONBASE_DEFAULT_STRING and date fields at
      /// Default.ONBASE_DEFAULT_DATETIME rather than null or DateTime.MinValue, so an unset value
      /// on a new object is that default, not the language default.
      /// </summary>
      private String _cicpackageid = Default.ONBASE_DEFAULT_STRING;
      private Int64 _cicpackagestatus;
      private Int64 _usernum;
      private DateTime _uploaddate = Default.ONBASE_DEFAULT_DATETIME;
      private DateTime _downloaddate = Default.ONBASE_DEFAULT_DATETIME;
      private DateTime _expdate = Default.ONBASE_DEFAULT_DATETIME;
      private DateTime _datemodified = Default.ONBASE_DEFAULT_DATETIME;
      private String _cicpackagename = Default.ONBASE_DEFAULT_STRING;
      private Int64 _versionid;
      private Int64 _itemnum;
      /// <summary>
      /// Filled by TableName on its first read; being static, one cached value serves all
      /// instances.
      /// </summary>
      private static string _tableName;

      // static table object for class to share.
      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();
      /// <summary>
      /// Every instance returns the same static definition, so anything changed in initTableDef
      /// affects all objects of this type.
      /// </summary>
      protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

      public cicpackagehist() : base() {}

      // properties refactored to one spot. 
      // This allows us to do more logic in setting fields in the future.
      public Int64 cicpkghistnum { get { return _cicpkghistnum; } set { setFieldIfDifferent<Int64>(ref _cicpkghistnum,value,"cicpkghistnum"); } }
      /// <summary>
      /// Each setter passes the backing field by reference plus the column name as a string; that
      /// string is the same name used in initTableDef and ColumnNames, so renaming a column means
      /// changing all of them.
      /// </summary>
      public String cicpackageid { get { return _cicpackageid; } set { setFieldIfDifferent<String>(ref _cicpackageid,value,"cicpackageid"); } }
      public Int64 cicpackagestatus { get { return _cicpackagestatus; } set { setFieldIfDifferent<Int64>(ref _cicpackagestatus,value,"cicpackagestatus"); } }
      public Int64 usernum { get { return _usernum; } set { setFieldIfDifferent<Int64>(ref _usernum,value,"usernum"); } }
      public DateTime uploaddate { get { return _uploaddate; } set { setFieldIfDifferent<DateTime>(ref _uploaddate,value,"uploaddate"); } }
      public DateTime downloaddate { get { return _downloaddate; } set { setFieldIfDifferent<DateTime>(ref _downloaddate,value,"downloaddate"); } }
      public DateTime expdate { get { return _expdate; } set { setFieldIfDifferent<DateTime>(ref _expdate,value,"expdate"); } }
      public DateTime datemodified { get { return _datemodified; } set { setFieldIfDifferent<DateTime>(ref _datemodified,value,"datemodified"); } }
      public String cicpackagename { get { return _cicpackagename; } set { setFieldIfDifferent<String>(ref _cicpackagename,value,"cicpackagename"); } }
      public Int64 versionid { get { return _versionid; } set { setFieldIfDifferent<Int64>(ref _versionid,value,"versionid"); } }
      public Int64 itemnum { get { return _itemnum; } set { setFieldIfDifferent<Int64>(ref _itemnum,value,"itemnum"); } }

      /// <summary>
      ///	The OnBase physical table name this data object is mapped to. Recommended for use with Direct SQL.
      /// </summary>
      public static string TableName
      {
         get
         {
            // Set lazily from the class name, giving "cicpackagehist", the same text passed to
            // TableDefinition; renaming the class would change this value but not the name in
            // initTableDef.
            if (_tableName == null)
               _tableName = typeof(cicpackagehist).Name;
            return _tableName;
         }
      }

      /// <summary>
      /// Method to map class properties to table columns.
      /// </summary>
      protected override void InitializeColumns( DatabaseColumnBuilder builder )
      {
            // The delegate binds each field by ref to its Columns entry, one call per column, in
            // the same order as the column array in initTableDef; a column added there needs a
            // matching MapColumn call here or its field is never bound.
            builder.SetMapAction( delegate(IDataObjectMapper objectMapper) 
            {
               objectMapper.MapColumn(ref _cicpkghistnum, Columns.CICPKGHISTNUM);
               objectMapper.MapColumn(ref _cicpackageid, Columns.CICPACKAGEID);
               objectMapper.MapColumn(ref _cicpackagestatus, Columns.CICPACKAGESTATUS);
               objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
               objectMapper.MapColumn(ref _uploaddate, Columns.UPLOADDATE);
               objectMapper.MapColumn(ref _downloaddate, Columns.DOWNLOADDATE);
               objectMapper.MapColumn(ref _expdate, Columns.EXPDATE);
               objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
               objectMapper.MapColumn(ref _cicpackagename, Columns.CICPACKAGENAME);
               objectMapper.MapColumn(ref _versionid, Columns.VERSIONID);
               objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
            });
      }

      /// <summary>
      ///	MaxNum key or index set functions
      /// </summary>
      public override void SetMaxnumKey (string dataSourceName)
      {
         // Only zero counts as unset, so a key already present, whether loaded from a row or set
         // by the caller, is kept, and a second call does not draw a new number.
         if( cicpkghistnum == 0 )
         {
            // Assigns through the property rather than the field, so the new key goes through
            // setFieldIfDifferent like any other change; dataSourceName is passed straight to
            // KeyGenerator along with LegacyKeys.CICPkgHistNum.
            cicpkghistnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.CICPkgHistNum );
         }
      }

      public override bool UseNonStandardKeyGeneration { get { return false; } }

      // static init table def function is used instead of static TableDef constructor
      // to avoid the .NET 2.0 static constructor bug
      internal static TableDefinition initTableDef()
		{
			// cicpkghistnum is the only primary-key column and the only one with a nonzero
			// MaxNumKey; with IsIdentity false its value comes from SetMaxnumKey rather than from
			// an identity column.
			ColumnDefinition cicpkghistnum = new ColumnDefinition("cicpkghistnum",DataType.INTEGER);
               cicpkghistnum.Property="_cicpkghistnum";
               cicpkghistnum.IsPrimary=true;
               cicpkghistnum.IsIdentity=false;
               cicpkghistnum.MaxNumKey=744;
               // CHAR width 50, the same width cicitemxpackage gives its cicpackageid column.
               ColumnDefinition cicpackageid = new ColumnDefinition("cicpackageid",DataType.CHAR,50);
               cicpackageid.Property="_cicpackageid";
               cicpackageid.IsPrimary=false;
               cicpackageid.IsIdentity=false;
               cicpackageid.MaxNumKey=0;
               ColumnDefinition cicpackagestatus = new ColumnDefinition("cicpackagestatus",DataType.INTEGER);
               cicpackagestatus.Property="_cicpackagestatus";
               cicpackagestatus.IsPrimary=false;
               cicpackagestatus.IsIdentity=false;
               cicpackagestatus.MaxNumKey=0;
               ColumnDefinition usernum = new ColumnDefinition("usernum",DataType.INTEGER);
               usernum.Property="_usernum";
               usernum.IsPrimary=false;
               usernum.IsIdentity=false;
               usernum.MaxNumKey=0;
               // The four date columns use DataType.DATETIME and map to the DateTime fields that
               // start at ONBASE_DEFAULT_DATETIME.
               ColumnDefinition uploaddate = new ColumnDefinition("uploaddate",DataType.DATETIME);
               uploaddate.Property="_uploaddate";
               uploaddate.IsPrimary=false;
               uploaddate.IsIdentity=false;
               uploaddate.MaxNumKey=0;
               ColumnDefinition downloaddate = new ColumnDefinition("downloaddate",DataType.DATETIME);
               downloaddate.Property="_downloaddate";
               downloaddate.IsPrimary=false;
               downloaddate.IsIdentity=false;
               downloaddate.MaxNumKey=0;
               ColumnDefinition expdate = new ColumnDefinition("expdate",DataType.DATETIME);
               expdate.Property="_expdate";
               expdate.IsPrimary=false;
               expdate.IsIdentity=false;
               expdate.MaxNumKey=0;
               ColumnDefinition datemodified = new ColumnDefinition("datemodified",DataType.DATETIME);
               datemodified.Property="_datemodified";
               datemodified.IsPrimary=false;
               datemodified.IsIdentity=false;
               datemodified.MaxNumKey=0;
               // CHAR width 100, twice the width of cicpackageid.
               ColumnDefinition cicpackagename = new ColumnDefinition("cicpackagename",DataType.CHAR,100);
               cicpackagename.Property="_cicpackagename";
               cicpackagename.IsPrimary=false;
               cicpackagename.IsIdentity=false;
               cicpackagename.MaxNumKey=0;
               ColumnDefinition versionid = new ColumnDefinition("versionid",DataType.INTEGER);
               versionid.Property="_versionid";
               versionid.IsPrimary=false;
               versionid.IsIdentity=false;
               versionid.MaxNumKey=0;
               ColumnDefinition itemnum = new ColumnDefinition("itemnum",DataType.INTEGER);
               itemnum.Property="_itemnum";
               itemnum.IsPrimary=false;
               itemnum.IsIdentity=false;
               itemnum.MaxNumKey=0;
               
            // Only this index is marked unique, so at most one row can hold a given cicpkghistnum;
            // cicpackagehist2 and cicpackagehist3 leave IsUnique unchanged.
            IndexDefinition cicpackagehist1 = new IndexDefinition("cicpackagehist1",new ColumnDefinition[] {cicpkghistnum},DbSpace.MELDANIX_ONBASE_INDEX);
            cicpackagehist1.IsUnique=true;
            IndexDefinition cicpackagehist2 = new IndexDefinition("cicpackagehist2",new ColumnDefinition[] {cicpackageid},DbSpace.MELDANIX_ONBASE_INDEX);
            IndexDefinition cicpackagehist3 = new IndexDefinition("cicpackagehist3",new ColumnDefinition[] {cicpackagestatus},DbSpace.MELDANIX_ONBASE_INDEX);
      // Every ColumnDefinition built above must appear in this array; the table and all three
      // indexes go in DbSpace.MELDANIX_ONBASE_INDEX, whereas cicdoctypeconfig uses
      // DbSpace.CIC_ONBASE_INDEX.
      return new TableDefinition("cicpackagehist",new ColumnDefinition[] {cicpkghistnum,cicpackageid,cicpackagestatus,usernum,uploaddate,downloaddate,expdate,datemodified,cicpackagename,versionid,itemnum},new IndexDefinition[] {cicpackagehist1,cicpackagehist2,cicpackagehist3},DbSpace.MELDANIX_ONBASE_INDEX,typeof(cicpackagehist), "dranerel");
		}

      /// <summary>
      ///	A collection of Column objects for all the columns in this class. Recommended for use with Class LINQ.
      /// </summary>
      public static class Columns
      {
         /// <summary>
         /// Each column object is created by name from the shared _tableDef, so every name here
         /// must match a ColumnDefinition from initTableDef; InitializeColumns binds fields through
         /// these objects.
         /// </summary>
         public static readonly IntegerColumn CICPKGHISTNUM = DatabaseColumn.Create<IntegerColumn>("cicpkghistnum", _tableDef);
         public static readonly CharColumn CICPACKAGEID = DatabaseColumn.Create<CharColumn>("cicpackageid", _tableDef);
         public static readonly IntegerColumn CICPACKAGESTATUS = DatabaseColumn.Create<IntegerColumn>("cicpackagestatus", _tableDef);
         public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
         public static readonly DateTimeColumn UPLOADDATE = DatabaseColumn.Create<DateTimeColumn>("uploaddate", _tableDef);
         public static readonly DateTimeColumn DOWNLOADDATE = DatabaseColumn.Create<DateTimeColumn>("downloaddate", _tableDef);
         public static readonly DateTimeColumn EXPDATE = DatabaseColumn.Create<DateTimeColumn>("expdate", _tableDef);
         public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);
         public static readonly CharColumn CICPACKAGENAME = DatabaseColumn.Create<CharColumn>("cicpackagename", _tableDef);
         public static readonly IntegerColumn VERSIONID = DatabaseColumn.Create<IntegerColumn>("versionid", _tableDef);
         public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
         /// <summary>
         /// All lists the same eleven columns in table order and has to be extended by hand when a
         /// column is added.
         /// </summary>
         public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CICPKGHISTNUM, CICPACKAGEID, CICPACKAGESTATUS, USERNUM, UPLOADDATE, DOWNLOADDATE, EXPDATE, DATEMODIFIED, CICPACKAGENAME, VERSIONID, ITEMNUM });
      }

       /// <summary>
       ///	Strings containing the names of the columns in this class. Recommended for Direct SQL usage.
       /// </summary>
       public static class ColumnNames
       {
         /// <summary>
         /// These constants repeat the column names as literals and are not derived from _tableDef,
         /// so they must be kept in step with initTableDef manually.
         /// </summary>
         public const string CICPKGHISTNUM = "cicpkghistnum";
         public const string CICPACKAGEID = "cicpackageid";
         public const string CICPACKAGESTATUS = "cicpackagestatus";
         public const string USERNUM = "usernum";
         public const string UPLOADDATE = "uploaddate";
         public const string DOWNLOADDATE = "downloaddate";
         public const string EXPDATE = "expdate";
         public const string DATEMODIFIED = "datemodified";
         public const string CICPACKAGENAME = "cicpackagename";
         public const string VERSIONID = "versionid";
         public const string ITEMNUM = "itemnum";
       }
   }
}
