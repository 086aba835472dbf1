/*
 * Maps the mfitxtemplate table, four long columns, onto a DataObject subclass. Two of the column
 * names, mfincidenttypenum and mftemplatenum, also appear in mfincidenttype and mfform.
 * initTableDef builds the shared TableDefinition, with no primary column and a single index on
 * mfincidenttypenum, in DbSpace.HypermediaA. The Columns handles are created against it,
 * InitializeColumns binds them to the fields, and the setters go through setFieldIfDifferent;
 * SetMaxnumKey generates nothing.
 */
using Meldanix.Data;
using System;
using Meldanix.ADCU;

namespace FenteLor
{
/// <summary>
/// "mfitxtemplate" DataObject
/// </summary>
    [Serializable]
    public sealed class mfitxtemplate : DataObject
    {
        /// <summary>
        /// The four backing fields start at 0. They change only through the setters or the mapper
        /// references passed in InitializeColumns.
        /// </summary>
        private long _mfincidenttypenum;
        private long _mftemplatenum;
        private long _mfflag;
        private long _mfseqnum;


        /// <summary>
        /// Built once during type initialization and read by the Columns initializers, so
        /// initTableDef must not reference Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each handle name must match a ColumnDefinition name in initTableDef exactly.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// "mfincidenttypenum" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfitxtemplate.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn MFINCIDENTTYPENUM = DatabaseColumn.Create<IntegerColumn>("mfincidenttypenum", _tableDef);

            /// <summary>
            /// "mftemplatenum" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfitxtemplate.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn MFTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("mftemplatenum", _tableDef);

            /// <summary>
            /// "mfflag" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfitxtemplate.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn MFFLAG = DatabaseColumn.Create<IntegerColumn>("mfflag", _tableDef);

            /// <summary>
            /// "mfseqnum" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfitxtemplate.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn MFSEQNUM = DatabaseColumn.Create<IntegerColumn>("mfseqnum", _tableDef);

            /// <summary>
            /// The four handles in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create
                (new DatabaseColumn[] { MFINCIDENTTYPENUM, MFTEMPLATENUM, MFFLAG, MFSEQNUM });
        }

        /// <summary>
        /// The same literals as Columns and initTableDef, so a rename touches all three.
        /// </summary>
        public static class ColumnNames
        {
            public const string MFINCIDENTTYPENUM = "mfincidenttypenum";

            public const string MFTEMPLATENUM = "mftemplatenum";

            public const string MFFLAG = "mfflag";

            public const string MFSEQNUM = "mfseqnum";
        }

        public long mfincidenttypenum
        {
            get
            {
                return _mfincidenttypenum;
            }
            // Like the other setters, this one passes its own field and its own column constant.
            // Swapping either would attach the value to the wrong column.
            set
            {
                setFieldIfDifferent(ref _mfincidenttypenum, value, ColumnNames.MFINCIDENTTYPENUM);
            }
        }
        public long mftemplatenum
        {
            get
            {
                return _mftemplatenum;
            }
            set
            {
                setFieldIfDifferent(ref _mftemplatenum, value, ColumnNames.MFTEMPLATENUM);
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
        public long mfseqnum
        {
            get
            {
                return _mfseqnum;
            }
            set
            {
                setFieldIfDifferent(ref _mfseqnum, value, ColumnNames.MFSEQNUM);
            }
        }

        /// <summary>
        /// Lazily set from the class name, which gives "mfitxtemplate", the same name passed to
        /// TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(mfitxtemplate).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName;

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // One map line per column, in definition order.
            builder.SetMapAction(objectMapper =>
            {
                // Non-primary key columns for database object: mfitxtemplate
                objectMapper.MapColumn(ref _mfincidenttypenum, Columns.MFINCIDENTTYPENUM);
                objectMapper.MapColumn(ref _mftemplatenum, Columns.MFTEMPLATENUM);
                objectMapper.MapColumn(ref _mfflag, Columns.MFFLAG);
                objectMapper.MapColumn(ref _mfseqnum, Columns.MFSEQNUM);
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
        }

        /// <summary>
        /// Fixed at false for this type.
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
            // All four columns are longs with IsPrimary false and MaxNumKey 0. The index below
            // refers to columns[0], so mfincidenttypenum has to stay first in this array.
            var columns = new[] {
                new ColumnDefinition("mfincidenttypenum", DataType.Long)
                    {
                        Property = "_mfincidenttypenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("mftemplatenum", DataType.Long)
                    {
                        Property = "_mftemplatenum",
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
                    },
                new ColumnDefinition("mfseqnum", DataType.Long)
                    {
                        Property = "_mfseqnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
                    		};

            // A single index, mfitxtemplate1, covers mfincidenttypenum; the trailing comma adds no
            // element.
            var indexes = new[]
                {
                    new IndexDefinition("mfitxtemplate1", new ColumnDefinition[] { columns[0] }, DbSpace.HypermediaA), 
                       };

            // Table and index both go into DbSpace.HypermediaA, the same space mfincidenttype
            // uses.
            return new TableDefinition("mfitxtemplate", columns, indexes, DbSpace.HypermediaA, typeof(mfitxtemplate), "dranerel");
        }
   
    }
}
