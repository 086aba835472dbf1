#pragma warning disable 618
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// externalsystem data object that represents a row in the externalsystem table.
    /// </summary>
    [Serializable]
    public sealed class externalsystem : DataObject
    {
        /// <summary>
        /// The shared table definition is built once per type and returned for every instance of
        /// this class.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        /// <summary>
        /// Gets or sets the extsystemnum.
        /// </summary>
        /// <value>long</value>
        public long extsystemnum
        {
            get { return _extsystemnum; }
            set { setFieldIfDifferent(ref _extsystemnum, value, "extsystemnum"); }
        }

        /// <summary>
        /// Gets or sets the extsystemname.
        /// </summary>
        /// <value>string</value>
        public string extsystemname
        {
            get { return _extsystemname; }
            set { setFieldIfDifferent(ref _extsystemname, value, "extsystemname"); }
        }

        /// <summary>
        /// Gets or sets the invocationtype.
        /// </summary>
        /// <value>long</value>
        public long invocationtype
        {
            get { return _invocationtype; }
            set { setFieldIfDifferent(ref _invocationtype, value, "invocationtype"); }
        }

        /// <summary>
        /// Gets or sets the extsystemflags.
        /// </summary>
        /// <value>long</value>
        public long extsystemflags
        {
            get { return _extsystemflags; }
            set { setFieldIfDifferent(ref _extsystemflags, value, "extsystemflags"); }
        }

        /// <summary>
        /// Gets or sets the extsystemtype.
        /// </summary>
        /// <value>long</value>
        public long extsystemtype
        {
            get { return _extsystemtype; }
            set { setFieldIfDifferent(ref _extsystemtype, value, "extsystemtype"); }
        }


        #region Private Variables

        private long _extsystemnum;
        /// <summary>
        /// The name starts at the shared default string instead of null, so a new system that is
        /// saved without a name still writes a value.
        /// </summary>
        private string _extsystemname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _invocationtype;
        private long _extsystemflags;
        private long _extsystemtype;


        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public externalsystem()
        {
        }
        #endregion

        #region Defaults

        #endregion

        #region TableDefinition

        static string _tableName = null;

        /// <summary>
        /// Not serialized; each process rebuilds the definition when the class is loaded.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Defines the representation of a database table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// These columns read _tableDef during static initialization, so the definition must be
            /// built before this nested class is used.
            /// </summary>
            public static readonly IntegerColumn EXTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTSYSTEMNUM, _tableDef);
            public static readonly CharColumn EXTSYSTEMNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.EXTSYSTEMNAME, _tableDef);
            public static readonly IntegerColumn INVOCATIONTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INVOCATIONTYPE, _tableDef);
            public static readonly IntegerColumn EXTSYSTEMFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTSYSTEMFLAGS, _tableDef);
            public static readonly IntegerColumn EXTSYSTEMTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTSYSTEMTYPE, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXTSYSTEMNUM, EXTSYSTEMNAME, INVOCATIONTYPE, EXTSYSTEMFLAGS, EXTSYSTEMTYPE });
        }
        /// <summary>
        /// Defines the columns in a database table.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXTSYSTEMNUM = "extsystemnum";
            public const string EXTSYSTEMNAME = "extsystemname";
            public const string INVOCATIONTYPE = "invocationtype";
            public const string EXTSYSTEMFLAGS = "extsystemflags";
            public const string EXTSYSTEMTYPE = "extsystemtype";
        }
        
        public static string TableName
        {
            get { 
                if(_tableName == null)
                {
                    _tableName = typeof(externalsystem).Name;
                }
                return _tableName; 
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are bound by reference, so loading a row fills them directly without raising
            // change tracking.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _extsystemnum, Columns.EXTSYSTEMNUM);
                objectMapper.MapColumn(ref _extsystemname, Columns.EXTSYSTEMNAME);
                objectMapper.MapColumn(ref _invocationtype, Columns.INVOCATIONTYPE);
                objectMapper.MapColumn(ref _extsystemflags, Columns.EXTSYSTEMFLAGS);
                objectMapper.MapColumn(ref _extsystemtype, Columns.EXTSYSTEMTYPE);
            });
        }

        /// <summary>
        ///  Sets the MaxnumKey for this external system if its value is 0.
        /// </summary>
        /// <param name="dataSourceName">The DataSource Name.</param>
        /// <exception cref="InvalidOperationException">Thrown if attempting to generate
        /// a key when a transaction is in progress.<see cref="KeyGenerator.GenerateLegacyKey"/>
        ///</exception>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a system whose key is still zero gets a new key; an existing key is never
            // replaced.
            if (extsystemnum == 0)
            {
                // Uses the legacy counter reserved for external systems; calling this inside an
                // open transaction throws, as the summary notes.
                extsystemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExtSystemNum);
            }
        }

        /// <summary>
		/// Indicates whether to use non-standard key generation,
		/// such as rsvat, rsseq. If this is set to true, this class must
		/// override the SetMaxnumKey(string dataSourceName) method
		/// to provide the non-standard logic. 
		/// </summary>
        /// <value>
		/// True if to use non-standard key generation.
        /// </value>
		/// <returns>bool</returns>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnArray = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.EXTSYSTEMNUM, DataType.Integer)
					{Property = "_extsystemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 254},
				new ColumnDefinition(ColumnNames.EXTSYSTEMNAME, DataType.StringFixed, 60)
					{Property = "_extsystemname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.INVOCATIONTYPE, DataType.Integer)
					{Property = "_invocationtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.EXTSYSTEMFLAGS, DataType.Integer)
					{Property = "_extsystemflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.EXTSYSTEMTYPE, DataType.Integer)
					{Property = "_extsystemtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};
            // This index is on the key but is not marked unique, unlike the indexes on the event
            // and URL tables, so the database does not reject duplicate extsystemnum values.
            IndexDefinition[] indexArray = new IndexDefinition[] {
				new IndexDefinition("externalsystem1", new ColumnDefinition[] { columnArray[0] }, DbSpace.Base)
			};

            // Stored in the base space together with the other configuration tables.
            return new TableDefinition("externalsystem", columnArray, indexArray, DbSpace.Base, typeof(externalsystem), "dranerel");
        }
        #endregion
    }
}
