/*
 * Maps one row of the arsignatureinfo table, made of three character columns, onto a serializable
 * data object. Type initialization runs initTableDef first. The nested Columns class then creates
 * typed column handles that point at that shared definition. InitializeColumns registers a map
 * action that binds each private field by reference to its handle, while the property setters pass
 * new values to setFieldIfDifferent along with the column name. No column is primary, identity or
 * indexed, so the key-generation overrides do no work.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;

    [Serializable()]
    public sealed class arsignatureinfo : DataObject
    {
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        public static class Columns
        {

            /// <summary>
            /// Each handle is created from a name string and _tableDef. The same string appears in
            /// ColumnNames, in initTableDef and in the setter, so a rename has to change all four
            /// places.
            /// </summary>
            public static readonly CharColumn COSIGNSCP = DatabaseColumn.Create<CharColumn>("cosignscp", _tableDef);

            public static readonly CharColumn COSIGNAIA = DatabaseColumn.Create<CharColumn>("cosignaia", _tableDef);

            public static readonly CharColumn CRLEXPORTPATH = DatabaseColumn.Create<CharColumn>("crlexportpath", _tableDef);

            /// <summary>
            /// All lists the three handles in table order. A new column needs an entry here as well
            /// as in initTableDef, ColumnNames and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { COSIGNSCP, COSIGNAIA, CRLEXPORTPATH });
        }

        public static class ColumnNames
        {

            public const string COSIGNSCP = "cosignscp";

            public const string COSIGNAIA = "cosignaia";

            public const string CRLEXPORTPATH = "crlexportpath";
        }

        private string _cosignscp = Common.Default.ONBASE_DEFAULT_STRING;

        private string _cosignaia = Common.Default.ONBASE_DEFAULT_STRING;

        private string _crlexportpath = Common.Default.ONBASE_DEFAULT_STRING;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public string cosignscp
        {
            get
            {
                return _cosignscp;
            }
            set
            {
                // The backing field is passed by reference together with the column name, so the
                // name here must match ColumnNames exactly.
                setFieldIfDifferent(ref _cosignscp, value, "cosignscp");
            }
        }

        public string cosignaia
        {
            get
            {
                return _cosignaia;
            }
            set
            {
                setFieldIfDifferent(ref _cosignaia, value, "cosignaia");
            }
        }

        public string crlexportpath
        {
            get
            {
                return _crlexportpath;
            }
            set
            {
                setFieldIfDifferent(ref _crlexportpath, value, "crlexportpath");
            }
        }

        public static string TableName
        {
            get
            {
                // Caches the class name on first use. It equals the table name passed to
                // TableDefinition only while the class and table keep the same spelling.
                if ((object)_tableName == null)
                {
                    _tableName = typeof(arsignatureinfo).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // The fields are passed by reference, so the mapper can read and write them
                // directly without running the property setters.
                objectMapper.MapColumn(ref _cosignscp, Columns.COSIGNSCP);
                objectMapper.MapColumn(ref _cosignaia, Columns.COSIGNAIA);
                objectMapper.MapColumn(ref _crlexportpath, Columns.CRLEXPORTPATH);
            });
        }

        /// <summary>
        /// Left empty: no column here is primary or identity, and each has MaxNumKey 0, so there is
        /// no key value to assign.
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

        internal static TableDefinition initTableDef()
        {
            // Every column is Char with length 255. Property must spell the private field name
            // exactly as declared. The empty IndexDefinition array means no index is created for
            // this table.
            return new TableDefinition("arsignatureinfo", new ColumnDefinition[]
            {
                new ColumnDefinition("cosignscp", DataType.Char, 255L)
                {
                    Property = "_cosignscp",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("cosignaia", DataType.Char, 255L)
                {
                    Property = "_cosignaia",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("crlexportpath", DataType.Char, 255L)
                {
                    Property = "_crlexportpath",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            }, new IndexDefinition[0], DbSpace.Data8K, typeof(arsignatureinfo), "dranerel");
        }
    }
}
