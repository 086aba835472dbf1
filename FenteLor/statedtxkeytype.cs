/*
 * Maps rows of statedtxkeytype, a four-column table in the Statements space whose primary key is
 * statementnum, keytypenum and itemtypenum together, with keysetnum as the only non-key value. As
 * with statedoctype, initTableDef builds the static definition, Columns creates handles from it,
 * and InitializeColumns binds the four long fields to those handles.
 */
using Meldanix.Data;
using Meldanix.ADCU;
using System;
using FenteLor;

namespace FenteLor
{
	[Serializable()]
	public sealed class statedtxkeytype : DataObject
	{

		public static class Columns
		{
			 public static readonly IntegerColumn STATEMENTNUM = DatabaseColumn.Create<IntegerColumn>("statementnum", _tableDef);
			 public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			 public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			 public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);
			 
			 public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
				{
					STATEMENTNUM,
					KEYTYPENUM,
					ITEMTYPENUM,
					KEYSETNUM
				});
		}
		
		public static class ColumnNames
		{
			public const string STATEMENTNUM = "statementnum";
			public const string KEYTYPENUM = "keytypenum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string KEYSETNUM = "keysetnum";
		}

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

	 private long _statementnum  ;
		public long statementnum
		{
			 get
			 {
				return _statementnum;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _statementnum, value, "statementnum");
			 }
		}
	 private long _keytypenum  ;
		public long keytypenum
		{
			 get
			 {
				return _keytypenum;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
			 }
		}
	 private long _itemtypenum  ;
		public long itemtypenum
		{
			 get
			 {
				return _itemtypenum;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			 }
		}
	 private long _keysetnum  ;
		public long keysetnum
		{
			 get
			 {
				return _keysetnum;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _keysetnum, value, "keysetnum");
			 }
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Caches "statedtxkeytype", the same name passed as the table name to TableDefinition.
		/// </summary>
		private static string _tableName = null;
		public static string TableName
		{
			 get
			 {
				if (_tableName == null)
				{
					_tableName = typeof(statedtxkeytype).Name;
				}
				return _tableName;
			 }
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Maps the four fields in the same order as Columns.All and cols, each by reference.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _statementnum, Columns.STATEMENTNUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
			});
		}

		/// <summary>
		/// Empty: no key is generated here, matching MaxNumKey 0 and IsIdentity false on every
		/// column.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public statedtxkeytype()
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			// Only keysetnum is outside the key, so one statement and item type can have one row
			// per keytypenum. For example, (statementnum 12, keytypenum 3, itemtypenum 5) and (12,
			// 4, 5) can coexist.
			ColumnDefinition[] cols = new ColumnDefinition[4]
			{
				new ColumnDefinition("statementnum", DataType.Int){
					Property = "_statementnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("keytypenum", DataType.Int){
					Property = "_keytypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("itemtypenum", DataType.Int){
					Property = "_itemtypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("keysetnum", DataType.Int){
					Property = "_keysetnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};

			// Index statedtxkeytype1 covers (statementnum, itemtypenum), that is cols[0] and
			// cols[2], and skips keytypenum. It does not set IsUnique, and several rows can share
			// that pair whenever keytypenum differs.
			IndexDefinition[] indxs = new IndexDefinition[1]{
				new IndexDefinition("statedtxkeytype1", new ColumnDefinition[2]{cols[0], cols[2]}, DbSpace.Statements)
			};

			return new TableDefinition("statedtxkeytype", cols, indxs, DbSpace.Statements, typeof(statedtxkeytype),"dranerel");
		}
	}
}
