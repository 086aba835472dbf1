using System;
using FenteLor.Common;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Class mpeventpoint exposes the fields of table mpeventpoint. You can get instances of the class from a query on the table. Handles basic CRUD operations on table mpeventpoint.
    /// <br />Primary key(s) : mpeventpointnum
    /// </summary>
    [Serializable]
    public sealed class mpeventpoint : DataObject
    {
        /// <summary>
        /// Built once per type by the static initializer. The nested Columns class reads this
        /// field, and the runtime runs this initializer before that read, so column objects never
        /// see a null definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Every instance returns the same shared definition, so any change to it affects all
        /// mpeventpoint objects.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region field members.....
        private long _mpeventpointnum;
        private long _mpmedianum;
        private long _eventtimeoffset;
        private long _flags;
        private long _trimtimeoffset;
        #endregion


        public long mpeventpointnum
        {
            get { return _mpeventpointnum; }
            // Writes go through setFieldIfDifferent with the property name. That name must match
            // ColumnNames and the column definition for the field to map correctly.
            set { setFieldIfDifferent(ref _mpeventpointnum, value, nameof(mpeventpointnum)); }
        }

        public long mpmedianum
        {
            get { return _mpmedianum; }
            // Holds the mpmedianum of the owning media record. The non-unique index mpeventpoint2
            // on this column lets many event points share one media number.
            set { setFieldIfDifferent(ref _mpmedianum, value, nameof(mpmedianum)); }
        }

        public long eventtimeoffset
        {
            get { return _eventtimeoffset; }
            set { setFieldIfDifferent(ref _eventtimeoffset, value, nameof(eventtimeoffset)); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }

        public long trimtimeoffset
        {
            get { return _trimtimeoffset; }
            set { setFieldIfDifferent(ref _trimtimeoffset, value, nameof(trimtimeoffset)); }
        }

        private static string _tableName;

        /// <summary>
        /// Gets table name for the table represented by this class
        /// </summary>
        /// <returns>A string with the table name</returns>
        public static string TableName => _tableName ?? (_tableName = nameof(mpeventpoint));

        #region columns
        public static class Columns
        {

            /// <summary>
            /// Each string here must match the name given in initTableDef, since columns are found
            /// in _tableDef by that name.
            /// </summary>
            public static readonly IntegerColumn MPEVENTPOINTNUM = DatabaseColumn.Create<IntegerColumn>("mpeventpointnum", _tableDef);
            public static readonly IntegerColumn MPMEDIANUM = DatabaseColumn.Create<IntegerColumn>("mpmedianum", _tableDef);
            public static readonly IntegerColumn EVENTTIMEOFFSET = DatabaseColumn.Create<IntegerColumn>("eventtimeoffset", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn TRIMTIMEOFFSET = DatabaseColumn.Create<IntegerColumn>("trimtimeoffset", _tableDef);
            /// <summary>
            /// Lists the columns in the same order as the definitions in initTableDef. A new column
            /// must be added here, in ColumnNames, in InitializeColumns and in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{            MPEVENTPOINTNUM,            MPMEDIANUM,            EVENTTIMEOFFSET,            FLAGS,            TRIMTIMEOFFSET});
        }
        #endregion


        #region column names
        public static class ColumnNames
        {
            public const string MPEVENTPOINTNUM = "mpeventpointnum";
            public const string MPMEDIANUM = "mpmedianum";
            public const string EVENTTIMEOFFSET = "eventtimeoffset";
            public const string FLAGS = "flags";
            public const string TRIMTIMEOFFSET = "trimtimeoffset";
        }

        #endregion

        #region helper methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // MapColumn takes the backing fields by ref, so values loaded from a row skip the
            // property setters and setFieldIfDifferent.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _mpeventpointnum, mpeventpoint.Columns.MPEVENTPOINTNUM);
                objectMapper.MapColumn(ref _mpmedianum, mpeventpoint.Columns.MPMEDIANUM);
                objectMapper.MapColumn(ref _eventtimeoffset, mpeventpoint.Columns.EVENTTIMEOFFSET);
                objectMapper.MapColumn(ref _flags, mpeventpoint.Columns.FLAGS);
                objectMapper.MapColumn(ref _trimtimeoffset, mpeventpoint.Columns.TRIMTIMEOFFSET);
            });
        }

        /// <summary>
        /// In cases where you want to use a max num key instead of an auto-incrementing or identity primary key, this will generate the next max num key, which will get saved in the object.
        /// <br />To use max num gen, the object MUST have a MaxNumKey set for at least one field that is specified in GetTableDefinition().
        /// <br />Primary keys that are identity or that are NOT integers will not support this method.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A key is drawn only while the key is still 0. A key set by the caller is kept, and a
            // second call draws no new key.
            if (this.mpeventpointnum == 0)
            {
                // The generator is tied to the MediaPublisherEventPointNum legacy key for the
                // given data source, not to an identity column.
                this.mpeventpointnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MediaPublisherEventPointNum);
            }
        }
        #endregion

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Initializes the Meldanix.Data.TableDefinition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Property names the private backing field, not the public property, so renaming a
            // field means changing its nameof here.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
            {
            new Meldanix.Data.ColumnDefinition("mpeventpointnum", Meldanix.Data.DataType.Integer) { Property = nameof(_mpeventpointnum), IsPrimary = true, IsIdentity = false, MaxNumKey = 991 },
            new Meldanix.Data.ColumnDefinition("mpmedianum", Meldanix.Data.DataType.Integer) { Property = nameof(_mpmedianum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("eventtimeoffset", Meldanix.Data.DataType.Integer) { Property = nameof(_eventtimeoffset), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) { Property = nameof(_flags), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("trimtimeoffset", Meldanix.Data.DataType.Integer) { Property = nameof(_trimtimeoffset), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            Meldanix.Data.IndexDefinition[] indices = new Meldanix.Data.IndexDefinition[]
            {
            new Meldanix.Data.IndexDefinition("mpeventpoint1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, DbSpace.Index) { IsUnique = true},
            new Meldanix.Data.IndexDefinition("mpeventpoint2", new Meldanix.Data.ColumnDefinition[] { columns[1] }, DbSpace.Index),
            };

            return new Meldanix.Data.TableDefinition(nameof(mpeventpoint), columns, indices, Meldanix.Data.DbSpace.Table, typeof(mpeventpoint), "dranerel");
        }

    } // class mpeventpoint
} // namespace FenteLor
