using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// OnBase Schema object for backing table tilegroupxusergroup.
    /// </summary>
    [Serializable()]
    public sealed class tilegroupxusergroup: DataObject
    {
        // backing fields for columns
        private long _tilegroupnum;
        /// <summary>
        /// Each row pairs one tile group with one user group, so a group shown to several user
        /// groups takes several rows.
        /// </summary>
        private long _usergroupnum;
        /// <summary>
        /// Bit flags for this assignment; this class does not read them.
        /// </summary>
        private long _flags;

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
        /// Gets or sets the <see cref="tilegroupxusergroup.tilegroupnum"/> column.
        /// </summary>
        public long tilegroupnum
        {
            get
            {
                return this._tilegroupnum;
            }
            set
            {
                setFieldIfDifferent(ref this._tilegroupnum, value, "tilegroupnum");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupxusergroup.usergroupnum"/> column.
        /// </summary>
        public long usergroupnum
        {
            get
            {
                return this._usergroupnum;
            }
            set
            {
                setFieldIfDifferent(ref this._usergroupnum, value, "usergroupnum");
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="tilegroupxusergroup.flags"/> column.
        /// </summary>
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        /// Lazily filled from the class name, which has to stay equal to "tilegroupxusergroup".
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Gets the name of the table the <see cref="tilegroupxusergroup"/> object is backed by.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == tilegroupxusergroup._tableName)
                    tilegroupxusergroup._tableName = typeof(tilegroupxusergroup).Name;

                return tilegroupxusergroup._tableName;
            }
        }

        /// <summary>
        /// Has to exist before the Columns fields are created.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Column definitions for <see cref="tilegroupxusergroup"/>.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Represents the {@link tilegroupxusergroup#tilegroupnum} database column from the {@link tilegroupxusergroup} db table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TILEGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tilegroupnum", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupxusergroup#usergroupnum} database column from the {@link tilegroupxusergroup} db table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usergroupnum", _tableDef);
            /// <summary>
            /// Represents the {@link tilegroupxusergroup#flags} database column from the {@link tilegroupxusergroup} db table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Represents all the {@link tilegroupxusergroup} database columns.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { TILEGROUPNUM, USERGROUPNUM, FLAGS });
        }

        /// <summary>
        /// Column names for <see cref="tilegroupxusergroup"/>.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the {@link tilegroupxusergroup#tilegroupnum} database column.
            /// </summary>
            public const string TILEGROUPNUM = "tilegroupnum";
            /// <summary>
            /// The name of the {@link tilegroupxusergroup#usergroupnum} database column.
            /// </summary>
            public const string USERGROUPNUM = "usergroupnum";
            /// <summary>
            /// The name of the {@link tilegroupxusergroup#flags} database column.
            /// </summary>
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Implements the DataObject's abstract method that initializes the <see cref="DatabaseColumn"/>s to be mapped to the database. Each backing field that maps to a column in the database should be initialized here.
        /// </summary>
        /// <param name="builder"> In the method body, call builder.SetMapAction, and then pass the command method that will be used to map the columns.  This will be executed during save or load of the DataObject.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // These three mappings must match the column definitions in initTableDef.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _tilegroupnum, Columns.TILEGROUPNUM);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
            // There is no primary key and no key generation, so both numbers come from the caller.
            // Nothing here stops the same pair from being inserted twice.
            ColumnDefinition[] colDefs = new ColumnDefinition[]
            {
                new ColumnDefinition("tilegroupnum", DataType.Integer)
                {
                    Property = "_tilegroupnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("usergroupnum", DataType.Integer)
                {
                    Property = "_usergroupnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                },
                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0L
                }
            };




            // The index on tilegroupnum alone is not unique, so it serves looking up the user
            // groups of one tile group but does not stop duplicate pairs.
            IndexDefinition[] indexes = new IndexDefinition[] { 
                new IndexDefinition("tilegroupxusergroup1", new ColumnDefinition[] { colDefs[0] }, DbSpace.index)
            };

            return new TableDefinition("tilegroupxusergroup", colDefs, indexes, DbSpace.index, typeof(tilegroupxusergroup), "dranerel");
        }
    }
}
