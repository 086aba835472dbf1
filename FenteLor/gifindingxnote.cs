using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Mapped 'gifindingxnote' table.<br />
    /// Table is DBSpace '1' (v6 case, 
    /// annotation, default table)
    /// with 6 columns and 3 indexes.<br />
    /// First column: 'notenum'.
    /// </summary>
    [Serializable]
    public sealed class gifindingxnote : DataObject
    {
        /// <summary>
        /// Results/Exports from Response reports<br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long notenum
        {
            // notenum is the first column but is not marked primary. No key is generated for it in
            // this class, so the caller must set it.
            get { return _notenum; }
            set { setFieldIfDifferent(ref _notenum, value, "notenum"); }
        }
        private long _notenum;

        /// <summary>
        /// Results/Exports from Response reports<br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long gireportnum
        {
            get { return _gireportnum; }
            set { setFieldIfDifferent(ref _gireportnum, value, "gireportnum"); }
        }
        private long _gireportnum;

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
        /// Results/Exports from Response reports<br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long gifindingnum
        {
            get { return _gifindingnum; }
            set { setFieldIfDifferent(ref _gifindingnum, value, "gifindingnum"); }
        }
        private long _gifindingnum;

        /// <summary>
        /// a sequential record number to maintain backward/forward compatibility with the HotDocs .TRM (text results) format<br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long seqnum
        {
            // seqnum carries no index and no generator, so any ordering by it depends on values
            // the caller supplies.
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }
        private long _seqnum;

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
                // The name is built lazily from the class name. It is not tied to the
                // "gifindingxnote" string passed to TableDefinition.
                if( null == _tableName)
                { _tableName = typeof(gifindingxnote).Name; }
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
                    // Every field is bound by reference to the column of the same name, in column
                    // order.
                    objectMapper.MapColumn(ref _notenum, Columns.NOTENUM);
                    objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
                    objectMapper.MapColumn(ref _gifindtypenum, Columns.GIFINDTYPENUM);
                    objectMapper.MapColumn(ref _gifindingnum, Columns.GIFINDINGNUM);
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }

        /// <summary>
        /// Sets the MaxnumKey key for this DataObject (as defined through the ColumnDefinition)
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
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
public const string NOTENUM = "notenum";
public const string GIREPORTNUM = "gireportnum";
public const string GIFINDTYPENUM = "gifindtypenum";
public const string GIFINDINGNUM = "gifindingnum";
public const string SEQNUM = "seqnum";
public const string FLAGS = "flags";
}
/// <summary>
/// Column instances.
/// </summary>
public static class Columns
{
/// <summary>
/// The columns are created against the outer _tableDef, so their names must agree with ColumnNames
/// and the definitions.
/// </summary>
public static readonly IntegerColumn NOTENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NOTENUM, _tableDef);
public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIREPORTNUM, _tableDef);
public static readonly IntegerColumn GIFINDTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIFINDTYPENUM, _tableDef);
public static readonly IntegerColumn GIFINDINGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIFINDINGNUM, _tableDef);
public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
/// <summary>
/// All keeps the same order as the cols array.
/// </summary>
public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ NOTENUM ,GIREPORTNUM ,GIFINDTYPENUM ,GIFINDINGNUM ,SEQNUM ,FLAGS } );
}
        /// <summary>
        /// This definition is shared statically across rows and is kept out of serialization.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Defines the schema for the database mappings.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The index definitions below select columns by array position: 0 is notenum, 1 is
            // gireportnum, 2 is gifindtypenum and 3 is gifindingnum. Inserting a column ahead of
            // these shifts every index.
            ColumnDefinition[] cols = new ColumnDefinition[]
            {
                new ColumnDefinition( ColumnNames.NOTENUM, DataType.Integer)
                { 
                    // No column here is primary and every MaxNumKey is 0, which matches the empty
                    // SetMaxnumKey.
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_notenum"
                } ,
                new ColumnDefinition( ColumnNames.GIREPORTNUM, DataType.Integer)
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_gireportnum"
                } ,
                new ColumnDefinition( ColumnNames.GIFINDTYPENUM, DataType.Integer)
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_gifindtypenum"
                } ,
                new ColumnDefinition( ColumnNames.GIFINDINGNUM, DataType.Integer)
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_gifindingnum"
                } ,
                new ColumnDefinition( ColumnNames.SEQNUM, DataType.Integer)
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_seqnum"
                } ,
                new ColumnDefinition( ColumnNames.FLAGS, DataType.Integer)
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_flags"
                }
            };

            // None of these indexes is unique, so duplicate notenum values are not rejected by the
            // schema. Index 3 is composite, with gifindtypenum first and then gifindingnum, so it
            // serves lookups that use the type alone or the type plus the finding.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("gifindingxnote1", new ColumnDefinition[] { cols[0] }, DbSpace.v6 ),
                new IndexDefinition("gifindingxnote2", new ColumnDefinition[] { cols[1] }, DbSpace.v6 ),
                new IndexDefinition("gifindingxnote3", new ColumnDefinition[] { cols[2], cols[3] }, DbSpace.v6 )
            };
            
            // Like gifindingext, this table sits in DbSpace.v6.
            return new TableDefinition("gifindingxnote", cols, indexes, DbSpace.v6, typeof(gifindingxnote), "dranerel");
        }
    }

}
