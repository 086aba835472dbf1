using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;
namespace FenteLor
{
   [Serializable]
   public sealed class cicdoctypeconfig : DataObject
   {
      // member variables (stored as base types)
      private Int64 _itemtypenum;
      /// <summary>
      /// Text fields start at the library default string, not null, so a new unsaved object already
      /// holds a usable value.
      /// </summary>
      private String _cicdocname = Default.ONBASE_DEFAULT_STRING;
      private Int64 _cicaction;
      private Int64 _flags;
      private Int64 _versionid;
      private Int64 _institution;
      private static string _tableName;

      // static table object for class to share.
      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();
      /// <summary>
      /// Every instance returns the one shared definition built once in initTableDef; nothing per
      /// instance changes it.
      /// </summary>
      protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

      public cicdoctypeconfig() : base() {}

      // properties refactored to one spot. 
      // This allows us to do more logic in setting fields in the future.
      public Int64 itemtypenum { get { return _itemtypenum; } set { setFieldIfDifferent<Int64>(ref _itemtypenum,value,"itemtypenum"); } }
      /// <summary>
      /// All setters go through setFieldIfDifferent with a name string that must match the property
      /// name exactly.
      /// </summary>
      public String cicdocname { get { return _cicdocname; } set { setFieldIfDifferent<String>(ref _cicdocname,value,"cicdocname"); } }
      public Int64 cicaction { get { return _cicaction; } set { setFieldIfDifferent<Int64>(ref _cicaction,value,"cicaction"); } }
      public Int64 flags { get { return _flags; } set { setFieldIfDifferent<Int64>(ref _flags,value,"flags"); } }
      public Int64 versionid { get { return _versionid; } set { setFieldIfDifferent<Int64>(ref _versionid,value,"versionid"); } }
      public Int64 institution { get { return _institution; } set { setFieldIfDifferent<Int64>(ref _institution,value,"institution"); } }

      /// <summary>
      ///	The OnBase physical table name this data object is mapped to. Recommended for use with Direct SQL.
      /// </summary>
      public static string TableName
      {
         // The name comes from the class name, so renaming the class changes this value while
         // initTableDef still says "cicdoctypeconfig".
         get
         {
            // Lazily cached; two threads racing here both store the same string.
            if (_tableName == null)
               _tableName = typeof(cicdoctypeconfig).Name;
            return _tableName;
         }
      }

      /// <summary>
      /// Method to map class properties to table columns.
      /// </summary>
      protected override void InitializeColumns( DatabaseColumnBuilder builder )
      {
            // Each MapColumn call pairs a backing field by ref with its Columns entry, so a new
            // column needs a field, a line here and a Columns entry.
            builder.SetMapAction( delegate(IDataObjectMapper objectMapper) 
            {
               objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
               objectMapper.MapColumn(ref _cicdocname, Columns.CICDOCNAME);
               objectMapper.MapColumn(ref _cicaction, Columns.CICACTION);
               objectMapper.MapColumn(ref _flags, Columns.FLAGS);
               objectMapper.MapColumn(ref _versionid, Columns.VERSIONID);
               objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
            });
      }

      /// <summary>
      ///	MaxNum key or index set functions
      /// </summary>
      public override void SetMaxnumKey (string dataSourceName)
      {
      }

      /// <summary>
      /// With false, keys follow the standard path; this table declares no primary key and
      /// SetMaxnumKey does nothing.
      /// </summary>
      public override bool UseNonStandardKeyGeneration { get { return false; } }

      // static init table def function is used instead of static TableDef constructor
      // to avoid the .NET 2.0 static constructor bug
      internal static TableDefinition initTableDef()
		{
			// Property must name the private backing field exactly, underscore included, or the
			// mapping finds no field.
			ColumnDefinition itemtypenum = new ColumnDefinition("itemtypenum",DataType.INTEGER);
               itemtypenum.Property="_itemtypenum";
               itemtypenum.IsPrimary=false;
               itemtypenum.IsIdentity=false;
               itemtypenum.MaxNumKey=0;
               // Width 255 is the column size; longer cicdocname values do not fit the column.
               ColumnDefinition cicdocname = new ColumnDefinition("cicdocname",DataType.CHAR,255);
               cicdocname.Property="_cicdocname";
               cicdocname.IsPrimary=false;
               cicdocname.IsIdentity=false;
               cicdocname.MaxNumKey=0;
               ColumnDefinition cicaction = new ColumnDefinition("cicaction",DataType.INTEGER);
               cicaction.Property="_cicaction";
               cicaction.IsPrimary=false;
               cicaction.IsIdentity=false;
               cicaction.MaxNumKey=0;
               ColumnDefinition flags = new ColumnDefinition("flags",DataType.INTEGER);
               flags.Property="_flags";
               flags.IsPrimary=false;
               flags.IsIdentity=false;
               flags.MaxNumKey=0;
               ColumnDefinition versionid = new ColumnDefinition("versionid",DataType.INTEGER);
               versionid.Property="_versionid";
               versionid.IsPrimary=false;
               versionid.IsIdentity=false;
               versionid.MaxNumKey=0;
               ColumnDefinition institution = new ColumnDefinition("institution",DataType.INTEGER);
               institution.Property="_institution";
               institution.IsPrimary=false;
               institution.IsIdentity=false;
               institution.MaxNumKey=0;
               
            // The only index is on itemtypenum and is not marked unique, so several rows may share
            // one item type.
            IndexDefinition cicdoctypeconfig1 = new IndexDefinition("cicdoctypeconfig1",new ColumnDefinition[] {itemtypenum},DbSpace.CIC_ONBASE_INDEX);
      // Column order here matches Columns.All and the MapColumn order; keep all three in step when
      // adding or moving a column.
      return new TableDefinition("cicdoctypeconfig",new ColumnDefinition[] {itemtypenum,cicdocname,cicaction,flags,versionid,institution},new IndexDefinition[] {cicdoctypeconfig1},DbSpace.CIC_ONBASE_INDEX,typeof(cicdoctypeconfig), "dranerel");
		}

      /// <summary>
      ///	A collection of Column objects for all the columns in this class. Recommended for use with Class LINQ.
      /// </summary>
      public static class Columns
      {
         /// <summary>
         /// These read _tableDef, which is assigned in the outer class's static initializer;
         /// touching this nested class first still runs that initializer before the read.
         /// </summary>
         public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
         public static readonly CharColumn CICDOCNAME = DatabaseColumn.Create<CharColumn>("cicdocname", _tableDef);
         public static readonly IntegerColumn CICACTION = DatabaseColumn.Create<IntegerColumn>("cicaction", _tableDef);
         public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
         public static readonly IntegerColumn VERSIONID = DatabaseColumn.Create<IntegerColumn>("versionid", _tableDef);
         public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
         /// <summary>
         /// All lists the columns in table order, for selecting every column at once.
         /// </summary>
         public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, CICDOCNAME, CICACTION, FLAGS, VERSIONID, INSTITUTION });
      }

       /// <summary>
       ///	Strings containing the names of the columns in this class. Recommended for Direct SQL usage.
       /// </summary>
       public static class ColumnNames
       {
         /// <summary>
         /// Each constant must equal the string passed to ColumnDefinition and
         /// DatabaseColumn.Create for the same column.
         /// </summary>
         public const string ITEMTYPENUM = "itemtypenum";
         public const string CICDOCNAME = "cicdocname";
         public const string CICACTION = "cicaction";
         public const string FLAGS = "flags";
         public const string VERSIONID = "versionid";
         public const string INSTITUTION = "institution";
       }
   }
}
