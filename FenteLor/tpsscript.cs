/*
 * Maps one row of the tpsscript table onto a serializable DataObject with five fields:
 * tpsscriptnum, tpsscriptname, description, itemnum and tpsdeleted. A static TableDefinition from
 * initTableDef backs GetTableDefinition and the Columns handles. InitializeColumns binds the
 * fields by reference, and setters go through setFieldIfDifferent. tpsscriptnum is the primary key
 * with a unique index, and SetMaxnumKey fills it from KeyGenerator only while it is still 0.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class tpsscript : DataObject
    {
        #region Fields
        /// <summary>
        /// Primary key value; 0 means not yet assigned, which is the case SetMaxnumKey checks for.
        /// </summary>
        private long _tpsscriptnum;
		/// <summary>
		/// Starts at the shared default string; it maps to a Char column of length 128, and
		/// description uses length 255.
		/// </summary>
		private string _tpsscriptname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _description = Common.Default.ONBASE_DEFAULT_STRING;
		private long _itemnum;
		private long _tpsdeleted;
        #endregion // Fields

        #region Table

		/// <summary>
		/// Shared by all instances and read by the Columns handles, which forces this type's static
		/// initialization first.
		/// </summary>
		[field: NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setters pass field, value and property name to setFieldIfDifferent, and the key assigned
        /// in SetMaxnumKey goes through this same setter.
        /// </summary>
        public long tpsscriptnum
        {
            get { return _tpsscriptnum; }
            set { setFieldIfDifferent(ref _tpsscriptnum, value, nameof(tpsscriptnum)); }
        }

		public string tpsscriptname
		{
			get { return _tpsscriptname; }
			set { setFieldIfDifferent(ref _tpsscriptname, value, nameof(tpsscriptname)); }
		}

		public string description
		{
			get { return _description; }
			set { setFieldIfDifferent(ref _description, value, nameof(description)); }
		}

		public long itemnum
		{
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, nameof(itemnum)); }
		}

		public long tpsdeleted
		{
			get { return _tpsdeleted; }
			set { setFieldIfDifferent(ref _tpsdeleted, value, nameof(tpsdeleted)); }
		}

		#endregion

		/// <summary>
		/// Handles looked up by name in _tableDef; they must match the names and types declared in
		/// initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn TPSSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("tpsscriptnum", _tableDef);
			public static readonly CharColumn TPSSCRIPTNAME = DatabaseColumn.Create<CharColumn>("tpsscriptname", _tableDef);
			public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn TPSDELETED = DatabaseColumn.Create<IntegerColumn>("tpsdeleted", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TPSSCRIPTNUM, TPSSCRIPTNAME, DESCRIPTION, ITEMNUM, TPSDELETED });
		}

		public static class ColumnNames
		{
			public const string TPSSCRIPTNUM = "tpsscriptnum";
			public const string TPSSCRIPTNAME = "tpsscriptname";
			public const string DESCRIPTION = "description";
			public const string ITEMNUM = "itemnum";
			public const string TPSDELETED = "tpsdeleted";
		}

		private static string _tableName;

        public static string TableName
        {
            get 
            { 
                // Lazy, unlocked cache; concurrent first reads all store the same type name, which
                // matches the table name in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(tpsscript).Name;
                }
                return _tableName; 
            }
        }

        /// <summary>
        /// The delegate binds each backing field by reference, so loaded values skip the property
        /// setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _tpsscriptnum, Columns.TPSSCRIPTNUM);
                objectMapper.MapColumn(ref _tpsscriptname, Columns.TPSSCRIPTNAME);
                objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _tpsdeleted, Columns.TPSDELETED);
            });
        }

        /// <summary>
        /// Draws a key only when tpsscriptnum is 0. A new object gets a value from
        /// KeyGenerator.GenerateLegacyKey for the given data source, while an object that already
        /// has tpsscriptnum 12 keeps 12 and no key is drawn.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (tpsscriptnum == 0)
            {
                // Assigns through the property rather than the field, so the generated key is
                // recorded like any other change.
                tpsscriptnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ThirdPartyScriptingScriptNum);
            }
        }

        /// <summary>
        /// Returns false; keys are assigned only through SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Only column0 is primary and has a nonzero MaxNumKey; the other four columns are plain,
        /// non-identity columns with MaxNumKey 0.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition column0 = new ColumnDefinition("tpsscriptnum", DataType.Integer);
            column0.Property = "_tpsscriptnum";
            column0.IsPrimary = true;
            column0.IsIdentity = false;
            column0.MaxNumKey = 943;
            ColumnDefinition column1 = new ColumnDefinition("tpsscriptname", DataType.Char, 128);
            column1.Property = "_tpsscriptname";
            column1.IsPrimary = false;
            column1.IsIdentity = false;
            column1.MaxNumKey = 0;
            ColumnDefinition column2 = new ColumnDefinition("description", DataType.Char, 255);
            column2.Property = "_description";
            column2.IsPrimary = false;
            column2.IsIdentity = false;
            column2.MaxNumKey = 0;
            ColumnDefinition column3 = new ColumnDefinition("itemnum", DataType.Integer);
            column3.Property = "_itemnum";
            column3.IsPrimary = false;
            column3.IsIdentity = false;
            column3.MaxNumKey = 0;
            ColumnDefinition column4 = new ColumnDefinition("tpsdeleted", DataType.Integer);
            column4.Property = "_tpsdeleted";
            column4.IsPrimary = false;
            column4.IsIdentity = false;
            column4.MaxNumKey = 0;
            
            // The single-column index on tpsscriptnum is declared unique. Both the index and the
            // table are placed in DbSpace.Index, not DbSpace.Product.
            IndexDefinition[] indexes = new IndexDefinition[]{
                new IndexDefinition("tpsscript1", new ColumnDefinition[]{ column0 }, DbSpace.Index){ IsUnique = true }
            };
            
            return new TableDefinition("tpsscript", new ColumnDefinition[]{
                    column0, column1, column2, column3, column4 
                }, indexes, DbSpace.Index, typeof(tpsscript), "dranerel");
        }
    }
}
