/*
 * Represents one row of the mfpdevice table as an object whose five private fields are tied to the
 * database schema in three ways. initTableDef builds the shared table definition once per type,
 * the Columns objects are created against that definition, and InitializeColumns registers a map
 * action that binds each field by reference to its column. Every property write passes through the
 * base class, and SetMaxnumKey fills the key from a generator only while it is still 0. Adding or
 * renaming a column means editing the field, property, Columns entry, All list, ColumnNames
 * constant, map action and initTableDef together, since they are linked only by matching names and
 * order.
 */
using System;

namespace FenteLor
{
    /// <summary>
    /// This table is an auto generated DataObject. It is strongly typed and supports
    /// a LINQ style mapping.
    /// </summary>
    [Serializable()]
    public sealed class mfpdevice : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Gets the table definition instance (schema definition) for this DataObject.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Returns the single static definition, so all instances share one schema object
            // instead of each building its own.
            return _tableDef;
        }

        /// <summary>
        /// Set by the type's static initializer when mfpdevice is first used. Columns reads it, so
        /// initTableDef must not refer to Columns, or those column objects would be created while
        /// this field is still null.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The column objects.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is made from a name string and the shared definition, and that
            /// name must match a ColumnDefinition name in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MFPDEVICENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mfpdevicenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn MFPDEVICESERIAL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mfpdeviceserial", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.CharColumn MFPDEVICEHOST = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mfpdevicehost", _tableDef);
            public static readonly Meldanix.Data.CharColumn MFPDEVICENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mfpdevicename", _tableDef);

            /// <summary>
            /// Lists the columns in the same order as the definition array and the map action.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new Meldanix.Data.DatabaseColumn[] { MFPDEVICENUM, MFPDEVICESERIAL, FLAGS, MFPDEVICEHOST, MFPDEVICENAME }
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
                // The setter does not assign the field itself. It hands the field by reference,
                // the new value and the column name to the base class, so whatever that method
                // does runs on every write, including the one in SetMaxnumKey.
                base.setFieldIfDifferent<long>(ref this._mfpdevicenum, value, "mfpdevicenum");
            }
        }

        private long _mfpdevicenum;


        /// <summary>
        /// Property: mfpdeviceserial
        /// </summary>
        public string mfpdeviceserial {
            get {
                return this._mfpdeviceserial;
            }
            set {
                base.setFieldIfDifferent<string>(ref this._mfpdeviceserial, value, "mfpdeviceserial");
            }
        }

        /// <summary>
        /// Starts from the shared default string constant, while the long fields start at 0.
        /// </summary>
        private string _mfpdeviceserial = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;


        /// <summary>
        /// Property: flags
        /// </summary>
        public long flags {
            get {
                return this._flags;
            }
            set {
                base.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }

        private long _flags;


        /// <summary>
        /// Property: mfpdevicehost
        /// </summary>
        public string mfpdevicehost {
            get {
                return this._mfpdevicehost;
            }
            set {
                base.setFieldIfDifferent<string>(ref this._mfpdevicehost, value, "mfpdevicehost");
            }
        }

        private string _mfpdevicehost = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;


        /// <summary>
        /// Property: mfpdevicename
        /// </summary>
        public string mfpdevicename {
            get {
                return this._mfpdevicename;
            }
            set {
                base.setFieldIfDifferent<string>(ref this._mfpdevicename, value, "mfpdevicename");
            }
        }

        private string _mfpdevicename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;


        /// <summary>
        /// The table name.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Computed on first read and cached. It yields the class name, "mfpdevice", which
                // is also the table name given in initTableDef, so renaming the class would change
                // this value but not the definition.
                if (_tableName == null)
                {
                    _tableName = typeof(mfpdevice).Name;
                }
                return _tableName;
            }
        }

        private static string _tableName;

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The lambda captures this, so the mapper reads and writes this instance's fields
            // directly through the refs.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._mfpdevicenum, Columns.MFPDEVICENUM);
                objectMapper.MapColumn(ref this._mfpdeviceserial, Columns.MFPDEVICESERIAL);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._mfpdevicehost, Columns.MFPDEVICEHOST);
                objectMapper.MapColumn(ref this._mfpdevicename, Columns.MFPDEVICENAME);
            });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // 0 is the unset value of a new object. An object that already holds 17 keeps 17,
            // while one still at 0 gets a generated key, and a second call then does nothing
            // because the key is no longer 0.
            if (this.mfpdevicenum == 0)
            {
                this.mfpdevicenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MFPDeviceNum);
            }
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
            public const string MFPDEVICESERIAL = "mfpdeviceserial";
            public const string FLAGS = "flags";
            public const string MFPDEVICEHOST = "mfpdevicehost";
            public const string MFPDEVICENAME = "mfpdevicename";
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // This is the only primary column and the only one with a nonzero MaxNumKey.
            // IsIdentity is false, so its value comes from the object, which SetMaxnumKey fills
            // when it is 0. The Property strings name the private fields, so renaming a field
            // needs the string changed too.
            var col_mfpdevicenum = new Meldanix.Data.ColumnDefinition("mfpdevicenum", Meldanix.Data.DataType.Integer) { Property = "_mfpdevicenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 364 };
            var col_mfpdeviceserial = new Meldanix.Data.ColumnDefinition("mfpdeviceserial", Meldanix.Data.DataType.Char, 255L) { Property = "_mfpdeviceserial", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var col_flags = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var col_mfpdevicehost = new Meldanix.Data.ColumnDefinition("mfpdevicehost", Meldanix.Data.DataType.Char, 255L) { Property = "_mfpdevicehost", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // The name column is declared at 61 characters against 255 for the serial and host
            // columns, and the setters do not check length.
            var col_mfpdevicename = new Meldanix.Data.ColumnDefinition("mfpdevicename", Meldanix.Data.DataType.Char, 61L) { Property = "_mfpdevicename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
            {
                col_mfpdevicenum, col_mfpdeviceserial, col_flags, col_mfpdevicehost, col_mfpdevicename
            };

            // The one index covers the key column, is marked unique and sits in the same dranerel
            // space as the table.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
            {
new Meldanix.Data.IndexDefinition("mfpdevice1", new Meldanix.Data.ColumnDefinition[] { col_mfpdevicenum }, Meldanix.Data.DbSpace.dranerel) { IsUnique = true },
            };

            return new Meldanix.Data.TableDefinition("mfpdevice", columns, indexes, Meldanix.Data.DbSpace.dranerel, typeof(mfpdevice), "dranerel");
        }
    }
}
