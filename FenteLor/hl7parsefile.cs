/*
 * Maps the hl7parsefile table onto a serializable data object with five 64-bit integer columns.
 * initTableDef builds one static definition that GetTableDefinition returns and that Columns uses
 * to create its typed column objects. InitializeColumns binds the private fields to those columns
 * in definition order. The key spans four columns: parsefilenum, hl7messagenum, keykeytype and
 * keynum. SetMaxnumKey generates none of them, so the caller must supply all four.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class hl7parsefile : DataObject
	{
		#region Properties

		// hl7parsefile properties
		private long _parsefilenum;
		private long _hl7messagenum;
		private long _keykeytype;
		private long _keynum;
		private long _flags;
		
		#region Definition Info

		/// <summary>
		/// Created by the static initializer before Columns reads it, because reading this field
		/// from the nested class runs this class's type initializer first.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}


		public long parsefilenum
		{
			get { return _parsefilenum; }
			set { setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum"); }
		}
		public long hl7messagenum
		{
			get { return _hl7messagenum; }
			set { setFieldIfDifferent(ref _hl7messagenum, value, "hl7messagenum"); }
		}
		public long keykeytype
		{
			get { return _keykeytype; }
			set { setFieldIfDifferent(ref _keykeytype, value, "keykeytype"); }
		}
		public long keynum
		{
			get { return _keynum; }
			set { setFieldIfDifferent(ref _keynum, value, "keynum"); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(hl7parsefile).Name;
				}

				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// The fields are bound in the same order as the column definitions and
				// Columns.All, so a new column must be added to all three lists.
				objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
				objectMapper.MapColumn(ref _hl7messagenum, Columns.HL7MESSAGENUM);
				objectMapper.MapColumn(ref _keykeytype, Columns.KEYKEYTYPE);
				objectMapper.MapColumn(ref _keynum, Columns.KEYNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// Empty: no part of the four-column key is generated, so rows are saved with the key
		/// values the caller set.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration => false;
		#endregion Definition Info

		public static class Columns
		{
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARSEFILENUM, _tableDef);
			public static readonly IntegerColumn HL7MESSAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7MESSAGENUM, _tableDef);
			public static readonly IntegerColumn KEYKEYTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYKEYTYPE, _tableDef);
			public static readonly IntegerColumn KEYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYNUM, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly AllColumns All =
				DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { PARSEFILENUM, HL7MESSAGENUM, KEYKEYTYPE, KEYNUM, FLAGS });
		}

		/// <summary>
		/// The names of the table's columns.
		/// </summary>
		public static class ColumnNames
		{
			public const string PARSEFILENUM = "parsefilenum";
			public const string HL7MESSAGENUM = "hl7messagenum";
			public const string KEYKEYTYPE = "keykeytype";
			public const string KEYNUM = "keynum";
			public const string FLAGS = "flags";
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols =
			{
				new ColumnDefinition("parsefilenum", DataType.LongInteger)
				{
					// The first four definitions are all marked primary, so two rows clash only
					// when parsefilenum, hl7messagenum, keykeytype and keynum are all equal. Only
					// flags lies outside the key.
					Property = "_parsefilenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("hl7messagenum", DataType.LongInteger)
				{
					Property = "_hl7messagenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("keykeytype", DataType.LongInteger)
				{
					Property = "_keykeytype",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("keynum", DataType.LongInteger)
				{
					Property = "_keynum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.LongInteger)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
			};
			// The single index covers cols[0], parsefilenum, alone, so lookups by that column do
			// not need the rest of the composite key.
			var indexes = new[]
			{
				new IndexDefinition(
					"hl7parsefile1",
					new []
					{
						cols[0]
					},
					DbSpace.Index)
			};
			// The table and its index are both placed in DbSpace.Index.
			return new TableDefinition(
				"hl7parsefile",
				cols,
				indexes,
				DbSpace.Index,
				typeof(hl7parsefile),
				"dranerel");

		}
		#endregion Properties
	}
}
