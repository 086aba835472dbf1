/*
 * Maps one row of the cryptokeyctxrotation table onto an object that holds four integer columns.
 * The schema is built once by initTableDef into a static field. GetTableDefinition returns that
 * schema, and the nested Columns objects are created against it. The map delegate then binds each
 * private field to its column. Unlike the two tables that follow, SetMaxnumKey generates nothing
 * here, so cryptkeyprvdrnum keeps whatever value the caller assigned.
 */
#region Namespaces

using System;
using System.ComponentModel;    // Do not take this out, even if it is not being used, as we may not know if we need it during a release.
using Meldanix.Data;
using FenteLor.Common;

#endregion

namespace FenteLor
{
    [Serializable()]
    public sealed class cryptokeyctxrotation: DataObject
    {
    
        #region Attributes

        /// <summary>
        /// Backing fields for the four columns, each 0 until set or mapped; each name equals the
        /// Property string given to its column in initTableDef, so a rename has to change both.
        /// </summary>
        private long _cryptkeyprvdrnum;
        private long _dynkeycontext;
        private long _expirydays;
        private long _flags;

        /// <summary>
        /// The field initializer runs when the type is first used; Columns reads this field, which
        /// forces this initializer to finish first, and initTableDef never touches Columns, so
        /// there is no cycle.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Filled lazily from the CLR type name, which is the same string passed as the table name
        /// in initTableDef; renaming the class would make them differ.
        /// </summary>
        private static string _tableName;

        #endregion

        #region Methods
        
		protected internal override TableDefinition GetTableDefinition()
		{
            return _tableDef;
		}        
    
        #endregion
    
        #region Properties   

        public long cryptkeyprvdrnum
        {
            get { return _cryptkeyprvdrnum; }
            // Each setter hands the base call the column name, the same text as the matching
            // ColumnNames constant.
            set { base.setFieldIfDifferent(ref _cryptkeyprvdrnum, value, "cryptkeyprvdrnum"); }
        }

        public long dynkeycontext
        {
            get { return _dynkeycontext; }
            set { base.setFieldIfDifferent(ref _dynkeycontext, value, "dynkeycontext"); }
        }

        public long expirydays
        {
            get { return _expirydays; }
            set { base.setFieldIfDifferent(ref _expirydays, value, "expirydays"); }
        }

        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    _tableName = typeof(cryptokeyctxrotation).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Mapping

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Only registers the delegate; passing each field by ref lets the mapper both read it
            // and write loaded values back into this instance.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
    			objectMapper.MapColumn(ref _cryptkeyprvdrnum, cryptokeyctxrotation.Columns.CRYPTKEYPRVDRNUM);
    			objectMapper.MapColumn(ref _dynkeycontext, cryptokeyctxrotation.Columns.DYNKEYCONTEXT);
    			objectMapper.MapColumn(ref _expirydays, cryptokeyctxrotation.Columns.EXPIRYDAYS);
    			objectMapper.MapColumn(ref _flags, cryptokeyctxrotation.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty, so no key is generated and a new row keeps any cryptkeyprvdrnum the caller
        /// set, including 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }        
        
        #endregion

        #region Key Generation
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Table Definition 

        public static class Columns
        {
    		public static readonly IntegerColumn CRYPTKEYPRVDRNUM = DatabaseColumn.Create<IntegerColumn>("cryptkeyprvdrnum", _tableDef);
    		public static readonly IntegerColumn DYNKEYCONTEXT = DatabaseColumn.Create<IntegerColumn>("dynkeycontext", _tableDef);
    		public static readonly IntegerColumn EXPIRYDAYS = DatabaseColumn.Create<IntegerColumn>("expirydays", _tableDef);
    		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(CRYPTKEYPRVDRNUM, DYNKEYCONTEXT, EXPIRYDAYS, FLAGS);
        }

        public static class ColumnNames
        {
			public const string CRYPTKEYPRVDRNUM = "cryptkeyprvdrnum";
			public const string DYNKEYCONTEXT = "dynkeycontext";
			public const string EXPIRYDAYS = "expirydays";
			public const string FLAGS = "flags";
        }

        /// <summary>
        /// The first column is indexed, but it is not flagged IsPrimary, has no MaxNumKey, and its
        /// index leaves IsUnique unset.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var col0 = new ColumnDefinition("cryptkeyprvdrnum", DataType.Integer);
            col0.Property = "_cryptkeyprvdrnum";
            ColumnDefinition col1 = new ColumnDefinition("dynkeycontext", DataType.Integer);
            col1.Property = "_dynkeycontext";
            ColumnDefinition col2 = new ColumnDefinition("expirydays", DataType.Integer);
            col2.Property = "_expirydays";
            ColumnDefinition col3 = new ColumnDefinition("flags", DataType.Integer);
            col3.Property = "_flags";

            ColumnDefinition[] cols = new ColumnDefinition[] {
                col0,
                col1,
                col2,
                col3};

            IndexDefinition[] indxs = new IndexDefinition[] { 
                new IndexDefinition("cryptokeyctxrotation1", new ColumnDefinition[] { col0}, DbSpace.Primary)
			};

            return new TableDefinition("cryptokeyctxrotation", cols, indxs, DbSpace.Primary, typeof(cryptokeyctxrotation), "dranerel");
        }

        #endregion
    }
}
