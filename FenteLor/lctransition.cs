/*
 * Maps one row of the lctransition table, which has ten integer columns keyed by transitnum. The
 * static TableDefinition is built once from a column array. That array is also used to declare a
 * single index, lctransition1, on the key column. The Columns fields are created from that
 * definition, and InitializeColumns binds each private field to its typed column by reference.
 * Property setters hand each change and its column name to the base DataObject. SetMaxnumKey draws
 * transitnum from the key generator only when it is still zero.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Each instance holds one row. The mapper reaches the private fields through
	/// InitializeColumns, and other code reaches them through the properties.
	/// </summary>
	[Serializable]
	public sealed class lctransition 
		: Meldanix.Data.DataObject
	{
		#region ------------------------------------------- Fields ------------------------------------------
		#region Private Fields

		/// <summary>
		/// Primary key, where zero means not yet assigned. SetMaxnumKey replaces a zero with a
		/// generated value.
		/// </summary>
		private long _transitnum;
		/// <summary>
		/// Both state numbers are plain longs. Nothing in this class links them to another table or
		/// requires them to differ, so a row whose from and to are equal is accepted.
		/// </summary>
		private long _statenumfrom;
		private long _statenumto;
		private long _lcnum;
		private long _eventnum;
		/// <summary>
		/// Stored as a long rather than a bool, and this class imposes no range on it.
		/// </summary>
		private long _defaulttransition;
		/// <summary>
		/// The pre-action, rule and post-action list numbers are plain integers. This class does no
		/// lookup or validation on them.
		/// </summary>
		private long _preactionlistnum;
		private long _rulelistnum;
		private long _postactionlistnum;
		private long _flags;
		/// <summary>
		/// Shared definition created at type initialization; the Columns fields and the index both
		/// depend on it.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();

		#endregion

		#region Public Fields

		#endregion
		#endregion

		#region ----------------------------------------- Properties ----------------------------------------

		#region Protected 

		/// <summary>
		/// Returns the single shared definition rather than building a new one per call.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		#endregion

		#region Public
		public long transitnum
		{
			get { return _transitnum; }
			// The column name passed here must match the ColumnNames constant and the initTableDef
			// entry, and the same holds for each setter below.
			set { base.setFieldIfDifferent(ref _transitnum, value, "transitnum"); }
		}
		public long statenumfrom
		{
			get { return _statenumfrom; }
			set { base.setFieldIfDifferent(ref _statenumfrom, value, "statenumfrom"); }
		}
		public long statenumto
		{
			get { return _statenumto; }
			set { base.setFieldIfDifferent(ref _statenumto, value, "statenumto"); }
		}
		public long lcnum
		{
			get { return _lcnum; }
			set { base.setFieldIfDifferent(ref _lcnum, value, "lcnum"); }
		}
		public long eventnum
		{
			get { return _eventnum; }
			set { base.setFieldIfDifferent(ref _eventnum, value, "eventnum"); }
		}
		public long defaulttransition
		{
			get { return _defaulttransition; }
			set { base.setFieldIfDifferent(ref _defaulttransition, value, "defaulttransition"); }
		}
		public long preactionlistnum
		{
			get { return _preactionlistnum; }
			set { base.setFieldIfDifferent(ref _preactionlistnum, value, "preactionlistnum"); }
		}
		public long rulelistnum
		{
			get { return _rulelistnum; }
			set { base.setFieldIfDifferent(ref _rulelistnum, value, "rulelistnum"); }
		}
		public long postactionlistnum
		{
			get { return _postactionlistnum; }
			set { base.setFieldIfDifferent(ref _postactionlistnum, value, "postactionlistnum"); }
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
		/// Creates, Sets the properties of, and Returns a 'lctransition' TableDefinition object
		/// </summary>
		/// <returns>
		/// The 'lctransition' TableDefinition object
		/// </returns> 
		internal static TableDefinition initTableDef()
		{
			// Built into a local array first, so the index below can point at columns[0], the same
			// transitnum definition object, rather than a copy. Moving the key column away from
			// position 0 would change which column the index covers.
			ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("transitnum", DataType.Integer)
						{
							// The only primary column and the only one with a nonzero MaxNumKey.
							// Since it is not an identity column, SetMaxnumKey supplies its value.
							Property = "_transitnum",
							IsPrimary = true,
							IsIdentity = false,
							MaxNumKey = 62
						},
						new ColumnDefinition("statenumfrom", DataType.Integer)
						{ Property = "_statenumfrom", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("statenumto", DataType.Integer)
						{ Property = "_statenumto", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("lcnum", DataType.Integer)
						{ Property = "_lcnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("eventnum", DataType.Integer)
						{ Property = "_eventnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("defaulttransition", DataType.Integer)
						{ Property = "_defaulttransition", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("preactionlistnum", DataType.Integer)
						{ Property = "_preactionlistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("rulelistnum", DataType.Integer)
						{ Property = "_rulelistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("postactionlistnum", DataType.Integer)
						{ Property = "_postactionlistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("flags", DataType.Integer)
						{ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
					};
			// Declares one index, lctransition1, over the key column alone. Both timer tables pass
			// an empty index array instead.
			return new TableDefinition(
					"lctransition", columns, 
					new IndexDefinition[] { new IndexDefinition("lctransition1", 
						new ColumnDefinition[] { columns[0] }, DbSpace.Unspecified)
					}, DbSpace.Unspecified
				, typeof(lctransition), 
				"dranerel");
		}
		
		/// <summary>
		/// Registers a mapping delegate that the mapper invokes later. Passing each field by
		/// reference lets the mapper read or assign it on this instance.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _transitnum, Columns.TRANSITNUM);
					objectMapper.MapColumn(ref _statenumfrom, Columns.STATENUMFROM);
					objectMapper.MapColumn(ref _statenumto, Columns.STATENUMTO);
					objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
					objectMapper.MapColumn(ref _eventnum, Columns.EVENTNUM);
					objectMapper.MapColumn(ref _defaulttransition, Columns.DEFAULTTRANSITION);
					objectMapper.MapColumn(ref _preactionlistnum, Columns.PREACTIONLISTNUM);
					objectMapper.MapColumn(ref _rulelistnum, Columns.RULELISTNUM);
					objectMapper.MapColumn(ref _postactionlistnum, Columns.POSTACTIONLISTNUM);
					// A new column needs a line here as well as entries in initTableDef, Columns
					// and ColumnNames.
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				});
		}
		#endregion
		#endregion

		#region ------------------------------ Required Special Properties ----------------------------------

		private static string _tableName;
		public static string TableName
		{
			// Computed on first use from the type name, which gives "lctransition", the same text
			// given to TableDefinition.
			get { return _tableName ?? (_tableName = typeof(lctransition).Name); }
		}

		#endregion

		#region --------------------------------------- Columns ---------------------------------------------

		/// <summary>
		/// Typed columns looked up by name in the shared definition. All lists the ten in
		/// definition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn TRANSITNUM = DatabaseColumn.Create<IntegerColumn>("transitnum", _tableDef);
			public static readonly IntegerColumn STATENUMFROM = DatabaseColumn.Create<IntegerColumn>("statenumfrom", _tableDef);
			public static readonly IntegerColumn STATENUMTO = DatabaseColumn.Create<IntegerColumn>("statenumto", _tableDef);
			public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
			public static readonly IntegerColumn EVENTNUM = DatabaseColumn.Create<IntegerColumn>("eventnum", _tableDef);
			public static readonly IntegerColumn DEFAULTTRANSITION = DatabaseColumn.Create<IntegerColumn>("defaulttransition", _tableDef);
			public static readonly IntegerColumn PREACTIONLISTNUM = DatabaseColumn.Create<IntegerColumn>("preactionlistnum", _tableDef);
			public static readonly IntegerColumn RULELISTNUM = DatabaseColumn.Create<IntegerColumn>("rulelistnum", _tableDef);
			public static readonly IntegerColumn POSTACTIONLISTNUM = DatabaseColumn.Create<IntegerColumn>("postactionlistnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = 
				DatabaseColumn.Create(new DatabaseColumn[] { TRANSITNUM, STATENUMFROM, STATENUMTO, LCNUM, EVENTNUM, DEFAULTTRANSITION, PREACTIONLISTNUM, RULELISTNUM, POSTACTIONLISTNUM, FLAGS });
		}

		#endregion

		#region ------------------------------------- MaxNum Handling ---------------------------------------

		/// <summary>
		/// Generates a key only while transitnum is zero. For example, a new transition left at 0
		/// receives the next TransitionNum key for dataSourceName, while one set to 8 keeps 8.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (transitnum == 0)
			{
				// Assigned through the property, so the generated key follows the same
				// setFieldIfDifferent path as any other edit.
				transitnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TransitionNum);
			}
		}  
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion

		#region ----------------------------------------- Column Names ----------------------------------------

		/// <summary>
		/// Compile-time copies of the column names used in initTableDef and the setters, kept in
		/// step with them.
		/// </summary>
		public static class ColumnNames
		{
			public const string TRANSITNUM = "transitnum";
			public const string STATENUMFROM = "statenumfrom";
			public const string STATENUMTO = "statenumto";
			public const string LCNUM = "lcnum";
			public const string EVENTNUM = "eventnum";
			public const string DEFAULTTRANSITION = "defaulttransition";
			public const string PREACTIONLISTNUM = "preactionlistnum";
			public const string RULELISTNUM = "rulelistnum";
			public const string POSTACTIONLISTNUM = "postactionlistnum";
			public const string FLAGS = "flags";
		}

		#endregion
	}
}
