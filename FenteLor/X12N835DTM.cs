/*
 * Describes one row of the x12n835dtm table in schema dranerel. The row has nine columns: a batch
 * number, three indexed 835 numbers, a loop id, two positions, a 3-character qualifier and a date.
 * The static _tableDef, built once by initTableDef, backs both the Columns descriptors and
 * GetTableDefinition. ColumnNames supplies the string names that both sides use. The property
 * setters and the map action installed by InitializeColumns work on the same private fields. No
 * column is marked primary and none has a MaxNumKey, so this type never generates its own keys.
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
	/// Represents a row in the x12n835dtm table.
	/// </summary>
	[Serializable]
	public sealed class x12n835dtm : DataObject
	{
		#region Public Properties

		/// <summary>
		/// Each descriptor is created against _tableDef, so reading any member of Columns first
		/// runs the outer type's static initializer. All lists the same nine columns in the order
		/// initTableDef defines them.
		/// </summary>
		public static class Columns
		{
			/* SEE: BaseDatabase.FirstColumnChar */
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
			public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ST835NUM, _tableDef);
			public static readonly IntegerColumn CLP835NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLP835NUM, _tableDef);
			public static readonly IntegerColumn SVC835NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SVC835NUM, _tableDef);
			public static readonly CharColumn LOOPID = DatabaseColumn.Create<CharColumn>(ColumnNames.LOOPID, _tableDef);
			public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEGPOSITION, _tableDef);
			public static readonly IntegerColumn SETPOSITION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SETPOSITION, _tableDef);
			public static readonly CharColumn DTM01DATEQ = DatabaseColumn.Create<CharColumn>(ColumnNames.DTM01DATEQ, _tableDef);
			public static readonly DateTimeColumn DTM02DATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DTM02DATE, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				BATCHNUM, ST835NUM, CLP835NUM, SVC835NUM, LOOPID, SEGPOSITION, SETPOSITION, DTM01DATEQ, DTM02DATE);
		}

		public static class ColumnNames
		{
			public const string BATCHNUM = "batchnum"     /* Numeric */;
			public const string ST835NUM = "st835num"     /* Numeric */;
			public const string CLP835NUM = "clp835num"     /* Numeric */;
			public const string SVC835NUM = "svc835num"     /* Numeric */;
			public const string LOOPID = "loopid"     /* String */;
			public const string SEGPOSITION = "segposition"     /* Numeric */;
			public const string SETPOSITION = "setposition"     /* Numeric */;
			public const string DTM01DATEQ = "dtm01dateq"     /* String */;
			public const string DTM02DATE = "dtm02date"     /* DateTime */;
		}

		/// <summary>
		/// Every setter passes its backing field by ref, together with the matching ColumnNames
		/// constant, to setFieldIfDifferent instead of assigning it, so the column name goes along
		/// with each write.
		/// </summary>
		public long batchnum {
			get { return _batchnum; }
			set { setFieldIfDifferent(ref _batchnum, value, ColumnNames.BATCHNUM); }
		}

		public long st835num {
			get { return _st835num; }
			set { setFieldIfDifferent(ref _st835num, value, ColumnNames.ST835NUM); }
		}

		public long clp835num {
			get { return _clp835num; }
			set { setFieldIfDifferent(ref _clp835num, value, ColumnNames.CLP835NUM); }
		}

		public long svc835num {
			get { return _svc835num; }
			set { setFieldIfDifferent(ref _svc835num, value, ColumnNames.SVC835NUM); }
		}

		public string loopid {
			get { return _loopid; }
			set { setFieldIfDifferent(ref _loopid, value, ColumnNames.LOOPID); }
		}

		public long segposition {
			get { return _segposition; }
			set { setFieldIfDifferent(ref _segposition, value, ColumnNames.SEGPOSITION); }
		}

		public long setposition {
			get { return _setposition; }
			set { setFieldIfDifferent(ref _setposition, value, ColumnNames.SETPOSITION); }
		}

		public string dtm01dateq {
			get { return _dtm01dateq; }
			set { setFieldIfDifferent(ref _dtm01dateq, value, ColumnNames.DTM01DATEQ); }
		}

		public DateTime dtm02date {
			get { return _dtm02date; }
			set { setFieldIfDifferent(ref _dtm02date, value, ColumnNames.DTM02DATE); }
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Computed on first read from the class name, which equals the tableName literal given to
		/// TableDefinition. Two threads reading it for the first time together would each store the
		/// same string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(x12n835dtm).Name;
				return _tableName;
			}
		}

		#endregion

		#region Column Mapping

		/// <summary>
		/// The map action passes each private field by ref, so the mapper reads or writes the
		/// fields directly without going through the property setters. A column added in
		/// initTableDef needs a matching line here and in Columns, because nothing ties the three
		/// lists together.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
				objectMapper.MapColumn(ref _clp835num, Columns.CLP835NUM);
				objectMapper.MapColumn(ref _svc835num, Columns.SVC835NUM);
				objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
				objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
				objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
				objectMapper.MapColumn(ref _dtm01dateq, Columns.DTM01DATEQ);
				objectMapper.MapColumn(ref _dtm02date, Columns.DTM02DATE);
			});
		}

		#endregion

		#region MaxNum Keys

		/// <summary>
		/// Does nothing, because no column here is marked IsPrimary or carries a MaxNumKey, so
		/// there is no key to fill in; x12n835ge and x12n835gs do fill theirs.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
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
		/// Runs once, from the static _tableDef initializer. It reads only ColumnNames constants.
		/// If it touched Columns, the Columns initializer would read _tableDef while _tableDef is
		/// still null.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			//This method creates the TableDefinition for the "x12n835dtm" table and is used
			//by the static _tableDef member.
			ColumnDefinition[] columnsDef = {
				new ColumnDefinition(ColumnNames.BATCHNUM, DataType.LONG)
				{
					// Property holds the private field's name as a plain string, which renaming
					// the field will not update.
					Property = "_batchnum",
					IsPrimary = false,
					/*SEE: BaseDatabase.FirstColumnChar*/
				},
				new ColumnDefinition(ColumnNames.ST835NUM, DataType.LONG)
				{
					Property = "_st835num",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.CLP835NUM, DataType.LONG)
				{
					Property = "_clp835num",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.SVC835NUM, DataType.LONG)
				{
					Property = "_svc835num",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.LOOPID, DataType.STRING, 5)
				{
					Property = "_loopid",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.SEGPOSITION, DataType.LONG)
				{
					Property = "_segposition",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.SETPOSITION, DataType.LONG)
				{
					Property = "_setposition",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.DTM01DATEQ, DataType.STRING, 3)
				{
					Property = "_dtm01dateq",
					IsPrimary = false,
				},
				new ColumnDefinition(ColumnNames.DTM02DATE, DataType.DATETIME)
				{
					Property = "_dtm02date",
					IsPrimary = false,
				},
			};
			// The index suffixes do not follow column order. x12n835dtm1 to x12n835dtm3 cover
			// st835num, clp835num and svc835num (array positions 1 to 3), and x12n835dtm4 covers
			// batchnum at position 0. None of them is unique.
			IndexDefinition[] indexesDef = {
				new IndexDefinition("x12n835dtm1", columnsDef[1]),
				new IndexDefinition("x12n835dtm2", columnsDef[2]),
				new IndexDefinition("x12n835dtm3", columnsDef[3]),
				new IndexDefinition("x12n835dtm4", columnsDef[0]),
			};
			return new TableDefinition(
				tableName: "x12n835dtm",
				columns: columnsDef,
				indexes: indexesDef,
				DbSpace.Default,
				typeof(x12n835dtm),
				schemaName: "dranerel"
			);
		}

		#endregion

		#region Constructor And Private Members

		public x12n835dtm()
		{
		}

		private long _batchnum;
		private long _st835num;
		private long _clp835num;
		private long _svc835num;
		/// <summary>
		/// The longs start at 0, while the string and date fields start at the shared Default
		/// values rather than the type defaults.
		/// </summary>
		private string _loopid = Default.ONBASE_DEFAULT_STRING;
		private long _segposition;
		private long _setposition;
		private string _dtm01dateq = Default.ONBASE_DEFAULT_STRING;
		private DateTime _dtm02date = Default.ONBASE_DEFAULT_DATETIME;
		private static string _tableName;

		#endregion

	}
}
