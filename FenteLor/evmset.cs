/*
 * Maps rows of the evmset table to objects holding a numeric key, a name of up to 100 characters
 * and a flags value. initTableDef builds the static table definition once, during static
 * initialization. The nested Columns class builds its typed columns from that definition, and
 * InitializeColumns binds each private field to one of those columns. Setters pass every change
 * through setFieldIfDifferent. SetMaxnumKey fills the key from the legacy key generator only while
 * the key is still zero.
 */
using Meldanix.Data;
using System;
using Common = FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// A class which represents the evmset table.
	/// </summary>
	[Serializable]
	public sealed class evmset : DataObject
	{
		#region " Private Members "

		/// <summary>
		/// Starts at 0 like every long field here, and SetMaxnumKey reads 0 as no key assigned yet.
		/// </summary>
		private long _evmsetnum;
		/// <summary>
		/// Starts from the shared default string in Common.Default rather than null.
		/// </summary>
		private string _evmsetname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;

		static private string _tableName;

		/// <summary>
		/// Built once during static initialization. Columns reads this field, so initTableDef must
		/// not touch Columns, or it would see null while the static setup is still running.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#endregion

		#region " Properties "

		/// <summary>
		/// Gets the table definition for evmset.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Gets or sets the evmsetnum value.
		/// </summary>
		public long evmsetnum
		{
			get { return _evmsetnum; }
			set
			{
				setFieldIfDifferent(ref _evmsetnum, value, nameof(evmsetnum));
			}
		}
		/// <summary>
		/// Gets or sets the evmsetname value.
		/// </summary>
		public string evmsetname
		{
			get { return _evmsetname; }
			set
			{
				setFieldIfDifferent(ref _evmsetname, value, nameof(evmsetname));
			}
		}
		/// <summary>
		/// Gets or sets the flags value.
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set
			{
				setFieldIfDifferent(ref _flags, value, nameof(flags));
			}
		}
		/// <summary>
		/// Gets TableName of this DataObject.
		/// </summary>
		public static string TableName => _tableName ?? (_tableName = typeof(evmset).Name);

		#endregion

		#region " Methods "

		/// <summary>
		/// Initialize the columns for this DataObject.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action pairs each field with its column. A new column needs an entry here as
			// well as in initTableDef, Columns, Columns.All and ColumnNames.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _evmsetnum, Columns.EVMSETNUM);
				objectMapper.MapColumn(ref _evmsetname, Columns.EVMSETNAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// A nonzero key, whether loaded or set by the caller, is kept as it is; only 0
			// triggers generation.
			if (evmsetnum == 0)
			{
				evmsetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EvmSetNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Builds the table definition for evmset.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Property names the private field through nameof, so renaming a field updates this
			// string. Only the primary key carries a nonzero MaxNumKey.
			var columns = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.EVMSETNUM, DataType.Integer) { Property = nameof(_evmsetnum), IsPrimary = true, IsIdentity = false, MaxNumKey = 1401 },
				new ColumnDefinition(ColumnNames.EVMSETNAME, DataType.Char, 100L) { Property = nameof(_evmsetname), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) { Property = nameof(_flags), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// The unique index refers to columns[0] by array position, so reordering the columns
			// array changes what it covers.
			var indexes = new IndexDefinition[]
			{
				new IndexDefinition("evmset1", new[] { columns[0] }, DbSpace.Config) { IsUnique = true },
			};

			// Places the table in DbSpace.Config, the same space as its index, and ties the
			// definition back to the evmset type.
			return new TableDefinition("evmset", columns, indexes, DbSpace.Config, typeof(evmset), "dranerel");
		}

		#endregion

		#region " Interface Methods "

		#region " Column Factory "

		public static class Columns
		{
			/// <summary>
			/// Each column is created by name from _tableDef when Columns is first used, which
			/// forces evmset's static setup to run first.
			/// </summary>
			public static readonly IntegerColumn EVMSETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EVMSETNUM, _tableDef);
			public static readonly CharColumn EVMSETNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.EVMSETNAME, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EVMSETNUM, EVMSETNAME, FLAGS });
		}

		public static class ColumnNames
		{
			public const string EVMSETNUM = "evmsetnum";
			public const string EVMSETNAME = "evmsetname";
			public const string FLAGS = "flags";
		}

		#endregion

		#endregion
	}

}
