using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Mapped 'gifindtypetemp' table.<br />
    /// Table is DBSpace '8' (v7 'dranerel' tables)
    /// with 5 columns and 2 indexes.<br />
    /// First column: 'gifindtempnum' (unique, primary).
    /// </summary>
    [Serializable]
    public sealed class gifindtypetemp : DataObject
    {
        /// <summary>
        /// Unique Identifier for the gifindtypetemp<br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long gifindtempnum
        {
            get { return _gifindtempnum; }
            set { setFieldIfDifferent(ref _gifindtempnum, value, "gifindtempnum"); }
        }
        private long _gifindtempnum;

        /// <summary>
        /// localized text<br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long gifindtypenum
        {
            get { return _gifindtypenum; }
            set { setFieldIfDifferent(ref _gifindtypenum, value, "gifindtypenum"); }
        }
        private long _gifindtypenum;

        /// <summary>
        /// localized text<br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long obblobnum
        {
            get { return _obblobnum; }
            set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
        }
        private long _obblobnum;

        /// <summary>
        /// localized text<br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long displaycols
        {
            get { return _displaycols; }
            set { setFieldIfDifferent(ref _displaycols, value, "displaycols"); }
        }
        private long _displaycols;

        /// <summary>
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        private long _flags;

        /// <summary>
        /// Gets the SQL table name for this object.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is built lazily from the class name and is separate from the
                // "gifindtypetemp" string given to TableDefinition.
                if( null == _tableName)
                { _tableName = typeof(gifindtypetemp).Name; }
                return _tableName;
            }
        }
        private static string _tableName;

        /// <summary>
        /// Implementer should return the TableDefinition that defines the schema.<br />
        /// If null is returned -- an exception is thrown.
        /// </summary>
        /// <returns>A valid TableDefinition</returns>
        protected internal override TableDefinition GetTableDefinition()
        { return _tableDef; }

        /// <summary>
        /// Implementer must define the mapping between database columns and class properties.
        /// </summary>
        /// <param name="builder"><see cref="DatabaseColumnBuilder"/> that can be used to build mapping.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                objectMapper =>
                {
                    // Every field is mapped by reference in column order.
                    objectMapper.MapColumn(ref _gifindtempnum, Columns.GIFINDTEMPNUM);
                    objectMapper.MapColumn(ref _gifindtypenum, Columns.GIFINDTYPENUM);
                    objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                    objectMapper.MapColumn(ref _displaycols, Columns.DISPLAYCOLS);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }

        /// <summary>
        /// Sets the MaxnumKey key for this DataObject (as defined through the ColumnDefinition)
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means the row has no key yet. A row that already has a key keeps it, and a
            // repeated call does not draw another key.
            if (gifindtempnum==0)
            {
                // The value comes from the legacy counter LegacyKeys.GIFindTempNum, which matches
                // MaxNumKey 708 on the primary column. The database does not supply it, because
                // IsIdentity is false.
                // This assigns through the property setter rather than the field.
                gifindtempnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIFindTempNum);
            }
        }
        /// <summary>
        /// Returns true if the implementor uses a nonstandard key generation scheme
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        { get { return false; }}

/// <summary>
/// Column Names.
/// </summary>
	public static class ColumnNames
{
public const string GIFINDTEMPNUM = "gifindtempnum";
public const string GIFINDTYPENUM = "gifindtypenum";
public const string OBBLOBNUM = "obblobnum";
public const string DISPLAYCOLS = "displaycols";
public const string FLAGS = "flags";
}
/// <summary>
/// Column instances.
/// </summary>
public static class Columns
{
/// <summary>
/// The columns are bound to the outer _tableDef. Their names must match ColumnNames.
/// </summary>
public static readonly IntegerColumn GIFINDTEMPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIFINDTEMPNUM, _tableDef);
public static readonly IntegerColumn GIFINDTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIFINDTYPENUM, _tableDef);
public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBBLOBNUM, _tableDef);
public static readonly IntegerColumn DISPLAYCOLS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DISPLAYCOLS, _tableDef);
public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
/// <summary>
/// All follows the same order as the cols array.
/// </summary>
public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ GIFINDTEMPNUM ,GIFINDTYPENUM ,OBBLOBNUM ,DISPLAYCOLS ,FLAGS } );
}
        /// <summary>
        /// One shared definition serves all rows, and it is not serialized.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Defines the schema for the database mappings.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The indexes select cols[0] and cols[1] by position, so the order of this array must
            // be kept.
            ColumnDefinition[] cols = new ColumnDefinition[]
            {
                new ColumnDefinition( ColumnNames.GIFINDTEMPNUM, DataType.Integer)
                { 
                    // This is the only primary column. MaxNumKey 708 ties it to the legacy key
                    // used in SetMaxnumKey.
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 708,
                    Property = "_gifindtempnum"
                } ,
                new ColumnDefinition( ColumnNames.GIFINDTYPENUM, DataType.Integer)
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_gifindtypenum"
                } ,
                new ColumnDefinition( ColumnNames.OBBLOBNUM, DataType.Integer)
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_obblobnum"
                } ,
                new ColumnDefinition( ColumnNames.DISPLAYCOLS, DataType.Integer)
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_displaycols"
                } ,
                new ColumnDefinition( ColumnNames.FLAGS, DataType.Integer)
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_flags"
                }
            };

            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("gifindtypetemp1", new ColumnDefinition[] { cols[0] }, DbSpace.v7 )
                { 
                    IsUnique = true
                },
                new IndexDefinition("gifindtypetemp2", new ColumnDefinition[] { cols[1] }, DbSpace.v7 )
                { 
                    // The unique index on gifindtypenum allows at most one template row per
                    // finding type. Inserting a second template for the same type is rejected by
                    // the index.
                    IsUnique = true
                }
            };
            
            // This table goes to DbSpace.v7, which is the same space its indexes use.
            return new TableDefinition("gifindtypetemp", cols, indexes, DbSpace.v7, typeof(gifindtypetemp), "dranerel");
        }
    }

}
