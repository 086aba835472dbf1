/*
 * Maps rows of the systemlocale table, which pairs a primarylcid number with a localename string
 * and a flags value. initTableDef builds the shared schema once per type, and Columns exposes
 * typed handles over it. InitializeColumns registers the by-ref mapping of the three backing
 * fields. No column is primary, no index is defined and SetMaxnumKey does nothing, so every value,
 * primarylcid included, comes from the caller or the stored row.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
    [Serializable]
    public sealed class systemlocale:
        Meldanix.Data.DataObject 
    {
        #region static metadata
        /// <summary>
        /// Shared by all instances. Because Columns reads this field, initTableDef must not reach
        /// into Columns, or Columns would see null during setup.
        /// </summary>
        [NonSerialized] // metadata to make it much easier to interact with this table
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn PRIMARYLCID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("primarylcid", _tableDef);
            public static readonly Meldanix.Data.CharColumn LOCALENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("localename", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Same three columns, in the same order as the array in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(PRIMARYLCID, LOCALENAME, FLAGS);
        }

        /// <summary>
        /// Constants are copied into callers at compile time, and each must match the column name
        /// written in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string PRIMARYLCID = "primarylcid";
            public const string LOCALENAME = "localename";
            public const string FLAGS = "flags";
        }
        #endregion static metadata

        #region instance metadata
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion instance metadata

        #region constructor
        public systemlocale():base()
        {
        }
        #endregion constructor

        #region columns
        private long _primarylcid;
        private string _localename = Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        public long primarylcid
        {
            get
            {
                return _primarylcid;
            }
            set
            {
                setFieldIfDifferent(ref _primarylcid, value, "primarylcid");
            }
        }
        public string localename
        {
            get
            {
                return _localename;
            }
            set
            {
                // The column name is passed as text here and must stay equal to
                // ColumnNames.LOCALENAME.
                setFieldIfDifferent(ref _localename, value, "localename");
            }
        }
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
        #endregion columns

        #region static members
        private static string _tableName;
        public static string TableName
        {
            get {
                // Cached from the type name on first read. It equals the table name only while the
                // class and table keep the same name.
                if (_tableName == null) {
                     _tableName = typeof(systemlocale).Name; // assumes object name remains 
                }
                return _tableName;
            }
        }
        #endregion static members
        #region instance methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers a lambda that passes all three fields by ref. When it runs, it reads or
            // writes them directly without calling the property setters.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper)=> {
            objectMapper.MapColumn(ref this._primarylcid, Columns.PRIMARYLCID);
            objectMapper.MapColumn(ref this._localename, Columns.LOCALENAME);
            objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
           });
        }
        /// <summary>
        /// Nothing to fill: no column here is a key and every MaxNumKey is 0, so an instance keeps
        /// whatever primarylcid the caller set, including 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration
        {
            get {
                return false;
            }
        }
        #endregion instance methods

        #region table definition
        internal static TableDefinition initTableDef()
        {
           ColumnDefinition[] columns = new ColumnDefinition[3];
            columns[0] = new ColumnDefinition(/*columnName:*/"primarylcid", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[0].Property = "_primarylcid";
            // primarylcid is not marked primary, so the schema alone does not stop two rows from
            // sharing a value.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            // 100 is a byte limit, not a character count.
            columns[1] = new ColumnDefinition(/*columnName:*/"localename", /*dataType:*/(Meldanix.Data.DataType)DataType.VarChar,/*sizeInBytes:*/100);
            columns[1].Property = "_localename";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition(/*columnName:*/"flags", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[2].Property = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // An empty index array, so no index is defined for lookups by primarylcid or
            // localename.
            IndexDefinition[] indexes = new IndexDefinition[0];
            return new TableDefinition(/*tableName*/"systemlocale",/*columns*/ columns, /*indexes*/ indexes,/*dbspace*/(DbSpace)DbSpace.DataPrimary, /*dataObjectType*/typeof(systemlocale),/*owner*/"dranerel");
        }
        #endregion table definition
    }
}
