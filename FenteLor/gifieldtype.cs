using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Mapped 'gifieldtype' table.<br />
    /// Table is DBSpace '8' (v7 'dranerel' tables)
    /// with 7 columns and 2 indexes.<br />
    /// First column: 'gifieldtypenum' (unique, primary).
    /// </summary>
    [Serializable]
    public sealed class gifieldtype : DataObject
    {
        /// <summary>
        /// Unique Identifier for the gifieldtype<br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long gifieldtypenum
        {
            get { return _gifieldtypenum; }
            set { setFieldIfDifferent(ref _gifieldtypenum, value, "gifieldtypenum"); }
        }
        private long _gifieldtypenum;

        /// <summary>
        /// localized text<br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long giproctypenum
        {
            get { return _giproctypenum; }
            set { setFieldIfDifferent(ref _giproctypenum, value, "giproctypenum"); }
        }
        private long _giproctypenum;

        /// <summary>
        /// localized text<br />
        /// SQL Type:  char ( 100 )<br />
        /// Max Length:  100<br />
        /// </summary>
        public string etdisplayname
        {
            get { return _etdisplayname; }
            set { setFieldIfDifferent(ref _etdisplayname, value, "etdisplayname"); }
        }
        private string _etdisplayname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// localized text<br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long etlength
        {
            get { return _etlength; }
            set { setFieldIfDifferent(ref _etlength, value, "etlength"); }
        }
        private long _etlength;

        /// <summary>
        /// Data type (C) <br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long etdatatypecode
        {
            get { return _etdatatypecode; }
            set { setFieldIfDifferent(ref _etdatatypecode, value, "etdatatypecode"); }
        }
        private long _etdatatypecode;

        /// <summary>
        /// Type of Data to exclude<br />
        /// SQL Type:  int / numeric / decimal ( 10, 0 )<br />
        /// </summary>
        public long etdatasetnum
        {
            get { return _etdatasetnum; }
            set { setFieldIfDifferent(ref _etdatasetnum, value, "etdatasetnum"); }
        }
        private long _etdatasetnum;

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
                // value, but the "gifieldtype" string passed to TableDefinition stays the same.
                if( null == _tableName)
                { _tableName = typeof(gifieldtype).Name; }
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
                    // Each MapColumn call ties a backing field by reference to the column instance
                    // with the same name. A field left out here is not mapped to its column.
                    objectMapper.MapColumn(ref _gifieldtypenum, Columns.GIFIELDTYPENUM);
                    objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
                    objectMapper.MapColumn(ref _etdisplayname, Columns.ETDISPLAYNAME);
                    objectMapper.MapColumn(ref _etlength, Columns.ETLENGTH);
                    objectMapper.MapColumn(ref _etdatatypecode, Columns.ETDATATYPECODE);
                    objectMapper.MapColumn(ref _etdatasetnum, Columns.ETDATASETNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }

        /// <summary>
        /// Sets the MaxnumKey key for this DataObject (as defined through the ColumnDefinition)
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key yet. A row that already holds a key keeps it, and calling this
            // again on the same object draws no second key from the generator.
            if (gifieldtypenum==0)
            {
                // The key comes from the shared legacy counter named by LegacyKeys.GIFieldTypeNum,
                // not from the database, because the column is defined with IsIdentity false and
                // MaxNumKey 801.
                // This assigns through the property rather than the backing field, so the setter
                // sees the new value just like a caller's own assignment would.
                gifieldtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIFieldTypeNum);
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
public const string GIFIELDTYPENUM = "gifieldtypenum";
public const string GIPROCTYPENUM = "giproctypenum";
public const string ETDISPLAYNAME = "etdisplayname";
public const string ETLENGTH = "etlength";
public const string ETDATATYPECODE = "etdatatypecode";
public const string ETDATASETNUM = "etdatasetnum";
public const string FLAGS = "flags";
}
/// <summary>
/// Column instances.
/// </summary>
public static class Columns
{
/// <summary>
/// Every column is created against the outer _tableDef. It must hold the same names as ColumnNames
/// and the column definitions, or the lookup by name cannot match.
/// </summary>
public static readonly IntegerColumn GIFIELDTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIFIELDTYPENUM, _tableDef);
public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIPROCTYPENUM, _tableDef);
public static readonly CharColumn ETDISPLAYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.ETDISPLAYNAME, _tableDef);
public static readonly IntegerColumn ETLENGTH = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ETLENGTH, _tableDef);
public static readonly IntegerColumn ETDATATYPECODE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ETDATATYPECODE, _tableDef);
public static readonly IntegerColumn ETDATASETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ETDATASETNUM, _tableDef);
public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
/// <summary>
/// All lists the columns in the same order as the cols array in initTableDef.
/// </summary>
public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ GIFIELDTYPENUM ,GIPROCTYPENUM ,ETDISPLAYNAME ,ETLENGTH ,ETDATATYPECODE ,ETDATASETNUM ,FLAGS } );
}
        /// <summary>
        /// The definition is static and shared by every instance. NonSerialized keeps it out of the
        /// serialized form of a row.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Defines the schema for the database mappings.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The order of this array matters: the index definitions below pick columns by
            // position, with cols[0] for the key and cols[1] for giproctypenum. Reordering it
            // silently changes what gets indexed.
            ColumnDefinition[] cols = new ColumnDefinition[]
            {
                new ColumnDefinition( ColumnNames.GIFIELDTYPENUM, DataType.Integer)
                { 
                    // This column is the only primary column in the table. MaxNumKey 801 matches
                    // the legacy key that SetMaxnumKey requests.
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 801,
                    Property = "_gifieldtypenum"
                } ,
                new ColumnDefinition( ColumnNames.GIPROCTYPENUM, DataType.Integer)
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_giproctypenum"
                } ,
                new ColumnDefinition( ColumnNames.ETDISPLAYNAME, DataType.Char, 100 )
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_etdisplayname"
                } ,
                new ColumnDefinition( ColumnNames.ETLENGTH, DataType.Integer)
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_etlength"
                } ,
                new ColumnDefinition( ColumnNames.ETDATATYPECODE, DataType.Integer)
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_etdatatypecode"
                } ,
                new ColumnDefinition( ColumnNames.ETDATASETNUM, DataType.Integer)
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_etdatasetnum"
                } ,
                new ColumnDefinition( ColumnNames.FLAGS, DataType.Integer)
                { 
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_flags"
                }
            };

            // gifieldtype1 makes the primary key unique. gifieldtype2 indexes giproctypenum
            // without a uniqueness rule, so many field types may share one giproctypenum.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("gifieldtype1", new ColumnDefinition[] { cols[0] }, DbSpace.v7 )
                { 
                    IsUnique = true
                },
                new IndexDefinition("gifieldtype2", new ColumnDefinition[] { cols[1] }, DbSpace.v7 )
            };
            
            // DbSpace.v7 is used both here and on each index, and the class summary describes it
            // as DBSpace 8. The "dranerel" argument is passed alike by all four tables.
            return new TableDefinition("gifieldtype", cols, indexes, DbSpace.v7, typeof(gifieldtype), "dranerel");
        }
    }

}
