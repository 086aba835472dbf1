/*
 * Maps rows of the idptokendata table, where one obblobnum can own several rows told apart by
 * seqnum, each holding up to 64000 characters in obblobdata. The static TableDefinition built by
 * initTableDef marks no column as primary and indexes the pair obblobnum and seqnum. SetMaxnumKey
 * does nothing, so both numbers keep whatever the caller assigns, or 0 if none.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
[Serializable]
public sealed class idptokendata: DataObject
{
    private long _obblobnum;
    private long _seqnum;
    /// <summary>
    /// Holds one piece of data in a varchar column of length 64000.
    /// </summary>
    private string _obblobdata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
    public long obblobnum
    {
        get { return _obblobnum; }
        set { setFieldIfDifferent(ref _obblobnum, value, ColumnNames.OBBLOBNUM); }
    }
    /// <summary>
    /// Sequence number when data spans multiple rows
    /// </summary>
    public long seqnum
    {
        get { return _seqnum; }
        set { setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
    }
    public string obblobdata
    {
        get { return _obblobdata; }
        set { setFieldIfDifferent(ref _obblobdata, value, ColumnNames.OBBLOBDATA); }
    }

    private static string _tableName;
    public static string TableName
    {
        get
        {
            if (_tableName == null)
            {
                // Gives "idptokendata", matching the table name in initTableDef.
                _tableName = (typeof(idptokendata)).Name;
            }
            return _tableName;
        }
    }
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // Binds the three fields by reference in the order of the column array.
        builder.SetMapAction((IDataObjectMapper objectMapper) =>
        {
            objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
            objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
        });
    }
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    public static class Columns
    {
        /// <summary>
        /// Created from the shared _tableDef, like the helpers in the other two classes.
        /// </summary>
        public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBBLOBNUM, _tableDef);
        public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
        public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>(ColumnNames.OBBLOBDATA, _tableDef);
        public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn> {
            OBBLOBNUM, SEQNUM, OBBLOBDATA });
    }
    public static class ColumnNames
    {
        /// <summary>
        /// Must stay the same text as the literals in initTableDef.
        /// </summary>
        public const string OBBLOBNUM = "obblobnum";
        public const string SEQNUM = "seqnum";
        public const string OBBLOBDATA = "obblobdata";
    }
    internal static TableDefinition initTableDef()
    {
        ColumnDefinition[] columns = new ColumnDefinition[3];
        columns[0] = new ColumnDefinition("obblobnum", DataType.intcol);
        columns[0].Property = "_obblobnum";
        // No column here is marked primary, so this table has no key column of its own.
        columns[0].IsPrimary = false;
        columns[0].IsIdentity = false;
        columns[0].MaxNumKey = 0;
        columns[1] = new ColumnDefinition("seqnum", DataType.intcol);
        columns[1].Property = "_seqnum";
        columns[1].IsPrimary = false;
        columns[1].IsIdentity = false;
        columns[1].MaxNumKey = 0;
        // The only varchar column in these tables; it holds up to 64000 characters, not a fixed
        // length.
        columns[2] = new ColumnDefinition("obblobdata", DataType.varcharcol, 64000);
        columns[2].Property = "_obblobdata";
        columns[2].IsPrimary = false;
        columns[2].IsIdentity = false;
        columns[2].MaxNumKey = 0;
        IndexDefinition[] indexes = new IndexDefinition[1];
        // A composite index with obblobnum first, then seqnum. IsUnique is not set, unlike
        // idptoken1 and idptcconfig1.
        indexes[0] = new IndexDefinition("idptokendata1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.DefaultSpaceType);
        return new TableDefinition("idptokendata", columns, indexes, DbSpace.DefaultSpaceType, typeof(idptokendata), "dranerel");
    } // initTableDef()
    public idptokendata()
    {
    }
    /// <summary>
    /// Does nothing: this table has no generated key, so obblobnum and seqnum stay as assigned,
    /// which is 0 on a new object.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }
    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }
}
} // namespace FenteLor
