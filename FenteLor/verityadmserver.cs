/*
 * Maps a row of the verityadmserver table, which holds just a host name and a port. The host name,
 * a Char of width 60, is the whole primary key, so each host appears at most once and the caller
 * must supply it. Nothing is generated, and SetMaxnumKey is empty. The static definition built by
 * initTableDef is shared by every instance and by the Columns handles, and setters report changes
 * by column name as in the other table classes.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Table used to store Verity Admin Server information
    /// </summary>
    [Serializable()]
    public sealed class verityadmserver : DataObject
    {
        // Column data fields
        private string _vftasrvrhostname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Held as Int64 to match the Integer column type. This class enforces no port range.
        /// </summary>
        private Int64 _vftasrvrport;

        #region DataObject Override Methods and Properties
        //**********************************************************************************************************
        // DataObject Overrides
        //**********************************************************************************************************
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        public static class Columns
        {
            /// <summary>
            /// Accessing either handle first forces the outer static initializer, so _tableDef is
            /// ready when Create reads it.
            /// </summary>
            public static readonly CharColumn VFTASRVRHOSTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.VFTASRVRHOSTNAME, _tableDef);
            public static readonly IntegerColumn VFTASRVRPORT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VFTASRVRPORT, _tableDef);

            /// <summary>
            /// Must follow both handles, because static initializers run in textual order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(VFTASRVRHOSTNAME, VFTASRVRPORT);
        }

        public static class ColumnNames
        {
            public const string VFTASRVRHOSTNAME = "vftasrvrhostname";
            public const string VFTASRVRPORT = "vftasrvrport";
        }

        public string vftasrvrhostname
        {
            get { return _vftasrvrhostname; }
            // The host name is the row's primary key value, so setting it here changes which row
            // the object stands for.
            set { setFieldIfDifferent(ref _vftasrvrhostname, value, ColumnNames.VFTASRVRHOSTNAME); }
        }

        public Int64 vftasrvrport
        {
            get { return _vftasrvrport; }
            set { setFieldIfDifferent(ref _vftasrvrport, value, ColumnNames.VFTASRVRPORT); }
        }

        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(verityadmserver).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Binds both fields by reference in the same order as Columns; any new column needs a line
        /// here too.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _vftasrvrhostname, Columns.VFTASRVRHOSTNAME);
                objectMapper.MapColumn(ref _vftasrvrport, Columns.VFTASRVRPORT);
            });
        }

        /// <summary>
        /// Nothing to generate: the key is a host name string and its MaxNumKey is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        //**********************************************************************************************************
        // End DataObject Overrides
        //**********************************************************************************************************
        #endregion DataObject Override Methods and Properties

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                /*   0 */ new ColumnDefinition("vftasrvrhostname", DataType.Char, 60) { Property = "_vftasrvrhostname", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                /*   1 */ new ColumnDefinition("vftasrvrport", DataType.Integer) { Property = "_vftasrvrport", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };

            // Empty. The only declared key structure is the primary key on the host name.
            var indices = new IndexDefinition[]
            {
            };

            // The table name string matches what TableName returns.
            return new TableDefinition("verityadmserver", columns, indices, DbSpace.DRANEREL_DATA, typeof(verityadmserver), "dranerel");
        }
    }
}
