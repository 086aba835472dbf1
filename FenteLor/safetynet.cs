/*
 * Maps rows of the safetynet table to objects with three fields: status, processingdate and
 * institution. The last two together form the primary key. The static definition built by
 * initTableDef feeds both the Columns descriptors and GetTableDefinition, so the schema is
 * declared in one place. Property setters route changes through setFieldIfDifferent with the
 * column name, while InitializeColumns binds the backing fields by reference for the data layer.
 * No column carries a MaxNumKey, so SetMaxnumKey has nothing to assign.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;
#pragma warning disable 1591

namespace FenteLor
{
    [Serializable]
    public sealed class safetynet : DataObject
    {
        /// <summary>
        /// Each descriptor is created against _tableDef; reading it from this nested class runs the
        /// outer static initializer first, so the definition exists before any descriptor is made.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn STATUS =
                DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly DateTimeColumn PROCESSINGDATE =
                DatabaseColumn.Create<DateTimeColumn>("processingdate", _tableDef);
            public static readonly IntegerColumn INSTITUTION =
                DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
            /// <summary>
            /// All groups the three descriptors in schema order, so a new column must be added here
            /// as well as above.
            /// </summary>
            public static readonly AllColumns All =
                DatabaseColumn.Create(new DatabaseColumn[] { STATUS, PROCESSINGDATE, INSTITUTION });
        }

        public static class ColumnNames
        {
            public const string STATUS = "status";
            public const string PROCESSINGDATE = "processingdate";
            public const string INSTITUTION = "institution";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _status;
        public long status
        {
            get
            {
                return _status;
            }
            set
            {
                setFieldIfDifferent(ref _status, value, "status");
            }
        }

        /// <summary>
        /// Starts at the shared default date from Common.Default rather than the type's zero value.
        /// </summary>
        private System.DateTime _processingdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime processingdate
        {
            get
            {
                return _processingdate;
            }
            set
            {
                setFieldIfDifferent(ref _processingdate, value, "processingdate");
            }
        }

        private long _institution;
        public long institution
        {
            get
            {
                return _institution;
            }
            set
            {
                setFieldIfDifferent(ref _institution, value, "institution");
            }
        }

        public safetynet()
        {
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Computed once from the type name, giving "safetynet", which equals the table
                // name in initTableDef; renaming the class would break that match.
                if (_tableName == null)
                {
                    _tableName = typeof(safetynet).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper receives each backing field by ref, so it reads and writes the fields
            // directly and bypasses the property setters and setFieldIfDifferent.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _processingdate, Columns.PROCESSINGDATE);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
            });
        }

        /// <summary>
        /// Method for setting the max num key on inserting via LINQ where MaxNumKeyRaiser isn't called
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Keeps this table on the standard key path; with MaxNumKey 0 on every column, the empty
        /// SetMaxnumKey above has no number to fill.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// This method must be implemented by each table class to create the table definition based on the reflective data.
        /// </summary>
        /// <returns>The TableDefinition constructed in this method.</returns>
        internal static TableDefinition initTableDef()
        {
            // Status is a plain integer, while processingdate and institution are both primary, so
            // a row is identified by the pair, such as institution 3 on one date. No indexes are
            // declared, and the table uses the unspecified DbSpace.
            return new TableDefinition
            (
                "safetynet",
                new ColumnDefinition[]
                {
                    new ColumnDefinition
                    (
                        "status", DataType.Integer
                    )
                    {
                        // Property strings name the private backing fields, not the public
                        // properties, so renaming a field needs the same change here.
                        Property = "_status",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition
                    (
                        "processingdate", DataType.DateTime
                    )
                    {
                        Property = "_processingdate",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition
                    (
                        "institution", DataType.Integer
                    )
                    {
                        Property = "_institution",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
                },
                new IndexDefinition[]
                {
                },
                Meldanix.Data.DbSpace.Unspecified, typeof(safetynet), "dranerel"
            );
        }
    }
}
