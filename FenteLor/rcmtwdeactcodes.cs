using System;
using Meldanix.Data;
using FenteLor.Common;

// generated
// OnBase Classic schema version 23.1.465.3

namespace FenteLor {
   
   /// <summary>
   /// A rcmtwdeactcodes object represents a row in the rcmtwdeactcodes table.
   /// </summary>
   [Serializable]
   public sealed class rcmtwdeactcodes : DataObject {
      
      /// <summary>
      /// Initializes a new instance of the <see cref="T:FenteLor.rcmtwdeactcodes" /> class.
      /// </summary>
      public rcmtwdeactcodes() {
      }
      
      /// <summary>
      /// The Columns class below reads this field from its own static initializers, so initTableDef
      /// must never touch Columns. If it did, Columns would initialize while this field is still
      /// null and capture a null definition.
      /// </summary>
      [NonSerialized()]
      private static TableDefinition _tableDef = initTableDef();
      
      /// <summary>
      /// Starts at zero, and SetMaxnumKey treats zero as "no key yet", so a new row gets a
      /// generated key on first save.
      /// </summary>
      private long _deactivatedcodnum;
      
      private long _dcdrequirescomments;
      
      private long _dcdsystemuseonly;
      
      private long _dcdtype;
      
      private long _active;
      
      private static string _tableName;
      
      /// <summary>
      /// Gets the database table definition that describes the data stored in this
      /// object.
      /// </summary>
      protected internal override TableDefinition GetTableDefinition() {
         return _tableDef;
      }
      
      /// <summary>
      /// Contstant values for columns on the rcmtwdeactcodes table.
      /// </summary>
      public static class Columns {

         /// <summary>
         /// Each column is resolved against _tableDef. The name string must match a
         /// ColumnDefinition name in initTableDef exactly, or the lookup has nothing to bind to.
         /// </summary>
         public static readonly IntegerColumn DEACTIVATEDCODNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("deactivatedcodnum", _tableDef);

         public static readonly CharColumn DEACTCODEDESCRIPTION = DatabaseColumn.Create<Meldanix.Data.CharColumn>("deactcodedescription", _tableDef);

         public static readonly IntegerColumn DCDREQUIRESCOMMENTS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dcdrequirescomments", _tableDef);

         public static readonly IntegerColumn DCDSYSTEMUSEONLY = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dcdsystemuseonly", _tableDef);

         public static readonly IntegerColumn DCDTYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dcdtype", _tableDef);

         /// <summary>
         /// All lists the columns in the same order as the TableDefinition, so code that walks both
         /// in step stays aligned.
         /// </summary>
         public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("active", _tableDef);
         /// <summary>Columns collection of all the columns in this table.</summary>
         public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    DEACTIVATEDCODNUM,
                    DEACTCODEDESCRIPTION,
                    DCDREQUIRESCOMMENTS,
                    DCDSYSTEMUSEONLY,
                    DCDTYPE,
                    ACTIVE});
      }

      /// <summary>
      /// Constant values for column names on the rcmtwdeactcodes table.
      /// </summary>
      public static class ColumnNames {
         
         /// <summary>
         /// These constants repeat the literals used in Columns and initTableDef. Renaming a column
         /// means changing all three places together.
         /// </summary>
         public const string DEACTIVATEDCODNUM = "deactivatedcodnum";

         public const string DEACTCODEDESCRIPTION = "deactcodedescription";

         public const string DCDREQUIRESCOMMENTS = "dcdrequirescomments";

         public const string DCDSYSTEMUSEONLY = "dcdsystemuseonly";

         public const string DCDTYPE = "dcdtype";

         public const string ACTIVE = "active";
      }
      
      /// <summary>
      /// Gets or sets the DEACTIVATEDCODNUM value.
      /// </summary>
      public long deactivatedcodnum {
         get {
            return this._deactivatedcodnum;
         }
         set {
            // The column name passed here is what the change is recorded under. A copy-pasted
            // wrong name would flag a different column.
            setFieldIfDifferent(ref this._deactivatedcodnum, value, "deactivatedcodnum");
         }
      }
      
      /// <summary>
      /// String fields start from the shared default instead of null, so an unmapped or never-set
      /// description still has the standard empty value.
      /// </summary>
      private string _deactcodedescription = Default.ONBASE_DEFAULT_STRING;
      
      /// <summary>
      /// Gets or sets the DEACTCODEDESCRIPTION value.
      /// </summary>
      public string deactcodedescription {
         get {
            return this._deactcodedescription;
         }
         set {
            setFieldIfDifferent(ref this._deactcodedescription, value, "deactcodedescription");
         }
      }
      
      /// <summary>
      /// Gets or sets the DCDREQUIRESCOMMENTS value.
      /// </summary>
      public long dcdrequirescomments {
         get {
            return this._dcdrequirescomments;
         }
         set {
            setFieldIfDifferent(ref this._dcdrequirescomments, value, "dcdrequirescomments");
         }
      }
      
      /// <summary>
      /// Gets or sets the DCDSYSTEMUSEONLY value.
      /// </summary>
      public long dcdsystemuseonly {
         get {
            return this._dcdsystemuseonly;
         }
         set {
            setFieldIfDifferent(ref this._dcdsystemuseonly, value, "dcdsystemuseonly");
         }
      }
      
      /// <summary>
      /// Gets or sets the DCDTYPE value.
      /// </summary>
      public long dcdtype {
         get {
            return this._dcdtype;
         }
         set {
            setFieldIfDifferent(ref this._dcdtype, value, "dcdtype");
         }
      }
      
      /// <summary>
      /// Gets or sets the ACTIVE value.
      /// </summary>
      public long active {
         get {
            return this._active;
         }
         set {
            setFieldIfDifferent(ref this._active, value, "active");
         }
      }
      
      /// <summary>
      /// Gets the name of the table.
      /// </summary>
      public static string TableName {
         get {
            // Lazy caching without a lock is harmless here, because any racing threads compute the
            // same string. The result is the class name, so renaming the class changes this value.
            if ((_tableName == null)) {
               _tableName = typeof(rcmtwdeactcodes).Name;
            }
            return _tableName;
         }
      }
      
      /// <summary>
      /// Overrides InitializeColumns to provide explicit column name to field mapping.
      /// </summary>
      /// <param name="builder">DataObject builder.</param>
      protected override void InitializeColumns(DatabaseColumnBuilder builder) {
         // Each field is passed by ref against its typed column. A long field must pair with an
         // IntegerColumn and a string field with a CharColumn. Dropping a line leaves that field
         // unread and unwritten by the mapper.
         builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                     objectMapper.MapColumn(ref this._deactivatedcodnum, Columns.DEACTIVATEDCODNUM);
                     objectMapper.MapColumn(ref this._deactcodedescription, Columns.DEACTCODEDESCRIPTION);
                     objectMapper.MapColumn(ref this._dcdrequirescomments, Columns.DCDREQUIRESCOMMENTS);
                     objectMapper.MapColumn(ref this._dcdsystemuseonly, Columns.DCDSYSTEMUSEONLY);
                     objectMapper.MapColumn(ref this._dcdtype, Columns.DCDTYPE);
                     objectMapper.MapColumn(ref this._active, Columns.ACTIVE);
                 });
      }
      
      /// <summary>
      /// Sets maxnum system field where necessary.
      /// </summary>
      /// <param name="dataSourceName">Name of data source.</param>
      public override void SetMaxnumKey(string dataSourceName) {
         // Only a zero key is replaced, so a caller-supplied or already-loaded key is kept.
         // Calling this twice does not allocate a second key.
         if ((this.deactivatedcodnum == 0)) {
            // The generated key comes from the legacy counter named by
            // LegacyKeys.DeactivatedCodeNum for this data source, not from the database. The
            // column is not an identity column.
            // The value is assigned through the property, not the field, so the new key goes
            // through setFieldIfDifferent like any other change.
            this.deactivatedcodnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DeactivatedCodeNum);
         }
      }
      
      /// <summary>
      /// UseNonStandardKeyGeneration specifies whether unusual key generation or legacy
      /// maxnum key generation should be used for this object. Defaults to false.
      /// </summary>
      public override bool UseNonStandardKeyGeneration {
         get {
            // Returning false keeps this table on the legacy maxnum path that SetMaxnumKey
            // implements.
            return false;
         }
      }
      
      internal static TableDefinition initTableDef() {
         ColumnDefinition deactivatedcodnumColumn = new ColumnDefinition("deactivatedcodnum", Meldanix.Data.DataType.Integer);
         // Property must name the private backing field exactly. It is a plain string, so renaming
         // the field will not update it.
         deactivatedcodnumColumn.Property = "_deactivatedcodnum";
         // This is the only primary column. Together with the unique index below, it makes
         // deactivatedcodnum the row identity.
         deactivatedcodnumColumn.IsPrimary = true;
         deactivatedcodnumColumn.IsIdentity = false;
         // Only the key column carries a nonzero MaxNumKey. Every other column uses 0, meaning no
         // counter is attached.
         deactivatedcodnumColumn.MaxNumKey = 1036;
         // The description is a Char column with a width of 255.
         ColumnDefinition deactcodedescriptionColumn = new ColumnDefinition("deactcodedescription", Meldanix.Data.DataType.Char, 255);
         deactcodedescriptionColumn.Property = "_deactcodedescription";
         deactcodedescriptionColumn.IsPrimary = false;
         deactcodedescriptionColumn.IsIdentity = false;
         deactcodedescriptionColumn.MaxNumKey = 0;
         ColumnDefinition dcdrequirescommentsColumn = new ColumnDefinition("dcdrequirescomments", Meldanix.Data.DataType.Integer);
         dcdrequirescommentsColumn.Property = "_dcdrequirescomments";
         dcdrequirescommentsColumn.IsPrimary = false;
         dcdrequirescommentsColumn.IsIdentity = false;
         dcdrequirescommentsColumn.MaxNumKey = 0;
         ColumnDefinition dcdsystemuseonlyColumn = new ColumnDefinition("dcdsystemuseonly", Meldanix.Data.DataType.Integer);
         dcdsystemuseonlyColumn.Property = "_dcdsystemuseonly";
         dcdsystemuseonlyColumn.IsPrimary = false;
         dcdsystemuseonlyColumn.IsIdentity = false;
         dcdsystemuseonlyColumn.MaxNumKey = 0;
         ColumnDefinition dcdtypeColumn = new ColumnDefinition("dcdtype", Meldanix.Data.DataType.Integer);
         dcdtypeColumn.Property = "_dcdtype";
         dcdtypeColumn.IsPrimary = false;
         dcdtypeColumn.IsIdentity = false;
         dcdtypeColumn.MaxNumKey = 0;
         ColumnDefinition activeColumn = new ColumnDefinition("active", Meldanix.Data.DataType.Integer);
         activeColumn.Property = "_active";
         activeColumn.IsPrimary = false;
         activeColumn.IsIdentity = false;
         activeColumn.MaxNumKey = 0;
         // The unique index covers only the key, so duplicate descriptions are not blocked here.
         IndexDefinition tablerkey1 = new IndexDefinition("rcmtwdeactcodes1", new ColumnDefinition[] {
                        deactivatedcodnumColumn}, DbSpace.Primary);
         tablerkey1.IsUnique = true;
         // The column array order must match Columns.All. The type argument ties the definition
         // back to this class for materializing rows.
         return new TableDefinition("rcmtwdeactcodes", new ColumnDefinition[] {
                        deactivatedcodnumColumn,
                        deactcodedescriptionColumn,
                        dcdrequirescommentsColumn,
                        dcdsystemuseonlyColumn,
                        dcdtypeColumn,
                        activeColumn}, new IndexDefinition[] {
                        tablerkey1}, DbSpace.Primary, typeof(rcmtwdeactcodes), "dranerel");
      }
   }
}
