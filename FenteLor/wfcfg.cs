/*
 * Maps rows of the wfcfg table, kept in the Control space, to objects with five fields: two
 * integer columns that together form a unique index, an integer flags column, a long text column
 * and an integer seqnum column. One static TableDefinition built by initTableDef describes the
 * table, and both the Columns helpers and GetTableDefinition read that same instance. The property
 * setters go through setFieldIfDifferent, while InitializeColumns registers a delegate that binds
 * each backing field by reference to its column. No column is primary or counter-keyed, so
 * SetMaxnumKey does nothing and rows are told apart only by the unique index.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    ///<summary>
    ///<para> Default values for the wfcfg database object may be found in the FenteLor.Common.Default class. </para>
    ///</summary>
    [Serializable]
    public sealed class wfcfg: DataObject
    {
        private long                           _wfcfgtype                  ;
        private long                           _wfcfgtypeid                ;
        private long                           _flags                      ;
        /// <summary>
        /// Starts from Common.Default.ONBASE_DEFAULT_STRING instead of the C# default of null,
        /// while the long fields start at 0.
        /// </summary>
        private string                         _configxml                  = Common.Default.ONBASE_DEFAULT_STRING;
        private long                           _seqnum                     ;
        private static string                  _tableName                  ;
        [NonSerialized]
        private static TableDefinition         _tableDef                   =   initTableDef();
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        public static class Columns
        {
            /// <summary>
            /// Each column object is looked up by name in _tableDef, so this string must exactly
            /// match a name given in initTableDef.
            /// </summary>
            public static readonly IntegerColumn WFCFGTYPE = DatabaseColumn.Create<IntegerColumn>("wfcfgtype",_tableDef);
            public static readonly IntegerColumn WFCFGTYPEID = DatabaseColumn.Create<IntegerColumn>("wfcfgtypeid",_tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);
            public static readonly VarcharColumn CONFIGXML = DatabaseColumn.Create<VarcharColumn>("configxml",_tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum",_tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{WFCFGTYPE, WFCFGTYPEID, FLAGS, CONFIGXML, SEQNUM});
        }
        public static class ColumnNames
        {
            /// <summary>
            /// These constants repeat the column names as plain strings and must stay equal to the
            /// names used in Columns and initTableDef.
            /// </summary>
            public const string WFCFGTYPE = "wfcfgtype";
            public const string WFCFGTYPEID = "wfcfgtypeid";
            public const string FLAGS = "flags";
            public const string CONFIGXML = "configxml";
            public const string SEQNUM = "seqnum";
        }
        public long wfcfgtype
        {
            get { return _wfcfgtype; }
            set { setFieldIfDifferent(ref _wfcfgtype, value, "wfcfgtype" ); }
        }
        public long wfcfgtypeid
        {
            get { return _wfcfgtypeid; }
            set { setFieldIfDifferent(ref _wfcfgtypeid, value, "wfcfgtypeid" ); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags" ); }
        }
        public string configxml
        {
            get { return _configxml; }
            set { setFieldIfDifferent(ref _configxml, value, "configxml" ); }
        }
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum" ); }
        }
        /// <summary> Convenience helper for referring to the table’s name in string format. </summary>
        public static string TableName
        {
            get {
                // This lazily caches the type name, which equals the table name "wfcfg" given to
                // TableDefinition. Renaming the class would change this value but not the defined
                // table. Without a lock, two threads may both assign it, but both store the same
                // string.
                if (_tableName == null)
                {
                    _tableName = typeof(wfcfg).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // The mapper gets each field by ref, so values flow straight into the backing
                // fields and bypass the property setters.
                objectMapper.MapColumn(ref this._wfcfgtype, Columns.WFCFGTYPE);
                objectMapper.MapColumn(ref this._wfcfgtypeid, Columns.WFCFGTYPEID);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._configxml, Columns.CONFIGXML);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
            });
        }

        /// <summary>
        /// This method is empty because no column here takes a generated key; every MaxNumKey in
        /// initTableDef is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        
        internal static TableDefinition initTableDef()
        {
            var wfcfgtypeDef = new ColumnDefinition("wfcfgtype", DataType.Integer);
            // Property holds the backing field's name as text, so renaming _wfcfgtype also
            // requires changing this string.
            wfcfgtypeDef.Property = "_wfcfgtype";
            wfcfgtypeDef.IsPrimary = false;
            wfcfgtypeDef.IsIdentity = false;
            wfcfgtypeDef.MaxNumKey = 0;
            var wfcfgtypeidDef = new ColumnDefinition("wfcfgtypeid", DataType.Integer);
            wfcfgtypeidDef.Property = "_wfcfgtypeid";
            wfcfgtypeidDef.IsPrimary = false;
            wfcfgtypeidDef.IsIdentity = false;
            wfcfgtypeidDef.MaxNumKey = 0;
            var flagsDef = new ColumnDefinition("flags", DataType.Integer);
            flagsDef.Property = "_flags";
            flagsDef.IsPrimary = false;
            flagsDef.IsIdentity = false;
            flagsDef.MaxNumKey = 0;
            // The third argument gives this string column a length of 64000. It is the only sized
            // column in this table.
            var configxmlDef = new ColumnDefinition("configxml", DataType.String, 64000);
            configxmlDef.Property = "_configxml";
            configxmlDef.IsPrimary = false;
            configxmlDef.IsIdentity = false;
            configxmlDef.MaxNumKey = 0;
            var seqnumDef = new ColumnDefinition("seqnum", DataType.Integer);
            seqnumDef.Property = "_seqnum";
            seqnumDef.IsPrimary = false;
            seqnumDef.IsIdentity = false;
            seqnumDef.MaxNumKey = 0;
            // The unique wfcfg1 index allows at most one row per wfcfgtype and wfcfgtypeid pair.
            // With (3, 10) already stored, a second (3, 10) row breaks the index, while (3, 11) is
            // allowed.
            return new TableDefinition("wfcfg", new ColumnDefinition[]{wfcfgtypeDef,wfcfgtypeidDef,flagsDef,configxmlDef,seqnumDef}, new IndexDefinition[]{
                            new IndexDefinition("wfcfg1", new ColumnDefinition[] {wfcfgtypeDef,wfcfgtypeidDef}, DbSpace.Control){IsUnique = true}}, DbSpace.Control, typeof(wfcfg), "dranerel");
        }
    }
}
