/*
 * Describes one row of the ihemimetypexfileext table, which holds an ihemimetypenum next to a file
 * extension string of up to 20 characters and flags. Property setters go through
 * setFieldIfDifferent, and InitializeColumns binds the fields by reference. A single static
 * TableDefinition from initTableDef serves both GetTableDefinition and Columns. There is no
 * primary key and SetMaxnumKey does nothing, so ihemimetypenum stays 0 unless a caller sets it.
 */
#pragma warning disable 105

using System;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class ihemimetypexfileext : DataObject
	{
		public static class ColumnNames
		{
			public const string IHEMIMETYPENUM = "ihemimetypenum";
			public const string FILEEXTENSION = "fileextension";
			public const string FLAGS = "flags";
		}
		public static class Columns
		{
			public static readonly IntegerColumn IHEMIMETYPENUM = DatabaseColumn.Create<IntegerColumn>("ihemimetypenum", ihemimetypexfileext._tableDef);
			public static readonly CharColumn FILEEXTENSION = DatabaseColumn.Create<CharColumn>("fileextension", ihemimetypexfileext._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", ihemimetypexfileext._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { IHEMIMETYPENUM, FILEEXTENSION, FLAGS });
		}
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Shares its column name with the ihemimetype key, but nothing in this definition ties the
		/// two tables together.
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
		/// <summary>
		/// Starts at the shared default string rather than null, so a row saved without an
		/// extension carries that default.
		/// </summary>
		private string _fileextension = Common.Default.ONBASE_DEFAULT_STRING;
		public string fileextension
		{
			get
			{
				return _fileextension;
			}
			set
			{
				this.setFieldIfDifferent<string>(ref this._fileextension, value, "fileextension");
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
		public ihemimetypexfileext() : base () {}
		#endregion
		#region Private Methods
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(ihemimetypexfileext).Name;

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
		/// Any new column needs its own MapColumn line here, or it is left out of the map action.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._ihemimetypenum, Columns.IHEMIMETYPENUM);
				objectMapper.MapColumn(ref this._fileextension, Columns.FILEEXTENSION);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
		}
		#endregion
		#region Maxnum Key
        /// <summary>
        /// Left empty because no column is primary or has a nonzero MaxNumKey, so there is nothing
        /// to generate before a save.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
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
            ColumnDefinition[] columns = new ColumnDefinition[3]
			{
				new ColumnDefinition(ColumnNames.IHEMIMETYPENUM, DataType.Integer){Property="_ihemimetypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
				, new ColumnDefinition(ColumnNames.FILEEXTENSION, DataType.Char, 20){Property="_fileextension", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
				, new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer){Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
			};
            // The index on columns[0] is not marked IsUnique, so several rows, for example several
            // extensions, may share one ihemimetypenum.
            IndexDefinition[] indexes = new IndexDefinition[1] 
            {
                new IndexDefinition("ihemimetypexfileext1", new ColumnDefinition[] { columns[0] }, DbSpace.HSIint)
			};
            return new TableDefinition("ihemimetypexfileext", columns, indexes, DbSpace.HSIint, typeof(ihemimetypexfileext), "dranerel");
        }
    }
}
