/*
 * Maps rows of the pmlocation table, a numbered location with a name and a flags value, to an
 * object whose primary key can be filled from a legacy key sequence. initTableDef builds the
 * single definition that Columns and GetTableDefinition share. InitializeColumns binds the three
 * private fields by reference. SetMaxnumKey assigns pmlocationnum only while it is still zero.
 */
using System;

using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor {
  
  [Serializable()]
  public sealed class pmlocation : Meldanix.Data.DataObject {
    public static class Columns {
      public static readonly IntegerColumn PMLOCATIONNUM = DatabaseColumn.Create<IntegerColumn>("pmlocationnum", _tableDef);
      public static readonly CharColumn PMLOCATIONNAME = DatabaseColumn.Create<CharColumn>("pmlocationname", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PMLOCATIONNUM, PMLOCATIONNAME, FLAGS });
    }

    public static class ColumnNames {
      public const string PMLOCATIONNUM = "pmlocationnum";
      public const string PMLOCATIONNAME = "pmlocationname";
      public const string FLAGS = "flags";
    }

    protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    private long _pmlocationnum;
    /// <summary>
    /// Starts at the shared default string from FenteLor.Common.Default, not null, and initTableDef
    /// gives the column a length of 100.
    /// </summary>
    private string _pmlocationname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _flags;

    public pmlocation() {
    }
    [System.NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();

    private static string _tableName;

    public long pmlocationnum {
      get { return _pmlocationnum; }
      set { setFieldIfDifferent(ref _pmlocationnum, value, nameof(pmlocationnum)); }
    }

    public string pmlocationname {
      get { return _pmlocationname; }
      set { setFieldIfDifferent(ref _pmlocationname, value, nameof(pmlocationname)); }
    }

    public long flags {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
    }

    public static string TableName {
      get {
        if (_tableName == null) {
          _tableName = typeof(pmlocation).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
          objectMapper.MapColumn(ref this._pmlocationnum, Columns.PMLOCATIONNUM);
          objectMapper.MapColumn(ref this._pmlocationname, Columns.PMLOCATIONNAME);
          objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// Zero means no key yet. A new object with pmlocationnum 0 receives a value from KeyGenerator
    /// for the named data source, while one already set to, say, 42 keeps 42. The new key is
    /// assigned through the property, so it passes through setFieldIfDifferent like any other
    /// change.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName){
      if (this.pmlocationnum == 0) {
        this.pmlocationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PlatterManagementLocationNum);
      }
    }

    public override bool UseNonStandardKeyGeneration { get { return false; } }

    internal static Meldanix.Data.TableDefinition initTableDef() {

      Meldanix.Data.ColumnDefinition[] coldefs = new Meldanix.Data.ColumnDefinition[3];

      Meldanix.Data.ColumnDefinition coldef;

      // This is the only primary column and the only one with a non-zero MaxNumKey. The unique
      // index pmlocation1 below also covers just this column.
      coldef = new Meldanix.Data.ColumnDefinition("pmlocationnum", Meldanix.Data.DataType.Int64);
      coldef.Property = "_pmlocationnum";
      coldef.IsPrimary = true;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 1185;
      coldefs[0] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("pmlocationname", Meldanix.Data.DataType.Char, 100L);
      coldef.Property = "_pmlocationname";
      coldef.IsPrimary = false;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[1] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Int64);
      coldef.Property = "_flags";
      coldef.IsPrimary = false;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[2] = coldef;

      Meldanix.Data.IndexDefinition[] indexdefs = new IndexDefinition[1];
      // Both the index and the table are placed in DbSpace.system, while pmjoblock and
      // portfoliocontent use DbSpace.shared.
      indexdefs[0] = new Meldanix.Data.IndexDefinition("pmlocation1", new ColumnDefinition[] { coldefs[0] }, Meldanix.Data.DbSpace.system);
      indexdefs[0].IsUnique = true;
      

      return new Meldanix.Data.TableDefinition("pmlocation", coldefs, indexdefs, Meldanix.Data.DbSpace.system, typeof(FenteLor.pmlocation), "dranerel");
    }
  }
}
