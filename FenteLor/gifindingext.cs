using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Mapped 'gifindingext' table.<br />
    /// Table is DBSpace '1' (v6 case, 
    /// annotation, default table)
    /// with 7 columns and 1 index.
    /// </summary>
    [Serializable]
    public sealed class gifindingext : DataObject
    {
        /// <summary>
        /// Results/Exports from Response reports<br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long gireportnum
        {
            // This table defines no primary column, so several rows may carry identical values.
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
        /// localized text<br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long gilocationnum
        {
            get { return _gilocationnum; }
            set { setFieldIfDifferent(ref _gilocationnum, value, "gilocationnum"); }
        }
        private long _gilocationnum;

        /// <summary>
        /// quoted narrative text<br />
        /// SQL Type:  varchar ( 64000 )<br />
        /// Max Length:  64000<br />
        /// </summary>
        public string narrativetext
        {
            get { return _narrativetext; }
            set { setFieldIfDifferent(ref _narrativetext, value, "narrativetext"); }
        }
        /// <summary>
        /// The text starts from the shared default string rather than null, so an unset row still
        /// has a defined value. The column is varchar with a maximum length of 64000.
        /// </summary>
        private string _narrativetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// a sequential record number to maintain backward/forward compatibility with the HotDocs .TRM (text results) format<br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long seqnum
        {
            // seqnum is a plain integer with no index and no generator in this class, so its value
            // comes only from the caller.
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
                // The name is built lazily from the class name. Renaming the class changes this
                // value but not the "gifindingext" string given to TableDefinition.
                if( null == _tableName)
                { _tableName = typeof(gifindingext).Name; }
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
                    // The mapping order follows the column order. Every field is mapped by
                    // reference to its matching Columns entry.
                    objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
                    objectMapper.MapColumn(ref _gifindtypenum, Columns.GIFINDTYPENUM);
                    objectMapper.MapColumn(ref _gifindingnum, Columns.GIFINDINGNUM);
                    objectMapper.MapColumn(ref _gilocationnum, Columns.GILOCATIONNUM);
                    objectMapper.MapColumn(ref _narrativetext, Columns.NARRATIVETEXT);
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
public const string GIREPORTNUM = "gireportnum";
public const string GIFINDTYPENUM = "gifindtypenum";
public const string GIFINDINGNUM = "gifindingnum";
public const string GILOCATIONNUM = "gilocationnum";
public const string NARRATIVETEXT = "narrativetext";
public const string SEQNUM = "seqnum";
public const string FLAGS = "flags";
}
/// <summary>
/// Column instances.
/// </summary>
public static class Columns
{
/// <summary>
/// The columns are bound to the outer _tableDef. Their names must match ColumnNames and the cols
/// definitions.
/// </summary>
public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIREPORTNUM, _tableDef);
public static readonly IntegerColumn GIFINDTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIFINDTYPENUM, _tableDef);
public static readonly IntegerColumn GIFINDINGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIFINDINGNUM, _tableDef);
public static readonly IntegerColumn GILOCATIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GILOCATIONNUM, _tableDef);
public static readonly VarcharColumn NARRATIVETEXT = DatabaseColumn.Create<VarcharColumn>(ColumnNames.NARRATIVETEXT, _tableDef);
public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
/// <summary>
/// All follows the same order as the cols array.
/// </summary>
public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ GIREPORTNUM ,GIFINDTYPENUM ,GIFINDINGNUM ,GILOCATIONNUM ,NARRATIVETEXT ,SEQNUM ,FLAGS } );
}
        /// <summary>
        /// The one table definition is shared by all rows and is excluded from serialization.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Defines the schema for the database mappings.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The position of each entry matters, because the index picks cols[0], which is
            // gireportnum.
            ColumnDefinition[] cols = new ColumnDefinition[]
            {
                new ColumnDefinition( ColumnNames.GIREPORTNUM, DataType.Integer)
                { 
                    // Every column has IsPrimary false and MaxNumKey 0. That is why SetMaxnumKey
                    // has nothing to generate and stays empty.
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
                new ColumnDefinition( ColumnNames.GILOCATIONNUM, DataType.Integer)
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_gilocationnum"
                } ,
                new ColumnDefinition( ColumnNames.NARRATIVETEXT, DataType.String, 64000 )
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_narrativetext"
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

            // The only index covers gireportnum and is not unique, so one report can hold any
            // number of finding rows. Lookups by finding or type are not covered by an index.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("gifindingext1", new ColumnDefinition[] { cols[0] }, DbSpace.v6 )
            };
            
            // This table goes to DbSpace.v6, while gifieldtype and gifindtypetemp use v7. The
            // index definitions repeat the same space.
            return new TableDefinition("gifindingext", cols, indexes, DbSpace.v6, typeof(gifindingext), "dranerel");
        }
    }

}
