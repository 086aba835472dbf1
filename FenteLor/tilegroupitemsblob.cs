using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// OnBase Schema object for backing table tilegroupitemsblob.
    /// </summary>
    [Serializable()]
    public sealed class tilegroupitemsblob: DataObject
    {
        // backing fields for columns
        private long _obblobnum;
        /// <summary>
        /// A blob can span several rows with the same obblobnum; seqnum gives each row's place in
        /// order. Nothing here checks that seqnum values are unique.
        /// </summary>
        private long _seqnum;
        /// <summary>
        /// Holds up to 64000 characters per row. Longer text has to be split across rows by seqnum,
        /// because this class does not split it.
        /// </summary>
        private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Implements the base <see cref="DataObject"/>s abstract method that gets the <see cref="TableDefinition"/> for the DataObject.
        /// </summary>
        /// <returns>Returns the <see cref="TableDefinition"/> for the DataObject.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition; every instance sees the same one.
            return _tableDef;
        }
    
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitemsblob.obblobnum"/> column.
        /// </summary>
        public long obblobnum
        {
            get
            {
                return this._obblobnum;
            }
            set
            {
                setFieldIfDifferent(ref this._obblobnum, value, "obblobnum");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitemsblob.seqnum"/> column.
        /// </summary>
        public long seqnum
        {
            get
            {
                return this._seqnum;
            }
            set
            {
                setFieldIfDifferent(ref this._seqnum, value, "seqnum");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitemsblob.obblobdata"/> column.
        /// </summary>
        public string obblobdata
        {
            get
            {
                return this._obblobdata;
            }
            set
            {
                setFieldIfDifferent(ref this._obblobdata, value, "obblobdata");
            }
        }

        /// <summary>
        /// Computed on first read from the class name, which has to match the table name
        /// "tilegroupitemsblob".
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Gets the name of the table the <see cref="tilegroupitemsblob"/> object is backed by.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == tilegroupitemsblob._tableName)
                    tilegroupitemsblob._tableName = typeof(tilegroupitemsblob).Name;

                return tilegroupitemsblob._tableName;
            }
        }

        /// <summary>
        /// Needs to be initialised before Columns, whose fields are built from it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Column definitions for <see cref="tilegroupitemsblob"/>.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Represents the {@link tilegroupitemsblob#obblobnum} database column from the {@link tilegroupitemsblob} db table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("obblobnum", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupitemsblob#seqnum} database column from the {@link tilegroupitemsblob} db table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupitemsblob#obblobdata} database column from the {@link tilegroupitemsblob} db table.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn OBBLOBDATA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("obblobdata", _tableDef);

            /// <summary>
            /// Represents all the {@link tilegroupitemsblob} database columns.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA });
        }

        /// <summary>
        /// Column names for <see cref="tilegroupitemsblob"/>.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the {@link tilegroupitemsblob#obblobnum} database column.
            /// </summary>
            public const string OBBLOBNUM = "obblobnum";
            /// <summary>
            /// The name of the {@link tilegroupitemsblob#seqnum} database column.
            /// </summary>
            public const string SEQNUM = "seqnum";
            /// <summary>
            /// The name of the {@link tilegroupitemsblob#obblobdata} database column.
            /// </summary>
            public const string OBBLOBDATA = "obblobdata";
        }

        /// <summary>
        /// Implements the DataObject's abstract method that initializes the <see cref="DatabaseColumn"/>s to be mapped to the database. Each backing field that maps to a column in the database should be initialized here.
        /// </summary>
        /// <param name="builder"> In the method body, call builder.SetMapAction, and then pass the command method that will be used to map the columns.  This will be executed during save or load of the DataObject.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Three columns are mapped here, and they must match the three column definitions in
            // initTableDef.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
        }

    
        /// <summary>
        /// The <see cref="DataObject"/>.SetMaxnumKey is overriden here to set a particular type of DataObject's key to a value settable by the client.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source that is associated with the database containing this {@link DataObject}.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        // for tables without standard maxnums.
        }
        
        /// <summary>
        /// Gets the property which indicates if the "Non-Standard" (not using MAXNUM) key-generation should be used in the DataObject for any (or all) keys.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        // Initialize the TableDefinition object.
        internal static TableDefinition initTableDef()
        {
            // No column is marked primary and MaxNumKey is 0 for every column, so no key is
            // generated. The caller has to set obblobnum and seqnum.
            ColumnDefinition[] colDefs = new ColumnDefinition[]
            {
                new ColumnDefinition("obblobnum", DataType.Integer)
                {
                    Property = "_obblobnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("seqnum", DataType.Integer)
                {
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("obblobdata", DataType.Varchar, 64000L)
                {
                    Property = "_obblobdata",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                }
            };




            // The index on obblobnum is not unique, so all rows of one blob can share that value.
            IndexDefinition[] indexes = new IndexDefinition[] { 
                new IndexDefinition("tilegroupitemsblob1", new ColumnDefinition[] { colDefs[0] }, DbSpace.index)
            };

            return new TableDefinition("tilegroupitemsblob", colDefs, indexes, DbSpace.index, typeof(tilegroupitemsblob), "dranerel");
        }
    }
}
