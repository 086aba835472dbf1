/*
 * Maps one row of the rcmtwdeposittype table onto a serializable DataObject with eight columns: a
 * numeric key, a long auto-deactivate value and six fixed-width character fields. initTableDef
 * builds a single static TableDefinition when the type is initialized, and GetTableDefinition and
 * the Columns handles both read it. InitializeColumns registers a delegate that binds each private
 * field to its column by reference, so a mapper can fill or read an instance. Property setters
 * pass every change through setFieldIfDifferent. SetMaxnumKey fills in the key from the legacy key
 * generator, but only while the key is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

// generated
// OnBase Classic schema version 23.1.465.3

namespace FenteLor {
   
   /// <summary>
   /// A rcmtwdeposittype object represents a row in the rcmtwdeposittype table.
   /// </summary>
   [Serializable]
   public sealed class rcmtwdeposittype : DataObject {
      
      /// <summary>
      /// Initializes a new instance of the <see cref="T:FenteLor.rcmtwdeposittype" /> class.
      /// </summary>
      public rcmtwdeposittype() {
      }
      
      /// <summary>
      /// Built once, when the class's static fields are initialized, and shared by every instance
      /// through GetTableDefinition, so any change to it would affect all rows of this type.
      /// </summary>
      [NonSerialized()]
      private static TableDefinition _tableDef = initTableDef();
      
      /// <summary>
      /// The primary key. Zero means no key has been assigned yet, and SetMaxnumKey depends on
      /// that.
      /// </summary>
      private long _rcmtwdepostypenum;
      
      private long _rcmautodeactivate;
      
      /// <summary>
      /// Cache for TableName. It stays null until TableName is first read.
      /// </summary>
      private static string _tableName;
      
      /// <summary>
      /// Gets the database table definition that describes the data stored in this
      /// object.
      /// </summary>
      protected internal override TableDefinition GetTableDefinition() {
         // Returns the shared static definition, not a per-instance copy.
         return _tableDef;
      }
      
      /// <summary>
      /// Contstant values for columns on the rcmtwdeposittype table.
      /// </summary>
      public static class Columns {

         /// <summary>
         /// Reading _tableDef here runs the outer class's static initializer first if it has not
         /// already run, so each handle is created against the finished definition. initTableDef
         /// never touches Columns, so the two initializers cannot form a cycle.
         /// </summary>
         public static readonly IntegerColumn RCMTWDEPOSTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmtwdepostypenum", _tableDef);

         public static readonly CharColumn RCMTWDEPOSITTYPENAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmtwdeposittypename", _tableDef);

         /// <summary>
         /// Declared 5 characters wide in initTableDef, the narrowest column in the table.
         /// </summary>
         public static readonly CharColumn RCMTRANSACTIONCODETYPE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmtransactioncodetype", _tableDef);

         public static readonly CharColumn RCMPAYERID = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmpayerid", _tableDef);

         public static readonly CharColumn RCMPAYORNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmpayorname", _tableDef);

         public static readonly CharColumn RCMUSERINITIALS = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmuserinitials", _tableDef);

         public static readonly IntegerColumn RCMAUTODEACTIVATE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmautodeactivate", _tableDef);

         public static readonly CharColumn RCMDEPOSITCOMMENTS = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmdepositcomments", _tableDef);
         /// <summary>Columns collection of all the columns in this table.</summary>
         public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    RCMTWDEPOSTYPENUM,
                    RCMTWDEPOSITTYPENAME,
                    RCMTRANSACTIONCODETYPE,
                    RCMPAYERID,
                    RCMPAYORNAME,
                    RCMUSERINITIALS,
                    RCMAUTODEACTIVATE,
                    RCMDEPOSITCOMMENTS});
      }

      /// <summary>
      /// Constant values for column names on the rcmtwdeposittype table.
      /// </summary>
      public static class ColumnNames {
         
         /// <summary>
         /// Each constant holds the same text as the name given to its ColumnDefinition and to its
         /// setFieldIfDifferent call. Renaming a column means changing all three places.
         /// </summary>
         public const string RCMTWDEPOSTYPENUM = "rcmtwdepostypenum";

         public const string RCMTWDEPOSITTYPENAME = "rcmtwdeposittypename";

         public const string RCMTRANSACTIONCODETYPE = "rcmtransactioncodetype";

         public const string RCMPAYERID = "rcmpayerid";

         public const string RCMPAYORNAME = "rcmpayorname";

         public const string RCMUSERINITIALS = "rcmuserinitials";

         public const string RCMAUTODEACTIVATE = "rcmautodeactivate";

         public const string RCMDEPOSITCOMMENTS = "rcmdepositcomments";
      }
      
      /// <summary>
      /// Gets or sets the RCMTWDEPOSTYPENUM value.
      /// </summary>
      public long rcmtwdepostypenum {
         get {
            return this._rcmtwdepostypenum;
         }
         set {
            // The name string passed here matches ColumnNames.RCMTWDEPOSTYPENUM. SetMaxnumKey also
            // assigns through this setter.
            setFieldIfDifferent(ref this._rcmtwdepostypenum, value, "rcmtwdepostypenum");
         }
      }
      
      /// <summary>
      /// Starts at Default.ONBASE_DEFAULT_STRING instead of null, as every string field here does,
      /// so a row created in code has a value even for columns it never sets. The column is
      /// declared 50 characters wide, and the setter does not check length.
      /// </summary>
      private string _rcmtwdeposittypename = Default.ONBASE_DEFAULT_STRING;
      
      /// <summary>
      /// Gets or sets the RCMTWDEPOSITTYPENAME value.
      /// </summary>
      public string rcmtwdeposittypename {
         get {
            return this._rcmtwdeposittypename;
         }
         set {
            setFieldIfDifferent(ref this._rcmtwdeposittypename, value, "rcmtwdeposittypename");
         }
      }
      
      private string _rcmtransactioncodetype = Default.ONBASE_DEFAULT_STRING;
      
      /// <summary>
      /// Gets or sets the RCMTRANSACTIONCODETYPE value.
      /// </summary>
      public string rcmtransactioncodetype {
         get {
            return this._rcmtransactioncodetype;
         }
         set {
            setFieldIfDifferent(ref this._rcmtransactioncodetype, value, "rcmtransactioncodetype");
         }
      }
      
      /// <summary>
      /// Declared 20 characters wide in initTableDef.
      /// </summary>
      private string _rcmpayerid = Default.ONBASE_DEFAULT_STRING;
      
      /// <summary>
      /// Gets or sets the RCMPAYERID value.
      /// </summary>
      public string rcmpayerid {
         get {
            return this._rcmpayerid;
         }
         set {
            setFieldIfDifferent(ref this._rcmpayerid, value, "rcmpayerid");
         }
      }
      
      /// <summary>
      /// Declared 60 characters wide in initTableDef.
      /// </summary>
      private string _rcmpayorname = Default.ONBASE_DEFAULT_STRING;
      
      /// <summary>
      /// Gets or sets the RCMPAYORNAME value.
      /// </summary>
      public string rcmpayorname {
         get {
            return this._rcmpayorname;
         }
         set {
            setFieldIfDifferent(ref this._rcmpayorname, value, "rcmpayorname");
         }
      }
      
      /// <summary>
      /// Declared 10 characters wide in initTableDef.
      /// </summary>
      private string _rcmuserinitials = Default.ONBASE_DEFAULT_STRING;
      
      /// <summary>
      /// Gets or sets the RCMUSERINITIALS value.
      /// </summary>
      public string rcmuserinitials {
         get {
            return this._rcmuserinitials;
         }
         set {
            setFieldIfDifferent(ref this._rcmuserinitials, value, "rcmuserinitials");
         }
      }
      
      /// <summary>
      /// Gets or sets the RCMAUTODEACTIVATE value.
      /// </summary>
      public long rcmautodeactivate {
         get {
            return this._rcmautodeactivate;
         }
         set {
            // No range check happens here, so any long value is accepted.
            setFieldIfDifferent(ref this._rcmautodeactivate, value, "rcmautodeactivate");
         }
      }
      
      /// <summary>
      /// The widest character column, declared at 160 characters.
      /// </summary>
      private string _rcmdepositcomments = Default.ONBASE_DEFAULT_STRING;
      
      /// <summary>
      /// Gets or sets the RCMDEPOSITCOMMENTS value.
      /// </summary>
      public string rcmdepositcomments {
         get {
            return this._rcmdepositcomments;
         }
         set {
            setFieldIfDifferent(ref this._rcmdepositcomments, value, "rcmdepositcomments");
         }
      }
      
      /// <summary>
      /// Gets the name of the table.
      /// </summary>
      public static string TableName {
         get {
            // The first read stores the class name, rcmtwdeposittype, which is the same text
            // initTableDef passes to TableDefinition. The two agree only while the class and the
            // table keep the same name.
            if ((_tableName == null)) {
               _tableName = typeof(rcmtwdeposittype).Name;
            }
            return _tableName;
         }
      }
      
      /// <summary>
      /// Overrides InitializeColumns to provide explicit column name to field mapping.
      /// </summary>
      /// <param name="builder">DataObject builder.</param>
      protected override void InitializeColumns(DatabaseColumnBuilder builder) {
         // The anonymous delegate captures this, so each mapper call reads and writes the fields
         // of the instance that registered it. The ref arguments let the mapper write values
         // straight into the private fields, which skips the property setters.
         builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                     objectMapper.MapColumn(ref this._rcmtwdepostypenum, Columns.RCMTWDEPOSTYPENUM);
                     objectMapper.MapColumn(ref this._rcmtwdeposittypename, Columns.RCMTWDEPOSITTYPENAME);
                     objectMapper.MapColumn(ref this._rcmtransactioncodetype, Columns.RCMTRANSACTIONCODETYPE);
                     objectMapper.MapColumn(ref this._rcmpayerid, Columns.RCMPAYERID);
                     objectMapper.MapColumn(ref this._rcmpayorname, Columns.RCMPAYORNAME);
                     objectMapper.MapColumn(ref this._rcmuserinitials, Columns.RCMUSERINITIALS);
                     objectMapper.MapColumn(ref this._rcmautodeactivate, Columns.RCMAUTODEACTIVATE);
                     objectMapper.MapColumn(ref this._rcmdepositcomments, Columns.RCMDEPOSITCOMMENTS);
                 });
      }
      
      /// <summary>
      /// Sets maxnum system field where necessary.
      /// </summary>
      /// <param name="dataSourceName">Name of data source.</param>
      public override void SetMaxnumKey(string dataSourceName) {
         // Example: a new object has key 0, so it receives a generated key. An object loaded with
         // key 42 keeps 42, and a second call after generation changes nothing. Negative keys are
         // also left as they are.
         if ((this.rcmtwdepostypenum == 0)) {
            // The key comes from the legacy counter named by this LegacyKeys member for the given
            // data source, because initTableDef marks the column as not an identity column.
            this.rcmtwdepostypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTreasuryWorkstationDepositTypeNum);
         }
      }
      
      /// <summary>
      /// UseNonStandardKeyGeneration specifies whether unusual key generation or legacy
      /// maxnum key generation should be used for this object. Defaults to false.
      /// </summary>
      public override bool UseNonStandardKeyGeneration {
         get {
            // A constant for every instance of this type. It does not depend on the row's values.
            return false;
         }
      }
      
      internal static TableDefinition initTableDef() {
         // Each column follows the same pattern: a name and data type, an optional character
         // width, the private field name as Property, and the primary, identity and MaxNumKey
         // flags.
         ColumnDefinition rcmtwdepostypenumColumn = new ColumnDefinition("rcmtwdepostypenum", Meldanix.Data.DataType.Integer);
         // This string must match the private field's name exactly. Renaming the field means
         // changing both this string and the MapColumn reference.
         rcmtwdepostypenumColumn.Property = "_rcmtwdepostypenum";
         rcmtwdepostypenumColumn.IsPrimary = true;
         rcmtwdepostypenumColumn.IsIdentity = false;
         // The key column is the only one here with IsPrimary true and a nonzero MaxNumKey. Every
         // other column sets 0.
         rcmtwdepostypenumColumn.MaxNumKey = 1133;
         ColumnDefinition rcmtwdeposittypenameColumn = new ColumnDefinition("rcmtwdeposittypename", Meldanix.Data.DataType.Char, 50);
         rcmtwdeposittypenameColumn.Property = "_rcmtwdeposittypename";
         rcmtwdeposittypenameColumn.IsPrimary = false;
         rcmtwdeposittypenameColumn.IsIdentity = false;
         rcmtwdeposittypenameColumn.MaxNumKey = 0;
         ColumnDefinition rcmtransactioncodetypeColumn = new ColumnDefinition("rcmtransactioncodetype", Meldanix.Data.DataType.Char, 5);
         rcmtransactioncodetypeColumn.Property = "_rcmtransactioncodetype";
         rcmtransactioncodetypeColumn.IsPrimary = false;
         rcmtransactioncodetypeColumn.IsIdentity = false;
         rcmtransactioncodetypeColumn.MaxNumKey = 0;
         ColumnDefinition rcmpayeridColumn = new ColumnDefinition("rcmpayerid", Meldanix.Data.DataType.Char, 20);
         rcmpayeridColumn.Property = "_rcmpayerid";
         rcmpayeridColumn.IsPrimary = false;
         rcmpayeridColumn.IsIdentity = false;
         rcmpayeridColumn.MaxNumKey = 0;
         ColumnDefinition rcmpayornameColumn = new ColumnDefinition("rcmpayorname", Meldanix.Data.DataType.Char, 60);
         rcmpayornameColumn.Property = "_rcmpayorname";
         rcmpayornameColumn.IsPrimary = false;
         rcmpayornameColumn.IsIdentity = false;
         rcmpayornameColumn.MaxNumKey = 0;
         ColumnDefinition rcmuserinitialsColumn = new ColumnDefinition("rcmuserinitials", Meldanix.Data.DataType.Char, 10);
         rcmuserinitialsColumn.Property = "_rcmuserinitials";
         rcmuserinitialsColumn.IsPrimary = false;
         rcmuserinitialsColumn.IsIdentity = false;
         rcmuserinitialsColumn.MaxNumKey = 0;
         ColumnDefinition rcmautodeactivateColumn = new ColumnDefinition("rcmautodeactivate", Meldanix.Data.DataType.Integer);
         rcmautodeactivateColumn.Property = "_rcmautodeactivate";
         rcmautodeactivateColumn.IsPrimary = false;
         rcmautodeactivateColumn.IsIdentity = false;
         rcmautodeactivateColumn.MaxNumKey = 0;
         ColumnDefinition rcmdepositcommentsColumn = new ColumnDefinition("rcmdepositcomments", Meldanix.Data.DataType.Char, 160);
         rcmdepositcommentsColumn.Property = "_rcmdepositcomments";
         rcmdepositcommentsColumn.IsPrimary = false;
         rcmdepositcommentsColumn.IsIdentity = false;
         rcmdepositcommentsColumn.MaxNumKey = 0;
         // A unique index on the key column alone, placed in the same DbSpace.Primary as the
         // table, so two rows cannot share a key.
         IndexDefinition tablerkey1 = new IndexDefinition("rcmtwdeposittype1", new ColumnDefinition[] {
                        rcmtwdepostypenumColumn}, DbSpace.Primary);
         tablerkey1.IsUnique = true;
         // The column array follows the same order as Columns.All and the map delegate. The owning
         // type and the "dranerel" string are passed to TableDefinition unchanged.
         return new TableDefinition("rcmtwdeposittype", new ColumnDefinition[] {
                        rcmtwdepostypenumColumn,
                        rcmtwdeposittypenameColumn,
                        rcmtransactioncodetypeColumn,
                        rcmpayeridColumn,
                        rcmpayornameColumn,
                        rcmuserinitialsColumn,
                        rcmautodeactivateColumn,
                        rcmdepositcommentsColumn}, new IndexDefinition[] {
                        tablerkey1}, DbSpace.Primary, typeof(rcmtwdeposittype), "dranerel");
      }
   }
}
