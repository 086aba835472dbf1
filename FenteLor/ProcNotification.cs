/*
 * Maps a single database table of processor notifications, each a numeric key and a name of up to
 * 64 characters, onto a DataObject. A static TableDefinition built by initTableDef describes the
 * two columns and a unique index on the key, and the nested Columns class builds its column
 * objects from that same definition. InitializeColumns binds the backing fields to those columns,
 * and SetMaxnumKey fills in the key before a new record is stored.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable]
  public sealed class procnotification : DataObject
  {
    #region Table Definition
    /// <summary>
    /// Assigned by initTableDef when the type is first initialized; GetTableDefinition and every
    /// column in the nested Columns class read this one instance.
    /// </summary>
    [NonSerialized]
    static private TableDefinition _tableDef = initTableDef();
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    #endregion
    #region Property
    private long _procnotifnum;
    public long procnotifnum
    {
      get
      {
        return _procnotifnum;
      }
      set
      {
        setFieldIfDifferent(ref _procnotifnum, value, nameof(procnotifnum));
      }
    }

    /// <summary>
    /// Starts at Default.ONBASE_DEFAULT_STRING rather than null, so a record whose name was never
    /// set still has a value for the column.
    /// </summary>
    private string _procnotifname = Default.ONBASE_DEFAULT_STRING;
    public string procnotifname
    {
      get
      {
        return _procnotifname;
      }
      set
      {
        setFieldIfDifferent(ref _procnotifname, value, nameof(procnotifname));
      }
    }

    static private string _tableName;
    /// <summary>
    /// Computes the type name once and caches it, giving "procnotification", the same string
    /// initTableDef passes as the table name.
    /// </summary>
    static public string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(procnotification).Name;
        }
        return _tableName;
      }
    }
    #endregion
    #region Init Columns
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Fields are passed by ref, so any value the mapper stores goes straight into the field
      // without going through the property setter.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _procnotifnum, Columns.PROCNOTIFNUM);
        objectMapper.MapColumn(ref _procnotifname, Columns.PROCNOTIFNAME);
      });
    }
    #endregion
    /// <summary>
    /// Only a zero key is replaced. If procnotifnum is 0, a key is drawn from KeyGenerator for
    /// dataSourceName under LegacyKeys.ProcessorNotificationNum; if it is already 17, it stays 17.
    /// A repeated call therefore keeps the key already assigned.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      if (procnotifnum == 0)
      {
        procnotifnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ProcessorNotificationNum);
      }
    }

    public override bool UseNonStandardKeyGeneration => false;

#region initTableDef()
    /// <summary>
    /// The order of colDef matters, because the index below picks the key column as colDef[0].
    /// </summary>
    static internal TableDefinition initTableDef()
    {
      ColumnDefinition[] colDef = new ColumnDefinition[]
      {
        new ColumnDefinition(ColumnNames.PROCNOTIFNUM, DataType.Integer)
        {
          Property = nameof(_procnotifnum),
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 895,
        },

        new ColumnDefinition(ColumnNames.PROCNOTIFNAME, DataType.Char, 64)
        {
          Property = nameof(_procnotifname),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
      }
      ;

      // A unique index named "procnotification1" on procnotifnum alone, so no two rows may share a
      // key.
      IndexDefinition[] indexDef = new IndexDefinition[1]
      {
        new IndexDefinition(nameof(procnotification) + "1", new ColumnDefinition[] { colDef[0] }, /*space*/DbSpace.Default) { IsUnique = true },
      }
      ;

      return new TableDefinition(nameof(procnotification), colDef, indexDef, DbSpace.Default, typeof(procnotification), "dranerel");
    }
    #endregion

    #region Column Names and Columns

    public static class Columns
    {
      #region Column Definitions

      /// <summary>
      /// Each column is found in _tableDef by name, so the ColumnNames constants must match the
      /// names used in initTableDef.
      /// </summary>
      public static readonly IntegerColumn PROCNOTIFNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROCNOTIFNUM, _tableDef);
      public static readonly CharColumn PROCNOTIFNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PROCNOTIFNAME, _tableDef);
      #endregion

      #region All Columns

      public static readonly AllColumns All = DatabaseColumn.Create(
          PROCNOTIFNUM,
          PROCNOTIFNAME
          );
      #endregion
    }

    public static class ColumnNames
    {
      public const string PROCNOTIFNUM = "procnotifnum";
      public const string PROCNOTIFNAME = "procnotifname";
    }

    #endregion
  }
}
