/*
 * Defines the row for the ammtgtypexmpmdtype table, which has two integer columns, ammtgtypenum
 * and mpmediatypenum, and no primary key. The static initializer builds _tableDef, and Columns
 * binds its column objects to it. initTableDef must therefore not reference Columns. The single
 * index spans both columns in that order, and SetMaxnumKey is empty because nothing carries a key.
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
	public sealed class ammtgtypexmpmdtype : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Reading Columns first runs the outer type's static initializer, so _tableDef is
			/// already set when these objects are created.
			/// </summary>
			public static readonly IntegerColumn AMMTGTYPENUM = DatabaseColumn.Create<IntegerColumn>("ammtgtypenum", ammtgtypexmpmdtype._tableDef);
			public static readonly IntegerColumn MPMEDIATYPENUM = DatabaseColumn.Create<IntegerColumn>("mpmediatypenum", ammtgtypexmpmdtype._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(AMMTGTYPENUM, MPMEDIATYPENUM);
		}
		public static class ColumnNames
		{
			/// <summary>
			/// The column is named ammtgtypenum in this table, not ammeetingtypenum as in the other
			/// tables here, so code referring to it must use this name.
			/// </summary>
			public const string AMMTGTYPENUM = "ammtgtypenum";
			public const string MPMEDIATYPENUM = "mpmediatypenum";
		}

		private long _ammtgtypenum;
		public long ammtgtypenum
		{
			get
			{
				return _ammtgtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _ammtgtypenum, value, "ammtgtypenum");
			}
		}

		private long _mpmediatypenum;
		public long mpmediatypenum
		{
			get
			{
				return _mpmediatypenum;
			}
			set
			{
				setFieldIfDifferent(ref _mpmediatypenum, value, "mpmediatypenum");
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
					_tableName = typeof(ammtgtypexmpmdtype).Name;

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
				// These refs let the mapper write the fields directly, so loaded values bypass the
				// setters.
				objectMapper.MapColumn(ref _ammtgtypenum, Columns.AMMTGTYPENUM);
				objectMapper.MapColumn(ref _mpmediatypenum, Columns.MPMEDIATYPENUM);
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
				new ColumnDefinition("ammtgtypenum", DataType.Integer)
				{
					// Property holds the backing field name as text and is not updated by a rename
					// of the field. Both columns have IsPrimary false and MaxNumKey 0.
					Property = "_ammtgtypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("mpmediatypenum", DataType.Integer)
				{
					Property = "_mpmediatypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};

			// This is a composite index keyed first on ammtgtypenum and then on mpmediatypenum,
			// with both columns chosen by position. Swapping the array entries reverses the key
			// order. No IsUnique is set.
			IndexDefinition[] indexDefinitions = new IndexDefinition[]
			{
				new IndexDefinition("ammtgtypexmpmdtype1", new ColumnDefinition[]
					{
						columnDefinitions[0],//ammtgtypenum
						columnDefinitions[1],//mpmediatypenum
					}, DbSpace.DataY)
				,
			};

			return new TableDefinition("ammtgtypexmpmdtype", columnDefinitions, indexDefinitions, DbSpace.DataY, typeof(ammtgtypexmpmdtype), "dranerel");
		}
		#endregion

		#endregion

		/// <summary>
		/// Nothing is generated here, since no column is primary or has a MaxNumKey.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;
	}
}
