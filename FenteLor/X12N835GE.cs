/*
 * Describes one row of the x12n835ge table in schema dranerel. The row holds a generated ge835num
 * key, the batch number, a gs835num with the same name as the x12n835gs key, a set count and a
 * 9-character control number. The static _tableDef, built once by initTableDef, backs both the
 * Columns descriptors and GetTableDefinition. A new row has ge835num 0 until SetMaxnumKey fills it
 * through the property setter.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using Microsoft.Extensions.Logging;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Represents a row in the x12n835ge table.
	/// </summary>
	[Serializable]
	public sealed class x12n835ge : DataObject
	{
		#region Public Properties

		/// <summary>
		/// Touching Columns triggers the outer static initializer, because each descriptor is
		/// created against _tableDef. GE835NUM is the column that initTableDef marks as primary.
		/// </summary>
		public static class Columns
		{
			/* SEE: BaseDatabase.FirstColumnChar */
			public static readonly IntegerColumn GE835NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GE835NUM, _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
			public static readonly IntegerColumn GS835NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GS835NUM, _tableDef);
			public static readonly IntegerColumn GE01SETCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GE01SETCOUNT, _tableDef);
			public static readonly CharColumn GE02CTRLNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.GE02CTRLNUMBER, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				GE835NUM, BATCHNUM, GS835NUM, GE01SETCOUNT, GE02CTRLNUMBER);
		}

		public static class ColumnNames
		{
			public const string GE835NUM = "ge835num"     /* Numeric */;
			public const string BATCHNUM = "batchnum"     /* Numeric */;
			public const string GS835NUM = "gs835num"     /* Numeric */;
			public const string GE01SETCOUNT = "ge01setcount"     /* Numeric */;
			public const string GE02CTRLNUMBER = "ge02ctrlnumber"     /* String */;
		}

		/// <summary>
		/// Setting this property to any nonzero value before SetMaxnumKey runs stops that method
		/// from generating a key for the row.
		/// </summary>
		public long ge835num {
			get { return _ge835num; }
			set { setFieldIfDifferent(ref _ge835num, value, ColumnNames.GE835NUM); }
		}

		public long batchnum {
			get { return _batchnum; }
			set { setFieldIfDifferent(ref _batchnum, value, ColumnNames.BATCHNUM); }
		}

		public long gs835num {
			get { return _gs835num; }
			set { setFieldIfDifferent(ref _gs835num, value, ColumnNames.GS835NUM); }
		}

		public long ge01setcount {
			get { return _ge01setcount; }
			set { setFieldIfDifferent(ref _ge01setcount, value, ColumnNames.GE01SETCOUNT); }
		}

		public string ge02ctrlnumber {
			get { return _ge02ctrlnumber; }
			set { setFieldIfDifferent(ref _ge02ctrlnumber, value, ColumnNames.GE02CTRLNUMBER); }
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(x12n835ge).Name;
				return _tableName;
			}
		}

		#endregion

		#region Column Mapping

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _ge835num, Columns.GE835NUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _gs835num, Columns.GS835NUM);
				objectMapper.MapColumn(ref _ge01setcount, Columns.GE01SETCOUNT);
				objectMapper.MapColumn(ref _ge02ctrlnumber, Columns.GE02CTRLNUMBER);
			});
		}

		#endregion

		#region MaxNum Keys

		/// <summary>
		/// Zero marks an unassigned key: with ge835num 0, a key is fetched from KeyGenerator for
		/// dataSourceName under LegacyKeys.GE835Num, while a row already holding, say, 57 keeps
		/// that value. The assignment goes through the property, so setFieldIfDifferent receives
		/// the new value.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
            if (_ge835num == 0)
            {
                ge835num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GE835Num);
            }
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#endregion

		#region Table Definition

		/// <summary>
		/// This is a static member that returns a TableDefinition instance for the table represented by this C# class
		/// </summary>
		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();
	
		/// <summary>
		/// Only ColumnNames constants are read here, so building _tableDef does not depend on
		/// Columns, whose descriptors need _tableDef already set.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			//This method creates the TableDefinition for the "x12n835ge" table and is used
			//by the static _tableDef member.
			ColumnDefinition[] columnsDef = {
				new ColumnDefinition(ColumnNames.GE835NUM, DataType.LONG)
				{
					// This is the table's primary key, with MaxNumKey 1002; x12n835gs gives its
					// own key 1001.
					Property = "_ge835num",
					IsPrimary = true,
					MaxNumKey = 1002,
					/*SEE: BaseDatabase.FirstColumnChar*/
				},
				new ColumnDefinition(ColumnNames.BATCHNUM, DataType.LONG)
				{
					Property = "_batchnum",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.GS835NUM, DataType.LONG)
				{
					Property = "_gs835num",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.GE01SETCOUNT, DataType.LONG)
				{
					Property = "_ge01setcount",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.GE02CTRLNUMBER, DataType.STRING, 9)
				{
					Property = "_ge02ctrlnumber",
					IsPrimary = false,
				},
			};
			// x12n835ge1 is the only unique index and sits on the primary key. x12n835ge2 covers
			// gs835num (position 2) and x12n835ge3 covers batchnum (position 1), so reordering
			// columnsDef would change what they index.
			IndexDefinition[] indexesDef = {
				new IndexDefinition("x12n835ge1", columnsDef[0])
				{
					IsUnique = true,
				},
				new IndexDefinition("x12n835ge2", columnsDef[2]),
				new IndexDefinition("x12n835ge3", columnsDef[1]),
			};
			return new TableDefinition(
				tableName: "x12n835ge",
				columns: columnsDef,
				indexes: indexesDef,
				DbSpace.Default,
				typeof(x12n835ge),
				schemaName: "dranerel"
			);
		}

		#endregion

		#region Constructor And Private Members

		public x12n835ge()
		{
		}

		private long _ge835num;
		private long _batchnum;
		private long _gs835num;
		private long _ge01setcount;
		/// <summary>
		/// A new row has 0 in every long, including the key, and the shared Default value in its
		/// control number.
		/// </summary>
		private string _ge02ctrlnumber = Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;

		#endregion

	}
}
