/*
 * Maps the mfcolumnmap table, which holds three long columns, onto a DataObject subclass.
 * initTableDef builds a single static TableDefinition when the type is initialized. The nested
 * Columns class creates its typed handles against that definition, and InitializeColumns binds
 * each handle to its private field through the builder's map action. Property setters pass the
 * backing field by reference, the new value and the matching ColumnNames constant to
 * setFieldIfDifferent. mfcolumnnum and mfmappingnum are both marked primary, and no key is
 * generated for this type.
 */
using Meldanix.Data;
using System;
using Meldanix.ADCU;

namespace FenteLor
{
/// <summary>
/// "mfcolumnmap" DataObject
/// </summary>
    [Serializable]
    public sealed class mfcolumnmap : DataObject
    {
        /// <summary>
        /// One of the two columns marked primary in initTableDef; the other is _mfmappingnum, so a
        /// row is identified by the pair of values rather than by either one alone.
        /// </summary>
        private long _mfcolumnnum;
        private long _mfmappingnum;
        private long _mfflag;


        /// <summary>
        /// Built once during type initialization and returned to every instance by
        /// GetTableDefinition. Every Columns initializer reads this field, so initTableDef must not
        /// reference Columns; if it did, those handles would be created while this field was still
        /// null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each handle is created by column name against _tableDef, so each name string must match
        /// a ColumnDefinition name in initTableDef. All lists the three handles in the same order
        /// as the definitions.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// "mfcolumnnum" Long field (primary key)
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfcolumnmap.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn MFCOLUMNNUM = DatabaseColumn.Create<IntegerColumn>("mfcolumnnum", _tableDef);

            /// <summary>
            /// "mfmappingnum" Long field (primary key)
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfcolumnmap.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn MFMAPPINGNUM = DatabaseColumn.Create<IntegerColumn>("mfmappingnum", _tableDef);

            /// <summary>
            /// "mfflag" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfcolumnmap.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn MFFLAG = DatabaseColumn.Create<IntegerColumn>("mfflag", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create
                (new DatabaseColumn[] { MFCOLUMNNUM, MFMAPPINGNUM, MFFLAG });
        }

        /// <summary>
        /// These constants repeat the literals used in Columns and initTableDef, so renaming a
        /// column means changing all three places together.
        /// </summary>
        public static class ColumnNames
        {
            public const string MFCOLUMNNUM = "mfcolumnnum";

            public const string MFMAPPINGNUM = "mfmappingnum";

            public const string MFFLAG = "mfflag";
        }

        public long mfcolumnnum
        {
            get
            {
                return _mfcolumnnum;
            }
            set
            {
                setFieldIfDifferent(ref _mfcolumnnum, value, ColumnNames.MFCOLUMNNUM);
            }
        }
        public long mfmappingnum
        {
            get
            {
                return _mfmappingnum;
            }
            set
            {
                setFieldIfDifferent(ref _mfmappingnum, value, ColumnNames.MFMAPPINGNUM);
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
        /// Computed on first read from the class name, which gives "mfcolumnmap", the same string
        /// passed to TableDefinition. The two agree only while the class keeps that name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(mfcolumnmap).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName;

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Pairs each private field, passed by reference, with its column handle, in the same
            // order as initTableDef. A new column needs a line here as well as a field, a handle,
            // a name constant, a property and a definition.
            builder.SetMapAction(objectMapper =>
            {
                // Columns for database object: mfcolumnmap
                objectMapper.MapColumn(ref _mfcolumnnum, Columns.MFCOLUMNNUM);
                objectMapper.MapColumn(ref _mfmappingnum, Columns.MFMAPPINGNUM);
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
            // Each Property string names the private field that backs the column, so renaming a
            // field means updating its string here. Both key columns have MaxNumKey 0, which fits
            // the empty SetMaxnumKey.
            var columns = new[] {
                new ColumnDefinition("mfcolumnnum", DataType.Long)
                    {
                        Property = "_mfcolumnnum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("mfmappingnum", DataType.Long)
                    {
                        Property = "_mfmappingnum",
                        IsPrimary = true,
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

            // Each index picks its column by array position: mfcolumnmap1 covers columns[0]
            // (mfcolumnnum) and mfcolumnmap2 covers columns[1] (mfmappingnum). Reordering the
            // columns array therefore changes which columns are indexed.
            var indexes = new[]
                {
                    new IndexDefinition("mfcolumnmap1", new ColumnDefinition[] { columns[0] }, DbSpace.Default), 
                    new IndexDefinition("mfcolumnmap2", new ColumnDefinition[] { columns[1] }, DbSpace.Default)
                       };

            // The table name, the column and index arrays, the default DbSpace and the class type
            // are bound together here, and the result becomes the single shared _tableDef.
            return new TableDefinition("mfcolumnmap", columns, indexes, DbSpace.Default, typeof(mfcolumnmap), "dranerel");
        }
   
    }
}
