#pragma warning disable 618
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// exteventurlxdoctype data object that represents a row in the exteventurlxdoctype table.
    /// </summary>
    [Serializable]
    public sealed class exteventurlxdoctype : DataObject
    {
        /// <summary>
        /// Returns the single definition shared by every link row.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        /// <summary>
        /// Gets or sets the exteventurlnum.
        /// </summary>
        /// <value>long</value>
        public long exteventurlnum
        {
            get { return _exteventurlnum; }
            // exteventurlnum points to the exteventurlconfig row, and itemtypenum gives the
            // document type; together they form one link.
            set { setFieldIfDifferent(ref _exteventurlnum, value, "exteventurlnum"); }
        }

        /// <summary>
        /// Gets or sets the itemtypenum.
        /// </summary>
        /// <value>long</value>
        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        /// <value>long</value>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Gets or sets the messagetypenum.
        /// </summary>
        /// <value>long</value>
        public long messagetypenum
        {
            get { return _messagetypenum; }
            set { setFieldIfDifferent(ref _messagetypenum, value, "messagetypenum"); }
        }


        #region Private Variables

        /// <summary>
        /// All fields start at zero; since no key is issued, the caller must set both link values
        /// before saving.
        /// </summary>
        private long _exteventurlnum;
        private long _itemtypenum;
        private long _flags;
        private long _messagetypenum;


        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public exteventurlxdoctype()
        {
        }
        #endregion

        #region Defaults

        #endregion

        #region TableDefinition

        static string _tableName = null;

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Defines the representation of a database table.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn EXTEVENTURLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTEVENTURLNUM, _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly IntegerColumn MESSAGETYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MESSAGETYPENUM, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXTEVENTURLNUM, ITEMTYPENUM, FLAGS, MESSAGETYPENUM });
        }
        /// <summary>
        /// Defines the columns in a database table.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXTEVENTURLNUM = "exteventurlnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FLAGS = "flags";
            public const string MESSAGETYPENUM = "messagetypenum";
        }
        
        public static string TableName
        {
            get { 
                if(_tableName == null)
                {
                    _tableName = typeof(exteventurlxdoctype).Name;
                }
                return _tableName; 
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper binds fields by reference, so loaded rows bypass the change tracking done
            // in the setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _exteventurlnum, Columns.EXTEVENTURLNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _messagetypenum, Columns.MESSAGETYPENUM);
            });
        }

        /// <summary>
        /// This method does nothing; no key is generated for these records.
        /// </summary>
        /// <param name="dataSourceName"></param>
        public override void SetMaxnumKey(string dataSourceName)
        {            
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
            // No column is primary and every MaxNumKey is zero, so the key counter does not apply
            // to this table.
            ColumnDefinition[] columnArray = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.EXTEVENTURLNUM, DataType.Integer)
					{Property = "_exteventurlnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.ITEMTYPENUM, DataType.Integer)
					{Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer)
					{Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.MESSAGETYPENUM, DataType.Integer)
					{Property = "_messagetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};
            // The index on exteventurlnum is not unique, so one address can be linked to many
            // document types, and nothing here stops the same pair from being added twice.
            IndexDefinition[] indexArray = new IndexDefinition[] {
				new IndexDefinition("exteventurlxdoctype1", new ColumnDefinition[] { columnArray[0] }, DbSpace.Data)
			};

            // Stored in the data space, like the events table, instead of the base space used by
            // the configuration tables.
            return new TableDefinition("exteventurlxdoctype", columnArray, indexArray, DbSpace.Data, typeof(exteventurlxdoctype), "dranerel");
        }
        #endregion
    }
}
