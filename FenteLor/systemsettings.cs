/*
 * Maps rows of the systemsettings table, where each settingnum identifies a settingname of up to
 * 50 bytes paired with a settingvalue of up to 255 bytes. initTableDef builds the schema once, and
 * Columns turns it into typed handles. InitializeColumns registers the by-ref mapping of the three
 * backing fields. settingnum is the primary key, but its MaxNumKey is 0 and SetMaxnumKey is empty,
 * so no key is generated here and the caller must supply settingnum.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
    [Serializable]
    public sealed class systemsettings:
        Meldanix.Data.DataObject 
    {
        #region static metadata
        /// <summary>
        /// Shared across instances and built on first use of the type. initTableDef must not reach
        /// into Columns, which reads this field and would get null during setup.
        /// </summary>
        [NonSerialized] // metadata to make it much easier to interact with this table
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn SETTINGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("settingnum", _tableDef);
            public static readonly Meldanix.Data.CharColumn SETTINGNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("settingname", _tableDef);
            public static readonly Meldanix.Data.CharColumn SETTINGVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("settingvalue", _tableDef);

            /// <summary>
            /// All keeps the column order of initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(SETTINGNUM, SETTINGNAME, SETTINGVALUE);
        }

        /// <summary>
        /// Compile-time constants; callers embed the text when built, and each must match the name
        /// in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string SETTINGNUM = "settingnum";
            public const string SETTINGNAME = "settingname";
            public const string SETTINGVALUE = "settingvalue";
        }
        #endregion static metadata

        #region instance metadata
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion instance metadata

        #region constructor
        public systemsettings():base()
        {
        }
        #endregion constructor

        #region columns
        /// <summary>
        /// Stays 0 until the caller sets it; nothing in this class assigns a generated number.
        /// </summary>
        private long _settingnum;
        private string _settingname = Default.ONBASE_DEFAULT_STRING;
        private string _settingvalue = Default.ONBASE_DEFAULT_STRING;

        public long settingnum
        {
            get
            {
                return _settingnum;
            }
            set
            {
                setFieldIfDifferent(ref _settingnum, value, "settingnum");
            }
        }
        public string settingname
        {
            get
            {
                return _settingname;
            }
            set
            {
                // The column name is passed as text and must equal ColumnNames.SETTINGNAME.
                setFieldIfDifferent(ref _settingname, value, "settingname");
            }
        }
        public string settingvalue
        {
            get
            {
                return _settingvalue;
            }
            set
            {
                setFieldIfDifferent(ref _settingvalue, value, "settingvalue");
            }
        }
        #endregion columns

        #region static members
        private static string _tableName;
        public static string TableName
        {
            get {
                // Taken from the type name on first read, so it matches the table only while the
                // class keeps the table's name.
                if (_tableName == null) {
                     _tableName = typeof(systemsettings).Name; // assumes object name remains 
                }
                return _tableName;
            }
        }
        #endregion static members
        #region instance methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda passes each field by ref when the builder runs it, so values bypass the
            // property setters.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper)=> {
            objectMapper.MapColumn(ref this._settingnum, Columns.SETTINGNUM);
            objectMapper.MapColumn(ref this._settingname, Columns.SETTINGNAME);
            objectMapper.MapColumn(ref this._settingvalue, Columns.SETTINGVALUE);
           });
        }
        /// <summary>
        /// Nothing to generate: settingnum has MaxNumKey 0, so an instance left at 0 keeps 0.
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
            columns[0] = new ColumnDefinition(/*columnName:*/"settingnum", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[0].Property = "_settingnum";
            // Primary but neither identity nor given a MaxNumKey, so its value comes from whoever
            // creates the row.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition(/*columnName:*/"settingname", /*dataType:*/(Meldanix.Data.DataType)DataType.VarChar,/*sizeInBytes:*/50);
            columns[1].Property = "_settingname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition(/*columnName:*/"settingvalue", /*dataType:*/(Meldanix.Data.DataType)DataType.VarChar,/*sizeInBytes:*/255);
            columns[2].Property = "_settingvalue";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // The one index covers settingnum only, and IsUnique is not set on it here.
            // settingname has no index, so no index is defined for lookups by name.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition(/*name:*/"systemsettings1", /*indexColumns*/new ColumnDefinition[]{columns[0]},/*dbspace:*/(DbSpace)DbSpace.DataPrimary);
            return new TableDefinition(/*tableName*/"systemsettings",/*columns*/ columns, /*indexes*/ indexes,/*dbspace*/(DbSpace)DbSpace.DataPrimary, /*dataObjectType*/typeof(systemsettings),/*owner*/"dranerel");
        }
        #endregion table definition
    }
}
