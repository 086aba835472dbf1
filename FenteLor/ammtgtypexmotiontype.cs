/*
 * Defines the row for the ammtgtypexmotiontype table, which has two integer columns,
 * ammeetingtypenum and motiontypenum, and no primary key. _tableDef is built once when the type is
 * initialized, and Columns binds its column objects to it afterward. initTableDef therefore must
 * not reference Columns, or those objects would see a null definition. SetMaxnumKey does nothing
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
	public sealed class ammtgtypexmotiontype : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Touching Columns runs the outer type's static initializer first, so _tableDef is
			/// already set here.
			/// </summary>
			public static readonly IntegerColumn AMMEETINGTYPENUM = DatabaseColumn.Create<IntegerColumn>("ammeetingtypenum", ammtgtypexmotiontype._tableDef);
			public static readonly IntegerColumn MOTIONTYPENUM = DatabaseColumn.Create<IntegerColumn>("motiontypenum", ammtgtypexmotiontype._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(AMMEETINGTYPENUM, MOTIONTYPENUM);
		}
		public static class ColumnNames
		{
			/// <summary>
			/// These strings must stay equal to those in Columns, initTableDef and the setter
			/// calls.
			/// </summary>
			public const string AMMEETINGTYPENUM = "ammeetingtypenum";
			public const string MOTIONTYPENUM = "motiontypenum";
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

		private long _motiontypenum;
		public long motiontypenum
		{
			get
			{
				return _motiontypenum;
			}
			set
			{
				setFieldIfDifferent(ref _motiontypenum, value, "motiontypenum");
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
					_tableName = typeof(ammtgtypexmotiontype).Name;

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
				// The fields are filled by ref, which skips the setters and setFieldIfDifferent.
				objectMapper.MapColumn(ref _ammeetingtypenum, Columns.AMMEETINGTYPENUM);
				objectMapper.MapColumn(ref _motiontypenum, Columns.MOTIONTYPENUM);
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
					// Property names the backing field as text, which a rename of the field leaves
					// unchanged. Both columns have IsPrimary false and MaxNumKey 0.
					Property = "_ammeetingtypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("motiontypenum", DataType.Integer)
				{
					Property = "_motiontypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};

			// The index uses array position 0, so reordering columnDefinitions changes which
			// column is indexed. No IsUnique is set.
			IndexDefinition[] indexDefinitions = new IndexDefinition[]
			{
				new IndexDefinition("ammtgtypexmotiontype1", new ColumnDefinition[]
					{
						columnDefinitions[0],//ammeetingtypenum
					}, DbSpace.DataY)
				,
			};

			return new TableDefinition("ammtgtypexmotiontype", columnDefinitions, indexDefinitions, DbSpace.DataY, typeof(ammtgtypexmotiontype), "dranerel");
		}
		#endregion

		#endregion

		/// <summary>
		/// Empty because neither column is primary or has a MaxNumKey.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;
	}
}
