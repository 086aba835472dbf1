/*
 * Maps one row of the fcmpbclistinstance table to an object and back, with the same layout as the
 * entry template type. initTableDef builds the shape once into _tableDef, which Columns and
 * GetTableDefinition share. InitializeColumns binds the nine private fields to their columns,
 * while the properties write through setFieldIfDifferent using the ColumnNames strings.
 * SetMaxnumKey generates the primary key only while fcpbclistinstnum is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
using static FenteLor.Common.Default;

namespace FenteLor
{
	/// <summary>
	/// A sealed DataObject with nine columns kept in one order across Columns, ColumnNames, the map
	/// action and initTableDef. Unlike the template type, it has two DateTime columns.
	/// </summary>
	[Serializable]
	public sealed class fcmpbclistinstance : DataObject
	{
		#region Table Definition
		/// <summary>
		/// Every instance returns the one static definition.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Defines the columns for the fcmpbclistinstance database table
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each typed column is created against _tableDef by name, so its name must match the
			/// ColumnDefinition in initTableDef.
			/// </summary>
			public static readonly IntegerColumn FCPBCLISTINSTNUM = DatabaseColumn.Create<IntegerColumn>("fcpbclistinstnum", _tableDef);
			public static readonly IntegerColumn FCENTITYNUM = DatabaseColumn.Create<IntegerColumn>("fcentitynum", _tableDef);
			public static readonly CharColumn FCTITLE = DatabaseColumn.Create<CharColumn>("fctitle", _tableDef);
			public static readonly IntegerColumn FCDESCRIPTIONNUM = DatabaseColumn.Create<IntegerColumn>("fcdescriptionnum", _tableDef);
			public static readonly IntegerColumn FCPBCLISTNUM = DatabaseColumn.Create<IntegerColumn>("fcpbclistnum", _tableDef);
			public static readonly IntegerColumn FCPARENTLISTNUM = DatabaseColumn.Create<IntegerColumn>("fcparentlistnum", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly DateTimeColumn FCSTARTDATE = DatabaseColumn.Create<DateTimeColumn>("fcstartdate", _tableDef);
			public static readonly DateTimeColumn FCCOMPLETEDDATE = DatabaseColumn.Create<DateTimeColumn>("fccompleteddate", _tableDef);
			/// <summary>
			/// All nine columns, in initTableDef order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(FCPBCLISTINSTNUM, FCENTITYNUM, FCTITLE, FCDESCRIPTIONNUM, FCPBCLISTNUM, FCPARENTLISTNUM, STATUS, FCSTARTDATE, FCCOMPLETEDDATE);
		}

		/// <summary>
		/// Defines the column names for the fcmpbclistinstance database table
		/// </summary>
		public static class ColumnNames
		{
			public const string FCPBCLISTINSTNUM = "fcpbclistinstnum";
			public const string FCENTITYNUM = "fcentitynum";
			public const string FCTITLE = "fctitle";
			public const string FCDESCRIPTIONNUM = "fcdescriptionnum";
			public const string FCPBCLISTNUM = "fcpbclistnum";
			public const string FCPARENTLISTNUM = "fcparentlistnum";
			public const string STATUS = "status";
			public const string FCSTARTDATE = "fcstartdate";
			public const string FCCOMPLETEDDATE = "fccompleteddate";
		}
		#endregion // Table Definition

		#region Static Fields
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		#endregion // Static Fields
		#region Fields
		/// <summary>
		/// Starts at 0, the value SetMaxnumKey reads as unassigned.
		/// </summary>
		private long _fcpbclistinstnum;
		private long _fcentitynum;
		private string _fctitle = ONBASE_DEFAULT_STRING;
		private long _fcdescriptionnum;
		private long _fcpbclistnum;
		private long _fcparentlistnum;
		private long _status;
		/// <summary>
		/// Both dates start at the shared default DateTime constant rather than DateTime.MinValue.
		/// </summary>
		private DateTime _fcstartdate = ONBASE_DEFAULT_DATETIME;
		private DateTime _fccompleteddate = ONBASE_DEFAULT_DATETIME;
		#endregion // Fields

		#region Mapped Fields
		/// <summary>
		/// Writes go through setFieldIfDifferent with the column's name constant, so assign through
		/// the property rather than the field.
		/// </summary>
		public long fcpbclistinstnum
		{
			get { return _fcpbclistinstnum; }
			set { setFieldIfDifferent(ref _fcpbclistinstnum, value, ColumnNames.FCPBCLISTINSTNUM); }
		}
		public long fcentitynum
		{
			get { return _fcentitynum; }
			set { setFieldIfDifferent(ref _fcentitynum, value, ColumnNames.FCENTITYNUM); }
		}
		public string fctitle
		{
			get { return _fctitle; }
			set { setFieldIfDifferent(ref _fctitle, value, ColumnNames.FCTITLE); }
		}
		public long fcdescriptionnum
		{
			get { return _fcdescriptionnum; }
			set { setFieldIfDifferent(ref _fcdescriptionnum, value, ColumnNames.FCDESCRIPTIONNUM); }
		}
		public long fcpbclistnum
		{
			get { return _fcpbclistnum; }
			set { setFieldIfDifferent(ref _fcpbclistnum, value, ColumnNames.FCPBCLISTNUM); }
		}
		public long fcparentlistnum
		{
			get { return _fcparentlistnum; }
			set { setFieldIfDifferent(ref _fcparentlistnum, value, ColumnNames.FCPARENTLISTNUM); }
		}
		public long status
		{
			get { return _status; }
			set { setFieldIfDifferent(ref _status, value, ColumnNames.STATUS); }
		}
		public DateTime fcstartdate
		{
			get { return _fcstartdate; }
			set { setFieldIfDifferent(ref _fcstartdate, value, ColumnNames.FCSTARTDATE); }
		}
		public DateTime fccompleteddate
		{
			get { return _fccompleteddate; }
			set { setFieldIfDifferent(ref _fccompleteddate, value, ColumnNames.FCCOMPLETEDDATE); }
		}
		#endregion // Mapped Fields

		#region Custom Fields
		/// <summary>
		/// Lazily set to the CLR type name, which matches the table name given in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(fcmpbclistinstance).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Binds all nine backing fields by reference, in declaration order, including both
		/// DateTime fields.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _fcpbclistinstnum, Columns.FCPBCLISTINSTNUM);
				objectMapper.MapColumn(ref _fcentitynum, Columns.FCENTITYNUM);
				objectMapper.MapColumn(ref _fctitle, Columns.FCTITLE);
				objectMapper.MapColumn(ref _fcdescriptionnum, Columns.FCDESCRIPTIONNUM);
				objectMapper.MapColumn(ref _fcpbclistnum, Columns.FCPBCLISTNUM);
				objectMapper.MapColumn(ref _fcparentlistnum, Columns.FCPARENTLISTNUM);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
				objectMapper.MapColumn(ref _fcstartdate, Columns.FCSTARTDATE);
				objectMapper.MapColumn(ref _fccompleteddate, Columns.FCCOMPLETEDDATE);
			});
		}

		/// <summary>
		/// Each Property string names a private field, and a renamed field needs its string changed
		/// to match.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The sole primary column and the only nonzero MaxNumKey. It is not an identity
			// column, so SetMaxnumKey supplies the value.
			ColumnDefinition colfcpbclistinstnum = new ColumnDefinition("fcpbclistinstnum", DataType.Integer) { Property = "_fcpbclistinstnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 679 };
			ColumnDefinition colfcentitynum = new ColumnDefinition("fcentitynum", DataType.Integer) { Property = "_fcentitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colfctitle = new ColumnDefinition("fctitle", DataType.Char, 255L) { Property = "_fctitle", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, };
			ColumnDefinition colfcdescriptionnum = new ColumnDefinition("fcdescriptionnum", DataType.Integer) { Property = "_fcdescriptionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colfcpbclistnum = new ColumnDefinition("fcpbclistnum", DataType.Integer) { Property = "_fcpbclistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colfcparentlistnum = new ColumnDefinition("fcparentlistnum", DataType.Integer) { Property = "_fcparentlistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colstatus = new ColumnDefinition("status", DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colfcstartdate = new ColumnDefinition("fcstartdate", DataType.DateTime) { Property = "_fcstartdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colfccompleteddate = new ColumnDefinition("fccompleteddate", DataType.DateTime) { Property = "_fccompleteddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// A unique index on the primary key and a non-unique one on fcpbclistnum, both placed
			// in DbSpace.Data, as is the table.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("fcmpbclistinstance1",new ColumnDefinition[]{colfcpbclistinstnum},DbSpace.Data ){IsUnique = true},
				new IndexDefinition("fcmpbclistinstance2",new ColumnDefinition[]{colfcpbclistnum},DbSpace.Data ){IsUnique = false},
			};
			return new TableDefinition("fcmpbclistinstance", new ColumnDefinition[] { colfcpbclistinstnum,colfcentitynum,colfctitle,colfcdescriptionnum,colfcpbclistnum,colfcparentlistnum,colstatus,colfcstartdate,colfccompleteddate }, indexes, DbSpace.Data, typeof(fcmpbclistinstance), schemaName: "dranerel");
		}

		public fcmpbclistinstance() {}

		/// <summary>
		/// Generates a key only when fcpbclistinstnum is 0. A key already set, such as 7, is kept.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (fcpbclistinstnum == 0)
			{
				fcpbclistinstnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCPBCListInstNum);
			}
		}

		/// <summary>
		/// Always false, leaving key assignment on the standard path.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion // Methods
	}
}
