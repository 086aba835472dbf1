/*
 * Defines the row for the ammtgtypexcompile table, which holds two integer columns,
 * ammeetingtypenum and amcompilenum, with no primary key. _tableDef is built once by the static
 * initializer, and Columns then binds its column objects to it. initTableDef therefore must not
 * reference Columns. SetMaxnumKey is empty because no column has a generated key.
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
	public sealed class ammtgtypexcompile : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Reading Columns first runs the outer type's static initializer, which guarantees
			/// that _tableDef is set before these objects are created.
			/// </summary>
			public static readonly IntegerColumn AMMEETINGTYPENUM = DatabaseColumn.Create<IntegerColumn>("ammeetingtypenum", ammtgtypexcompile._tableDef);
			public static readonly IntegerColumn AMCOMPILENUM = DatabaseColumn.Create<IntegerColumn>("amcompilenum", ammtgtypexcompile._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(AMMEETINGTYPENUM, AMCOMPILENUM);
		}
		public static class ColumnNames
		{
			/// <summary>
			/// These strings repeat those in Columns, initTableDef and the setters, so a column
			/// rename has to change all of them.
			/// </summary>
			public const string AMMEETINGTYPENUM = "ammeetingtypenum";
			public const string AMCOMPILENUM = "amcompilenum";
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

		private long _amcompilenum;
		public long amcompilenum
		{
			get
			{
				return _amcompilenum;
			}
			set
			{
				setFieldIfDifferent(ref _amcompilenum, value, "amcompilenum");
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
					_tableName = typeof(ammtgtypexcompile).Name;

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
				// The fields are filled by ref, which bypasses the setters and their
				// setFieldIfDifferent calls.
				objectMapper.MapColumn(ref _ammeetingtypenum, Columns.AMMEETINGTYPENUM);
				objectMapper.MapColumn(ref _amcompilenum, Columns.AMCOMPILENUM);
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
					// Property names the backing field as text. Both columns have IsPrimary false
					// and MaxNumKey 0.
					Property = "_ammeetingtypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("amcompilenum", DataType.Integer)
				{
					Property = "_amcompilenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};

			// The column is chosen by array index 0, so reordering columnDefinitions changes the
			// indexed column. No IsUnique is set.
			IndexDefinition[] indexDefinitions = new IndexDefinition[]
			{
				new IndexDefinition("ammtgtypexcompile1", new ColumnDefinition[]
					{
						columnDefinitions[0],//ammeetingtypenum
					}, DbSpace.DataY)
				,
			};

			return new TableDefinition("ammtgtypexcompile", columnDefinitions, indexDefinitions, DbSpace.DataY, typeof(ammtgtypexcompile), "dranerel");
		}
		#endregion

		#endregion

		/// <summary>
		/// Nothing is generated here, since neither column is primary or has a MaxNumKey.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;
	}
}
