/*
 * Maps one row of the rmkey table onto an object with two columns: a text keyname, declared 40
 * wide, which is the primary key, and an integer keyvalue. initTableDef builds the schema once
 * into the static _tableDef. GetTableDefinition returns it, and the nested Columns handles are
 * created from it. Setters route changes through setFieldIfDifferent. InitializeColumns binds both
 * fields by reference. Unlike the other tables here, the key is a string, and its only index is
 * marked clustered rather than unique.
 */
using System;

using Meldanix.Data;
using FenteLor.Common;
using static FenteLor.Common.Default;

namespace FenteLor
{
    /// <summary>
    /// rmkey database table access class.
    /// 
    /// </summary>
    [Serializable]
    public sealed class rmkey : DataObject
    {
        #region variables
        /// <summary>
        /// Primary key, starting at ONBASE_DEFAULT_STRING. It is declared with width 40, narrower
        /// than the 255 used for text elsewhere.
        /// </summary>
        private string _keyname = ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Starts at 0 and is held as long to match DataType.Integer.
        /// </summary>
        private long _keyvalue;
        #endregion // variables

        #region Required functions and Variables
        /// <summary>
        /// Static field containing structure of schema table
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Return the TableDefinition for this object
        /// </summary>
        /// <returns>The TableDefinition for this object</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition.
            return _tableDef;
        }
        #region Columns structure
        /// <summary>
        /// Each field reads _tableDef, so first use of Columns forces the outer initializer to
        /// finish. initTableDef must not read Columns.
        /// </summary>
        public static class Columns
        {
            public static readonly CharColumn KEYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.KEYNAME, _tableDef);
            public static readonly IntegerColumn KEYVALUE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYVALUE, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {KEYNAME, KEYVALUE});
        }
        #endregion // columns
        #region ColumnNames structure
        /// <summary>
        /// initTableDef and the setters repeat these names as literals. Change them together.
        /// </summary>
        public static class ColumnNames
        {
            public const string KEYNAME = "keyname";
            public const string KEYVALUE = "keyvalue";
        }
        #endregion // columnnames

        /// <summary>
        /// Table name of the table accessed by this access class
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Cached after the first read. The value is typeof(rmkey).Name, which matches the
                // table name given to TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(rmkey).Name;
                }
                    
                return _tableName;
            }
        }
        #endregion // Required functions and Variables

        #region Table Properties
        public string keyname
        {
            get { return _keyname; }
            // The field is passed by reference with its column name, so setFieldIfDifferent
            // compares and assigns in place.
            set { setFieldIfDifferent<string>(ref _keyname, value, "keyname"); }
        }
        public long keyvalue
        {
            get { return _keyvalue; }
            set { setFieldIfDifferent<long>(ref _keyvalue, value, "keyvalue"); }
        }

        #endregion // Table Properties

        #region DataObject property overrides
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the string field to a CharColumn and the long field to an IntegerColumn.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _keyname, Columns.KEYNAME);
                objectMapper.MapColumn(ref _keyvalue, Columns.KEYVALUE);
            });
        }

        /// <summary>
        /// Empty, so dataSourceName is ignored. keyname is text and gets no numeric key from this
        /// class.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // no standard key generation know path for keyname
        }
        public override bool UseNonStandardKeyGeneration { get { return true; } }

        #endregion // DataObject property overrides
        /// <summary>
        /// Property containing the structure of this schema's table
        /// </summary>
        /// <returns>table definition structure</returns>
        internal static TableDefinition initTableDef()
        {
            // this method should be called only once
				ColumnDefinition tempKeyname = new ColumnDefinition("keyname", DataType.Char, 40);
				tempKeyname.Property = "_keyname";
				// keyname is the only primary column. It is not an identity column and has
				// MaxNumKey 0.
				tempKeyname.IsPrimary = true;
				tempKeyname.IsIdentity = false;
				tempKeyname.MaxNumKey = 0;
            ColumnDefinition tempKeyvalue = new ColumnDefinition("keyvalue", DataType.Integer);
				tempKeyvalue.Property = "_keyvalue";
				tempKeyvalue.IsPrimary = false;
				tempKeyvalue.IsIdentity = false;
				tempKeyvalue.MaxNumKey = 0;
            IndexDefinition tempRmkey1 = new IndexDefinition("rmkey1", new ColumnDefinition[] { tempKeyname }, DbSpace.Data);
				// This index sets IsClustered and leaves IsUnique unset, unlike the single-column
				// unique indexes of the other tables.
				tempRmkey1.IsClustered = true;
            // Two columns, one index. The final argument is passed through as given.
            return new TableDefinition("rmkey",
				new ColumnDefinition[] {tempKeyname,tempKeyvalue}, 
				new IndexDefinition[] {tempRmkey1}, 
				DbSpace.Data,typeof(rmkey), "dranerel");
        }
    } // rmkey
} // meldanix.schema
