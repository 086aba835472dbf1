/*
 * Maps rows of the secquestion table to and from objects: a numeric primary key, a 255-character
 * text and a flags value. It follows the same pattern as secprincipal. initTableDef builds a
 * static definition once, the typed columns are bound to it, and setters route through
 * setFieldIfDifferent. A map action binds each field by reference, and SetMaxnumKey fills in the
 * key only while it is zero.
 */
using System;
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// A C# representation of the database table "secquestion"
	/// </summary>
	[Serializable]
	public sealed class secquestion : DataObject
	{
		/// <summary>
		/// Static class for the names of all columns of the table "secquestion"
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef from this nested class forces the outer static initializer to run
			/// first, so these columns always bind to a built definition.
			/// </summary>
			public static readonly IntegerColumn SECQUESTIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SECQUESTIONNUM, _tableDef);
			public static readonly CharColumn SECQUESTIONTEXT = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.SECQUESTIONTEXT, _tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { SECQUESTIONNUM, SECQUESTIONTEXT, FLAGS });
		}

		/// <summary>
		/// Static class for the string names of all columns of the table "secquestion"
		/// </summary>
		public static class ColumnNames
		{
			public const string SECQUESTIONNUM = "secquestionnum";
			public const string SECQUESTIONTEXT = "secquestiontext";
			public const string FLAGS = "flags";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private long _secquestionnum;
		/// <summary>
		/// Starts from the shared default string constant rather than null; the column holds at
		/// most 255 characters.
		/// </summary>
		private string _secquestiontext = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long secquestionnum
		{
			get { return this._secquestionnum; }
			set { setFieldIfDifferent(ref this._secquestionnum, value, "secquestionnum"); }
		}

		public string secquestiontext
		{
			get { return this._secquestiontext; }
			set { setFieldIfDifferent(ref this._secquestiontext, value, "secquestiontext"); }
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
					// Yields "secquestion", the same text as the table name in initTableDef.
					_tableName = typeof(secquestion).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref this._secquestionnum, Columns.SECQUESTIONNUM);
				objectMapper.MapColumn(ref this._secquestiontext, Columns.SECQUESTIONTEXT);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// A zero key means none is assigned yet. A nonzero value is left as it is, so repeated
			// calls generate no new keys.
			if (this.secquestionnum == 0)
			{
				this.secquestionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SecQuestionNum);
			}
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
			columnDefs[0] = new ColumnDefinition("secquestionnum", DataType.INTEGER);
			columnDefs[0].Property = "_secquestionnum";
			columnDefs[0].IsPrimary = true;
			columnDefs[0].IsIdentity = false;
			// Only the primary key column gets a nonzero MaxNumKey.
			columnDefs[0].MaxNumKey = 703;
			columnDefs[1] = new ColumnDefinition("secquestiontext", DataType.CHAR, 255);
			columnDefs[1].Property = "_secquestiontext";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;
			columnDefs[2] = new ColumnDefinition("flags", DataType.INTEGER);
			columnDefs[2].Property = "_flags";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;

			IndexDefinition[] indexDefs = new IndexDefinition[1];
			// The unique index covers secquestionnum alone.
			indexDefs[0] = new IndexDefinition("secquestion1", new ColumnDefinition[] {columnDefs[0]}, DbSpace.Data);
			indexDefs[0].IsUnique = true;

			return new TableDefinition("secquestion", columnDefs, indexDefs, DbSpace.Data, typeof(secquestion), "dranerel");
		}

	}
}
