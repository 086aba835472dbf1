/*
 * Describes one row of the x12n835gs table in schema dranerel. The row holds a generated gs835num
 * key, the batch number, an isa835num and eight header fields: seven bounded strings plus gs04date
 * as a DateTime. x12n835ge rows carry an indexed column with the same gs835num name. The static
 * _tableDef from initTableDef backs both Columns and GetTableDefinition, and ColumnNames supplies
 * the shared names. The setters and the InitializeColumns map action work on the same private
 * fields, and SetMaxnumKey fills the key only while it is still 0.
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
	/// Represents a row in the x12n835gs table.
	/// </summary>
	[Serializable]
	public sealed class x12n835gs : DataObject
	{
		#region Public Properties

		/// <summary>
		/// All lists the eleven descriptors in initTableDef order. Each descriptor is created
		/// against _tableDef, so first access runs the outer type's static initializer.
		/// </summary>
		public static class Columns
		{
			/* SEE: BaseDatabase.FirstColumnChar */
			public static readonly IntegerColumn GS835NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GS835NUM, _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
			public static readonly IntegerColumn ISA835NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ISA835NUM, _tableDef);
			public static readonly CharColumn GS01FUNCIDCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.GS01FUNCIDCODE, _tableDef);
			public static readonly CharColumn GS02APPSENDCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.GS02APPSENDCODE, _tableDef);
			public static readonly CharColumn GS03APPRECVCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.GS03APPRECVCODE, _tableDef);
			public static readonly DateTimeColumn GS04DATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.GS04DATE, _tableDef);
			public static readonly CharColumn GS05TIME = DatabaseColumn.Create<CharColumn>(ColumnNames.GS05TIME, _tableDef);
			public static readonly CharColumn GS06CTRLNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.GS06CTRLNUMBER, _tableDef);
			public static readonly CharColumn GS07RESPAGENCY = DatabaseColumn.Create<CharColumn>(ColumnNames.GS07RESPAGENCY, _tableDef);
			public static readonly CharColumn GS08VERSION = DatabaseColumn.Create<CharColumn>(ColumnNames.GS08VERSION, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				GS835NUM, BATCHNUM, ISA835NUM, GS01FUNCIDCODE, GS02APPSENDCODE, GS03APPRECVCODE, GS04DATE, GS05TIME, GS06CTRLNUMBER, GS07RESPAGENCY, GS08VERSION);
		}

		public static class ColumnNames
		{
			public const string GS835NUM = "gs835num"     /* Numeric */;
			public const string BATCHNUM = "batchnum"     /* Numeric */;
			public const string ISA835NUM = "isa835num"     /* Numeric */;
			public const string GS01FUNCIDCODE = "gs01funcidcode"     /* String */;
			public const string GS02APPSENDCODE = "gs02appsendcode"     /* String */;
			public const string GS03APPRECVCODE = "gs03apprecvcode"     /* String */;
			public const string GS04DATE = "gs04date"     /* DateTime */;
			public const string GS05TIME = "gs05time"     /* String */;
			public const string GS06CTRLNUMBER = "gs06ctrlnumber"     /* String */;
			public const string GS07RESPAGENCY = "gs07respagency"     /* String */;
			public const string GS08VERSION = "gs08version"     /* String */;
		}

		/// <summary>
		/// Every setter in this class passes its field by ref, with its ColumnNames constant, to
		/// setFieldIfDifferent instead of assigning it directly.
		/// </summary>
		public long gs835num {
			get { return _gs835num; }
			set { setFieldIfDifferent(ref _gs835num, value, ColumnNames.GS835NUM); }
		}

		public long batchnum {
			get { return _batchnum; }
			set { setFieldIfDifferent(ref _batchnum, value, ColumnNames.BATCHNUM); }
		}

		public long isa835num {
			get { return _isa835num; }
			set { setFieldIfDifferent(ref _isa835num, value, ColumnNames.ISA835NUM); }
		}

		public string gs01funcidcode {
			get { return _gs01funcidcode; }
			set { setFieldIfDifferent(ref _gs01funcidcode, value, ColumnNames.GS01FUNCIDCODE); }
		}

		public string gs02appsendcode {
			get { return _gs02appsendcode; }
			set { setFieldIfDifferent(ref _gs02appsendcode, value, ColumnNames.GS02APPSENDCODE); }
		}

		public string gs03apprecvcode {
			get { return _gs03apprecvcode; }
			set { setFieldIfDifferent(ref _gs03apprecvcode, value, ColumnNames.GS03APPRECVCODE); }
		}

		/// <summary>
		/// gs04date is typed DATETIME in the table definition, while gs05time sits beside it as a
		/// separate string of at most 8 characters.
		/// </summary>
		public DateTime gs04date {
			get { return _gs04date; }
			set { setFieldIfDifferent(ref _gs04date, value, ColumnNames.GS04DATE); }
		}

		public string gs05time {
			get { return _gs05time; }
			set { setFieldIfDifferent(ref _gs05time, value, ColumnNames.GS05TIME); }
		}

		public string gs06ctrlnumber {
			get { return _gs06ctrlnumber; }
			set { setFieldIfDifferent(ref _gs06ctrlnumber, value, ColumnNames.GS06CTRLNUMBER); }
		}

		public string gs07respagency {
			get { return _gs07respagency; }
			set { setFieldIfDifferent(ref _gs07respagency, value, ColumnNames.GS07RESPAGENCY); }
		}

		public string gs08version {
			get { return _gs08version; }
			set { setFieldIfDifferent(ref _gs08version, value, ColumnNames.GS08VERSION); }
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Lazily caches typeof(x12n835gs).Name, which matches the tableName literal passed to
		/// TableDefinition. Renaming the class would change this value but not that literal.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(x12n835gs).Name;
				return _tableName;
			}
		}

		#endregion

		#region Column Mapping

		/// <summary>
		/// Fields are passed by ref in the same order as Columns.All, so the mapper can read or
		/// write them without going through setFieldIfDifferent. Adding a column needs a line here,
		/// in Columns and in initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _gs835num, Columns.GS835NUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _isa835num, Columns.ISA835NUM);
				objectMapper.MapColumn(ref _gs01funcidcode, Columns.GS01FUNCIDCODE);
				objectMapper.MapColumn(ref _gs02appsendcode, Columns.GS02APPSENDCODE);
				objectMapper.MapColumn(ref _gs03apprecvcode, Columns.GS03APPRECVCODE);
				objectMapper.MapColumn(ref _gs04date, Columns.GS04DATE);
				objectMapper.MapColumn(ref _gs05time, Columns.GS05TIME);
				objectMapper.MapColumn(ref _gs06ctrlnumber, Columns.GS06CTRLNUMBER);
				objectMapper.MapColumn(ref _gs07respagency, Columns.GS07RESPAGENCY);
				objectMapper.MapColumn(ref _gs08version, Columns.GS08VERSION);
			});
		}

		#endregion

		#region MaxNum Keys

		/// <summary>
		/// When gs835num is 0, a key comes from KeyGenerator.GenerateLegacyKey for the given data
		/// source under LegacyKeys.GS835Num. Any nonzero value, whether set earlier by a caller or
		/// loaded by the mapper, is left alone, so a second call on a row that already got a
		/// nonzero key does nothing.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
            if (_gs835num == 0)
            {
                gs835num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GS835Num);
            }
		}

		/// <summary>
		/// Always false for this type, as for x12n835ge and x12n835dtm.
		/// </summary>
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
		/// Column order in columnsDef matters, because the index definitions below pick columns by
		/// array position. Inserting a column ahead of isa835num or batchnum would shift which
		/// columns those indexes cover.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			//This method creates the TableDefinition for the "x12n835gs" table and is used
			//by the static _tableDef member.
			ColumnDefinition[] columnsDef = {
				new ColumnDefinition(ColumnNames.GS835NUM, DataType.LONG)
				{
					// Marked primary and given MaxNumKey 1001; x12n835ge gives its own key 1002.
					Property = "_gs835num",
					IsPrimary = true,
					MaxNumKey = 1001,
					/*SEE: BaseDatabase.FirstColumnChar*/
				},
				new ColumnDefinition(ColumnNames.BATCHNUM, DataType.LONG)
				{
					Property = "_batchnum",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.ISA835NUM, DataType.LONG)
				{
					Property = "_isa835num",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.GS01FUNCIDCODE, DataType.STRING, 2)
				{
					Property = "_gs01funcidcode",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.GS02APPSENDCODE, DataType.STRING, 15)
				{
					Property = "_gs02appsendcode",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.GS03APPRECVCODE, DataType.STRING, 15)
				{
					Property = "_gs03apprecvcode",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.GS04DATE, DataType.DATETIME)
				{
					Property = "_gs04date",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.GS05TIME, DataType.STRING, 8)
				{
					Property = "_gs05time",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.GS06CTRLNUMBER, DataType.STRING, 9)
				{
					Property = "_gs06ctrlnumber",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.GS07RESPAGENCY, DataType.STRING, 2)
				{
					Property = "_gs07respagency",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.GS08VERSION, DataType.STRING, 12)
				{
					Property = "_gs08version",
					IsPrimary = false,
				},
			};
			// x12n835gs1 is unique over the primary key. x12n835gs2 indexes isa835num (position 2)
			// and x12n835gs3 indexes batchnum (position 1); neither of these two is unique.
			IndexDefinition[] indexesDef = {
				new IndexDefinition("x12n835gs1", columnsDef[0])
				{
					IsUnique = true,
				},
				new IndexDefinition("x12n835gs2", columnsDef[2]),
				new IndexDefinition("x12n835gs3", columnsDef[1]),
			};
			return new TableDefinition(
				tableName: "x12n835gs",
				columns: columnsDef,
				indexes: indexesDef,
				DbSpace.Default,
				typeof(x12n835gs),
				schemaName: "dranerel"
			);
		}

		#endregion

		#region Constructor And Private Members

		public x12n835gs()
		{
		}

		/// <summary>
		/// Starts at 0, which SetMaxnumKey treats as no key yet.
		/// </summary>
		private long _gs835num;
		private long _batchnum;
		private long _isa835num;
		/// <summary>
		/// Skipping gs04date, the string fields below have column lengths 2, 15, 15, 8, 9, 2 and 12
		/// in initTableDef. Each starts at the shared Default string, and the three longs above
		/// start at 0.
		/// </summary>
		private string _gs01funcidcode = Default.ONBASE_DEFAULT_STRING;
		private string _gs02appsendcode = Default.ONBASE_DEFAULT_STRING;
		private string _gs03apprecvcode = Default.ONBASE_DEFAULT_STRING;
		private DateTime _gs04date = Default.ONBASE_DEFAULT_DATETIME;
		private string _gs05time = Default.ONBASE_DEFAULT_STRING;
		private string _gs06ctrlnumber = Default.ONBASE_DEFAULT_STRING;
		private string _gs07respagency = Default.ONBASE_DEFAULT_STRING;
		private string _gs08version = Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;

		#endregion

	}
}
