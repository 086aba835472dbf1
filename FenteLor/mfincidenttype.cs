/*
 * Maps the mfincidenttype table onto a DataObject subclass whose primary key can be generated.
 * initTableDef marks mfincidenttypenum as the primary key and gives it the only nonzero MaxNumKey
 * among these tables. SetMaxnumKey fills that key from KeyGenerator when it is still 0. Columns
 * handles are created against the shared TableDefinition, InitializeColumns binds them to the
 * private fields, and the setters write through setFieldIfDifferent. Callers are expected to call
 * SetMaxnumKey before the key is needed.
 */
using Meldanix.Data;
using System;
using Meldanix.ADCU;

namespace FenteLor
{
/// <summary>
/// "mfincidenttype" DataObject
/// </summary>
    [Serializable]
    public sealed class mfincidenttype : DataObject
    {
        /// <summary>
        /// 0 marks the key as unassigned; SetMaxnumKey replaces only that value with a generated
        /// one.
        /// </summary>
        private long _mfincidenttypenum;
        #pragma warning disable 0414
        /// <summary>
        /// Starts from the shared Common.Default string value rather than the string type's
        /// default.
        /// </summary>
        private string _mfincidentname = Common.Default.ONBASE_DEFAULT_STRING;
        #pragma warning restore 0414
        private long _pritemplatenum;
        private long _mfflag;


        /// <summary>
        /// Built once during type initialization and shared by all instances. The Columns
        /// initializers depend on it, so initTableDef must not reference Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Handles are created by name against _tableDef, and their types follow the DataType of
        /// each definition: Long gives IntegerColumn and Char gives CharColumn.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// "mfincidenttypenum" Long field (primary key)
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfincidenttype.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn MFINCIDENTTYPENUM = DatabaseColumn.Create<IntegerColumn>("mfincidenttypenum", _tableDef);

            /// <summary>
            /// "mfincidentname" String(100) field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfincidenttype.initTableDef"/>
            /// </remarks>
            public static readonly CharColumn MFINCIDENTNAME = DatabaseColumn.Create<CharColumn>("mfincidentname", _tableDef);

            /// <summary>
            /// "pritemplatenum" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfincidenttype.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn PRITEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("pritemplatenum", _tableDef);

            /// <summary>
            /// "mfflag" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfincidenttype.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn MFFLAG = DatabaseColumn.Create<IntegerColumn>("mfflag", _tableDef);

            /// <summary>
            /// The four handles in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create
                (new DatabaseColumn[] { MFINCIDENTTYPENUM, MFINCIDENTNAME, PRITEMPLATENUM, MFFLAG });
        }

        public static class ColumnNames
        {
            public const string MFINCIDENTTYPENUM = "mfincidenttypenum";

            public const string MFINCIDENTNAME = "mfincidentname";

            public const string PRITEMPLATENUM = "pritemplatenum";

            public const string MFFLAG = "mfflag";
        }

        public long mfincidenttypenum
        {
            get
            {
                return _mfincidenttypenum;
            }
            set
            {
                setFieldIfDifferent(ref _mfincidenttypenum, value, ColumnNames.MFINCIDENTTYPENUM);
            }
        }
        public string mfincidentname
        {
            get
            {
                return _mfincidentname;
            }
            set
            {
                setFieldIfDifferent(ref _mfincidentname, value, ColumnNames.MFINCIDENTNAME);
            }
        }
        public long pritemplatenum
        {
            get
            {
                return _pritemplatenum;
            }
            set
            {
                setFieldIfDifferent(ref _pritemplatenum, value, ColumnNames.PRITEMPLATENUM);
            }
        }
        public long mfflag
        {
            get
            {
                return _mfflag;
            }
            set
            {
                setFieldIfDifferent(ref _mfflag, value, ColumnNames.MFFLAG);
            }
        }

        /// <summary>
        /// Lazily set from the class name, which gives "mfincidenttype", the same name passed to
        /// TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(mfincidenttype).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName;

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The key field is mapped first, like every other column, so a loaded row overwrites
            // whatever key the instance held.
            builder.SetMapAction(objectMapper =>
            {
                // Columns for database object: mfincidenttype
                objectMapper.MapColumn(ref _mfincidenttypenum, Columns.MFINCIDENTTYPENUM);
                objectMapper.MapColumn(ref _mfincidentname, Columns.MFINCIDENTNAME);
                objectMapper.MapColumn(ref _pritemplatenum, Columns.PRITEMPLATENUM);
                objectMapper.MapColumn(ref _mfflag, Columns.MFFLAG);
            });
        }

        /// <summary>
        /// Used when generating keys should happen AFTER the DataObject is constructed.
        /// </summary>
        // If the SetMaxnumKey function generates a key, the instance field
        // that stores the value in the DataObject needs to be updated using
        // setFieldIfDifferent.
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. An instance whose key is 0 gets the value that
            // GenerateLegacyKey returns for dataSourceName, while one already holding, say, 42
            // keeps 42, so repeat calls after a nonzero key is set change nothing.
            if (mfincidenttypenum == 0)
            {
                // The key comes from the data source named by the caller, using the LegacyKeys
                // entry for this column. If this call throws, the exception leaves the method
                // before the field is touched.
                long newKey = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MFIncidentTypeNum);
                setFieldIfDifferent(ref _mfincidenttypenum, newKey, ColumnNames.MFINCIDENTTYPENUM);
            }
        }

        /// <summary>
        /// Fixed at false even though this type generates its own key in SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // The key column carries MaxNumKey 338, which is the only nonzero MaxNumKey in these
            // definitions. The other columns keep 0 and IsPrimary false.
            var columns = new[] {
                new ColumnDefinition("mfincidenttypenum", DataType.Long)
                    {
                        Property = "_mfincidenttypenum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 338
                    },
                new ColumnDefinition("mfincidentname", DataType.Char, 100)
                    {
                        Property = "_mfincidentname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("pritemplatenum", DataType.Long)
                    {
                        Property = "_pritemplatenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("mfflag", DataType.Long)
                    {
                        Property = "_mfflag",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
                    		};

            // One index, mfincidenttype1, on columns[0], the primary key. Both the index and the
            // table are placed in DbSpace.HypermediaA.
            var indexes = new[]
                {
                    new IndexDefinition("mfincidenttype1", new ColumnDefinition[] { columns[0] }, DbSpace.HypermediaA), 
                       };

            // The DbSpace here matches the one given to the index above.
            return new TableDefinition("mfincidenttype", columns, indexes, DbSpace.HypermediaA, typeof(mfincidenttype), "dranerel");
        }
   
    }
}
