/*
 * Maps one row of the gismapconfig table onto an object with one private field per column.
 * initTableDef builds the column and index definitions once into the static _tableDef, and the
 * nested Columns handles are created against that same definition. InitializeColumns hands the
 * mapper a reference to each private field, so reading and writing rows works on the fields
 * themselves. The public properties read those fields directly and send every write through
 * setFieldIfDifferent with the matching column name. The key column is not an identity column, so
 * SetMaxnumKey fills a zero key from the legacy key generator before the row is saved.
 */
using Meldanix.Data;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Transaction = System.Transactions.Transaction;
#nullable enable annotations

//============================ Class Data Access ===============================
//
// gismapconfig
// gismapconfignum(Primary Key), userportaluri, userportaltokenuri, 
// geoaddressformat, geomaxmatches, geominscore, mapzoomfactor, mapzoomdelay, 
// mapwindowwidth, mapwindowheight, mapinitialextent, mapextentwkidtype, 
// mapsearchextfactor, usergroupnum, flags, runtmclientid, runtmliccode, 
// runtmliccodeext
//==============================================================================



namespace FenteLor
{
   /// <summary>
   /// gismapconfig data access object
   /// </summary>
   [Serializable()]
   public sealed class gismapconfig : DataObject
   {
      #region Datatypes

      /// <summary>
      /// Handles used to build queries; the CharColumn ones carry the width limits declared in
      /// initTableDef.
      /// </summary>
      public static class Columns
      {
         /// <summary>
         /// The key handle is an IntegerColumn while its backing field is a long; every Int column
         /// in this class pairs with a long field in the same way.
         /// </summary>
         public static readonly IntegerColumn GISMAPCONFIGNUM =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.GISMAPCONFIGNUM, gismapconfig._tableDef);
         public static readonly CharColumn USERPORTALURI =
         DatabaseColumn.Create<CharColumn>(ColumnNames.USERPORTALURI, gismapconfig._tableDef);
         public static readonly CharColumn USERPORTALTOKENURI =
         DatabaseColumn.Create<CharColumn>(ColumnNames.USERPORTALTOKENURI, gismapconfig._tableDef);
         public static readonly IntegerColumn GEOADDRESSFORMAT =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.GEOADDRESSFORMAT, gismapconfig._tableDef);
         public static readonly IntegerColumn GEOMAXMATCHES =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.GEOMAXMATCHES, gismapconfig._tableDef);
         public static readonly IntegerColumn GEOMINSCORE =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.GEOMINSCORE, gismapconfig._tableDef);
         public static readonly IntegerColumn MAPZOOMFACTOR =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAPZOOMFACTOR, gismapconfig._tableDef);
         public static readonly IntegerColumn MAPZOOMDELAY =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAPZOOMDELAY, gismapconfig._tableDef);
         public static readonly IntegerColumn MAPWINDOWWIDTH =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAPWINDOWWIDTH, gismapconfig._tableDef);
         public static readonly IntegerColumn MAPWINDOWHEIGHT =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAPWINDOWHEIGHT, gismapconfig._tableDef);
         public static readonly CharColumn MAPINITIALEXTENT =
         DatabaseColumn.Create<CharColumn>(ColumnNames.MAPINITIALEXTENT, gismapconfig._tableDef);
         public static readonly IntegerColumn MAPEXTENTWKIDTYPE =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAPEXTENTWKIDTYPE, gismapconfig._tableDef);
         public static readonly IntegerColumn MAPSEARCHEXTFACTOR =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAPSEARCHEXTFACTOR, gismapconfig._tableDef);
         public static readonly IntegerColumn USERGROUPNUM =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERGROUPNUM, gismapconfig._tableDef);
         public static readonly IntegerColumn FLAGS =
         DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, gismapconfig._tableDef);
         public static readonly CharColumn RUNTMCLIENTID =
         DatabaseColumn.Create<CharColumn>(ColumnNames.RUNTMCLIENTID, gismapconfig._tableDef);
         public static readonly CharColumn RUNTMLICCODE =
         DatabaseColumn.Create<CharColumn>(ColumnNames.RUNTMLICCODE, gismapconfig._tableDef);
         public static readonly CharColumn RUNTMLICCODEEXT =
         DatabaseColumn.Create<CharColumn>(ColumnNames.RUNTMLICCODEEXT, gismapconfig._tableDef);
         /// <summary>
         /// All lists the eighteen handles in the same order as the column definitions in
         /// initTableDef and the map calls in InitializeColumns. A new column has to be added to
         /// all three lists and to ColumnNames.
         /// </summary>
         public static readonly AllColumns All =
         DatabaseColumn.Create(new DatabaseColumn[] { GISMAPCONFIGNUM, USERPORTALURI, USERPORTALTOKENURI, GEOADDRESSFORMAT, GEOMAXMATCHES, GEOMINSCORE, MAPZOOMFACTOR, MAPZOOMDELAY, MAPWINDOWWIDTH, MAPWINDOWHEIGHT, MAPINITIALEXTENT, MAPEXTENTWKIDTYPE, MAPSEARCHEXTFACTOR, USERGROUPNUM, FLAGS, RUNTMCLIENTID, RUNTMLICCODE, RUNTMLICCODEEXT });
      }

      /// <summary>
      /// Each constant is used three times: to create a Columns handle, to name a ColumnDefinition,
      /// and to tell setFieldIfDifferent which column a property write touched. Changing one
      /// constant therefore changes all three uses at once.
      /// </summary>
      public static class ColumnNames
      {
         public const string GISMAPCONFIGNUM = "gismapconfignum";
         public const string USERPORTALURI = "userportaluri";
         public const string USERPORTALTOKENURI = "userportaltokenuri";
         public const string GEOADDRESSFORMAT = "geoaddressformat";
         public const string GEOMAXMATCHES = "geomaxmatches";
         public const string GEOMINSCORE = "geominscore";
         public const string MAPZOOMFACTOR = "mapzoomfactor";
         public const string MAPZOOMDELAY = "mapzoomdelay";
         public const string MAPWINDOWWIDTH = "mapwindowwidth";
         public const string MAPWINDOWHEIGHT = "mapwindowheight";
         public const string MAPINITIALEXTENT = "mapinitialextent";
         public const string MAPEXTENTWKIDTYPE = "mapextentwkidtype";
         public const string MAPSEARCHEXTFACTOR = "mapsearchextfactor";
         public const string USERGROUPNUM = "usergroupnum";
         public const string FLAGS = "flags";
         public const string RUNTMCLIENTID = "runtmclientid";
         public const string RUNTMLICCODE = "runtmliccode";
         public const string RUNTMLICCODEEXT = "runtmliccodeext";
      }
      #endregion

      #region Member_Variables

      /// <summary>
      /// Starts at 0, which SetMaxnumKey reads as "no key yet". An object whose key is still 0 gets
      /// a newly generated key on the next SetMaxnumKey call.
      /// </summary>
      private long _gismapconfignum = default(long);
      /// <summary>
      /// String fields start at the shared default string so a new record compares equal to an
      /// unset stored value instead of null.
      /// </summary>
      private string _userportaluri = Common.Default.ONBASE_DEFAULT_STRING;
      private string _userportaltokenuri = Common.Default.ONBASE_DEFAULT_STRING;
      /// <summary>
      /// Every numeric field starts at default(long), which is 0. Once saved, an unset setting and
      /// an explicit 0 are indistinguishable.
      /// </summary>
      private long _geoaddressformat = default(long);
      private long _geomaxmatches = default(long);
      private long _geominscore = default(long);
      private long _mapzoomfactor = default(long);
      private long _mapzoomdelay = default(long);
      private long _mapwindowwidth = default(long);
      private long _mapwindowheight = default(long);
      private string _mapinitialextent = Common.Default.ONBASE_DEFAULT_STRING;
      private long _mapextentwkidtype = default(long);
      private long _mapsearchextfactor = default(long);
      /// <summary>
      /// Links this configuration to a user group; it is neither indexed nor unique here, so one
      /// group can hold several rows.
      /// </summary>
      private long _usergroupnum = default(long);
      /// <summary>
      /// Held as a plain long; this class defines no meaning for individual bits.
      /// </summary>
      private long _flags = default(long);
      private string _runtmclientid = Common.Default.ONBASE_DEFAULT_STRING;
      private string _runtmliccode = Common.Default.ONBASE_DEFAULT_STRING;
      private string _runtmliccodeext = Common.Default.ONBASE_DEFAULT_STRING;
      /// <summary>
      /// Cache for TableName, filled on the first read and reused afterwards.
      /// </summary>
      private static string _tableName = null;

      #endregion

      #region Initialization Code

      /// <summary>
      /// Shared, one-time table definition that the Columns handles read during their own static
      /// setup.
      /// </summary>
      static TableDefinition _tableDef = initTableDef();

      /// <summary>
      /// Every instance returns the same static object, so any change made to it would affect all
      /// gismapconfig objects at once.
      /// </summary>
      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }

      #endregion

      #region Data_Access_Methods

      /// <summary>
      /// The key goes through setFieldIfDifferent like every other column, and SetMaxnumKey also
      /// assigns a generated key through this property.
      /// </summary>
      public long gismapconfignum
      {
         get { return _gismapconfignum; }
         set { setFieldIfDifferent<long>(ref _gismapconfignum, value, ColumnNames.GISMAPCONFIGNUM); }
      }

      /// <summary>
      /// Stored in a Char column of width 80; longer values are not trimmed by this class.
      /// </summary>
      public string userportaluri
      {
         get { return _userportaluri; }
         set { setFieldIfDifferent<string>(ref _userportaluri, value, ColumnNames.USERPORTALURI); }
      }

      /// <summary>
      /// Stored in a Char column of width 150.
      /// </summary>
      public string userportaltokenuri
      {
         get { return _userportaltokenuri; }
         set { setFieldIfDifferent<string>(ref _userportaltokenuri, value, ColumnNames.USERPORTALTOKENURI); }
      }

      public long geoaddressformat
      {
         get { return _geoaddressformat; }
         set { setFieldIfDifferent<long>(ref _geoaddressformat, value, ColumnNames.GEOADDRESSFORMAT); }
      }

      public long geomaxmatches
      {
         get { return _geomaxmatches; }
         set { setFieldIfDifferent<long>(ref _geomaxmatches, value, ColumnNames.GEOMAXMATCHES); }
      }

      public long geominscore
      {
         get { return _geominscore; }
         set { setFieldIfDifferent<long>(ref _geominscore, value, ColumnNames.GEOMINSCORE); }
      }

      /// <summary>
      /// The setters pass values on unchanged. No range check happens in this class, so zero or
      /// negative values reach the column as given.
      /// </summary>
      public long mapzoomfactor
      {
         get { return _mapzoomfactor; }
         set { setFieldIfDifferent<long>(ref _mapzoomfactor, value, ColumnNames.MAPZOOMFACTOR); }
      }

      public long mapzoomdelay
      {
         get { return _mapzoomdelay; }
         set { setFieldIfDifferent<long>(ref _mapzoomdelay, value, ColumnNames.MAPZOOMDELAY); }
      }

      /// <summary>
      /// Width and height are separate Int columns with no unit stated here; both are 0 on a new
      /// object.
      /// </summary>
      public long mapwindowwidth
      {
         get { return _mapwindowwidth; }
         set { setFieldIfDifferent<long>(ref _mapwindowwidth, value, ColumnNames.MAPWINDOWWIDTH); }
      }

      public long mapwindowheight
      {
         get { return _mapwindowheight; }
         set { setFieldIfDifferent<long>(ref _mapwindowheight, value, ColumnNames.MAPWINDOWHEIGHT); }
      }

      /// <summary>
      /// Stored as text in a Char column of width 85 rather than as numbers.
      /// </summary>
      public string mapinitialextent
      {
         get { return _mapinitialextent; }
         set { setFieldIfDifferent<string>(ref _mapinitialextent, value, ColumnNames.MAPINITIALEXTENT); }
      }

      /// <summary>
      /// This column sits next to mapinitialextent in column order but is an independent Int
      /// column; nothing in this class ties the two values together.
      /// </summary>
      public long mapextentwkidtype
      {
         get { return _mapextentwkidtype; }
         set { setFieldIfDifferent<long>(ref _mapextentwkidtype, value, ColumnNames.MAPEXTENTWKIDTYPE); }
      }

      public long mapsearchextfactor
      {
         get { return _mapsearchextfactor; }
         set { setFieldIfDifferent<long>(ref _mapsearchextfactor, value, ColumnNames.MAPSEARCHEXTFACTOR); }
      }

      public long usergroupnum
      {
         get { return _usergroupnum; }
         set { setFieldIfDifferent<long>(ref _usergroupnum, value, ColumnNames.USERGROUPNUM); }
      }

      public long flags
      {
         get { return _flags; }
         set { setFieldIfDifferent<long>(ref _flags, value, ColumnNames.FLAGS); }
      }

      /// <summary>
      /// Client id, licence code and its extension are held in Char columns of width 60, 150 and
      /// 255.
      /// </summary>
      public string runtmclientid
      {
         get { return _runtmclientid; }
         set { setFieldIfDifferent<string>(ref _runtmclientid, value, ColumnNames.RUNTMCLIENTID); }
      }

      public string runtmliccode
      {
         get { return _runtmliccode; }
         set { setFieldIfDifferent<string>(ref _runtmliccode, value, ColumnNames.RUNTMLICCODE); }
      }

      public string runtmliccodeext
      {
         get { return _runtmliccodeext; }
         set { setFieldIfDifferent<string>(ref _runtmliccodeext, value, ColumnNames.RUNTMLICCODEEXT); }
      }

      /// <summary>
      /// The property takes its value from the class name, not from the "gismapconfig" string
      /// passed to TableDefinition. The two agree only while the class keeps its current name.
      /// </summary>
      public static string TableName
      {
         get
         {
            // The first read stores typeof(gismapconfig).Name, and every later read returns that
            // stored string.
            if (_tableName == null)
               _tableName = typeof(gismapconfig).Name;
            return _tableName;
         }
      }
      #endregion

      #region DataObject_Methods

      /// <summary>
      /// The calls follow the column order of initTableDef; each column must be mapped once here or
      /// it will not round-trip.
      /// </summary>
      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         // The lambda captures this instance, so each ref it passes points at this object's own
         // field rather than a copy. Neither the property setters nor setFieldIfDifferent take
         // part in mapping.
         builder.SetMapAction(objectMapper => {

         // The key is mapped first, matching its position as columnDefs[0] and as the first entry
         // of Columns.All.
         objectMapper.MapColumn(ref _gismapconfignum, Columns.GISMAPCONFIGNUM);

         objectMapper.MapColumn(ref _userportaluri, Columns.USERPORTALURI);

         objectMapper.MapColumn(ref _userportaltokenuri, Columns.USERPORTALTOKENURI);

         objectMapper.MapColumn(ref _geoaddressformat, Columns.GEOADDRESSFORMAT);

         objectMapper.MapColumn(ref _geomaxmatches, Columns.GEOMAXMATCHES);

         objectMapper.MapColumn(ref _geominscore, Columns.GEOMINSCORE);

         objectMapper.MapColumn(ref _mapzoomfactor, Columns.MAPZOOMFACTOR);

         objectMapper.MapColumn(ref _mapzoomdelay, Columns.MAPZOOMDELAY);

         objectMapper.MapColumn(ref _mapwindowwidth, Columns.MAPWINDOWWIDTH);

         objectMapper.MapColumn(ref _mapwindowheight, Columns.MAPWINDOWHEIGHT);

         // The extent text maps into a string field the same way as the other Char columns.
         objectMapper.MapColumn(ref _mapinitialextent, Columns.MAPINITIALEXTENT);

         objectMapper.MapColumn(ref _mapextentwkidtype, Columns.MAPEXTENTWKIDTYPE);

         objectMapper.MapColumn(ref _mapsearchextfactor, Columns.MAPSEARCHEXTFACTOR);

         objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);

         objectMapper.MapColumn(ref _flags, Columns.FLAGS);

         objectMapper.MapColumn(ref _runtmclientid, Columns.RUNTMCLIENTID);

         objectMapper.MapColumn(ref _runtmliccode, Columns.RUNTMLICCODE);

         // This last map call matches the last ColumnDefinition. A column defined in initTableDef
         // but left out of this lambda has no field bound to it.
         objectMapper.MapColumn(ref _runtmliccodeext, Columns.RUNTMLICCODEEXT);

         });
      }

      /// <summary>
      /// Generates a key from the legacy counter only when gismapconfignum is still 0, so a
      /// caller-assigned key is kept and repeat calls are harmless.
      /// </summary>
      public override void SetMaxnumKey(string dataSourceName)
      {
         // Example: a new object holds 0, so a key is generated. If a caller has already set 57,
         // the check fails and 57 is kept.
         if (this.gismapconfignum == 0)
         {
            // The key is assigned through the property, not the field, so the generated key passes
            // through setFieldIfDifferent like any caller write. dataSourceName goes straight to
            // the generator together with the LegacyKeys.GISMapConfigNum entry.
            this.gismapconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GISMapConfigNum);
         }
      }

      /// <summary>
      /// false keeps the standard path, which relies on SetMaxnumKey above to fill the key before
      /// insert.
      /// </summary>
      public override bool UseNonStandardKeyGeneration
      {
         get
         {
            // Returning false pairs with IsIdentity=false on the key column: the database does not
            // supply the number, so SetMaxnumKey or the caller must.
            return false;
         }
      }
      #endregion

      #region Table_and_Column_Definitions

      /// <summary>
      /// Column index 0 is the primary key with MaxNumKey=1142 and the target of the unique index
      /// gismapconfig1; if columns are reordered, the index reference must move with it.
      /// </summary>
      internal static TableDefinition initTableDef()
      {
         // The array order fixes each column's index. Int columns take no size, while each Char
         // column gives its width as the third constructor argument, for example 255 for
         // runtmliccodeext. Each Property string must match its private field name exactly.
         var columnDefs = new ColumnDefinition[] {
         new ColumnDefinition(ColumnNames.GISMAPCONFIGNUM,DataType.Int) { Property = "_gismapconfignum", IsPrimary=true, IsIdentity=false, MaxNumKey=1142 },
         new ColumnDefinition(ColumnNames.USERPORTALURI,DataType.Char,80) { Property = "_userportaluri", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.USERPORTALTOKENURI,DataType.Char,150) { Property = "_userportaltokenuri", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.GEOADDRESSFORMAT,DataType.Int) { Property = "_geoaddressformat", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.GEOMAXMATCHES,DataType.Int) { Property = "_geomaxmatches", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.GEOMINSCORE,DataType.Int) { Property = "_geominscore", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.MAPZOOMFACTOR,DataType.Int) { Property = "_mapzoomfactor", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.MAPZOOMDELAY,DataType.Int) { Property = "_mapzoomdelay", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.MAPWINDOWWIDTH,DataType.Int) { Property = "_mapwindowwidth", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.MAPWINDOWHEIGHT,DataType.Int) { Property = "_mapwindowheight", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.MAPINITIALEXTENT,DataType.Char,85) { Property = "_mapinitialextent", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.MAPEXTENTWKIDTYPE,DataType.Int) { Property = "_mapextentwkidtype", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.MAPSEARCHEXTFACTOR,DataType.Int) { Property = "_mapsearchextfactor", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.USERGROUPNUM,DataType.Int) { Property = "_usergroupnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.FLAGS,DataType.Int) { Property = "_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.RUNTMCLIENTID,DataType.Char,60) { Property = "_runtmclientid", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.RUNTMLICCODE,DataType.Char,150) { Property = "_runtmliccode", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
         new ColumnDefinition(ColumnNames.RUNTMLICCODEEXT,DataType.Char,255) { Property = "_runtmliccodeext", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
         };

         // The single unique index covers only columnDefs[0], so only the key is kept distinct and
         // every other column may repeat across rows. The type argument ties this definition back
         // to gismapconfig, and the last string is passed through unchanged.
         return new TableDefinition("gismapconfig", columnDefs,
         new IndexDefinition[] {
         new IndexDefinition("gismapconfig1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Default) { IsUnique = true }
         }, DbSpace.Default, typeof(gismapconfig), "dranerel"
         );
      }
      #endregion
   }
}
