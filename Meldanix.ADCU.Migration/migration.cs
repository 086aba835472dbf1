/*
 * Maps rows of the migration table, which records each migration by name with a description, the
 * database user, a date and a completed-step number.
 * MigrationManager.ExecuteCreationInitialization adds this table through a new instance. The
 * schema is built once into a static field, the nested Columns class creates its column handles
 * against that field, and InitializeColumns binds each backing field to one handle.
 */
using Meldanix.Data;

namespace Meldanix.ADCU.Migration
{
  /// <summary>   A migration.  This is based on DataObject. It is used to build the Build database and is used to analyse the state of the database during upgrade.</summary>
  internal class migration : DataObject
  {
    /// <summary>
    /// Built once by initTableDef and shared by every instance; reading it from Columns runs this
    /// initializer first, so the handles never see an unset definition.
    /// </summary>
    private static TableDefinition _tableDefinition = initTableDef();
    internal static class Columns
    {
      /// <summary>
      /// These names are the same as those given to the ColumnDefinitions in initTableDef.
      /// </summary>
      internal static readonly CharColumn MIGRATIONNAME = DatabaseColumn.Create<CharColumn>("migrationname", _tableDefinition);
      internal static readonly CharColumn MIGRATIONDESCRIPTION = DatabaseColumn.Create<CharColumn>("migrationdescription", _tableDefinition);
      internal static readonly CharColumn DATABASEUSER = DatabaseColumn.Create<CharColumn>("databaseuser", _tableDefinition);
      internal static readonly DateTimeOffsetColumn MIGRATIONDATE = DatabaseColumn.Create<DateTimeOffsetColumn>("migrationdate", _tableDefinition);
      internal static readonly IntegerColumn STEPCOMPLETED = DatabaseColumn.Create<IntegerColumn>("stepcompleted", _tableDefinition);
    }

    private string _migrationname = string.Empty;
    public string migrationname
    {
      get { return _migrationname; }
      set { base.setFieldIfDifferent(ref _migrationname, value, "migrationname"); }
    }

    private string _migrationdescription = string.Empty;
    public string migrationdescription
    {
      get { return _migrationdescription; }
      set { base.setFieldIfDifferent(ref _migrationdescription, value, "migrationdescription"); }
    }

    private string _databaseuser = string.Empty;
    public string databaseuser
    {
      get { return _databaseuser; }
      set { base.setFieldIfDifferent(ref _databaseuser, value, "databaseuser"); }
    }

    private System.DateTimeOffset _migrationdate = new System.DateTime(1964, 1, 1);
    public System.DateTimeOffset migrationdate
    {
      get { return _migrationdate; }
      set { base.setFieldIfDifferent(ref _migrationdate, value, "migrationdate"); }
    }

    /// <summary>
    /// The default of 0 equals MigrationStatus.InitiatedMigration.
    /// </summary>
    private long _stepcompleted;
    public long stepcompleted
    {
      get { return _stepcompleted; }
      set { base.setFieldIfDifferent(ref _stepcompleted, value, "stepcompleted"); }
    }



    /// <summary>
    /// Standard key generation applies; the primary key is the migration name, which is not an
    /// identity column.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    #region DataObject implementation
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Fields are passed by reference, so the mapper can read and write the backing fields
      // directly, bypassing the setFieldIfDifferent calls in the setters.
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn(ref this._migrationname, Columns.MIGRATIONNAME);
        objectMapper.MapColumn(ref this._migrationdescription, Columns.MIGRATIONDESCRIPTION);
        objectMapper.MapColumn(ref this._databaseuser, Columns.DATABASEUSER);
        objectMapper.MapColumn(ref this._migrationdate, Columns.MIGRATIONDATE);
        objectMapper.MapColumn(ref this._stepcompleted, Columns.STEPCOMPLETED);
      });
    }

    internal static TableDefinition initTableDef()
    {
      // The name is a 255-character column and the sole primary key; Property refers to the
      // private backing field, not the public property.
      ColumnDefinition cdef0 = new Meldanix.Data.ColumnDefinition("migrationname", Data.DataType.C, 255);
      cdef0.Property = "_migrationname";
      cdef0.IsPrimary = true;
      cdef0.IsIdentity = false;
      cdef0.MaxNumKey = 0;

      ColumnDefinition cdef1 = new Meldanix.Data.ColumnDefinition("migrationdescription", Data.DataType.C, 1000);
      cdef1.Property = "_migrationdescription";
      cdef1.IsPrimary = false;
      cdef1.IsIdentity = false;
      cdef1.MaxNumKey = 0;

      ColumnDefinition cdef2 = new Meldanix.Data.ColumnDefinition("databaseuser", Data.DataType.C, 150);
      cdef2.Property = "_databaseuser";
      cdef2.IsPrimary = false;
      cdef2.IsIdentity = false;
      cdef2.MaxNumKey = 0;

      ColumnDefinition cdef3 = new Meldanix.Data.ColumnDefinition("migrationdate", Data.DataType.D);
      cdef3.Property = "_migrationdate";
      cdef3.IsPrimary = false;
      cdef3.IsIdentity = false;
      cdef3.MaxNumKey = 0;

      ColumnDefinition cdef4 = new Meldanix.Data.ColumnDefinition("stepcompleted", Data.DataType.I);
      cdef4.Property = "_stepcompleted";
      cdef4.IsPrimary = false;
      cdef4.IsIdentity = false;
      cdef4.MaxNumKey = 0;




      // Unique index on the name alone, so two rows cannot share a migration name.
      IndexDefinition idx0 = new Meldanix.Data.IndexDefinition("migration1",
                                new ColumnDefinition[] { cdef0 },
                                DbSpace.Default);
      idx0.IsUnique = true;

      // Second index pairing the name with the completed step.
      IndexDefinition idx1 = new Meldanix.Data.IndexDefinition("migration2",
                                new ColumnDefinition[] { cdef0, cdef4 },
                                DbSpace.Default);


      // Columns and indexes are listed in the order declared above, and the definition is tied
      // back to this class by type.
      return new TableDefinition(  "migration",
                        new ColumnDefinition[] { cdef0, cdef1, cdef2, cdef3, cdef4 },
                        new IndexDefinition[] {idx0, idx1 },
                        DbSpace.Default,
                        typeof(migration),
                        "dranerel");
    }
    #endregion

    /// <summary>
    /// Does nothing for any data source, matching the MaxNumKey of 0 set on every column.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) { }

    /// <summary>
    /// Returns the static definition, so all instances report the same object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDefinition;
    }

    internal TableDefinition TableDefinition { get { return _tableDefinition; } }
  }}
