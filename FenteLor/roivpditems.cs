/*
 * Maps one row of roivpditems, an item number, a user number and a date added, to an object, with
 * the same static table definition and field-mapping pattern as the other two classes. Unlike them
 * it declares no primary key and no unique index, and SetMaxnumKey does nothing, so rows are
 * written with whatever itemnum and usernum the caller sets.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
[Serializable()]
public sealed class roivpditems : DataObject
{
    /// <summary>
    /// Columns for the roivpditems table.
    /// </summary>
    public static class Columns
    {
        /// <summary>
        /// Creating these handles reads _tableDef, which forces initTableDef to run first.
        /// </summary>
        public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
        public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
        public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEADDED, _tableDef);
        public static readonly AllColumns All = DatabaseColumn.Create(ITEMNUM, USERNUM, DATEADDED);
    }
    /// <summary>
    /// Column names for the roivpditems table.
    /// </summary>
    public static class ColumnNames
    {
        public const string ITEMNUM = "itemnum";
        public const string USERNUM = "usernum";
        public const string DATEADDED = "dateadded";
    }
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    long _itemnum;
    long _usernum;
    /// <summary>
    /// dateadded starts at the shared default datetime from Common.Default; both numbers start at
    /// zero and nothing in this class fills them.
    /// </summary>
    DateTime _dateadded = Common.Default.ONBASE_DEFAULT_DATETIME;
    static string _tableName;

    public long itemnum
    {
        get
        {
            return _itemnum;
        }
        set
        {
            this.setFieldIfDifferent(ref _itemnum, value, "itemnum");
        }
    }
    public long usernum
    {
        get
        {
            return _usernum;
        }
        set
        {
            this.setFieldIfDifferent(ref _usernum, value, "usernum");
        }
    }
    public DateTime dateadded
    {
        get
        {
            return _dateadded;
        }
        set
        {
            this.setFieldIfDifferent(ref _dateadded, value, "dateadded");
        }
    }

    /// <summary>
    /// The table this object contains data for.
    /// </summary>
    public static string TableName
    {
        get
        {
            if (_tableName == null)
            {
                _tableName = typeof (roivpditems).Name;
            }
            return _tableName; 
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction((objectMapper) => {
            objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
            objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
            objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
        });
    }

    /// <summary>
    /// Does nothing: no column here is primary or has a nonzero MaxNumKey, so a zero itemnum or
    /// usernum is kept as zero rather than replaced.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration 
    {
        get
        {
            return false;
        }
    }

    internal static TableDefinition initTableDef()
    {
        var columns = new ColumnDefinition[]
        {
            new ColumnDefinition(roivpditems.ColumnNames.ITEMNUM, DataType.INTEGER)
            {
                // No column is marked primary and no index below is unique, so this definition by
                // itself does not stop two rows with the same itemnum, usernum and dateadded.
                Property = "_itemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(roivpditems.ColumnNames.USERNUM, DataType.INTEGER)
            {
                Property = "_usernum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(roivpditems.ColumnNames.DATEADDED, DataType.DATETIME)
            {
                Property = "_dateadded",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
        };

        // The index names do not follow column order: roivpditems1 covers columns[1], usernum, and
        // roivpditems2 covers columns[0], itemnum; both are single-column and non-unique.
        var indexes = new IndexDefinition[]
        {
            new IndexDefinition("roivpditems1", new ColumnDefinition[]{columns[1]}, DbSpace.DRANEREL_DYNAMIC_CIM),
            new IndexDefinition("roivpditems2", new ColumnDefinition[]{columns[0]}, DbSpace.DRANEREL_DYNAMIC_CIM),
        };

          return new TableDefinition("roivpditems",
          columns,
          indexes,
          DbSpace.DRANEREL_DYNAMIC_CIM,
          typeof(roivpditems),
          "dranerel");
    }

    public roivpditems()
    {
    }
}
}
