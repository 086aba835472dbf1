/*
 * Describes one row of the ihemimetype table: a key number, a community number, a file type
 * number, a mime type string of up to 100 characters and flags. Properties write through
 * setFieldIfDifferent, and InitializeColumns binds the fields by reference for the mapper. One
 * static TableDefinition built by initTableDef backs both GetTableDefinition and the Columns
 * fields. It has a primary key, ihemimetypenum, which SetMaxnumKey fills with a generated key
 * while it is still zero, and a unique index on that key.
 */
#pragma warning disable 105

using System;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class ihemimetype : DataObject
	{
		public static class ColumnNames
		{
			public const string IHEMIMETYPENUM = "ihemimetypenum";
			public const string IHECOMMUNITYNUM = "ihecommunitynum";
			public const string FILETYPENUM = "filetypenum";
			public const string MIMETYPE = "mimetype";
			public const string FLAGS = "flags";
		}
		public static class Columns
		{
			/// <summary>
			/// Reading any field here first runs ihemimetype's static initializer, so _tableDef is
			/// non-null when these columns are created.
			/// </summary>
			public static readonly IntegerColumn IHEMIMETYPENUM = DatabaseColumn.Create<IntegerColumn>("ihemimetypenum", ihemimetype._tableDef);
			public static readonly IntegerColumn IHECOMMUNITYNUM = DatabaseColumn.Create<IntegerColumn>("ihecommunitynum", ihemimetype._tableDef);
			public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", ihemimetype._tableDef);
			public static readonly CharColumn MIMETYPE = DatabaseColumn.Create<CharColumn>("mimetype", ihemimetype._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", ihemimetype._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { IHEMIMETYPENUM, IHECOMMUNITYNUM, FILETYPENUM, MIMETYPE, FLAGS });
		}
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Zero means no key yet. SetMaxnumKey tests for 0, so a nonzero value set by a caller is
		/// kept.
		/// </summary>
		private long _ihemimetypenum;
		public long ihemimetypenum
		{
			get
			{
				return _ihemimetypenum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref this._ihemimetypenum, value, "ihemimetypenum");
			}
		}
		private long _ihecommunitynum;
		public long ihecommunitynum
		{
			get
			{
				return _ihecommunitynum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref this._ihecommunitynum, value, "ihecommunitynum");
			}
		}
		private long _filetypenum;
		public long filetypenum
		{
			get
			{
				return _filetypenum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref this._filetypenum, value, "filetypenum");
			}
		}
		private string _mimetype = Common.Default.ONBASE_DEFAULT_STRING;
		public string mimetype
		{
			get
			{
				return _mimetype;
			}
			set
			{
				this.setFieldIfDifferent<string>(ref this._mimetype, value, "mimetype");
			}
		}
		private long _flags;
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
			}
		}
		#region Public Methods
		public ihemimetype() : base () {}
		#endregion
		#region Private Methods
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(ihemimetype).Name;

				return _tableName;
			}
		}
		#endregion

		#region Private Variables
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		#endregion
		#region Column Initialization
		/// <summary>
		/// The mapper gets direct refs to the fields, so values it loads skip setFieldIfDifferent.
		/// Add a MapColumn line here for any new column.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._ihemimetypenum, Columns.IHEMIMETYPENUM);
				objectMapper.MapColumn(ref this._ihecommunitynum, Columns.IHECOMMUNITYNUM);
				objectMapper.MapColumn(ref this._filetypenum, Columns.FILETYPENUM);
				objectMapper.MapColumn(ref this._mimetype, Columns.MIMETYPE);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
		}
		#endregion
		#region Maxnum Key
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: a new object with ihemimetypenum 0 gets a generated key. Calling this
            // again, or calling it on a row that already holds 42, changes nothing, so repeated
            // calls do not take another key.
            if (ihemimetypenum == 0)
            {
                // The key comes from the legacy counter for this table and is taken per data
                // source, so keys are unique only within that data source.
                // This goes through the setter, so the new key is recorded as a changed field and
                // is saved with the row.
                ihemimetypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHEMimeTypeNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// This function must be static and must initialize a
        /// TableDefinition object with all the column, index, and table properties.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // ihemimetypenum is the only column with IsPrimary true and a nonzero MaxNumKey; the
            // others are plain integer or char columns.
            ColumnDefinition[] columns = new ColumnDefinition[5]
			{
				new ColumnDefinition(ColumnNames.IHEMIMETYPENUM, DataType.Integer){Property="_ihemimetypenum", IsPrimary=true, IsIdentity=false, MaxNumKey=1338}
				, new ColumnDefinition(ColumnNames.IHECOMMUNITYNUM, DataType.Integer){Property="_ihecommunitynum", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
				, new ColumnDefinition(ColumnNames.FILETYPENUM, DataType.Integer){Property="_filetypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
				, new ColumnDefinition(ColumnNames.MIMETYPE, DataType.Char, 100){Property="_mimetype", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
				, new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer){Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
			};
            // The single index is unique on columns[0], the key. Like the table, it uses
            // DbSpace.HSIint instead of the default table space.
            IndexDefinition[] indexes = new IndexDefinition[1] 
            {
                new IndexDefinition("ihemimetype1", new ColumnDefinition[] { columns[0] }, DbSpace.HSIint) {IsUnique = true}
			};
            return new TableDefinition("ihemimetype", columns, indexes, DbSpace.HSIint, typeof(ihemimetype), "dranerel");
        }
    }
}
