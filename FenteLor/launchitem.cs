/*
 * Maps one row of the launchitem table onto an object holding three Int64 key parts, two strings
 * and an Int64 flags field. initTableDef builds the static TableDefinition once when the type
 * initializes. In it, seqnum, usernum and registernum together form the primary key, and
 * launchpath and launchparams are Char columns sized 250. Its one index covers the key columns in
 * reverse order. InitializeColumns binds each field to its entry in Columns, and each setter hands
 * its field and column name to setFieldIfDifferent.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class launchitem : DataObject
	{
		#region Column variable declaration.

		/// <summary>
		/// Only _seqnum is written with private, yet all these fields are private by default. The
		/// two strings start at the shared default string constant instead of null, while the
		/// integers start at 0.
		/// </summary>
		private Int64		_seqnum;Int64		_usernum;Int64		_registernum;String		_launchpath = Common.Default.ONBASE_DEFAULT_STRING;
		String		_launchparams = Common.Default.ONBASE_DEFAULT_STRING;Int64		_launchflags;
		#endregion

		#region Database table name

		private static String _tableName = null;

		#endregion

		#region AccessType Sets and Gets (public interface)

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public Int64 seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}
		public Int64 usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}
		public Int64 registernum
		{
			get { return _registernum; }
			set { setFieldIfDifferent(ref _registernum, value, "registernum"); }
		}
		public String launchpath
		{
			get { return _launchpath; }
			// The string name passed matches the column name in initTableDef and ColumnNames, so
			// renaming a column means editing all three places.
			set { setFieldIfDifferent(ref _launchpath, value, "launchpath"); }
		}
		public String launchparams
		{
			get { return _launchparams; }
			set { setFieldIfDifferent(ref _launchparams, value, "launchparams"); }
		}
		public Int64 launchflags
		{
			get { return _launchflags; }
			set { setFieldIfDifferent(ref _launchflags, value, "launchflags"); }
		}

		#endregion // AccessType Sets and Gets (public interface)

		#region Constructors

 

		static public string TableName
		{
			get
			{
				// Lazily cached; the result is "launchitem", the same text used as the table name
				// in initTableDef.
				if (_tableName == null)
				{
                    _tableName = typeof(launchitem).Name;
				}
				return _tableName;
			}
		}

		#endregion

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Only registers the lambda; its MapColumn calls take each field by reference and,
			// once run, touch Columns, whose initializers need _tableDef.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
			
			objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
			objectMapper.MapColumn(ref _launchpath, Columns.LAUNCHPATH);
			objectMapper.MapColumn(ref _launchparams, Columns.LAUNCHPARAMS);
			objectMapper.MapColumn(ref _launchflags, Columns.LAUNCHFLAGS);
			
			});
		}

		#region Base Method Overrides
		/// <summary>
		/// Empty: no column is identity and every MaxNumKey is 0, so nothing here fills seqnum or
		/// the other key parts.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#endregion

		#region Static Definition

		internal	static TableDefinition initTableDef()
		{
			ColumnDefinition[] aColumns = new ColumnDefinition[]
			{
				new ColumnDefinition("seqnum", DataType.Int)
				{
					// Property names the backing field as text; it equals the declared field name
					// _seqnum, and the other entries follow the same pattern.
					Property = "_seqnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("usernum", DataType.Int)
				{
					Property = "_usernum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("registernum", DataType.Int)
				{
					Property = "_registernum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("launchpath", DataType.Char, 250)
				{
					Property = "_launchpath",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("launchparams", DataType.Char, 250)
				{
					Property = "_launchparams",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("launchflags", DataType.Int)
				{
					Property = "_launchflags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};

			// The index lists registernum, usernum, seqnum, the reverse of the column order,
			// picked by array position; reordering aColumns would change which columns it covers.
			IndexDefinition[] aIndices = new IndexDefinition[]
			{
				new IndexDefinition("launchitem1", new ColumnDefinition[]{aColumns[2], aColumns[1], aColumns[0]}, DbSpace.IndexSpace)
			};
			return new TableDefinition("launchitem", aColumns, aIndices, DbSpace.RowSpace, typeof(launchitem), "dranerel");
		}
		[NonSerialized]
		static		TableDefinition _tableDef = initTableDef();

		#endregion


		#region Helper classes to decrease Reflection calls.

		public static class Columns
		{
			public static readonly IntegerColumn SEQNUM= DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn USERNUM= DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn REGISTERNUM= DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly CharColumn LAUNCHPATH= DatabaseColumn.Create<CharColumn>("launchpath", _tableDef);
			public static readonly CharColumn LAUNCHPARAMS= DatabaseColumn.Create<CharColumn>("launchparams", _tableDef);
			public static readonly IntegerColumn LAUNCHFLAGS= DatabaseColumn.Create<IntegerColumn>("launchflags", _tableDef);
			/// <summary>
			/// All lists the six columns in declaration order, matching aColumns and the mapping
			/// order in InitializeColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(SEQNUM,
			                                                              USERNUM,
			                                                              REGISTERNUM,
			                                                              LAUNCHPATH,
			                                                              LAUNCHPARAMS,
			                                                              LAUNCHFLAGS);
		}

		public static class ColumnNames
		{
			public const String SEQNUM = "seqnum";
			public const String USERNUM = "usernum";
			public const String REGISTERNUM = "registernum";
			public const String LAUNCHPATH = "launchpath";
			public const String LAUNCHPARAMS = "launchparams";
			public const String LAUNCHFLAGS = "launchflags";
		}
		#endregion
	}
}
