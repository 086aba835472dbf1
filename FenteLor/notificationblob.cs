/*
 * Maps one row of the notificationblob table onto a serializable DataObject: two integer columns,
 * obblobnum and seqnum, and a long string payload in obblobdata. It follows the same pattern as
 * the other table objects, with a static TableDefinition, typed Columns handles, a map action that
 * binds the fields, and setters through setFieldIfDifferent. No column is marked primary. Both the
 * table and its index are placed in MainSpace rather than TableSpace.
 */
using System;
using Meldanix.Data;

/// <summary>
/// Hyperdata persistence object for table notificationblob
/// </summary>
namespace FenteLor
{
    [Serializable]
    public sealed class notificationblob : DataObject
    {
        #region members
        /// <summary>
        /// obblobdata is the only string field and defaults to the shared ONBASE default string;
        /// the two integers start at zero.
        /// </summary>
        private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
        private long _obblobnum = default(long);
        private long _seqnum = default(long);

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion

        #region Table Definition

        //returns the TableDefinition for this table
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Constructor(s)
        public notificationblob() : base()
        {
        }
        #endregion

        #region accessors

        /// <summary>
        /// Indexed but not marked IsPrimary, and SetMaxnumKey leaves it untouched, so its value
        /// comes only from whoever sets it.
        /// </summary>
        public long obblobnum
        {
            get { return _obblobnum; }
            set { base.setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            set { base.setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        /// <summary>
        /// Backed by a DataType.String column of length 64000 and exposed as a VarcharColumn, not
        /// the CharColumn used for the Char columns of the other tables.
        /// </summary>
        public string obblobdata
        {
            get { return _obblobdata; }
            set { base.setFieldIfDifferent(ref _obblobdata, value, "obblobdata"); }
        }
        
        #endregion

        /// <summary>
        /// Table name
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Taken from the CLR type name, which matches the "notificationblob" string in
                    // initTableDef only while the class keeps that name.
                    _tableName = typeof(notificationblob).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName = null;

        #region Table Structure static class

        /// <summary>
        /// Defines the table's schema
        /// Used to generate SQL statements (e.g., queries, parameter binding)
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(
                OBBLOBNUM,
                SEQNUM,
                OBBLOBDATA
            );
        }
        #endregion

        #region Column Name static class

        /// <summary>
        /// Defines a string constant for each column's name
        /// </summary>
        public static class ColumnNames
        {
            public const string OBBLOBNUM = "obblobnum";
            public const string SEQNUM = "seqnum";
            public const string OBBLOBDATA = "obblobdata";
        }
        #endregion

        /// <summary>
        /// Initialize column properties
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._obblobdata, Columns.OBBLOBDATA);
            });
        }

        /// <summary>
        /// Empty, since no column here has a nonzero MaxNumKey and none is a primary key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Table definition for notificationblob
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // No ColumnDefinition sets IsPrimary, so the table declares no primary key. The
            // notificationblob1 index finds rows by position 0, obblobnum, so that entry must stay
            // first.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[]
			{
new ColumnDefinition("obblobnum",Meldanix.Data.DataType.Int32){
			        Property="_obblobnum",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("seqnum",Meldanix.Data.DataType.Int32){
			        Property="_seqnum",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("obblobdata",Meldanix.Data.DataType.String,64000){
			        Property="_obblobdata",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0}
			};

            // No IsUnique is set on this index, and it is placed in MainSpace alongside the table.
            IndexDefinition[] indexDefinitions = new IndexDefinition[]
            {
new IndexDefinition
                    (
                        "notificationblob1",
                        new ColumnDefinition[] { 
                            columnDefinitions[0]},
                        Meldanix.Data.DbSpace.MainSpace)
            };

            // Same "dranerel" owner as the other tables, but MainSpace holds both data and index
            // here.
            return new TableDefinition("notificationblob", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.MainSpace, typeof(notificationblob), "dranerel");
        }
    }

}
