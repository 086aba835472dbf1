using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// This class represents a row in the 'acordservicecfg' table. 
    /// </summary>
    [Serializable]
    public sealed class acordservicecfg : DataObject
    {
        /// <summary>
        /// Columns reads this field, so it must already be assigned when Columns is first used. The
        /// static field initializer guarantees that.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        
        #region Initialization
        
        /// <summary>
        /// Simple definitions that are used to reference table columns in import/export custom serializers.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// This column holds the acordservice number value.
            /// </summary>
            public static readonly IntegerColumn ACORDSERVICENUM = DatabaseColumn.Create<IntegerColumn>("acordservicenum", _tableDef);

            /// <summary>
            /// This column holds the acordservice flags value.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// This column holds the acordservice configuration XML as a VARCHAR.
            /// </summary>
            public static readonly VarcharColumn CONFIGXML = DatabaseColumn.Create<VarcharColumn>("configxml", _tableDef);

            /// <summary>
            /// This column holds the sequence number in which they will be run.
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

            /// <summary>
            /// A list of all <see cref="DatabaseColumn" />.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ACORDSERVICENUM, FLAGS, CONFIGXML, SEQNUM });
        }

        /// <summary>
        /// Simple names that are used to reference table columns in import/export custom serializers.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The acordservice number column name.
            /// </summary>
            public const string ACORDSERVICENUM = "acordservicenum";

            /// <summary>
            /// The acordservice flags column name.
            /// </summary>
            public const string FLAGS = "flags";

            /// <summary>
            /// The acordservice configuration XML as a VARCHAR column name.
            /// </summary>
            public const string CONFIGXML = "configxml";

            /// <summary>
            /// The sequence number in which they will be run column name.
            /// </summary>
            public const string SEQNUM = "seqnum";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="acordservicecfg"/> class.
        /// </summary>
        public acordservicecfg()
        {}

        /// <summary>
        /// Gets the <see cref="TableDefinition"/> of this <see cref="DataObject"/>.
        /// </summary>
        /// <returns>The <see cref="TableDefinition"/> of this row.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The definition is shared by all acordservicecfg rows.
            return _tableDef;
        }

        /// <summary>
        /// This table has no primary key. A row is linked to its service by acordservicenum, and
        /// seqnum gives its place among that service's rows.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // This column holds the key of the owning acordservice row, but it is not marked as a
            // key here. The acordservice table is the one that generates the number, and the
            // number is copied into this column.
            ColumnDefinition columnacordservicenum = new ColumnDefinition("acordservicenum", DataType.Integer)
            {
                Property = "_acordservicenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition columnflags = new ColumnDefinition("flags", DataType.Integer)
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // The configuration XML is stored as Memo with a limit of 64000, unlike the
            // fixed-width Char columns in acordservice.
            ColumnDefinition columnconfigxml = new ColumnDefinition("configxml", DataType.Memo, 64000)
            {
                Property = "_configxml",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // seqnum orders a service's configuration rows. Nothing in this class keeps the
            // numbers unique or contiguous.
            ColumnDefinition columnseqnum = new ColumnDefinition("seqnum", DataType.Integer)
            {
                Property = "_seqnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // The index covers (acordservicenum, seqnum) but is not marked unique, so the
            // definition allows two rows with the same service and sequence number.
            IndexDefinition indxacordservicecfg1 = new IndexDefinition("acordservicecfg1", new ColumnDefinition[] {columnacordservicenum, columnseqnum}, DbSpace.Data);
            // The table is created with its columns in the order acordservicenum, flags,
            // configxml, seqnum.
            return new TableDefinition("acordservicecfg", new ColumnDefinition[] {columnacordservicenum, columnflags, columnconfigxml, columnseqnum }, new IndexDefinition[] {indxacordservicecfg1}, DbSpace.Data, typeof(acordservicecfg), "dranerel");
        }

        /// <seealso cref="DataObject.InitializeColumns"/>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is mapped by ref and paired with its column. configxml maps a string to a
            // VarcharColumn, while the other three fields map longs.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref _acordservicenum, Columns.ACORDSERVICENUM);
                                     objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                     objectMapper.MapColumn(ref _configxml, Columns.CONFIGXML);
                                     objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                                 });

        }
        #endregion
        
        #region Properties
        
        private long _acordservicenum;
        private long _flags;
        /// <summary>
        /// The XML starts as the shared default string, not null.
        /// </summary>
        private string _configxml = Default.ONBASE_DEFAULT_STRING;
        private long _seqnum;
        
        /// <summary>
        /// Gets or sets the acordservice number column.
        /// </summary>
        /// <value>
        /// A long that represents the acordservice number column.
        /// </value>
        public long acordservicenum
        {
            get { return _acordservicenum; }
            set { base.setFieldIfDifferent(ref _acordservicenum, value, "acordservicenum"); }
        }
        
        /// <summary>
        /// Gets or sets the acordservice flags column.
        /// </summary>
        /// <value>
        /// A long that represents the acordservice flags column.
        /// </value>
        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        
        /// <summary>
        /// Gets or sets the acordservice configuration XML as a VARCHAR column.
        /// </summary>
        /// <value>
        /// A string that represents the acordservice configuration XML as a VARCHAR column.
        /// </value>
        public string configxml
        {
            get { return _configxml; }
            // Change tracking happens only when the new XML differs from the current value.
            set { base.setFieldIfDifferent(ref _configxml, value, "configxml"); }
        }
        
        /// <summary>
        /// Gets or sets the sequence number in which they will be run column.
        /// </summary>
        /// <value>
        /// A long that represents the sequence number in which they will be run column.
        /// </value>
        public long seqnum
        {
            get { return _seqnum; }
            set { base.setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        /// <summary>
        /// Gets the physical name of the table that this data object represents.
        /// </summary>
        /// <value>
        /// The name of the table that this data object represents.
        /// </value>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The name comes from the class name, which matches "acordservicecfg" in the
                    // table definition.
                    _tableName = typeof(acordservicecfg).Name;
                }
                return _tableName;
            }
        }
        
        private static string _tableName;
        #endregion
        
        /// <summary>
        /// Sets the maximum MAXNUM primary key for a given data source.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source to create keys against.</param>
        /// <remarks>
        /// Implementations that do not use <see cref="KeyGenerator"/> for key generation are expected to use the 'MAXNUM' table to determine the PK for new records.
        /// Using the passed in <see paramref="dataSourceName"/>, determine the maximum exsting MAXNUM in the database for given this table's primary key and set this object's primary key column(s).
        /// Example: MAXNUM+1 
        /// </remarks>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Returns false, so the standard key path is used. There is no key column here, so it has
        /// nothing to fill in.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
    }
    
}
