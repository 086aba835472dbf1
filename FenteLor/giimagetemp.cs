/*
 * Maps one row of the giimagetemp table onto an object with four integer fields, where
 * giimagetempnum is the primary key. initTableDef builds a single static TableDefinition on first
 * use of the type, and the nested Columns class creates its column objects against it.
 * InitializeColumns binds the fields to those columns for reading and writing rows. Before a new
 * row gets a key, SetMaxnumKey fills giimagetempnum from KeyGenerator only if it is still zero.
 * The definition also declares two unique indexes: one on the key and one on gifindtypenum.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class giimagetemp : DataObject
    {
        /// <summary>
        /// This is built by the type's static initializer before the nested Columns class reads it.
        /// All instances share it through GetTableDefinition.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();

        #region Private types and variables

        /// <summary>
        /// This is the primary key. It holds the default 0 until a caller or SetMaxnumKey assigns a
        /// value.
        /// </summary>
        private long _giimagetempnum;
        private long _gifindtypenum;
        private long _obblobnum;
        private long _flags;
        private static string _tableName;

        #endregion

        /// <summary>This is the default constructor.</summary>
        public giimagetemp()
        {
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>The key column.</summary>
        public long giimagetempnum
        {
            get => _giimagetempnum;
            set => setFieldIfDifferent(ref _giimagetempnum, value, nameof(giimagetempnum));
        }

        public long gifindtypenum
        {
            get => _gifindtypenum;
            set => setFieldIfDifferent(ref _gifindtypenum, value, nameof(gifindtypenum));
        }

        public long obblobnum
        {
            get => _obblobnum;
            set => setFieldIfDifferent(ref _obblobnum, value, nameof(obblobnum));
        }

        public long flags
        {
            get => _flags;
            set => setFieldIfDifferent(ref _flags, value, nameof(flags));
        }

        public static string TableName
        {
            get
            {
                // The name is cached after the first read and equals the class name, giimagetemp,
                // which is the same text used as tableName in initTableDef.
                if (_tableName == null)
                    _tableName = typeof(giimagetemp).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Passing each field by ref lets the mapper fill it directly from a row or read it for
            // writing. The order follows the column order of the table definition.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _giimagetempnum, Columns.GIIMAGETEMPNUM);
                objectMapper.MapColumn(ref _gifindtypenum, Columns.GIFINDTYPENUM);
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <inheritdoc />
        public override void SetMaxnumKey(String dataSourceName)
        {
            // Zero means no key yet. For example, a fresh object has giimagetempnum 0, so the
            // first call takes a key from GenerateLegacyKey for that data source. A later call
            // sees the nonzero value and keeps it, and so does a key the caller set beforehand.
            if (giimagetempnum == 0)
                giimagetempnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIImageTempNum);
        }

        public override bool UseNonStandardKeyGeneration => false;

        #region Column definition

        public static class Columns
        {
            /// <summary>
            /// Each column object is created from its ColumnNames constant and the static
            /// definition, and the constant text matches the columnName in initTableDef.
            /// </summary>
            public static readonly IntegerColumn GIIMAGETEMPNUM = DatabaseColumn.Create<IntegerColumn>(
                ColumnNames.GIIMAGETEMPNUM,
                _tableDef);

            public static readonly IntegerColumn GIFINDTYPENUM = DatabaseColumn.Create<IntegerColumn>(
                ColumnNames.GIFINDTYPENUM,
                _tableDef);

            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBBLOBNUM, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            /// <summary>
            /// This lists the four columns in table order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]
            {
                GIIMAGETEMPNUM,
                GIFINDTYPENUM,
                OBBLOBNUM,
                FLAGS
            });
        }

        public static class ColumnNames
        {
            public const string GIIMAGETEMPNUM = "giimagetempnum";
            public const string GIFINDTYPENUM = "gifindtypenum";
            public const string OBBLOBNUM = "obblobnum";
            public const string FLAGS = "flags";
        }

        #endregion

        #region Table initializer

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition giimagetempnum = new ColumnDefinition(
                columnName: "giimagetempnum",
                dataType: DataType.Integer);

            // Property holds the exact text of the matching private backing field name.
            giimagetempnum.Property = "_giimagetempnum";
            giimagetempnum.IsPrimary = true;
            giimagetempnum.IsIdentity = false;
            // Only the key column carries a nonzero MaxNumKey. Every other column uses 0.
            giimagetempnum.MaxNumKey = 717;

            ColumnDefinition gifindtypenum = new ColumnDefinition(
                columnName: "gifindtypenum",
                dataType: DataType.Integer);

            gifindtypenum.Property = "_gifindtypenum";
            gifindtypenum.IsPrimary = false;
            gifindtypenum.IsIdentity = false;
            gifindtypenum.MaxNumKey = 0;

            ColumnDefinition obblobnum = new ColumnDefinition(
                columnName: "obblobnum",
                dataType: DataType.Integer);

            obblobnum.Property = "_obblobnum";
            obblobnum.IsPrimary = false;
            obblobnum.IsIdentity = false;
            obblobnum.MaxNumKey = 0;

            ColumnDefinition flags = new ColumnDefinition(
                columnName: "flags",
                dataType: DataType.Integer);

            flags.Property = "_flags";
            flags.IsPrimary = false;
            flags.IsIdentity = false;
            flags.MaxNumKey = 0;


            TableDefinition dt = new TableDefinition(
                tableName: "giimagetemp",
                columns: new ColumnDefinition[]
                {
                    giimagetempnum,
                    gifindtypenum,
                    obblobnum,
                    flags
                },
                indexes: new IndexDefinition[]
                {
                    new IndexDefinition(
                        indexName: "giimagetemp1",
                        columns: new ColumnDefinition[]
                        {
                            giimagetempnum
                        },
                        dbspace: DbSpace.Int)
                    {
                        // This unique index on the key column means no two rows may share a
                        // giimagetempnum.
                        IsUnique = true
                    },
                    new IndexDefinition(
                        indexName: "giimagetemp2",
                        columns: new ColumnDefinition[]
                        {
                            gifindtypenum
                        },
                        dbspace: DbSpace.Int)
                    {
                        // Because this index is also unique, at most one row may hold any given
                        // gifindtypenum value.
                        IsUnique = true
                    }
                },
                dbspace: DbSpace.Int,
                dataObjectType: typeof(giimagetemp),
                schemaName: "dranerel");

            return dt;
        }

        #endregion
    }
}
