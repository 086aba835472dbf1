/*
 * Describes one row of the sbdocimportkeywords table, which holds a monitor number, a keyword
 * number and a normkeyvalue string, and maps that row onto three private fields. The static
 * initTableDef builds the table definition once, when the type is initialized. The nested Columns
 * class then creates its typed column objects from that same definition, so the two must agree on
 * every column name. InitializeColumns gives the data layer a delegate that binds each field by
 * reference to its column. The public properties send writes through setFieldIfDifferent together
 * with the matching column name.
 */
using System;

using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
    [Serializable]
    public sealed class sbdocimportkeywords : DataObject {

        /// <summary>
        /// Description: Monitor configuration ID for Share Base
        /// DisplayName: Monitor Number
        /// DefaultValue: 0
        /// </summary>
        private long _sbmonitornum;

        /// <summary>
        /// Description: Document keyword number
        /// DisplayName: Keyword Number
        /// DefaultValue: 0
        /// </summary>
        private long _keywordnum;

        /// <summary>
        /// Starts at FenteLor.Common.Default.ONBASE_DEFAULT_STRING rather than null, so a new
        /// object holds that value until a row is mapped or the property is set.
        /// </summary>
        private string _normkeyvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        public sbdocimportkeywords() { }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;

        public static class Columns {
            public static readonly IntegerColumn SBMONITORNUM = DatabaseColumn.Create<IntegerColumn>("sbmonitornum", _tableDef);
            public static readonly IntegerColumn KEYWORDNUM = DatabaseColumn.Create<IntegerColumn>("keywordnum", _tableDef);
            /// <summary>
            /// Typed as a CharColumn, while initTableDef declares this column as VarChar with
            /// length 255.
            /// </summary>
            public static readonly CharColumn NORMKEYVALUE = DatabaseColumn.Create<CharColumn>("normkeyvalue", _tableDef);

            /// <summary>
            /// Contains a list of all the columns in this table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{SBMONITORNUM,KEYWORDNUM,NORMKEYVALUE});
        }

        public static class ColumnNames {
            public const string SBMONITORNUM = "sbmonitornum";
            public const string KEYWORDNUM = "keywordnum";
            public const string NORMKEYVALUE = "normkeyvalue";
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        #region Properties

        public long sbmonitornum {
            get { return _sbmonitornum; }
            set { setFieldIfDifferent(ref _sbmonitornum, value, "sbmonitornum"); }
        }

        public long keywordnum {
            get { return _keywordnum; }
            set { setFieldIfDifferent(ref _keywordnum, value, "keywordnum"); }
        }

        public string normkeyvalue {
            get { return _normkeyvalue; }
            set { setFieldIfDifferent(ref _normkeyvalue, value, "normkeyvalue"); }
        }

        #endregion


        /// <summary>
        /// The name of the table that represents this DataObject class
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    // Resolves to the class name, the same text that initTableDef passes as the
                    // table name; renaming the class without changing that string would make the
                    // two differ.
                    _tableName = typeof(sbdocimportkeywords).Name;
                }
                return _tableName;
            }
        }

        #region Mapping Methods

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The delegate closes over this instance and passes each field by ref, so the mapper
            // can read or overwrite the field itself without going through the property setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _sbmonitornum, sbdocimportkeywords.Columns.SBMONITORNUM);
                objectMapper.MapColumn(ref _keywordnum, sbdocimportkeywords.Columns.KEYWORDNUM);
                objectMapper.MapColumn(ref _normkeyvalue, sbdocimportkeywords.Columns.NORMKEYVALUE);
            });
        }

        /// <summary>
        /// Left empty: no column in initTableDef is marked primary and every MaxNumKey is 0, so
        /// there is no key for this method to fill.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { 
        }

        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }

        #endregion

        internal static TableDefinition initTableDef() {
            ColumnDefinition[] cols = new ColumnDefinition[3];
            cols[0] = new ColumnDefinition("sbmonitornum", DataType.Integer);
            cols[0].Property = "_sbmonitornum";
            cols[0].IsPrimary = false;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1] = new ColumnDefinition("keywordnum", DataType.Integer);
            cols[1].Property = "_keywordnum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("normkeyvalue", DataType.VarChar, 255);
            cols[2].Property = "_normkeyvalue";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // Indexes sbmonitornum on its own and leaves IsUnique unset, unlike the primary-key
            // indexes of sbmonitorfolder and sharebaseprofile.
            indexes[0] = new IndexDefinition("sbdocimportkeywords1", new ColumnDefinition[]{cols[0]}, Meldanix.Data.DbSpace.Data);
            return new TableDefinition("sbdocimportkeywords", cols, indexes, Meldanix.Data.DbSpace.Data, typeof(sbdocimportkeywords), "dranerel");
        }
    }
}
