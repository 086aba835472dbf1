/*
 * Maps rows of the rmappclasspositions table to a serializable object of five integer fields: its
 * own id, an application id, a class id and x and y positions. initTableDef builds the shared
 * static definition, which makes appclassid primary with a unique index and stores both the table
 * and the index in DbSpace.Tables. Columns makes IntegerColumn handles from that definition, and
 * InitializeColumns binds each field to its handle by reference. Names and column order are
 * repeated across the members and must change together.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// The five backing fields are the only instance state; the definition is static.
    /// </summary>
    [Serializable]
    public sealed class rmappclasspositions : DataObject
    {
        /// <summary>
        /// Backs the primary column, which has the unique index rmappclasspositions1.
        /// </summary>
        private long _appclassid;
        private long _applicationid;
        /// <summary>
        /// applicationid and classid are plain Integer columns with no index of their own.
        /// </summary>
        private long _classid;
        /// <summary>
        /// xpos and ypos are stored as Integer columns and have no index.
        /// </summary>
        private long _xpos;
        private long _ypos;
        private static string _tableName = null;

        /// <summary>
        /// Every instance returns the same static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public rmappclasspositions() : base(){}

        /// <summary>
        /// Setters pass the field by ref, the value and the column name to setFieldIfDifferent; the
        /// name must match ColumnNames.
        /// </summary>
        public long appclassid
        {
            get { return _appclassid; }
            set { setFieldIfDifferent(ref _appclassid,value,"appclassid"); }
        }

        public long applicationid
        {
            get { return _applicationid; }
            set { setFieldIfDifferent(ref _applicationid,value,"applicationid"); }
        }

        public long classid
        {
            get { return _classid; }
            set { setFieldIfDifferent(ref _classid,value,"classid"); }
        }

        public long xpos
        {
            get { return _xpos; }
            set { setFieldIfDifferent(ref _xpos,value,"xpos"); }
        }

        public long ypos
        {
            get { return _ypos; }
            set { setFieldIfDifferent(ref _ypos,value,"ypos"); }
        }


        /// <summary>
        /// Caches the class name, "rmappclasspositions", which is also the table name literal in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rmappclasspositions).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The lambda binds this instance's fields by ref, so the mapper can read or write them
        /// without going through the setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(new System.Action<IDataObjectMapper>((DataObjectMapper) => 
                {
                    DataObjectMapper.MapColumn(ref _appclassid, Columns.APPCLASSID);
                    DataObjectMapper.MapColumn(ref _applicationid, Columns.APPLICATIONID);
                    DataObjectMapper.MapColumn(ref _classid, Columns.CLASSID);
                    DataObjectMapper.MapColumn(ref _xpos, Columns.XPOS);
                    DataObjectMapper.MapColumn(ref _ypos, Columns.YPOS);
                }
            ));
        }

        /// <summary>
        /// Reading _tableDef here runs the outer static initializer first, so the handles are
        /// created against the built definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn APPCLASSID = DatabaseColumn.Create<IntegerColumn>("appclassid", _tableDef);
            public static readonly IntegerColumn APPLICATIONID = DatabaseColumn.Create<IntegerColumn>("applicationid", _tableDef);
            public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>("classid", _tableDef);
            public static readonly IntegerColumn XPOS = DatabaseColumn.Create<IntegerColumn>("xpos", _tableDef);
            public static readonly IntegerColumn YPOS = DatabaseColumn.Create<IntegerColumn>("ypos", _tableDef);
            /// <summary>
            /// All five handles, in the same order as the mapping and the table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { APPCLASSID, APPLICATIONID, CLASSID, XPOS, YPOS });
        }

        /// <summary>
        /// Duplicate literals of the column names; keep them equal to the other copies.
        /// </summary>
        public static class ColumnNames
        {
            public const string APPCLASSID = "appclassid";
            public const string APPLICATIONID = "applicationid";
            public const string CLASSID = "classid";
            public const string XPOS = "xpos";
            public const string YPOS = "ypos";
        }

        /// <summary>
        /// Empty override; calling it has no effect.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Returns true with no condition; every column also sets MaxNumKey to 0.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get {
                return true;
            }
        }

        /// <summary>
        /// Built once at type initialization and shared by every instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds five Integer column definitions, one unique index and the table, and returns a
        /// new definition on each call.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition _appclassidColumn = new ColumnDefinition("appclassid", DataType.Integer);
            _appclassidColumn.Property = "_appclassid";
            // The only primary column; the unique index below also covers only this column.
            _appclassidColumn.IsPrimary = true;
            _appclassidColumn.IsIdentity = false;
            _appclassidColumn.MaxNumKey = 0;
            ColumnDefinition _applicationidColumn = new ColumnDefinition("applicationid", DataType.Integer);
            _applicationidColumn.Property = "_applicationid";
            _applicationidColumn.IsPrimary = false;
            _applicationidColumn.IsIdentity = false;
            _applicationidColumn.MaxNumKey = 0;
            ColumnDefinition _classidColumn = new ColumnDefinition("classid", DataType.Integer);
            _classidColumn.Property = "_classid";
            _classidColumn.IsPrimary = false;
            _classidColumn.IsIdentity = false;
            _classidColumn.MaxNumKey = 0;
            ColumnDefinition _xposColumn = new ColumnDefinition("xpos", DataType.Integer);
            _xposColumn.Property = "_xpos";
            _xposColumn.IsPrimary = false;
            _xposColumn.IsIdentity = false;
            _xposColumn.MaxNumKey = 0;
            ColumnDefinition _yposColumn = new ColumnDefinition("ypos", DataType.Integer);
            _yposColumn.Property = "_ypos";
            _yposColumn.IsPrimary = false;
            _yposColumn.IsIdentity = false;
            _yposColumn.MaxNumKey = 0;
            // The single index, in DbSpace.Tables alongside the table.
            IndexDefinition[] _indices = new IndexDefinition[] {
                new IndexDefinition("rmappclasspositions1", new ColumnDefinition[] {
                    _appclassidColumn}, DbSpace.Tables)
                    {
                        // Forbids two rows with the same appclassid.
                        IsUnique = true}
                };  
            // Placed in DbSpace.Tables with owner "dranerel". The column order matches the mapping and
            // Columns.All.
            return new TableDefinition("rmappclasspositions", new ColumnDefinition[] {
                    _appclassidColumn,
                    _applicationidColumn,
                    _classidColumn,
                    _xposColumn,
                    _yposColumn}, _indices, DbSpace.Tables, typeof(rmappclasspositions), "dranerel")
            {
            };
        }

    }

}
