/*
 * Maps each automated publishing order to one row of the autopuborder table, holding a name of up
 * to 50 characters plus format and customer numbers. initTableDef builds the layout once into the
 * static _tableDef, and Columns, InitializeColumns and the property setters all use the column
 * names it defines. SetMaxnumKey assigns autopubordernum from the AutoPubOrder legacy sequence
 * only while it is still 0; no other field is generated.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Maps one automated publishing order, keyed by autopubordernum. That key can be generated in
    /// SetMaxnumKey.
    /// </summary>
    [Serializable()]
    public sealed class autopuborder : DataObject
    {
        /// <summary>
        /// Typed handles for the four columns, bound to the backing fields by the map action in
        /// InitializeColumns.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Names must match initTableDef; reading them forces _tableDef to be built first.
            /// </summary>
            public static readonly IntegerColumn AUTOPUBORDERNUM = DatabaseColumn.Create<IntegerColumn>("autopubordernum", _tableDef);
            /// <summary>
            /// AUTOPUBORDERNAME is a CharColumn because initTableDef declares autopubordername as
            /// DataType.Char.
            /// </summary>
            public static readonly CharColumn AUTOPUBORDERNAME = DatabaseColumn.Create<CharColumn>("autopubordername", _tableDef);
            public static readonly IntegerColumn FORMATNUM = DatabaseColumn.Create<IntegerColumn>("formatnum", _tableDef);
            public static readonly IntegerColumn CUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>("customernum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(AUTOPUBORDERNUM, AUTOPUBORDERNAME, FORMATNUM, CUSTOMERNUM);
        }

        /// <summary>
        /// Const copies of the column names; being const, they are compiled into callers, so edits
        /// need callers rebuilt and must still match Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string AUTOPUBORDERNUM = "autopubordernum";
            public const string AUTOPUBORDERNAME = "autopubordername";
            public const string FORMATNUM = "formatnum";
            public const string CUSTOMERNUM = "customernum";
        }

        #region members

        /// <summary>
        /// 0 is the unassigned-key marker tested by SetMaxnumKey.
        /// </summary>
        private long _autopubordernum;
        /// <summary>
        /// Starts at ONBASE_DEFAULT_STRING, so an unnamed order stores that default.
        /// </summary>
        private string _autopubordername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _formatnum;
        private long _customernum;
        /// <summary>
        /// Cached by TableName on first read; a racing first read just assigns the same string
        /// twice.
        /// </summary>
        private static string _tableName;

        #endregion

        #region static methods

        protected internal override TableDefinition GetTableDefinition()
        {
            return autopuborder._tableDef;
        }

        #endregion

        #region properties

        public long autopubordernum
        {
            get
            {
                return _autopubordernum;
            }
            set
            {
                // Setting a non-zero order number before SetMaxnumKey runs keeps it from drawing a
                // generated key.
                setFieldIfDifferent<long>(ref _autopubordernum, value, "autopubordernum");
            }
        }

        public string autopubordername
        {
            get
            {
                return _autopubordername;
            }
            set
            {
                // The setter accepts strings of any length, including ones beyond the 50-character
                // column.
                setFieldIfDifferent<string>(ref _autopubordername, value, "autopubordername");
            }
        }

        public long formatnum
        {
            get
            {
                return _formatnum;
            }
            set
            {
                // formatnum and customernum are plain integers with no range check in this class.
                setFieldIfDifferent<long>(ref _formatnum, value, "formatnum");
            }
        }

        public long customernum
        {
            get
            {
                return _customernum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _customernum, value, "customernum");
            }
        }

        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // Yields "autopuborder", the same string passed as the table name in
                    // initTableDef.
                    _tableName = typeof(autopuborder).Name;
                }

                return _tableName;
            }
        }

        #endregion

        #region constructors

        public autopuborder()
        {
        }

        #endregion

        #region subroutines

        /// <summary>
        /// All four fields are bound by reference; a field missing here is neither loaded nor
        /// saved.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _autopubordernum, Columns.AUTOPUBORDERNUM);
                objectMapper.MapColumn(ref _autopubordername, Columns.AUTOPUBORDERNAME);
                objectMapper.MapColumn(ref _formatnum, Columns.FORMATNUM);
                objectMapper.MapColumn(ref _customernum, Columns.CUSTOMERNUM);
            });
        }

        /// <summary>
        /// A key of 0 means "not yet assigned": only then is a key drawn from the AutoPubOrder
        /// legacy sequence. A non-zero key set by the caller is left untouched.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (autopubordernum == 0)
            {
                // Example: a new autopuborder() has autopubordernum 0, so this draws a key and
                // stores it through the property setter; a second call then sees a non-zero key
                // and does nothing.
                autopubordernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AutoPubOrder);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Object definitions

        internal static TableDefinition initTableDef()
        {
            // Four slots, in the same order as Columns.All.
            ColumnDefinition[] oCols = new ColumnDefinition[4];

            oCols[0] = new ColumnDefinition("autopubordernum", DataType.Integer);
            oCols[0].Property = "_autopubordernum";
            oCols[0].IsPrimary = true;
            oCols[0].IsIdentity = false;
            // A non-zero MaxNumKey marks this as the generated key column, matching SetMaxnumKey.
            oCols[0].MaxNumKey = 114;

            // The name column is limited to 50 characters, much shorter than the 250-character
            // text columns in the other tables.
            oCols[1] = new ColumnDefinition("autopubordername", DataType.Char, 50);
            oCols[1].Property = "_autopubordername";
            oCols[1].IsPrimary = false;
            oCols[1].IsIdentity = false;
            oCols[1].MaxNumKey = 0;

            // formatnum and customernum are ordinary integer columns with no index declared.
            oCols[2] = new ColumnDefinition("formatnum", DataType.Integer);
            oCols[2].Property = "_formatnum";
            oCols[2].IsPrimary = false;
            oCols[2].IsIdentity = false;
            oCols[2].MaxNumKey = 0;

            oCols[3] = new ColumnDefinition("customernum", DataType.Integer);
            oCols[3].Property = "_customernum";
            oCols[3].IsPrimary = false;
            oCols[3].IsIdentity = false;
            oCols[3].MaxNumKey = 0;

            // One index only; the name, format and customer columns are not indexed.
            IndexDefinition[] oIndexes = new IndexDefinition[1];

            // Index on the primary key column, in the DRANERELIndexSpace space like the table.
            oIndexes[0] = new IndexDefinition("autopuborder1", new ColumnDefinition[] {oCols[0]}, DbSpace.DRANERELIndexSpace);

            return new TableDefinition("autopuborder", oCols, oIndexes, DbSpace.DRANERELIndexSpace, typeof(autopuborder), "dranerel");
        }

        /// <summary>
        /// Assigned by the static initializer, so initTableDef runs before Columns or
        /// GetTableDefinition can read it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
    }

}
