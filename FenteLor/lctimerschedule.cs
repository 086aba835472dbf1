/*
 * Maps one row of the lctimerschedule table, which has five integer columns. Its primary key is
 * the pair timernum and executionday; executionstart, executionend and flags are plain data. It
 * follows the same pattern as lctimer: property setters pass changes to the base class, a static
 * TableDefinition is built once and shared, the Columns fields are created from it, and
 * InitializeColumns binds each field to its column by reference. Unlike lctimer, this class
 * generates no key, so both key parts come from whoever fills in the object.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class lctimerschedule 
		: Meldanix.Data.DataObject
	{
		#region ------------------------------------------- Fields ------------------------------------------
		#region Private Fields

		/// <summary>
		/// First half of the composite key. Nothing in this class generates it or checks it against
		/// any other table.
		/// </summary>
		private long _timernum;
		/// <summary>
		/// Second half of the key, so there is one row per pair of timernum and executionday. Two
		/// objects with the same pair share the same key.
		/// </summary>
		private long _executionday;
		/// <summary>
		/// Start and end are plain integers with no ordering check, so an end below the start is
		/// stored as given.
		/// </summary>
		private long _executionstart;
		private long _executionend;
		private long _flags;
		/// <summary>
		/// Built once at type initialization and read by the Columns fields, which creates it
		/// before they need it.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();

		#endregion

		#region Public Fields

		#endregion
		#endregion

		#region ----------------------------------------- Properties ----------------------------------------

		#region Protected 

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		#endregion

		#region Public
		public long timernum
		{
			get { return _timernum; }
			set { base.setFieldIfDifferent(ref _timernum, value, "timernum"); }
		}
		public long executionday
		{
			get { return _executionday; }
			set { base.setFieldIfDifferent(ref _executionday, value, "executionday"); }
		}
		public long executionstart
		{
			get { return _executionstart; }
			set { base.setFieldIfDifferent(ref _executionstart, value, "executionstart"); }
		}
		public long executionend
		{
			get { return _executionend; }
			set { base.setFieldIfDifferent(ref _executionend, value, "executionend"); }
		}
		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		#endregion
		#endregion

		#region ------------------------------------------ Methods ------------------------------------------
		#region Internal Methods


		/// <summary>
		/// Creates, Sets the properties of, and Returns a 'lctimerschedule' TableDefinition object
		/// </summary>
		/// <returns>
		/// The 'lctimerschedule' TableDefinition object
		/// </returns> 
		internal static TableDefinition initTableDef()
		{
			// Both timernum and executionday are marked primary, and every MaxNumKey is zero,
			// which matches the empty SetMaxnumKey. The empty IndexDefinition array means no extra
			// indexes are declared.
			TableDefinition retVal =
				new TableDefinition(
					"lctimerschedule", new ColumnDefinition[] { new ColumnDefinition("timernum", DataType.Integer)
						{ Property = "_timernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("executionday", DataType.Integer)
						{ Property = "_executionday", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("executionstart", DataType.Integer)
						{ Property = "_executionstart", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("executionend", DataType.Integer)
						{ Property = "_executionend", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("flags", DataType.Integer)
						{ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
					}, 
					new IndexDefinition[0], DbSpace.Unspecified
				, typeof(lctimerschedule), 
				"dranerel");
			return retVal;
		}
		
		/// <summary>
		/// Binds each of the five fields by reference to its typed column. A new column needs a
		/// line here and entries in initTableDef, Columns and ColumnNames.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _timernum, Columns.TIMERNUM);
					objectMapper.MapColumn(ref _executionday, Columns.EXECUTIONDAY);
					objectMapper.MapColumn(ref _executionstart, Columns.EXECUTIONSTART);
					objectMapper.MapColumn(ref _executionend, Columns.EXECUTIONEND);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				});
		}
		#endregion
		#endregion

		#region ------------------------------ Required Special Properties ----------------------------------

		private static string _tableName;
		public static string TableName
		{
			// Lazily caches the type name "lctimerschedule", which is also the table name given to
			// TableDefinition.
			get { return _tableName ?? (_tableName = typeof(lctimerschedule).Name); }
		}

		#endregion

		#region --------------------------------------- Columns ---------------------------------------------

		/// <summary>
		/// Typed columns looked up by name in the shared definition. All lists the five in
		/// definition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn TIMERNUM = DatabaseColumn.Create<IntegerColumn>("timernum", _tableDef);
			public static readonly IntegerColumn EXECUTIONDAY = DatabaseColumn.Create<IntegerColumn>("executionday", _tableDef);
			public static readonly IntegerColumn EXECUTIONSTART = DatabaseColumn.Create<IntegerColumn>("executionstart", _tableDef);
			public static readonly IntegerColumn EXECUTIONEND = DatabaseColumn.Create<IntegerColumn>("executionend", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = 
				DatabaseColumn.Create(new DatabaseColumn[] { TIMERNUM, EXECUTIONDAY, EXECUTIONSTART, EXECUTIONEND, FLAGS });
		}

		#endregion

		#region ------------------------------------- MaxNum Handling ---------------------------------------

		/// <summary>
		/// Does nothing, since the key has two parts and no column carries a MaxNumKey. A new row
		/// keeps whatever timernum and executionday it was given, which is zero if they were never
		/// set.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion

		#region ----------------------------------------- Column Names ----------------------------------------

		/// <summary>
		/// Name constants that must stay equal to the strings in initTableDef and the setters.
		/// </summary>
		public static class ColumnNames
		{
			public const string TIMERNUM = "timernum";
			public const string EXECUTIONDAY = "executionday";
			public const string EXECUTIONSTART = "executionstart";
			public const string EXECUTIONEND = "executionend";
			public const string FLAGS = "flags";
		}

		#endregion
	}
}
