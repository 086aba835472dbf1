/*
 * Defines the row for the ammtgtypexdocgentmpl table, which has three integer columns,
 * ammeetingtypenum, docgennum and flags, with no primary key. The static initializer builds
 * _tableDef through initTableDef, and the nested Columns class reads it to bind each column
 * object. Because of that order, initTableDef must not touch Columns. Setters pass changes through
 * setFieldIfDifferent, and InitializeColumns fills the same fields by ref. SetMaxnumKey is empty
 * because no column carries a key.
 */
using System;
using System.Data.SqlClient;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.ADCU;
using Common = FenteLor.Common;
using FenteLor;

namespace FenteLor
{
	[Serializable()]
	public sealed class ammtgtypexdocgentmpl : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Reading Columns first triggers the outer type's static initializer, so _tableDef
			/// already exists when these objects are created.
			/// </summary>
			public static readonly IntegerColumn AMMEETINGTYPENUM = DatabaseColumn.Create<IntegerColumn>("ammeetingtypenum", ammtgtypexdocgentmpl._tableDef);
			public static readonly IntegerColumn DOCGENNUM = DatabaseColumn.Create<IntegerColumn>("docgennum", ammtgtypexdocgentmpl._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", ammtgtypexdocgentmpl._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(AMMEETINGTYPENUM, DOCGENNUM, FLAGS);
		}
		public static class ColumnNames
		{
			/// <summary>
			/// These constants mirror the strings in Columns, in initTableDef and in the setter
			/// calls, and all of them must change together on a rename.
			/// </summary>
			public const string AMMEETINGTYPENUM = "ammeetingtypenum";
			public const string DOCGENNUM = "docgennum";
			public const string FLAGS = "flags";
		}

		private long _ammeetingtypenum;
		public long ammeetingtypenum
		{
			get
			{
				return _ammeetingtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _ammeetingtypenum, value, "ammeetingtypenum");
			}
		}

		private long _docgennum;
		public long docgennum
		{
			get
			{
				return _docgennum;
			}
			set
			{
				setFieldIfDifferent(ref _docgennum, value, "docgennum");
			}
		}

		private long _flags;
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}



		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(ammtgtypexdocgentmpl).Name;

				return _tableName;
			}
		}


		#region data
		#region mapping
		/// <summary>
		/// The method maps the database columns to the data object for selecting to support mapping aliases
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// The mapper writes through these refs directly, so loaded values never pass
				// through the property setters.
				objectMapper.MapColumn(ref _ammeetingtypenum, Columns.AMMEETINGTYPENUM);
				objectMapper.MapColumn(ref _docgennum, Columns.DOCGENNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion

		#region initTableDef
		/// <summary>
		/// Initialize table definition
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columnDefinitions = new ColumnDefinition[]
			{
				new ColumnDefinition("ammeetingtypenum", DataType.Integer)
				{
					// Property holds the backing field name as text, and a rename of the field
					// does not update it. All three columns have IsPrimary false and MaxNumKey 0.
					Property = "_ammeetingtypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("docgennum", DataType.Integer)
				{
					Property = "_docgennum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};

			// The index takes its column by position 0, so reordering columnDefinitions retargets
			// it. IsUnique is not set.
			IndexDefinition[] indexDefinitions = new IndexDefinition[]
			{
				new IndexDefinition("ammtgtypexdocgentmpl1", new ColumnDefinition[]
					{
						columnDefinitions[0],//ammeetingtypenum
					}, DbSpace.DataY)
				,
			};

			return new TableDefinition("ammtgtypexdocgentmpl", columnDefinitions, indexDefinitions, DbSpace.DataY, typeof(ammtgtypexdocgentmpl), "dranerel");
		}
		#endregion

		#endregion

		/// <summary>
		/// Left empty because the table defines no primary or key-generated column.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;
	}
}
