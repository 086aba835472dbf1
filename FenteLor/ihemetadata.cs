/*
 * Describes one row of the ihemetadata table to the data layer: ten columns, three indexes and a
 * private field for each column. The static _tableDef is built once by initTableDef when the type
 * initializes, and the nested Columns fields and GetTableDefinition all hand out that same object.
 * Properties read the private fields directly and send writes through setFieldIfDifferent with the
 * column name, while InitializeColumns registers a delegate that binds each field by reference to
 * its column. No primary key is declared and SetMaxnumKey does nothing, so no key is generated for
 * new rows.
 */
#pragma warning disable 105

using System;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class ihemetadata : DataObject
	{
		/// <summary>
		/// These are compile-time constants, so initTableDef can read them during the type
		/// initializer, before _tableDef exists.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string FILETYPENUM = "filetypenum";
			public const string DOCREVNUM = "docrevnum";
			public const string IHEDOCUUID = "ihedocuuid";
			public const string MIMETYPECODENUM = "mimetypecodenum";
			public const string IHECOMMUNITYNUM = "ihecommunitynum";
			public const string FLAGS = "flags";
			public const string IHEHASHVALUE = "ihehashvalue";
			public const string IHEFILESIZE = "ihefilesize";
			public const string IHEDOCUNIQUEID = "ihedocuniqueid";
		}
		/// <summary>
		/// Reading any field here first runs ihemetadata's static initializer, so _tableDef is
		/// already built when these columns are created against it.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", ihemetadata._tableDef);
			public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", ihemetadata._tableDef);
			public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", ihemetadata._tableDef);
			public static readonly CharColumn IHEDOCUUID = DatabaseColumn.Create<CharColumn>("ihedocuuid", ihemetadata._tableDef);
			public static readonly IntegerColumn MIMETYPECODENUM = DatabaseColumn.Create<IntegerColumn>("mimetypecodenum", ihemetadata._tableDef);
			public static readonly IntegerColumn IHECOMMUNITYNUM = DatabaseColumn.Create<IntegerColumn>("ihecommunitynum", ihemetadata._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", ihemetadata._tableDef);
			public static readonly CharColumn IHEHASHVALUE = DatabaseColumn.Create<CharColumn>("ihehashvalue", ihemetadata._tableDef);
			public static readonly IntegerColumn IHEFILESIZE = DatabaseColumn.Create<IntegerColumn>("ihefilesize", ihemetadata._tableDef);
			public static readonly CharColumn IHEDOCUNIQUEID = DatabaseColumn.Create<CharColumn>("ihedocuniqueid", ihemetadata._tableDef);
			/// <summary>
			/// All bundles the ten columns above, so a new column must be added here too or it is
			/// left out of All.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, FILETYPENUM, DOCREVNUM, IHEDOCUUID, MIMETYPECODENUM, IHECOMMUNITYNUM, FLAGS, IHEHASHVALUE, IHEFILESIZE, IHEDOCUNIQUEID });
		}
		/// <summary>
		/// Returns the shared static definition, so every instance reports the same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		private long _itemnum;
		public long itemnum
		{
			get
			{
				return _itemnum;
			}
			set
			{
				// The column name is passed as a string literal that the compiler does not tie to
				// ColumnNames, so renaming a column means changing it here as well. Every setter
				// below follows the same pattern.
				this.setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum");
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
		private long _docrevnum;
		public long docrevnum
		{
			get
			{
				return _docrevnum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref this._docrevnum, value, "docrevnum");
			}
		}
		/// <summary>
		/// String fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a new
		/// object that never sets ihedocuuid, ihehashvalue or ihedocuniqueid carries that default.
		/// </summary>
		private string _ihedocuuid = Common.Default.ONBASE_DEFAULT_STRING;
		public string ihedocuuid
		{
			get
			{
				return _ihedocuuid;
			}
			set
			{
				this.setFieldIfDifferent<string>(ref this._ihedocuuid, value, "ihedocuuid");
			}
		}
		private long _mimetypecodenum;
		public long mimetypecodenum
		{
			get
			{
				return _mimetypecodenum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref this._mimetypecodenum, value, "mimetypecodenum");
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
		private string _ihehashvalue = Common.Default.ONBASE_DEFAULT_STRING;
		public string ihehashvalue
		{
			get
			{
				return _ihehashvalue;
			}
			set
			{
				this.setFieldIfDifferent<string>(ref this._ihehashvalue, value, "ihehashvalue");
			}
		}
		private long _ihefilesize;
		public long ihefilesize
		{
			get
			{
				return _ihefilesize;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref this._ihefilesize, value, "ihefilesize");
			}
		}
		private string _ihedocuniqueid = Common.Default.ONBASE_DEFAULT_STRING;
		public string ihedocuniqueid
		{
			get
			{
				return _ihedocuniqueid;
			}
			set
			{
				this.setFieldIfDifferent<string>(ref this._ihedocuniqueid, value, "ihedocuniqueid");
			}
		}
		#region Public Methods
		public ihemetadata() : base () {}
		#endregion
		#region Private Methods
		/// <summary>
		/// The first read computes typeof(ihemetadata).Name, which is "ihemetadata", and caches it.
		/// It matches the table name given in initTableDef, but the two are separate and not
		/// linked.
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(ihemetadata).Name;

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
		/// The delegate captures this and passes each private field by ref. The mapper therefore
		/// reads and writes the fields directly and skips setFieldIfDifferent. A new column needs a
		/// MapColumn line here as well as entries in ColumnNames, Columns and initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref this._filetypenum, Columns.FILETYPENUM);
				objectMapper.MapColumn(ref this._docrevnum, Columns.DOCREVNUM);
				objectMapper.MapColumn(ref this._ihedocuuid, Columns.IHEDOCUUID);
				objectMapper.MapColumn(ref this._mimetypecodenum, Columns.MIMETYPECODENUM);
				objectMapper.MapColumn(ref this._ihecommunitynum, Columns.IHECOMMUNITYNUM);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				objectMapper.MapColumn(ref this._ihehashvalue, Columns.IHEHASHVALUE);
				objectMapper.MapColumn(ref this._ihefilesize, Columns.IHEFILESIZE);
				objectMapper.MapColumn(ref this._ihedocuniqueid, Columns.IHEDOCUNIQUEID);
			});
		}
		#endregion
		#region Maxnum Key
        /// <summary>
        /// Left empty because no column is primary or has a nonzero MaxNumKey, so nothing is
        /// assigned before a save.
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
            // Property names the backing field as a string that the compiler does not check. The
            // three Char columns have widths of 200, 44 and 80.
            ColumnDefinition[] columns = new ColumnDefinition[10]
			{
				new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer){Property="_itemnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
				, new ColumnDefinition(ColumnNames.FILETYPENUM, DataType.Integer){Property="_filetypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
				, new ColumnDefinition(ColumnNames.DOCREVNUM, DataType.Integer){Property="_docrevnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
				, new ColumnDefinition(ColumnNames.IHEDOCUUID, DataType.Char, 200){Property="_ihedocuuid", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
				, new ColumnDefinition(ColumnNames.MIMETYPECODENUM, DataType.Integer){Property="_mimetypecodenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
				, new ColumnDefinition(ColumnNames.IHECOMMUNITYNUM, DataType.Integer){Property="_ihecommunitynum", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
				, new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer){Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
				, new ColumnDefinition(ColumnNames.IHEHASHVALUE, DataType.Char, 44){Property="_ihehashvalue", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
				, new ColumnDefinition(ColumnNames.IHEFILESIZE, DataType.Integer){Property="_ihefilesize", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
				, new ColumnDefinition(ColumnNames.IHEDOCUNIQUEID, DataType.Char, 80){Property="_ihedocuniqueid", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
			};
            // Indexes refer to columns by array position, so reordering the array changes them.
            // ihemetadata1 covers positions 0 to 2 (itemnum, filetypenum, docrevnum). ihemetadata2
            // covers 3 and 5 (ihedocuuid, ihecommunitynum), and ihemetadata3 covers 9 and 5
            // (ihedocuniqueid, ihecommunitynum). None is marked IsUnique.
            IndexDefinition[] indexes = new IndexDefinition[3] 
            {
                new IndexDefinition("ihemetadata1", new ColumnDefinition[] { columns[0], columns[1], columns[2] }, DbSpace.DefaultTableSpace)
				, new IndexDefinition("ihemetadata2", new ColumnDefinition[] { columns[3], columns[5] }, DbSpace.DefaultTableSpace)
				, new IndexDefinition("ihemetadata3", new ColumnDefinition[] { columns[9], columns[5] }, DbSpace.DefaultTableSpace)
            };
            // The table and all three indexes use the default table space.
            return new TableDefinition("ihemetadata", columns, indexes, DbSpace.DefaultTableSpace, typeof(ihemetadata), "dranerel");
        }
    }
}
