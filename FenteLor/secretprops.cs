/*
 * Maps rows of the secretprops table to and from objects: a primary key, an obblobnum, a type
 * number, a value of up to 250 characters and a flags value. initTableDef builds the static
 * definition, with a unique index on the key and a second index on obblobnum, a column name shared
 * with secretdata. Setters route through setFieldIfDifferent, and InitializeColumns binds each
 * field by reference to its column. SetMaxnumKey generates the key only while it is still zero.
 */
using System;
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// A C# representation of the database table "secretprops"
	/// </summary>
	[Serializable]
	public sealed class secretprops : DataObject
	{
		/// <summary>
		/// Static class for the names of all columns of the table "secretprops"
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each column binds to _tableDef, which the outer static initializer builds before
			/// this nested class reads it.
			/// </summary>
			public static readonly IntegerColumn SECRETPROPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SECRETPROPNUM, _tableDef);
			/// <summary>
			/// Has the same column name and integer type as obblobnum in secretdata.
			/// </summary>
			public static readonly IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBBLOBNUM, _tableDef);
			public static readonly IntegerColumn SECRETPROPTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SECRETPROPTYPE, _tableDef);
			public static readonly CharColumn SECRETPROPVALUE = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.SECRETPROPVALUE, _tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { SECRETPROPNUM, OBBLOBNUM, SECRETPROPTYPE, SECRETPROPVALUE, FLAGS });
		}

		/// <summary>
		/// Static class for the string names of all columns of the table "secretprops"
		/// </summary>
		public static class ColumnNames
		{
			public const string SECRETPROPNUM = "secretpropnum";
			public const string OBBLOBNUM = "obblobnum";
			public const string SECRETPROPTYPE = "secretproptype";
			public const string SECRETPROPVALUE = "secretpropvalue";
			public const string FLAGS = "flags";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private long _secretpropnum;
		private long _obblobnum;
		private long _secretproptype;
		/// <summary>
		/// Starts from the shared default string constant. Its column is 250 characters, five fewer
		/// than the CHAR columns of secprincipal and secquestion.
		/// </summary>
		private string _secretpropvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long secretpropnum
		{
			get { return this._secretpropnum; }
			set { setFieldIfDifferent(ref this._secretpropnum, value, "secretpropnum"); }
		}

		public long obblobnum
		{
			get { return this._obblobnum; }
			set { setFieldIfDifferent(ref this._obblobnum, value, "obblobnum"); }
		}

		public long secretproptype
		{
			get { return this._secretproptype; }
			set { setFieldIfDifferent(ref this._secretproptype, value, "secretproptype"); }
		}

		public string secretpropvalue
		{
			get { return this._secretpropvalue; }
			set { setFieldIfDifferent(ref this._secretpropvalue, value, "secretpropvalue"); }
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
					// Yields "secretprops", matching the table name in initTableDef.
					_tableName = typeof(secretprops).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref this._secretpropnum, Columns.SECRETPROPNUM);
				objectMapper.MapColumn(ref this._obblobnum, Columns.OBBLOBNUM);
				objectMapper.MapColumn(ref this._secretproptype, Columns.SECRETPROPTYPE);
				objectMapper.MapColumn(ref this._secretpropvalue, Columns.SECRETPROPVALUE);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// A new row with secretpropnum 0 gets a key from GenerateLegacyKey with
			// LegacyKeys.SecretPropNum. A row that already holds a key keeps it, so repeated calls
			// change nothing.
			if (this.secretpropnum == 0)
			{
				this.secretpropnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SecretPropNum);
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
			ColumnDefinition[] columnDefs = new ColumnDefinition[5];
			columnDefs[0] = new ColumnDefinition("secretpropnum", DataType.INTEGER);
			columnDefs[0].Property = "_secretpropnum";
			columnDefs[0].IsPrimary = true;
			columnDefs[0].IsIdentity = false;
			// Only the primary key column carries a nonzero MaxNumKey.
			columnDefs[0].MaxNumKey = 1164;
			columnDefs[1] = new ColumnDefinition("obblobnum", DataType.INTEGER);
			columnDefs[1].Property = "_obblobnum";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;
			columnDefs[2] = new ColumnDefinition("secretproptype", DataType.INTEGER);
			columnDefs[2].Property = "_secretproptype";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;
			columnDefs[3] = new ColumnDefinition("secretpropvalue", DataType.CHAR, 250);
			columnDefs[3].Property = "_secretpropvalue";
			columnDefs[3].IsPrimary = false;
			columnDefs[3].IsIdentity = false;
			columnDefs[3].MaxNumKey = 0;
			columnDefs[4] = new ColumnDefinition("flags", DataType.INTEGER);
			columnDefs[4].Property = "_flags";
			columnDefs[4].IsPrimary = false;
			columnDefs[4].IsIdentity = false;
			columnDefs[4].MaxNumKey = 0;

			// The array size is 2 for the two indexes: one unique on secretpropnum and one on
			// obblobnum with no IsUnique setting.
			IndexDefinition[] indexDefs = new IndexDefinition[2];
			indexDefs[0] = new IndexDefinition("secretprops1", new ColumnDefinition[] {columnDefs[0]}, DbSpace.Data);
			indexDefs[0].IsUnique = true;
			// This index covers obblobnum alone.
			indexDefs[1] = new IndexDefinition("secretprops2", new ColumnDefinition[] {columnDefs[1]}, DbSpace.Data);

			return new TableDefinition("secretprops", columnDefs, indexDefs, DbSpace.Data, typeof(secretprops), "dranerel");
		}

	}
}
