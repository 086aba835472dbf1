/*
 * Maps a two-column link row, pairing a chtnum with a roirequestnum, onto the chartxroirequest
 * table for the Meldanix.Data layer. initTableDef builds the schema once in a static initializer.
 * GetTableDefinition hands that shared definition to the base class, and the nested Columns fields
 * are created against it. Property setters pass changes through setFieldIfDifferent, while
 * InitializeColumns registers a delegate that binds the raw fields to those column objects.
 * Neither column is primary and the only index is non-unique, so no key is generated for this row.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class chartxroirequest : DataObject
    {
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private long _chtnum;
        private long _roirequestnum;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long chtnum
        {
            get { return _chtnum; }
            set { setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
        }

        public long roirequestnum
        {
            get { return _roirequestnum; }
            set { setFieldIfDifferent(ref _roirequestnum, value, "roirequestnum"); }
        }

        public static string TableName
        {
            get
            {
                // Computed on first read and then cached. The type name is "chartxroirequest",
                // which matches the table name given in initTableDef, so renaming the class would
                // change this value but not the schema.
                if (_tableName == null)
                {
                    _tableName = typeof(chartxroirequest).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by reference, so the mapper reads and writes them directly, and
            // such writes do not go through setFieldIfDifferent.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
                objectMapper.MapColumn(ref _roirequestnum, Columns.ROIREQUESTNUM);
            });
        }

        /// <summary>
        /// Left empty because neither column is marked primary, so this row has no key to draw.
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

        public static class Columns
        {
            /// <summary>
            /// These initializers read _tableDef, which makes the outer static initializer run
            /// first. initTableDef must not touch Columns, or these fields would be created while
            /// _tableDef is still null.
            /// </summary>
            public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);

            public static readonly IntegerColumn ROIREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("roirequestnum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CHTNUM, ROIREQUESTNUM });
        }

        public static class ColumnNames
        {
            public const string CHTNUM = "chtnum";

            public const string ROIREQUESTNUM = "roirequestnum";
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] _columnDefs = new ColumnDefinition[]
            {
                new ColumnDefinition("chtnum", DataType.Integer) { Property = "_chtnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                new ColumnDefinition("roirequestnum", DataType.Integer) { Property = "_roirequestnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
            };
            // The index names both columns by their position in _columnDefs, so reordering that
            // array changes which columns are indexed.
            IndexDefinition[] _indexDefs = new IndexDefinition[]
            {
                new IndexDefinition("chartxroirequest1", new ColumnDefinition[] { _columnDefs[0], _columnDefs[1], }, DbSpace.data),
            };
            return new TableDefinition("chartxroirequest", _columnDefs, _indexDefs, DbSpace.data, typeof(chartxroirequest), "dranerel");
        }
    }
}
