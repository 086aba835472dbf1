/*
 * Maps rows of the rsnumref table, each a text key name paired with an integer value, onto a
 * DataObject subclass. initTableDef builds the table layout once into the static _tableDef. The
 * nested Columns fields are created against that layout, and InitializeColumns binds each backing
 * field to its column so the base class can read and write rows. No column is primary and
 * SetMaxnumKey is empty, so nothing in this class assigns a key.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class rsnumref : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here makes the runtime run rsnumref's static initializer, and so
            /// initTableDef, before the first column is built; if initTableDef ever read Columns,
            /// that cycle would see _tableDef still null.
            /// </summary>
            public static readonly CharColumn KEYNAME = DatabaseColumn.Create<CharColumn>("keyname", _tableDef);
            public static readonly IntegerColumn KEYVALUE = DatabaseColumn.Create<IntegerColumn>("keyvalue", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(KEYNAME, KEYVALUE);
        }

        public static class ColumnNames
        {
            public const string KEYNAME = "keyname";
            public const string KEYVALUE = "keyvalue";
        }

        [NonSerialized]private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        private string _keyname = Default.ONBASE_DEFAULT_STRING;
        public string keyname
        {
            get { return _keyname; }
            set { base.setFieldIfDifferent(ref _keyname, value, "keyname"); }
        }

        private Int64 _keyvalue = 0;
        public Int64 keyvalue
        {
            get { return _keyvalue; }
            set { base.setFieldIfDifferent(ref _keyvalue, value, "keyvalue"); }
        }

        private static string _tableName = null;
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // The cached value comes from the class name, so it equals the literal
                    // "rsnumref" in initTableDef only while the class keeps that name.
                    _tableName = typeof(rsnumref).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _keyname, Columns.KEYNAME);                
                objectMapper.MapColumn(ref _keyvalue, Columns.KEYVALUE);                
            });
        }

        public rsnumref() : base() { }

        /// <summary>
        /// Left empty because no column here carries a generated number: both columns are
        /// non-primary with MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        { }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition c0 = new ColumnDefinition("keyname", DataType.TEXT, 40);
            c0.Property = "_keyname";
            c0.IsPrimary = false;
            c0.IsIdentity = false;
            c0.MaxNumKey = 0;


            // keyvalue is declared INT here but held in an Int64 field.
            ColumnDefinition c1 = new ColumnDefinition("keyvalue", DataType.INT);
            c1.Property = "_keyvalue";
            c1.IsPrimary = false;
            c1.IsIdentity = false;
            c1.MaxNumKey = 0;

            ColumnDefinition[] columns = new ColumnDefinition[] {
                c0,
                c1,
            };

            // With no index and no primary column, the layout puts no uniqueness rule on keyname.
            IndexDefinition[] indices = new IndexDefinition[] {
            };

            return new TableDefinition("rsnumref",
                columns, indices, DbSpace.bookCodeTables, typeof(rsnumref), "dranerel");
        }
    }
}
