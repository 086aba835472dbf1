/*
 * Maps one row of the idptoken table, which links a token key, its type, expiry and flags to a
 * client number, a user number and an obblobnum. It follows the same pattern as idptcconfig.
 * Properties pass the column name to setFieldIfDifferent, a static TableDefinition is built once
 * by initTableDef, and Columns helpers are created against it. A mapper action binds each field by
 * reference, and SetMaxnumKey generates idptokennum only while it is 0. Besides the unique index
 * on the key, a second index covers tokenkey.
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
public sealed class idptoken: DataObject
{
    /// <summary>
    /// Primary key. It is 0 on a new object until SetMaxnumKey fills it in.
    /// </summary>
    private long _idptokennum;
    /// <summary>
    /// Uses the same column name, obblobnum, as the first column of idptokendata; this class only
    /// stores the number.
    /// </summary>
    private long _obblobnum;
    private long _idpclientnum;
    private long _usernum;
    private string _tokenkey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _tokentype;
    /// <summary>
    /// Starts from the shared default date rather than the default of DateTime, so an expiry that
    /// is never set keeps that shared value.
    /// </summary>
    private DateTime _expiry = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _flags;
    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
    /// <summary>
    /// Num
    /// </summary>
    public long idptokennum
    {
        get { return _idptokennum; }
        set { setFieldIfDifferent(ref _idptokennum, value, ColumnNames.IDPTOKENNUM); }
    }
    public long obblobnum
    {
        get { return _obblobnum; }
        set { setFieldIfDifferent(ref _obblobnum, value, ColumnNames.OBBLOBNUM); }
    }
    /// <summary>
    /// Num of the client for this token
    /// </summary>
    public long idpclientnum
    {
        get { return _idpclientnum; }
        set { setFieldIfDifferent(ref _idpclientnum, value, ColumnNames.IDPCLIENTNUM); }
    }
    /// <summary>
    /// Num of the user for this token
    /// </summary>
    public long usernum
    {
        get { return _usernum; }
        set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
    }
    /// <summary>
    /// Token data
    /// </summary>
    public string tokenkey
    {
        // Held in a 128-character fixed-length column. It is the only non-key column with its own
        // index, idptoken2.
        get { return _tokenkey; }
        set { setFieldIfDifferent(ref _tokenkey, value, ColumnNames.TOKENKEY); }
    }
    public long tokentype
    {
        get { return _tokentype; }
        set { setFieldIfDifferent(ref _tokentype, value, ColumnNames.TOKENTYPE); }
    }
    /// <summary>
    /// Token expiration
    /// </summary>
    public DateTime expiry
    {
        get { return _expiry; }
        set { setFieldIfDifferent(ref _expiry, value, ColumnNames.EXPIRY); }
    }
    public long flags
    {
        get { return _flags; }
        set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
    }

    private static string _tableName;
    public static string TableName
    {
        get
        {
            if (_tableName == null)
            {
                // Gives "idptoken", matching the table name in initTableDef, and is cached after
                // the first read.
                _tableName = (typeof(idptoken)).Name;
            }
            return _tableName;
        }
    }
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // Binds each backing field by reference to its column, in the same order as the array in
        // initTableDef.
        builder.SetMapAction((IDataObjectMapper objectMapper) =>
        {
            objectMapper.MapColumn(ref _idptokennum, Columns.IDPTOKENNUM);
            objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
            objectMapper.MapColumn(ref _idpclientnum, Columns.IDPCLIENTNUM);
            objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
            objectMapper.MapColumn(ref _tokenkey, Columns.TOKENKEY);
            objectMapper.MapColumn(ref _tokentype, Columns.TOKENTYPE);
            objectMapper.MapColumn(ref _expiry, Columns.EXPIRY);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        });
    }
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    public static class Columns
    {
        /// <summary>
        /// Helpers are created from _tableDef, which is already built because touching it runs
        /// idptoken's static initializer first.
        /// </summary>
        public static readonly IntegerColumn IDPTOKENNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IDPTOKENNUM, _tableDef);
        public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBBLOBNUM, _tableDef);
        public static readonly IntegerColumn IDPCLIENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IDPCLIENTNUM, _tableDef);
        public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
        public static readonly CharColumn TOKENKEY = DatabaseColumn.Create<CharColumn>(ColumnNames.TOKENKEY, _tableDef);
        public static readonly IntegerColumn TOKENTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TOKENTYPE, _tableDef);
        /// <summary>
        /// EXPIRY is the only DateTimeColumn here, matching the datetime type given to column 6 in
        /// initTableDef.
        /// </summary>
        public static readonly DateTimeColumn EXPIRY = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EXPIRY, _tableDef);
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn> {
            IDPTOKENNUM, OBBLOBNUM, IDPCLIENTNUM, USERNUM, TOKENKEY,
            TOKENTYPE, EXPIRY, FLAGS });
    }
    public static class ColumnNames
    {
        /// <summary>
        /// Must match the literals in initTableDef exactly, since setters and Columns use these
        /// names.
        /// </summary>
        public const string IDPTOKENNUM = "idptokennum";
        public const string OBBLOBNUM = "obblobnum";
        public const string IDPCLIENTNUM = "idpclientnum";
        public const string USERNUM = "usernum";
        public const string TOKENKEY = "tokenkey";
        public const string TOKENTYPE = "tokentype";
        public const string EXPIRY = "expiry";
        public const string FLAGS = "flags";
    }
    internal static TableDefinition initTableDef()
    {
        // Eight entries, one per field, in the order used by the mapper and by Columns.All.
        ColumnDefinition[] columns = new ColumnDefinition[8];
        columns[0] = new ColumnDefinition("idptokennum", DataType.intcol);
        columns[0].Property = "_idptokennum";
        columns[0].IsPrimary = true;
        columns[0].IsIdentity = false;
        // Only the primary key has a nonzero MaxNumKey.
        columns[0].MaxNumKey = 1169;
        columns[1] = new ColumnDefinition("obblobnum", DataType.intcol);
        columns[1].Property = "_obblobnum";
        columns[1].IsPrimary = false;
        columns[1].IsIdentity = false;
        columns[1].MaxNumKey = 0;
        columns[2] = new ColumnDefinition("idpclientnum", DataType.intcol);
        columns[2].Property = "_idpclientnum";
        columns[2].IsPrimary = false;
        columns[2].IsIdentity = false;
        columns[2].MaxNumKey = 0;
        columns[3] = new ColumnDefinition("usernum", DataType.intcol);
        columns[3].Property = "_usernum";
        columns[3].IsPrimary = false;
        columns[3].IsIdentity = false;
        columns[3].MaxNumKey = 0;
        columns[4] = new ColumnDefinition("tokenkey", DataType.StringFixedLength, 128);
        columns[4].Property = "_tokenkey";
        columns[4].IsPrimary = false;
        columns[4].IsIdentity = false;
        columns[4].MaxNumKey = 0;
        columns[5] = new ColumnDefinition("tokentype", DataType.intcol);
        columns[5].Property = "_tokentype";
        columns[5].IsPrimary = false;
        columns[5].IsIdentity = false;
        columns[5].MaxNumKey = 0;
        columns[6] = new ColumnDefinition("expiry", DataType.datetime);
        columns[6].Property = "_expiry";
        columns[6].IsPrimary = false;
        columns[6].IsIdentity = false;
        columns[6].MaxNumKey = 0;
        columns[7] = new ColumnDefinition("flags", DataType.intcol);
        columns[7].Property = "_flags";
        columns[7].IsPrimary = false;
        columns[7].IsIdentity = false;
        columns[7].MaxNumKey = 0;
        // Two indexes: idptoken1 on the key and idptoken2 on tokenkey. IsUnique is set only on
        // idptoken1.
        IndexDefinition[] indexes = new IndexDefinition[2];
        indexes[0] = new IndexDefinition("idptoken1", new ColumnDefinition[] { columns[0] }, DbSpace.DefaultSpaceType);
        indexes[0].IsUnique = true;
        indexes[1] = new IndexDefinition("idptoken2", new ColumnDefinition[] { columns[4] }, DbSpace.DefaultSpaceType);
        // The table and both indexes use DefaultSpaceType, unlike idptcconfig, which uses the
        // DRANERELIdx1 space.
        return new TableDefinition("idptoken", columns, indexes, DbSpace.DefaultSpaceType, typeof(idptoken), "dranerel");
    } // initTableDef()
    public idptoken()
    {
    }
    public override void SetMaxnumKey(string dataSourceName)
    {
        // A key is generated only while idptokennum is 0, so a token that already has a key keeps
        // it across repeated calls.
        if (idptokennum == 0)
        {
            idptokennum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IdentityProviderTokenNum);
        }
    }
    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }
}
} // namespace FenteLor
