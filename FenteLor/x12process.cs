/*
 * Maps one row of the x12process table to an object with two integer key columns, an integer flags
 * column and a string path column of up to 255 characters. initTableDef builds the static table
 * definition once, when the class is first used. GetTableDefinition returns that definition, and
 * the nested Columns class builds its column handles from it, so the definition has to exist
 * before Columns is read. InitializeColumns binds each private field to its handle, and each
 * property setter passes its value to setFieldIfDifferent together with the column's name.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;


namespace FenteLor
{
	[Serializable]
	public sealed class x12process : DataObject
	{
		/// <summary>
		/// Together with _itemtypenum this is the composite primary key declared in initTableDef,
		/// so a row is identified by the pair of numbers, not by either one alone.
		/// </summary>
		long _parsefilenum;
		long _itemtypenum;
		long _flags;
		/// <summary>
		/// String fields start at Default.ONBASE_DEFAULT_STRING instead of null; the long fields
		/// start at 0.
		/// </summary>
		string _codespath = Default.ONBASE_DEFAULT_STRING;


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}


		public long parsefilenum
		{
			get {return _parsefilenum;}
			set {setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum");}
		}
		public long itemtypenum
		{
			get {return _itemtypenum;}
			set {setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");}
		}
		public long flags
		{
			get {return _flags;}
			set {setFieldIfDifferent(ref _flags, value, "flags");}
		}
		public string codespath
		{
			get {return _codespath;}
			set {setFieldIfDifferent(ref _codespath, value, "codespath");}
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				// The name is computed on first read: typeof(x12process).Name gives "x12process",
				// the same text initTableDef passes as the table name.
				if (_tableName == null)
				{
					_tableName = typeof(x12process).Name;
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _codespath, Columns.CODESPATH);
			});
		}

		/// <summary>
		/// Does nothing for this table; every column definition below has MaxNumKey 0 and
		/// IsIdentity false.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();
		
		internal static TableDefinition initTableDef()
		{
		   // The array size must match the number of slots filled below, so adding a column means
		   // raising it; otherwise the extra slot is out of range or a trailing slot stays null.
		   ColumnDefinition[] columns = new ColumnDefinition[4];
		   columns[0] = new ColumnDefinition("parsefilenum", Meldanix.Data.DataType.Integer)
			{
				Property = "_parsefilenum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   columns[1] = new ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer)
			{
				Property = "_itemtypenum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   columns[2] = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   columns[3] = new ColumnDefinition("codespath", Meldanix.Data.DataType.VarChar, 255)
			{
				Property = "_codespath",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};


		   // No secondary index is declared, so the primary key pair is the only key this
		   // definition describes.
		   var indices = new IndexDefinition[]
		   {
		   };

		   return new TableDefinition("x12process", columns, indices, DbSpace.Dranerel, typeof(x12process), "dranerel");
		}

		public static class Columns
		{
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn CODESPATH = DatabaseColumn.Create<CharColumn>("codespath", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {PARSEFILENUM, ITEMTYPENUM, FLAGS, CODESPATH});
		}

		public static class ColumnNames
		{
			public const string PARSEFILENUM = "parsefilenum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string FLAGS = "flags";
			public const string CODESPATH = "codespath";
		}
	}
}
