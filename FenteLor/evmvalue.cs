/*
 * Maps rows of the evmvalue table, each with its own numeric key, an evmsetnum column, a text
 * value of up to 1000 characters, and reference, crypto and init-vector columns. initTableDef
 * builds the static definition once, and the nested Columns class derives typed columns from it.
 * InitializeColumns binds the nine private fields to those columns in the same order as the
 * definition. Setters pass every change through setFieldIfDifferent along with the property name.
 * SetMaxnumKey assigns evmvaluenum from the legacy generator only while it is zero.
 */
using Meldanix.Data;
using System;
using Common = FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// A class which represents the evmvalue table.
	/// </summary>
	[Serializable]
	public sealed class evmvalue : DataObject
	{
		#region " Private Members "

		/// <summary>
		/// Primary key. It is 0 on a new instance, which SetMaxnumKey treats as not yet assigned.
		/// </summary>
		private long _evmvaluenum;
		/// <summary>
		/// Plain integer column; the second, non-unique index covers it together with evdefinition.
		/// </summary>
		private long _evmsetnum;
		private long _flags;
		private long _evdefinition;
		/// <summary>
		/// Stored in a Char column of length 1000, and starts from the shared default string rather
		/// than null.
		/// </summary>
		private string _evvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _referencetype;
		private long _referenceitem;
		/// <summary>
		/// Only stored and mapped here; no code in this class interprets the number.
		/// </summary>
		private long _cryptotype;
		/// <summary>
		/// Char column of length 255; like evvalue, it starts from the shared default string.
		/// </summary>
		private string _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		static private string _tableName;

		/// <summary>
		/// Built once during static initialization. Columns reads it, so initTableDef uses only the
		/// ColumnNames constants and never Columns, which would otherwise see null.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#endregion

		#region " Properties "

		/// <summary>
		/// Gets the table definition for evmvalue.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Gets or sets the evmvaluenum value.
		/// </summary>
		public long evmvaluenum
		{
			get { return _evmvaluenum; }
			set
			{
				// Each setter hands the field by reference, the new value and the property name to
				// setFieldIfDifferent, so writes go through the base class instead of assigning
				// the field directly.
				setFieldIfDifferent(ref _evmvaluenum, value, nameof(evmvaluenum));
			}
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
		/// Gets or sets the evdefinition value.
		/// </summary>
		public long evdefinition
		{
			get { return _evdefinition; }
			set
			{
				setFieldIfDifferent(ref _evdefinition, value, nameof(evdefinition));
			}
		}
		/// <summary>
		/// Gets or sets the evvalue value.
		/// </summary>
		public string evvalue
		{
			get { return _evvalue; }
			set
			{
				setFieldIfDifferent(ref _evvalue, value, nameof(evvalue));
			}
		}
		/// <summary>
		/// Gets or sets the referencetype value.
		/// </summary>
		public long referencetype
		{
			get { return _referencetype; }
			set
			{
				setFieldIfDifferent(ref _referencetype, value, nameof(referencetype));
			}
		}
		/// <summary>
		/// Gets or sets the referenceitem value.
		/// </summary>
		public long referenceitem
		{
			get { return _referenceitem; }
			set
			{
				setFieldIfDifferent(ref _referenceitem, value, nameof(referenceitem));
			}
		}
		/// <summary>
		/// Gets or sets the cryptotype value.
		/// </summary>
		public long cryptotype
		{
			get { return _cryptotype; }
			set
			{
				setFieldIfDifferent(ref _cryptotype, value, nameof(cryptotype));
			}
		}
		/// <summary>
		/// Gets or sets the initvectordata value.
		/// </summary>
		public string initvectordata
		{
			get { return _initvectordata; }
			set
			{
				setFieldIfDifferent(ref _initvectordata, value, nameof(initvectordata));
			}
		}
		/// <summary>
		/// Gets TableName of this DataObject.
		/// </summary>
		public static string TableName => _tableName ?? (_tableName = typeof(evmvalue).Name);

		#endregion

		#region " Methods "

		/// <summary>
		/// Initialize the columns for this DataObject.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// All nine fields are mapped here in the same order as the column definitions. A field
			// left out of this action would not be bound to its column even though initTableDef
			// defines it.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _evmvaluenum, Columns.EVMVALUENUM);
				objectMapper.MapColumn(ref _evmsetnum, Columns.EVMSETNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _evdefinition, Columns.EVDEFINITION);
				objectMapper.MapColumn(ref _evvalue, Columns.EVVALUE);
				objectMapper.MapColumn(ref _referencetype, Columns.REFERENCETYPE);
				objectMapper.MapColumn(ref _referenceitem, Columns.REFERENCEITEM);
				objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
				objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only 0 triggers generation. For example, a loaded row with evmvaluenum 42 keeps 42,
			// while a fresh object gets a key from LegacyKeys.EvmValueNum.
			if (evmvaluenum == 0)
			{
				evmvaluenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EvmValueNum);
			}
		}

		/// <summary>
		/// Fixed at false for every instance of this table.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Builds the table definition for evmvalue.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Only the primary key has a nonzero MaxNumKey. evvalue is sized 1000 and
			// initvectordata 255, while the integer columns take no length.
			var columns = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.EVMVALUENUM, DataType.Integer) { Property = nameof(_evmvaluenum), IsPrimary = true, IsIdentity = false, MaxNumKey = 1402 },
				new ColumnDefinition(ColumnNames.EVMSETNUM, DataType.Integer) { Property = nameof(_evmsetnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) { Property = nameof(_flags), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.EVDEFINITION, DataType.Integer) { Property = nameof(_evdefinition), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.EVVALUE, DataType.Char, 1000L) { Property = nameof(_evvalue), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.REFERENCETYPE, DataType.Integer) { Property = nameof(_referencetype), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.REFERENCEITEM, DataType.Integer) { Property = nameof(_referenceitem), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.CRYPTOTYPE, DataType.Integer) { Property = nameof(_cryptotype), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.INITVECTORDATA, DataType.Char, 255L) { Property = nameof(_initvectordata), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// Indexes pick columns by array position: evmvalue1 is the unique index on columns[0]
			// (evmvaluenum), and evmvalue2 is a non-unique index on columns[1] then columns[3]
			// (evmsetnum, evdefinition). Reordering the columns array silently changes both.
			var indexes = new IndexDefinition[]
			{
				new IndexDefinition("evmvalue1", new[] { columns[0] }, DbSpace.Config) { IsUnique = true },
				new IndexDefinition("evmvalue2", new[] { columns[1], columns[3] }, DbSpace.Config),
			};

			// Registers the table under the name "evmvalue" in DbSpace.Config, with the same space
			// as its indexes, and links the definition back to the evmvalue type.
			return new TableDefinition("evmvalue", columns, indexes, DbSpace.Config, typeof(evmvalue), "dranerel");
		}

		#endregion

		#region " Interface Methods "

		#region " Column Factory "

		public static class Columns
		{
			/// <summary>
			/// Each typed column is created by name from _tableDef on first use of Columns, which
			/// forces evmvalue's static setup to finish first.
			/// </summary>
			public static readonly IntegerColumn EVMVALUENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EVMVALUENUM, _tableDef);
			public static readonly IntegerColumn EVMSETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EVMSETNUM, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly IntegerColumn EVDEFINITION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EVDEFINITION, _tableDef);
			public static readonly CharColumn EVVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.EVVALUE, _tableDef);
			public static readonly IntegerColumn REFERENCETYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REFERENCETYPE, _tableDef);
			public static readonly IntegerColumn REFERENCEITEM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REFERENCEITEM, _tableDef);
			public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CRYPTOTYPE, _tableDef);
			public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>(ColumnNames.INITVECTORDATA, _tableDef);
			/// <summary>
			/// All lists the nine columns in definition order, and it must gain an entry whenever a
			/// column is added above.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EVMVALUENUM, EVMSETNUM, FLAGS, EVDEFINITION, EVVALUE, REFERENCETYPE, REFERENCEITEM, CRYPTOTYPE, INITVECTORDATA });
		}

		public static class ColumnNames
		{
			/// <summary>
			/// initTableDef and Columns both use these constants, so renaming a column here changes
			/// it in both places at once.
			/// </summary>
			public const string EVMVALUENUM = "evmvaluenum";
			public const string EVMSETNUM = "evmsetnum";
			public const string FLAGS = "flags";
			public const string EVDEFINITION = "evdefinition";
			public const string EVVALUE = "evvalue";
			public const string REFERENCETYPE = "referencetype";
			public const string REFERENCEITEM = "referenceitem";
			public const string CRYPTOTYPE = "cryptotype";
			public const string INITVECTORDATA = "initvectordata";
		}

		#endregion

		#endregion
	}

}
