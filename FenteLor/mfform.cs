/*
 * Maps the mfform table, six long columns (itemnum, reviewitemnum, mftemplatenum, foldernum,
 * mfflag, mfseqnum), onto a DataObject subclass. initTableDef runs once during type initialization
 * to build the shared TableDefinition. The nested Columns handles are created against that
 * definition, InitializeColumns binds those handles to the private fields, and the property
 * setters route writes through setFieldIfDifferent with the matching ColumnNames constant. No
 * column is marked primary, and SetMaxnumKey does nothing, so every value comes from the caller or
 * from mapped data.
 */
using Meldanix.Data;
using System;
using Meldanix.ADCU;

namespace FenteLor
{
/// <summary>
/// "mfform" DataObject
/// </summary>
    [Serializable]
    public sealed class mfform : DataObject
    {
        /// <summary>
        /// The six backing fields start at 0. They are written either by the property setters or by
        /// the object mapper through the references passed in InitializeColumns.
        /// </summary>
        private long _itemnum;
        private long _reviewitemnum;
        private long _mftemplatenum;
        private long _foldernum;
        private long _mfflag;
        private long _mfseqnum;


        /// <summary>
        /// Returned to every instance by GetTableDefinition and read by each Columns initializer.
        /// initTableDef therefore has to complete without reaching into Columns, or the handles
        /// would be created against a null definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Handles are looked up by name in _tableDef, so each string here must match a
        /// ColumnDefinition name in initTableDef exactly.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// "itemnum" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfform.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

            /// <summary>
            /// "reviewitemnum" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfform.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn REVIEWITEMNUM = DatabaseColumn.Create<IntegerColumn>("reviewitemnum", _tableDef);

            /// <summary>
            /// "mftemplatenum" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfform.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn MFTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("mftemplatenum", _tableDef);

            /// <summary>
            /// "foldernum" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfform.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);

            /// <summary>
            /// "mfflag" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfform.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn MFFLAG = DatabaseColumn.Create<IntegerColumn>("mfflag", _tableDef);

            /// <summary>
            /// "mfseqnum" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfform.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn MFSEQNUM = DatabaseColumn.Create<IntegerColumn>("mfseqnum", _tableDef);

            /// <summary>
            /// Lists all six handles in definition order; keep it in step with the handles above
            /// when a column is added or removed.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create
                (new DatabaseColumn[] { ITEMNUM, REVIEWITEMNUM, MFTEMPLATENUM, FOLDERNUM, MFFLAG, MFSEQNUM });
        }

        /// <summary>
        /// The same names as the Columns literals and the initTableDef definitions; a rename has to
        /// change all three.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";

            public const string REVIEWITEMNUM = "reviewitemnum";

            public const string MFTEMPLATENUM = "mftemplatenum";

            public const string FOLDERNUM = "foldernum";

            public const string MFFLAG = "mfflag";

            public const string MFSEQNUM = "mfseqnum";
        }

        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            // All six setters follow this pattern. Each must pass its own backing field together
            // with the constant for its own column, because a mismatched pair would write one
            // field under another column's name.
            set
            {
                setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);
            }
        }
        public long reviewitemnum
        {
            get
            {
                return _reviewitemnum;
            }
            set
            {
                setFieldIfDifferent(ref _reviewitemnum, value, ColumnNames.REVIEWITEMNUM);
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
        public long foldernum
        {
            get
            {
                return _foldernum;
            }
            set
            {
                setFieldIfDifferent(ref _foldernum, value, ColumnNames.FOLDERNUM);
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
        /// Lazily set to typeof(mfform).Name, which gives "mfform", the same name TableDefinition
        /// receives. Two first reads at once would both assign that same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(mfform).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName;

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map lines follow the order of the definitions in initTableDef; each new column
            // needs a matching line here alongside its field, handle, constant, property and
            // definition.
            builder.SetMapAction(objectMapper =>
            {
                // Non-primary key columns for database object: mfform
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _reviewitemnum, Columns.REVIEWITEMNUM);
                objectMapper.MapColumn(ref _mftemplatenum, Columns.MFTEMPLATENUM);
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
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
        /// Fixed at false for this type, as in the other mapped types here.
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
            // Positions in this array matter, because the index definitions below refer to
            // columns[0] and columns[3]. All six columns are longs with IsPrimary false and
            // MaxNumKey 0.
            var columns = new[] {
                new ColumnDefinition("itemnum", DataType.Long)
                    {
                        Property = "_itemnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("reviewitemnum", DataType.Long)
                    {
                        Property = "_reviewitemnum",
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
                new ColumnDefinition("foldernum", DataType.Long)
                    {
                        Property = "_foldernum",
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

            // mfform1 covers columns[0], which is itemnum, and mfform2 covers columns[3], which is
            // foldernum. Inserting any column ahead of mftemplatenum would shift mfform2 onto
            // mftemplatenum unless this index is changed too.
            var indexes = new[]
                {
                    new IndexDefinition("mfform1", new ColumnDefinition[] { columns[0] }, DbSpace.Default), 
                    new IndexDefinition("mfform2", new ColumnDefinition[] { columns[3] }, DbSpace.Default)
                       };

            // This type uses the default DbSpace for both the table and its indexes, while
            // mfincidenttype and mfitxtemplate use HypermediaA.
            return new TableDefinition("mfform", columns, indexes, DbSpace.Default, typeof(mfform), "dranerel");
        }
   
    }
}
