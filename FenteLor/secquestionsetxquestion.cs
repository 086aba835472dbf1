/*
 * Maps rows of the secquestionsetxquestion table, each pairing a question set number and a
 * question number with a flags value. Unlike secquestion, no column is marked primary and
 * SetMaxnumKey does nothing. The only index covers secquestionsetnum and has no IsUnique setting,
 * so nothing here assigns any of the values. The static definition, typed columns, setters and
 * by-reference map action work as in the other table classes.
 */
using System;
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// A C# representation of the database table "secquestionsetxquestion"
	/// </summary>
	[Serializable]
	public sealed class secquestionsetxquestion : DataObject
	{
		/// <summary>
		/// Static class for the names of all columns of the table "secquestionsetxquestion"
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These column objects bind to _tableDef, which the outer static initializer builds
			/// before this class reads it.
			/// </summary>
			public static readonly IntegerColumn SECQUESTIONSETNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SECQUESTIONSETNUM, _tableDef);
			public static readonly IntegerColumn SECQUESTIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SECQUESTIONNUM, _tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { SECQUESTIONSETNUM, SECQUESTIONNUM, FLAGS });
		}

		/// <summary>
		/// Static class for the string names of all columns of the table "secquestionsetxquestion"
		/// </summary>
		public static class ColumnNames
		{
			public const string SECQUESTIONSETNUM = "secquestionsetnum";
			/// <summary>
			/// Has the same column name and integer type as secquestion's primary key.
			/// </summary>
			public const string SECQUESTIONNUM = "secquestionnum";
			public const string FLAGS = "flags";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private long _secquestionsetnum;
		private long _secquestionnum;
		private long _flags;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long secquestionsetnum
		{
			get { return this._secquestionsetnum; }
			set { setFieldIfDifferent(ref this._secquestionsetnum, value, "secquestionsetnum"); }
		}

		public long secquestionnum
		{
			get { return this._secquestionnum; }
			set { setFieldIfDifferent(ref this._secquestionnum, value, "secquestionnum"); }
		}

		public long flags
		{
			get { return this._flags; }
			set { setFieldIfDifferent(ref this._flags, value, "flags"); }
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Yields "secquestionsetxquestion", matching the table name in initTableDef.
					_tableName = typeof(secquestionsetxquestion).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref this._secquestionsetnum, Columns.SECQUESTIONSETNUM);
				objectMapper.MapColumn(ref this._secquestionnum, Columns.SECQUESTIONNUM);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Left empty: neither number is generated here, so both keep whatever the caller set,
		/// including the default 0.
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

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs = new ColumnDefinition[3];
			columnDefs[0] = new ColumnDefinition("secquestionsetnum", DataType.INTEGER);
			columnDefs[0].Property = "_secquestionsetnum";
			// All three columns have IsPrimary false and MaxNumKey 0.
			columnDefs[0].IsPrimary = false;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 0;
			columnDefs[1] = new ColumnDefinition("secquestionnum", DataType.INTEGER);
			columnDefs[1].Property = "_secquestionnum";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;
			columnDefs[2] = new ColumnDefinition("flags", DataType.INTEGER);
			columnDefs[2].Property = "_flags";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;

			IndexDefinition[] indexDefs = new IndexDefinition[1];
			// The index covers secquestionsetnum only, not secquestionnum. IsUnique is not set
			// here, unlike the key indexes of secquestion and secprincipal.
			indexDefs[0] = new IndexDefinition("secquestionsetxquestion1", new ColumnDefinition[] {columnDefs[0]}, DbSpace.Data);

			return new TableDefinition("secquestionsetxquestion", columnDefs, indexDefs, DbSpace.Data, typeof(secquestionsetxquestion), "dranerel");
		}

	}
}
