using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// OnBase Schema object for backing table tilegroupitemsparams.
    /// </summary>
    [Serializable()]
    public sealed class tilegroupitemsparams: DataObject
    {
        // backing fields for columns
        private long _tilegroupitemnum;
        /// <summary>
        /// Parameter name is limited to 30 characters; this class does not check or truncate the
        /// name.
        /// </summary>
        private string _tilelayoutparamname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Parameter value is limited to 255 characters; longer content would go through obblobnum
        /// into tilegroupitemsblob.
        /// </summary>
        private string _tilelayoutparamvalue = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Refers to rows in tilegroupitemsblob. The schema does not enforce this link with a
        /// foreign key.
        /// </summary>
        private long _obblobnum;

        /// <summary>
        /// Implements the base <see cref="DataObject"/>s abstract method that gets the <see cref="TableDefinition"/> for the DataObject.
        /// </summary>
        /// <returns>Returns the <see cref="TableDefinition"/> for the DataObject.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition.
            return _tableDef;
        }
    
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitemsparams.tilegroupitemnum"/> column.
        /// </summary>
        public long tilegroupitemnum
        {
            get
            {
                return this._tilegroupitemnum;
            }
            set
            {
                setFieldIfDifferent(ref this._tilegroupitemnum, value, "tilegroupitemnum");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitemsparams.tilelayoutparamname"/> column.
        /// </summary>
        public string tilelayoutparamname
        {
            get
            {
                return this._tilelayoutparamname;
            }
            set
            {
                setFieldIfDifferent(ref this._tilelayoutparamname, value, "tilelayoutparamname");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitemsparams.tilelayoutparamvalue"/> column.
        /// </summary>
        public string tilelayoutparamvalue
        {
            get
            {
                return this._tilelayoutparamvalue;
            }
            set
            {
                setFieldIfDifferent(ref this._tilelayoutparamvalue, value, "tilelayoutparamvalue");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupitemsparams.obblobnum"/> column.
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
        /// Lazily filled from the class name, which has to stay equal to "tilegroupitemsparams".
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Gets the name of the table the <see cref="tilegroupitemsparams"/> object is backed by.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == tilegroupitemsparams._tableName)
                    tilegroupitemsparams._tableName = typeof(tilegroupitemsparams).Name;

                return tilegroupitemsparams._tableName;
            }
        }

        /// <summary>
        /// Has to be initialised before the Columns fields, which use it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Column definitions for <see cref="tilegroupitemsparams"/>.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Represents the {@link tilegroupitemsparams#tilegroupitemnum} database column from the {@link tilegroupitemsparams} db table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TILEGROUPITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tilegroupitemnum", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupitemsparams#tilelayoutparamname} database column from the {@link tilegroupitemsparams} db table.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn TILELAYOUTPARAMNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("tilelayoutparamname", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupitemsparams#tilelayoutparamvalue} database column from the {@link tilegroupitemsparams} db table.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn TILELAYOUTPARAMVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("tilelayoutparamvalue", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupitemsparams#obblobnum} database column from the {@link tilegroupitemsparams} db table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("obblobnum", _tableDef);

            /// <summary>
            /// Represents all the {@link tilegroupitemsparams} database columns.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { TILEGROUPITEMNUM, TILELAYOUTPARAMNAME, TILELAYOUTPARAMVALUE, OBBLOBNUM });
        }

        /// <summary>
        /// Column names for <see cref="tilegroupitemsparams"/>.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the {@link tilegroupitemsparams#tilegroupitemnum} database column.
            /// </summary>
            public const string TILEGROUPITEMNUM = "tilegroupitemnum";
            /// <summary>
            /// The name of the {@link tilegroupitemsparams#tilelayoutparamname} database column.
            /// </summary>
            public const string TILELAYOUTPARAMNAME = "tilelayoutparamname";
            /// <summary>
            /// The name of the {@link tilegroupitemsparams#tilelayoutparamvalue} database column.
            /// </summary>
            public const string TILELAYOUTPARAMVALUE = "tilelayoutparamvalue";
            /// <summary>
            /// The name of the {@link tilegroupitemsparams#obblobnum} database column.
            /// </summary>
            public const string OBBLOBNUM = "obblobnum";
        }

        /// <summary>
        /// Implements the DataObject's abstract method that initializes the <see cref="DatabaseColumn"/>s to be mapped to the database. Each backing field that maps to a column in the database should be initialized here.
        /// </summary>
        /// <param name="builder"> In the method body, call builder.SetMapAction, and then pass the command method that will be used to map the columns.  This will be executed during save or load of the DataObject.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapped columns must stay in step with the four definitions in initTableDef.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _tilegroupitemnum, Columns.TILEGROUPITEMNUM);
                objectMapper.MapColumn(ref _tilelayoutparamname, Columns.TILELAYOUTPARAMNAME);
                objectMapper.MapColumn(ref _tilelayoutparamvalue, Columns.TILELAYOUTPARAMVALUE);
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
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
            // No column is primary. tilegroupitemnum is copied from the parent tilegroupitems row
            // rather than generated here, because SetMaxnumKey is empty.
            ColumnDefinition[] colDefs = new ColumnDefinition[]
            {
                new ColumnDefinition("tilegroupitemnum", DataType.Integer)
                {
                    Property = "_tilegroupitemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("tilelayoutparamname", DataType.Char, 30L)
                {
                    Property = "_tilelayoutparamname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("tilelayoutparamvalue", DataType.Char, 255L)
                {
                    Property = "_tilelayoutparamvalue",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("obblobnum", DataType.Integer)
                {
                    Property = "_obblobnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                }
            };




            // This index is not unique, so one tile item can have many parameter rows. Nothing
            // here stops two rows from having the same parameter name.
            IndexDefinition[] indexes = new IndexDefinition[] { 
                new IndexDefinition("tilegroupitemsparams1", new ColumnDefinition[] { colDefs[0] }, DbSpace.index)
            };

            return new TableDefinition("tilegroupitemsparams", colDefs, indexes, DbSpace.index, typeof(tilegroupitemsparams), "dranerel");
        }
    }
}
