/*
 * Represents one row of mfpdevicextrans, a two-column table whose primary key is the pair of
 * mfpdevicenum and mfptransactionnum. It is wired the same way as the other row classes: a static
 * definition from initTableDef, column objects built against it, and a map action binding both
 * private fields by reference. Nothing here generates keys, since SetMaxnumKey is empty, so each
 * row's pair of numbers comes from whoever sets the properties.
 */
using System;

namespace FenteLor
{
    /// <summary>
    /// This table is an auto generated DataObject. It is strongly typed and supports
    /// a LINQ style mapping.
    /// </summary>
    [Serializable()]
    public sealed class mfpdevicextrans : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Gets the table definition instance (schema definition) for this DataObject.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Built by the static initializer when the type is first used. Columns depends on it, so
        /// initTableDef must not refer to Columns.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The column objects.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn MFPDEVICENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mfpdevicenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn MFPTRANSACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mfptransactionnum", _tableDef);

            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new Meldanix.Data.DatabaseColumn[] { MFPDEVICENUM, MFPTRANSACTIONNUM }
            );
        }

        /// <summary>
        /// Property: mfpdevicenum
        /// </summary>
        public long mfpdevicenum {
            get {
                return this._mfpdevicenum;
            }
            set {
                // Writes go through the base class method along with the column name, as in the
                // other setter, and both fields start at 0.
                base.setFieldIfDifferent<long>(ref this._mfpdevicenum, value, "mfpdevicenum");
            }
        }

        private long _mfpdevicenum;


        /// <summary>
        /// Property: mfptransactionnum
        /// </summary>
        public long mfptransactionnum {
            get {
                return this._mfptransactionnum;
            }
            set {
                base.setFieldIfDifferent<long>(ref this._mfptransactionnum, value, "mfptransactionnum");
            }
        }

        private long _mfptransactionnum;


        /// <summary>
        /// The table name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Yields "mfpdevicextrans", which matches the table name passed in
                    // initTableDef.
                    _tableName = typeof(mfpdevicextrans).Name;
                }
                return _tableName;
            }
        }

        private static string _tableName;

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Binds both fields in the same order as Columns.All and the definition array.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._mfpdevicenum, Columns.MFPDEVICENUM);
                objectMapper.MapColumn(ref this._mfptransactionnum, Columns.MFPTRANSACTIONNUM);
            });
        }
        /// <summary>
        /// Left empty, and both columns have MaxNumKey 0, so no key is generated and a new row
        /// keeps whatever values its properties were given, including 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The column names.
        /// </summary>
        public static class ColumnNames
        {
            public const string MFPDEVICENUM = "mfpdevicenum";
            public const string MFPTRANSACTIONNUM = "mfptransactionnum";
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Both columns are marked primary, so together they form the key: a row is identified
            // by its device number and transaction number as a pair, not by either one alone.
            var col_mfpdevicenum = new Meldanix.Data.ColumnDefinition("mfpdevicenum", Meldanix.Data.DataType.Integer) { Property = "_mfpdevicenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            var col_mfptransactionnum = new Meldanix.Data.ColumnDefinition("mfptransactionnum", Meldanix.Data.DataType.Integer) { Property = "_mfptransactionnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };

            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
            {
                col_mfpdevicenum, col_mfptransactionnum
            };

            // Covers both key columns in definition order, and IsUnique is left unset, while the
            // mfpdevice index sets it.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
            {
new Meldanix.Data.IndexDefinition("mfpdevicextrans1", new Meldanix.Data.ColumnDefinition[] { col_mfpdevicenum, col_mfptransactionnum }, Meldanix.Data.DbSpace.dranerel),
            };

            return new Meldanix.Data.TableDefinition("mfpdevicextrans", columns, indexes, Meldanix.Data.DbSpace.dranerel, typeof(mfpdevicextrans), "dranerel");
        }
    }
}
