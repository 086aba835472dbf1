/*
 * Maps rows of the lbexfieldupdate table onto a record with four fields, a generated key plus the
 * field number, the new value and the exception number. One static table definition, built by
 * initTableDef when the type is initialized, is shared by every instance, and the column handles
 * in Columns are resolved by name against it. Loading writes the fields through the map action,
 * while code that changes a value goes through the property setters and setFieldIfDifferent.
 * SetMaxnumKey fills the primary key from the legacy counter only when it is still zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// Record holding one corrected field value for an exception. exceptinfonum ties it to the
  /// exception and exceptfieldnum to the field; both are indexed separately.
  /// </summary>
  [Serializable]
  public sealed class lbexfieldupdate : DataObject
  {
    /// <summary>
    /// Primary key; zero means no key has been assigned yet, which is the case SetMaxnumKey checks
    /// for.
    /// </summary>
    private long _exfieldupdatenum;
    private long _exceptfieldnum;
    /// <summary>
    /// Starts at the schema default string so an unset value still maps.
    /// </summary>
    private string _newvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _exceptinfonum;
    /// <summary>
    /// Filled lazily by TableName from the type name.
    /// </summary>
    private static string _tableName;

    protected internal override TableDefinition GetTableDefinition()
    {
      // Every instance returns the same static definition instead of holding its own copy.
      return lbexfieldupdate._tableDef;
    }

    public static class Columns
    {
      /// <summary>
      /// Each handle looks itself up in _tableDef by name, so these strings must match the names in
      /// initTableDef exactly.
      /// </summary>
      public static readonly IntegerColumn EXFIELDUPDATENUM = DatabaseColumn.Create<IntegerColumn>("exfieldupdatenum", lbexfieldupdate._tableDef);
      public static readonly IntegerColumn EXCEPTFIELDNUM = DatabaseColumn.Create<IntegerColumn>("exceptfieldnum", lbexfieldupdate._tableDef);
      public static readonly CharColumn NEWVALUE = DatabaseColumn.Create<CharColumn>("newvalue", lbexfieldupdate._tableDef);
      public static readonly IntegerColumn EXCEPTINFONUM = DatabaseColumn.Create<IntegerColumn>("exceptinfonum", lbexfieldupdate._tableDef);
      /// <summary>
      /// All follows the column definition order; keep the two in step when a column is added.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>) new DatabaseColumn[] { lbexfieldupdate.Columns.EXFIELDUPDATENUM, lbexfieldupdate.Columns.EXCEPTFIELDNUM, lbexfieldupdate.Columns.NEWVALUE, lbexfieldupdate.Columns.EXCEPTINFONUM });
    }

    public static class ColumnNames
    {
      /// <summary>
      /// These constants must stay equal to the names used in Columns and initTableDef.
      /// </summary>
      public const string EXFIELDUPDATENUM = "exfieldupdatenum";
      public const string EXCEPTFIELDNUM = "exceptfieldnum";
      public const string NEWVALUE = "newvalue";
      public const string EXCEPTINFONUM = "exceptinfonum";
    }

    public long exfieldupdatenum
    {
      get
      {
        return this._exfieldupdatenum;
      }
      set
      {
        // Going through setFieldIfDifferent lets the base class see the change under the column
        // name, which a direct field write would bypass.
        this.setFieldIfDifferent<long>(ref this._exfieldupdatenum, value, "exfieldupdatenum");
      }
    }

    public long exceptfieldnum
    {
      get
      {
        return this._exceptfieldnum;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._exceptfieldnum, value, "exceptfieldnum");
      }
    }

    public string newvalue
    {
      get
      {
        return this._newvalue;
      }
      set
      {
        this.setFieldIfDifferent<string>(ref this._newvalue, value, "newvalue");
      }
    }

    public long exceptinfonum
    {
      get
      {
        return this._exceptinfonum;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._exceptinfonum, value, "exceptinfonum");
      }
    }

    public static string TableName
    {
      get
      {
        // Falls back to the type name, so renaming the class renames the table. The lazy set is
        // not locked, but every thread computes the same string.
        if (lbexfieldupdate._tableName == null)
          lbexfieldupdate._tableName = typeof (lbexfieldupdate).Name;
        return lbexfieldupdate._tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The mapper gets each field by reference, so loading writes the fields directly and skips
      // the property setters.
      builder.SetMapAction((Action<IDataObjectMapper>) (objectMapper =>
      {
        objectMapper.MapColumn(ref this._exfieldupdatenum, lbexfieldupdate.Columns.EXFIELDUPDATENUM);
        objectMapper.MapColumn(ref this._exceptfieldnum, lbexfieldupdate.Columns.EXCEPTFIELDNUM);
        objectMapper.MapColumn(ref this._newvalue, lbexfieldupdate.Columns.NEWVALUE);
        objectMapper.MapColumn(ref this._exceptinfonum, lbexfieldupdate.Columns.EXCEPTINFONUM);
      }));
    }

    /// <summary>
    /// Assigns a key from the legacy counter only while exfieldupdatenum is still zero, so a record
    /// keeps a key it already has.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      if (this.exfieldupdatenum != 0L)
        return;
      // The key comes from the shared legacy counter for this table rather than from the database,
      // which is why IsIdentity is false on the key column.
      this.exfieldupdatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LBExFieldUpdate);
    }

    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Column positions matter: the indexes below take columns[1] and columns[3] by position.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] columns = new ColumnDefinition[4]
      {
        new ColumnDefinition("exfieldupdatenum", DataType.Integer)
        {
          // Property names the private field, not the public property, so it must track field
          // renames.
          Property = "_exfieldupdatenum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 128
        },
        new ColumnDefinition("exceptfieldnum", DataType.Integer)
        {
          Property = "_exceptfieldnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("newvalue", DataType.Char, 250L)
        {
          Property = "_newvalue",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("exceptinfonum", DataType.Integer)
        {
          Property = "_exceptinfonum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        }
      };
      // columns[1] is exceptfieldnum and columns[3] is exceptinfonum. Each index covers one
      // column, so a query on both uses only one of them.
      IndexDefinition[] indexes = new IndexDefinition[2]
      {
        new IndexDefinition("lbexfieldupdate1", new ColumnDefinition[] { columns[1] }, DbSpace.Space1),
        new IndexDefinition("lbexfieldupdate2", new ColumnDefinition[] { columns[3] }, DbSpace.Space1)
      };
      // The table and both of its indexes are placed in Space1.
      return new TableDefinition(lbexfieldupdate.TableName, columns, indexes, DbSpace.Space1, typeof (lbexfieldupdate), "dranerel");
    }

    /// <summary>
    /// Built once during static initialization and returned by GetTableDefinition for every
    /// instance.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = lbexfieldupdate.initTableDef();
  }
}
