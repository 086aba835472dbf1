/*
 * Maps rows of the exceptreport table to objects holding a numeric reportnum key, a name of up to
 * 80 characters and nine further integer columns, including reportflags and several type and level
 * numbers. initTableDef builds the static definition once, during static initialization. The
 * nested Columns class creates its typed columns by name from that definition, and
 * InitializeColumns binds each of the eleven private fields to one of them. Every setter routes
 * the new value through setFieldIfDifferent with the property name. SetMaxnumKey fills reportnum
 * from the legacy key generator only while it is zero, and it uses LegacyKeys.RelReport as its key
 * kind.
 */
using Meldanix.Data;
using System;
using Common = FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// A class which represents the exceptreport table.
	/// </summary>
	[Serializable]
	public sealed class exceptreport : DataObject
	{
		#region " Private Members "

		/// <summary>
		/// Primary key. It starts at 0, which SetMaxnumKey takes to mean no key assigned yet.
		/// </summary>
		private long _reportnum;
		/// <summary>
		/// Stored in a Char column of length 80, and starts from the shared default string rather
		/// than null.
		/// </summary>
		private string _reportname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _baseitemtypenum;
		private long _relitemtypenum;
		/// <summary>
		/// Kept as one whole long; this class applies no bit handling to it.
		/// </summary>
		private long _reportflags;
		private long _codekeytypenum;
		private long _statuskeytypenum;
		private long _maxindentlevel;
		private long _printkeytypenum;
		private long _envelopenum;
		private long _lcnum;

		static private string _tableName;

		/// <summary>
		/// Created once during static initialization. Columns reads this field, so initTableDef has
		/// to stay free of any reference to Columns, or it would see null while the static setup is
		/// still running.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#endregion

		#region " Properties "

		/// <summary>
		/// Gets the table definition for exceptreport.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Gets or sets the reportnum value.
		/// </summary>
		public long reportnum
		{
			get { return _reportnum; }
			set
			{
				// Each setter passes the field by reference, the new value and the property name
				// to setFieldIfDifferent rather than writing the field itself, so every change
				// goes through the base class.
				setFieldIfDifferent(ref _reportnum, value, nameof(reportnum));
			}
		}
		/// <summary>
		/// Gets or sets the reportname value.
		/// </summary>
		public string reportname
		{
			get { return _reportname; }
			set
			{
				setFieldIfDifferent(ref _reportname, value, nameof(reportname));
			}
		}
		/// <summary>
		/// Gets or sets the baseitemtypenum value.
		/// </summary>
		public long baseitemtypenum
		{
			get { return _baseitemtypenum; }
			set
			{
				setFieldIfDifferent(ref _baseitemtypenum, value, nameof(baseitemtypenum));
			}
		}
		/// <summary>
		/// Gets or sets the relitemtypenum value.
		/// </summary>
		public long relitemtypenum
		{
			get { return _relitemtypenum; }
			set
			{
				setFieldIfDifferent(ref _relitemtypenum, value, nameof(relitemtypenum));
			}
		}
		/// <summary>
		/// Gets or sets the reportflags value.
		/// </summary>
		public long reportflags
		{
			get { return _reportflags; }
			set
			{
				setFieldIfDifferent(ref _reportflags, value, nameof(reportflags));
			}
		}
		/// <summary>
		/// Gets or sets the codekeytypenum value.
		/// </summary>
		public long codekeytypenum
		{
			get { return _codekeytypenum; }
			set
			{
				setFieldIfDifferent(ref _codekeytypenum, value, nameof(codekeytypenum));
			}
		}
		/// <summary>
		/// Gets or sets the statuskeytypenum value.
		/// </summary>
		public long statuskeytypenum
		{
			get { return _statuskeytypenum; }
			set
			{
				setFieldIfDifferent(ref _statuskeytypenum, value, nameof(statuskeytypenum));
			}
		}
		/// <summary>
		/// Gets or sets the maxindentlevel value.
		/// </summary>
		public long maxindentlevel
		{
			get { return _maxindentlevel; }
			set
			{
				setFieldIfDifferent(ref _maxindentlevel, value, nameof(maxindentlevel));
			}
		}
		/// <summary>
		/// Gets or sets the printkeytypenum value.
		/// </summary>
		public long printkeytypenum
		{
			get { return _printkeytypenum; }
			set
			{
				setFieldIfDifferent(ref _printkeytypenum, value, nameof(printkeytypenum));
			}
		}
		/// <summary>
		/// Gets or sets the envelopenum value.
		/// </summary>
		public long envelopenum
		{
			get { return _envelopenum; }
			set
			{
				setFieldIfDifferent(ref _envelopenum, value, nameof(envelopenum));
			}
		}
		/// <summary>
		/// Gets or sets the lcnum value.
		/// </summary>
		public long lcnum
		{
			get { return _lcnum; }
			set
			{
				setFieldIfDifferent(ref _lcnum, value, nameof(lcnum));
			}
		}
		/// <summary>
		/// Gets TableName of this DataObject.
		/// </summary>
		public static string TableName => _tableName ?? (_tableName = typeof(exceptreport).Name);

		#endregion

		#region " Methods "

		/// <summary>
		/// Initialize the columns for this DataObject.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds all eleven fields to their columns in the same order as initTableDef. A column
			// added to the definition must also be mapped here, or the field stays unbound.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _reportnum, Columns.REPORTNUM);
				objectMapper.MapColumn(ref _reportname, Columns.REPORTNAME);
				objectMapper.MapColumn(ref _baseitemtypenum, Columns.BASEITEMTYPENUM);
				objectMapper.MapColumn(ref _relitemtypenum, Columns.RELITEMTYPENUM);
				objectMapper.MapColumn(ref _reportflags, Columns.REPORTFLAGS);
				objectMapper.MapColumn(ref _codekeytypenum, Columns.CODEKEYTYPENUM);
				objectMapper.MapColumn(ref _statuskeytypenum, Columns.STATUSKEYTYPENUM);
				objectMapper.MapColumn(ref _maxindentlevel, Columns.MAXINDENTLEVEL);
				objectMapper.MapColumn(ref _printkeytypenum, Columns.PRINTKEYTYPENUM);
				objectMapper.MapColumn(ref _envelopenum, Columns.ENVELOPENUM);
				objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// A loaded or caller-set key is kept; for example, reportnum 17 stays 17, while 0 is
			// replaced.
			if (reportnum == 0)
			{
				// Draws the key from LegacyKeys.RelReport, a key kind whose name does not follow
				// this table's name. Changing it changes which legacy key supplies reportnum.
				reportnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RelReport);
			}
		}

		/// <summary>
		/// Fixed at false for every exceptreport instance.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Builds the table definition for exceptreport.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Property records each private field's name through nameof. Only reportnum, the
			// primary key, has a nonzero MaxNumKey; reportname is the only Char column, at length
			// 80.
			var columns = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.REPORTNUM, DataType.Integer) { Property = nameof(_reportnum), IsPrimary = true, IsIdentity = false, MaxNumKey = 54 },
				new ColumnDefinition(ColumnNames.REPORTNAME, DataType.Char, 80L) { Property = nameof(_reportname), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.BASEITEMTYPENUM, DataType.Integer) { Property = nameof(_baseitemtypenum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.RELITEMTYPENUM, DataType.Integer) { Property = nameof(_relitemtypenum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.REPORTFLAGS, DataType.Integer) { Property = nameof(_reportflags), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.CODEKEYTYPENUM, DataType.Integer) { Property = nameof(_codekeytypenum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.STATUSKEYTYPENUM, DataType.Integer) { Property = nameof(_statuskeytypenum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.MAXINDENTLEVEL, DataType.Integer) { Property = nameof(_maxindentlevel), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.PRINTKEYTYPENUM, DataType.Integer) { Property = nameof(_printkeytypenum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.ENVELOPENUM, DataType.Integer) { Property = nameof(_envelopenum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.LCNUM, DataType.Integer) { Property = nameof(_lcnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// The single index covers columns[0] by array position and sets no IsUnique flag, so
			// reordering the columns array would move it to a different column.
			var indexes = new IndexDefinition[]
			{
				new IndexDefinition("exceptreport1", new[] { columns[0] }, DbSpace.Config),
			};

			// Registers the table as "exceptreport" in DbSpace.Config and links the definition
			// back to the exceptreport type.
			return new TableDefinition("exceptreport", columns, indexes, DbSpace.Config, typeof(exceptreport), "dranerel");
		}

		#endregion

		#region " Interface Methods "

		#region " Column Factory "

		public static class Columns
		{
			/// <summary>
			/// Each column is created by name from _tableDef on first use of Columns, which forces
			/// exceptreport's static setup to complete before the lookup.
			/// </summary>
			public static readonly IntegerColumn REPORTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REPORTNUM, _tableDef);
			public static readonly CharColumn REPORTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.REPORTNAME, _tableDef);
			public static readonly IntegerColumn BASEITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BASEITEMTYPENUM, _tableDef);
			public static readonly IntegerColumn RELITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RELITEMTYPENUM, _tableDef);
			public static readonly IntegerColumn REPORTFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REPORTFLAGS, _tableDef);
			public static readonly IntegerColumn CODEKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CODEKEYTYPENUM, _tableDef);
			public static readonly IntegerColumn STATUSKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUSKEYTYPENUM, _tableDef);
			public static readonly IntegerColumn MAXINDENTLEVEL = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAXINDENTLEVEL, _tableDef);
			public static readonly IntegerColumn PRINTKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRINTKEYTYPENUM, _tableDef);
			public static readonly IntegerColumn ENVELOPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ENVELOPENUM, _tableDef);
			public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LCNUM, _tableDef);
			/// <summary>
			/// All lists the eleven columns in definition order and must gain an entry whenever a
			/// column is added.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { REPORTNUM, REPORTNAME, BASEITEMTYPENUM, RELITEMTYPENUM, REPORTFLAGS, CODEKEYTYPENUM, STATUSKEYTYPENUM, MAXINDENTLEVEL, PRINTKEYTYPENUM, ENVELOPENUM, LCNUM });
		}

		public static class ColumnNames
		{
			/// <summary>
			/// initTableDef and Columns share these constants, so a renamed column changes in both
			/// at once; each value is the column's name in the table.
			/// </summary>
			public const string REPORTNUM = "reportnum";
			public const string REPORTNAME = "reportname";
			public const string BASEITEMTYPENUM = "baseitemtypenum";
			public const string RELITEMTYPENUM = "relitemtypenum";
			public const string REPORTFLAGS = "reportflags";
			public const string CODEKEYTYPENUM = "codekeytypenum";
			public const string STATUSKEYTYPENUM = "statuskeytypenum";
			public const string MAXINDENTLEVEL = "maxindentlevel";
			public const string PRINTKEYTYPENUM = "printkeytypenum";
			public const string ENVELOPENUM = "envelopenum";
			public const string LCNUM = "lcnum";
		}

		#endregion

		#endregion
	}

}
