/*
 * Maps one row of the itemdata table, owned by dranerel, onto a serializable object. Each column
 * has a backing field and a property, and each setter passes the field by reference, the new value
 * and the column name to the base class's setFieldIfDifferent. The Columns handles are bound to
 * the static table definition, and InitializeColumns ties those handles back to this instance's
 * fields so the mapper can read and write them. initTableDef builds that definition once, during
 * type initialization, with fifteen columns, a primary key on itemnum and three indexes.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
   [Serializable()]
   public sealed class itemdata : DataObject {

   /// <summary>
   /// Returns the one static definition that every instance shares, so no definition is built per
   /// object.
   /// </summary>
   protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
   }

   /// <summary>
   /// Backing field for the primary key column, defined at position 0 in initTableDef. It stays 0
   /// until it is set or filled by the mapper.
   /// </summary>
   private long _itemnum ;
   /// <summary>
   ///<para>dranerel.itemdata.itemnum</para>
   ///<para>Property representation of table column itemnum</para>
   ///</summary>
   public long itemnum {
      get { return _itemnum ; }
      // The column name passed here must match the ColumnNames constant and the ColumnDefinition
      // name for the same column. If one is renamed without the others, the setter reports a
      // change against a column the definition does not know.
      set { setFieldIfDifferent( ref _itemnum, value, "itemnum" ); }
   }
   /// <summary>
   /// String fields start at the shared ONBASE_DEFAULT_STRING rather than null, so an unmapped item
   /// still holds that default.
   /// </summary>
   private string _itemname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
   /// <summary>
   ///<para>dranerel.itemdata.itemname</para>
   ///<para>Property representation of table column itemname</para>
   ///</summary>
   public string itemname {
      get { return _itemname ; }
      set { setFieldIfDifferent( ref _itemname, value, "itemname" ); }
   }
   private long _batchnum ;
   /// <summary>
   ///<para>dranerel.itemdata.batchnum</para>
   ///<para>Property representation of table column batchnum</para>
   ///</summary>
   public long batchnum {
      get { return _batchnum ; }
      set { setFieldIfDifferent( ref _batchnum, value, "batchnum" ); }
   }
   private long _status ;
   /// <summary>
   ///<para>dranerel.itemdata.status</para>
   ///<para>Property representation of table column status</para>
   ///</summary>
   public long status {
      get { return _status ; }
      set { setFieldIfDifferent( ref _status, value, "status" ); }
   }
   private long _itemtypegroupnum ;
   /// <summary>
   ///<para>dranerel.itemdata.itemtypegroupnum</para>
   ///<para>Property representation of table column itemtypegroupnum</para>
   ///</summary>
   public long itemtypegroupnum {
      get { return _itemtypegroupnum ; }
      set { setFieldIfDifferent( ref _itemtypegroupnum, value, "itemtypegroupnum" ); }
   }
   private long _itemtypenum ;
   /// <summary>
   ///<para>dranerel.itemdata.itemtypenum</para>
   ///<para>Property representation of table column itemtypenum</para>
   ///</summary>
   public long itemtypenum {
      get { return _itemtypenum ; }
      set { setFieldIfDifferent( ref _itemtypenum, value, "itemtypenum" ); }
   }
   private long _itrevnum ;
   /// <summary>
   ///<para>dranerel.itemdata.itrevnum</para>
   ///<para>Property representation of table column itrevnum</para>
   ///</summary>
   public long itrevnum {
      get { return _itrevnum ; }
      set { setFieldIfDifferent( ref _itrevnum, value, "itrevnum" ); }
   }
   /// <summary>
   /// DateTime fields start at the shared ONBASE_DEFAULT_DATETIME rather than DateTime.MinValue.
   /// itemdate and datestored both use it.
   /// </summary>
   private DateTime _itemdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
   /// <summary>
   ///<para>dranerel.itemdata.itemdate</para>
   ///<para>Property representation of table column itemdate</para>
   ///</summary>
   public System.DateTime itemdate {
      get { return _itemdate ; }
      set { setFieldIfDifferent( ref _itemdate, value, "itemdate" ); }
   }
   private DateTime _datestored = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
   /// <summary>
   ///<para>dranerel.itemdata.datestored</para>
   ///<para>Property representation of table column datestored</para>
   ///</summary>
   public System.DateTime datestored {
      get { return _datestored ; }
      set { setFieldIfDifferent( ref _datestored, value, "datestored" ); }
   }
   private long _usernum ;
   /// <summary>
   ///<para>dranerel.itemdata.usernum</para>
   ///<para>Property representation of table column usernum</para>
   ///</summary>
   public long usernum {
      get { return _usernum ; }
      set { setFieldIfDifferent( ref _usernum, value, "usernum" ); }
   }
   private long _deleteusernum ;
   /// <summary>
   ///<para>dranerel.itemdata.deleteusernum</para>
   ///<para>Property representation of table column deleteusernum</para>
   ///</summary>
   public long deleteusernum {
      get { return _deleteusernum ; }
      set { setFieldIfDifferent( ref _deleteusernum, value, "deleteusernum" ); }
   }
   private long _securityvalue ;
   /// <summary>
   ///<para>dranerel.itemdata.securityvalue</para>
   ///<para>Property representation of table column securityvalue</para>
   ///</summary>
   public long securityvalue {
      get { return _securityvalue ; }
      set { setFieldIfDifferent( ref _securityvalue, value, "securityvalue" ); }
   }
   private string _doctracenumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
   /// <summary>
   ///<para>dranerel.itemdata.doctracenumber</para>
   ///<para>Property representation of table column doctracenumber</para>
   ///</summary>
   public string doctracenumber {
      get { return _doctracenumber ; }
      set { setFieldIfDifferent( ref _doctracenumber, value, "doctracenumber" ); }
   }
   private long _institution ;
   /// <summary>
   ///<para>dranerel.itemdata.institution</para>
   ///<para>Property representation of table column institution</para>
   ///</summary>
   public long institution {
      get { return _institution ; }
      set { setFieldIfDifferent( ref _institution, value, "institution" ); }
   }
   private long _maxdocrev ;
   /// <summary>
   ///<para>dranerel.itemdata.maxdocrev</para>
   ///<para>Property representation of table column maxdocrev</para>
   ///</summary>
   public long maxdocrev {
      get { return _maxdocrev ; }
      set { setFieldIfDifferent( ref _maxdocrev, value, "maxdocrev" ); }
   }

   private static string _tableName;
   /// <summary>
   /// The first read stores nameof(itemdata), which is "itemdata", and later reads return the
   /// cached string. This is the same text initTableDef gives the table.
   /// </summary>
   public static string TableName => _tableName ?? (_tableName = nameof(itemdata));
   /// <summary>
   /// Each handle is created against _tableDef. Reading any of them first runs itemdata's static
   /// initializers, so initTableDef has already filled _tableDef by the time Create receives it.
   /// </summary>
   public static class Columns {
      /// <summary>
      /// The handle type follows the column's DataType. Integer columns get IntegerColumn, Char
      /// columns get CharColumn and DateTime columns get DateTimeColumn, all backed by long, string
      /// or DateTime fields.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn ITEMNUM =  DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );
      public static readonly Meldanix.Data.CharColumn ITEMNAME =  DatabaseColumn.Create<CharColumn>( "itemname", _tableDef );
      public static readonly Meldanix.Data.IntegerColumn BATCHNUM =  DatabaseColumn.Create<IntegerColumn>( "batchnum", _tableDef );
      public static readonly Meldanix.Data.IntegerColumn STATUS =  DatabaseColumn.Create<IntegerColumn>( "status", _tableDef );
      public static readonly Meldanix.Data.IntegerColumn ITEMTYPEGROUPNUM =  DatabaseColumn.Create<IntegerColumn>( "itemtypegroupnum", _tableDef );
      public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM =  DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
      public static readonly Meldanix.Data.IntegerColumn ITREVNUM =  DatabaseColumn.Create<IntegerColumn>( "itrevnum", _tableDef );
      public static readonly Meldanix.Data.DateTimeColumn ITEMDATE =  DatabaseColumn.Create<DateTimeColumn>( "itemdate", _tableDef );
      public static readonly Meldanix.Data.DateTimeColumn DATESTORED =  DatabaseColumn.Create<DateTimeColumn>( "datestored", _tableDef );
      public static readonly Meldanix.Data.IntegerColumn USERNUM =  DatabaseColumn.Create<IntegerColumn>( "usernum", _tableDef );
      public static readonly Meldanix.Data.IntegerColumn DELETEUSERNUM =  DatabaseColumn.Create<IntegerColumn>( "deleteusernum", _tableDef );
      public static readonly Meldanix.Data.IntegerColumn SECURITYVALUE =  DatabaseColumn.Create<IntegerColumn>( "securityvalue", _tableDef );
      public static readonly Meldanix.Data.CharColumn DOCTRACENUMBER =  DatabaseColumn.Create<CharColumn>( "doctracenumber", _tableDef );
      public static readonly Meldanix.Data.IntegerColumn INSTITUTION =  DatabaseColumn.Create<IntegerColumn>( "institution", _tableDef );
      public static readonly Meldanix.Data.IntegerColumn MAXDOCREV =  DatabaseColumn.Create<IntegerColumn>( "maxdocrev", _tableDef );
      /// <summary>
      /// Groups all fifteen handles in the same order as the columnDefinitions array, from itemnum
      /// at 0 to maxdocrev at 14. A new column must be added to this list as well as to the handles
      /// above.
      /// </summary>
      public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { ITEMNUM,ITEMNAME,BATCHNUM,STATUS,ITEMTYPEGROUPNUM,ITEMTYPENUM,ITREVNUM,ITEMDATE,DATESTORED,USERNUM,DELETEUSERNUM,SECURITYVALUE,DOCTRACENUMBER,INSTITUTION,MAXDOCREV } );
   }

   /// <summary>
   /// Compile-time copies of the same names used in the setters, the Columns handles and the column
   /// definitions, for code that needs a constant string.
   /// </summary>
   public static class ColumnNames {
      public const string ITEMNUM = "itemnum";
      public const string ITEMNAME = "itemname";
      public const string BATCHNUM = "batchnum";
      public const string STATUS = "status";
      public const string ITEMTYPEGROUPNUM = "itemtypegroupnum";
      public const string ITEMTYPENUM = "itemtypenum";
      public const string ITREVNUM = "itrevnum";
      public const string ITEMDATE = "itemdate";
      public const string DATESTORED = "datestored";
      public const string USERNUM = "usernum";
      public const string DELETEUSERNUM = "deleteusernum";
      public const string SECURITYVALUE = "securityvalue";
      public const string DOCTRACENUMBER = "doctracenumber";
      public const string INSTITUTION = "institution";
      public const string MAXDOCREV = "maxdocrev";
   }
   /// <summary>
   /// The map action is a lambda over this instance, so each ref points at this object's own field.
   /// The mapper can fill or read the fields directly, without going through the property setters.
   /// </summary>
   protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
   // Every column defined in initTableDef needs a MapColumn entry here. A column left out would
   // keep its field default however the row is filled.
   builder.SetMapAction(objectMapper => {
   objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
   objectMapper.MapColumn( ref _itemname, Columns.ITEMNAME );
   objectMapper.MapColumn( ref _batchnum, Columns.BATCHNUM );
   objectMapper.MapColumn( ref _status, Columns.STATUS );
   objectMapper.MapColumn( ref _itemtypegroupnum, Columns.ITEMTYPEGROUPNUM );
   objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
   objectMapper.MapColumn( ref _itrevnum, Columns.ITREVNUM );
   objectMapper.MapColumn( ref _itemdate, Columns.ITEMDATE );
   objectMapper.MapColumn( ref _datestored, Columns.DATESTORED );
   objectMapper.MapColumn( ref _usernum, Columns.USERNUM );
   objectMapper.MapColumn( ref _deleteusernum, Columns.DELETEUSERNUM );
   objectMapper.MapColumn( ref _securityvalue, Columns.SECURITYVALUE );
   objectMapper.MapColumn( ref _doctracenumber, Columns.DOCTRACENUMBER );
   objectMapper.MapColumn( ref _institution, Columns.INSTITUTION );
   objectMapper.MapColumn( ref _maxdocrev, Columns.MAXDOCREV );
   });}
   /// <summary>
   /// _tableDef is filled by initTableDef when the type initializes. It must exist before any
   /// Columns handle is created, because each handle is given it.
   /// </summary>
   [NonSerialized]
   private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
   /// <summary>
   /// Does nothing for this table. This is consistent with every column's MaxNumKey being 0 and
   /// UseNonStandardKeyGeneration returning false.
   /// </summary>
   public override void SetMaxnumKey(string dataSourceName) {
   }
   public override bool UseNonStandardKeyGeneration { get { return false; } } 
   /// <summary>
   /// The array positions used below are fixed: 0 itemnum, 2 batchnum, 3 status, 5 itemtypenum and
   /// 7 itemdate. The index definitions refer to columns by these positions, so reordering the
   /// array changes which columns each index covers.
   /// </summary>
   internal static Meldanix.Data.TableDefinition initTableDef() {
      ColumnDefinition[] columnDefinitions = new ColumnDefinition[15];
      // itemnum is the only column marked IsPrimary, and it is not an identity column. The key is
      // therefore whatever value is in _itemnum.
      columnDefinitions[0] = new ColumnDefinition( "itemnum", Meldanix.Data.DataType.Integer ) { Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
      // Char columns carry an explicit length: 255 for itemname here and 20 for doctracenumber.
      // Integer and DateTime columns carry none.
      columnDefinitions[1] = new ColumnDefinition( "itemname", Meldanix.Data.DataType.Char, 255L ) { Property = "_itemname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
      columnDefinitions[2] = new ColumnDefinition( "batchnum", Meldanix.Data.DataType.Integer ) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
      columnDefinitions[3] = new ColumnDefinition( "status", Meldanix.Data.DataType.Integer ) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
      columnDefinitions[4] = new ColumnDefinition( "itemtypegroupnum", Meldanix.Data.DataType.Integer ) { Property = "_itemtypegroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
      columnDefinitions[5] = new ColumnDefinition( "itemtypenum", Meldanix.Data.DataType.Integer ) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
      columnDefinitions[6] = new ColumnDefinition( "itrevnum", Meldanix.Data.DataType.Integer ) { Property = "_itrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
      columnDefinitions[7] = new ColumnDefinition( "itemdate", Meldanix.Data.DataType.DateTime ) { Property = "_itemdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
      columnDefinitions[8] = new ColumnDefinition( "datestored", Meldanix.Data.DataType.DateTime ) { Property = "_datestored", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
      columnDefinitions[9] = new ColumnDefinition( "usernum", Meldanix.Data.DataType.Integer ) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
      columnDefinitions[10] = new ColumnDefinition( "deleteusernum", Meldanix.Data.DataType.Integer ) { Property = "_deleteusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
      columnDefinitions[11] = new ColumnDefinition( "securityvalue", Meldanix.Data.DataType.Integer ) { Property = "_securityvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
      columnDefinitions[12] = new ColumnDefinition( "doctracenumber", Meldanix.Data.DataType.Char, 20L ) { Property = "_doctracenumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
      columnDefinitions[13] = new ColumnDefinition( "institution", Meldanix.Data.DataType.Integer ) { Property = "_institution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
      columnDefinitions[14] = new ColumnDefinition( "maxdocrev", Meldanix.Data.DataType.Integer ) { Property = "_maxdocrev", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
      // Three indexes are built. The two that sort itemdate descending each take their own clone
      // of the itemdate definition.
      IndexDefinition[] indexDefinitions = new IndexDefinition[3];
      // Cloning before setting IndexSortDirection keeps columnDefinitions[7] unchanged. Setting
      // the direction on the original would alter the table's own itemdate column and any other
      // index that reuses it.
      ColumnDefinition itemdate_3 = (ColumnDefinition)columnDefinitions[7].Clone();
      itemdate_3.IndexSortDirection = Meldanix.Data.OrderType.Descending;
      // itemdata9 is unique over itemnum, itemdate descending, itemtypenum and status.
      indexDefinitions[0] = new IndexDefinition( "itemdata9", new ColumnDefinition[] { columnDefinitions[0], itemdate_3, columnDefinitions[5], columnDefinitions[3] }, DbSpace.Index ) { IsUnique = true };
      // This is a separate clone so that itemdata10's sort setting is not shared with itemdata9's
      // column object.
      ColumnDefinition itemdate_4 = (ColumnDefinition)columnDefinitions[7].Clone();
      itemdate_4.IndexSortDirection = Meldanix.Data.OrderType.Descending;
      // itemdata10 leads with itemtypenum, then itemdate descending, then status. Items of one
      // type are ordered newest date first.
      indexDefinitions[1] = new IndexDefinition( "itemdata10", new ColumnDefinition[] { columnDefinitions[5], itemdate_4, columnDefinitions[3] }, DbSpace.Index );
      // itemdata13 covers batchnum, itemnum and status. It uses the original definitions with no
      // clone because no sort direction is changed.
      indexDefinitions[2] = new IndexDefinition( "itemdata13", new ColumnDefinition[] { columnDefinitions[2], columnDefinitions[0], columnDefinitions[3] }, DbSpace.Index );

      // The last argument places the table under the "dranerel" owner, which matches the dranerel.itemdata
      // prefix in the property summaries.
      TableDefinition itemdata = new TableDefinition( "itemdata", columnDefinitions, indexDefinitions, DbSpace.Data, typeof(itemdata), "dranerel" );

      // The returned definition becomes the static _tableDef that GetTableDefinition hands out and
      // that every Columns handle was created against.
      return itemdata;
   }
   }
}
