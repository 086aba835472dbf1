/*
 * Maps one row of the eplaneventhistory table, seven columns keyed by epeventhistorynum, onto a
 * serializable DataObject built the same way as eplandoc. Setters pass each backing field by
 * reference with its ColumnNames constant to setFieldIfDifferent, InitializeColumns pairs the same
 * fields with the Columns helpers for the mapper, and one static table definition serves all
 * instances. SetMaxnumKey fills the key from the legacy key generator only while it is zero.
 * initTableDef adds an index on project and event date, with the date sorted ascending.
 */
using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor
{
	/// <summary>
	/// DataObject representing the eplaneventhistory table.
	/// </summary>
	[Serializable]
	public sealed class eplaneventhistory : DataObject
	{
		private long _epeventhistorynum;
		private long _epprojectnum;
		private long _epreviewcyclenum;
		/// <summary>
		/// Starts at the shared default date instead of the DateTime default; the DATETIME column
		/// at index 3 and the second index both use this field.
		/// </summary>
		private DateTime _eventdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _usernum;
		private long _eplogactionnum;
		/// <summary>
		/// Shares the default string with the other string fields; its column is fixed length 200,
		/// twice the width of the eplandoc string columns.
		/// </summary>
		private string _eventdetail = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Cached TableName value, computed on first read and shared by all instances.
		/// </summary>
		private static string _tableName = null;

		/// <summary>
		/// Method to retrieve the TableDefinition to use for table creation.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

        #region Database Fields

		public long epeventhistorynum
		{
			get
			{
				return _epeventhistorynum;
			}

			set
			{
				// Every setter in this class passes the field by reference with its ColumnNames
				// constant; adding a column needs a field, a constant, a setter, a Columns helper,
				// a MapColumn call and a ColumnDefinition kept in step.
				this.setFieldIfDifferent(ref _epeventhistorynum, value, ColumnNames.EPEVENTHISTORYNUM);
			}
		}

		public long epprojectnum
		{
			get
			{
				return _epprojectnum;
			}

			set
			{
				this.setFieldIfDifferent(ref _epprojectnum, value, ColumnNames.EPPROJECTNUM);
			}
		}

		public long epreviewcyclenum
		{
			get
			{
				return _epreviewcyclenum;
			}

			set
			{
				this.setFieldIfDifferent(ref _epreviewcyclenum, value, ColumnNames.EPREVIEWCYCLENUM);
			}
		}

		public DateTime eventdate
		{
			get
			{
				return _eventdate;
			}

			set
			{
				this.setFieldIfDifferent(ref _eventdate, value, ColumnNames.EVENTDATE);
			}
		}

		public long usernum
		{
			get
			{
				return _usernum;
			}

			set
			{
				this.setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);
			}
		}

		public long eplogactionnum
		{
			get
			{
				return _eplogactionnum;
			}

			set
			{
				this.setFieldIfDifferent(ref _eplogactionnum, value, ColumnNames.EPLOGACTIONNUM);
			}
		}

		public string eventdetail
		{
			get
			{
				return _eventdetail;
			}

			set
			{
				this.setFieldIfDifferent(ref _eventdetail, value, ColumnNames.EVENTDETAIL);
			}
		}
        #endregion

        #region Query Helpers
		/// <summary>
		/// Class that represents the columns of the eplaneventhistory DataObject.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reading eplaneventhistory._tableDef forces the outer type's static initialization,
			/// so the table definition exists before any helper is created.
			/// </summary>
			public static readonly IntegerColumn EPEVENTHISTORYNUM = DatabaseColumn.Create<IntegerColumn>(eplaneventhistory.ColumnNames.EPEVENTHISTORYNUM, eplaneventhistory._tableDef);
			public static readonly IntegerColumn EPPROJECTNUM = DatabaseColumn.Create<IntegerColumn>(eplaneventhistory.ColumnNames.EPPROJECTNUM, eplaneventhistory._tableDef);
			public static readonly IntegerColumn EPREVIEWCYCLENUM = DatabaseColumn.Create<IntegerColumn>(eplaneventhistory.ColumnNames.EPREVIEWCYCLENUM, eplaneventhistory._tableDef);
			/// <summary>
			/// EVENTDATE is the only DateTimeColumn; the other helpers are IntegerColumn or
			/// CharColumn, matching the DataType set in initTableDef.
			/// </summary>
			public static readonly DateTimeColumn EVENTDATE = DatabaseColumn.Create<DateTimeColumn>(eplaneventhistory.ColumnNames.EVENTDATE, eplaneventhistory._tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(eplaneventhistory.ColumnNames.USERNUM, eplaneventhistory._tableDef);
			public static readonly IntegerColumn EPLOGACTIONNUM = DatabaseColumn.Create<IntegerColumn>(eplaneventhistory.ColumnNames.EPLOGACTIONNUM, eplaneventhistory._tableDef);
			public static readonly CharColumn EVENTDETAIL = DatabaseColumn.Create<CharColumn>(eplaneventhistory.ColumnNames.EVENTDETAIL, eplaneventhistory._tableDef);
			/// <summary>
			/// All holds the seven helpers in field order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create
				(
					(IEnumerable<DatabaseColumn>)new DatabaseColumn[]
					{
						EPEVENTHISTORYNUM,
						EPPROJECTNUM,
						EPREVIEWCYCLENUM,
						EVENTDATE,
						USERNUM,
						EPLOGACTIONNUM,
						EVENTDETAIL
					}
				);
		}

		/// <summary>
		/// Class that represents the column names of the eplaneventhistory DataObject.
		/// </summary>
		public static class ColumnNames
		{
			public const string EPEVENTHISTORYNUM = "epeventhistorynum";
			public const string EPPROJECTNUM = "epprojectnum";
			public const string EPREVIEWCYCLENUM = "epreviewcyclenum";
			public const string EVENTDATE = "eventdate";
			public const string USERNUM = "usernum";
			public const string EPLOGACTIONNUM = "eplogactionnum";
			public const string EVENTDETAIL = "eventdetail";
		}
		#endregion

		#region Table Properties

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Uses the type's own name, which equals the table name string passed to
					// TableDefinition; renaming the class would change this value but not that
					// string.
					_tableName = typeof(eplaneventhistory).Name;
				}
				return _tableName;
			}
		}
		#endregion

        #region Database Column Map
		/// <summary>
		/// Initializes columns for a DataObject.
		/// </summary>
		/// <remarks>Not intended for direct use by Developer Toolkit Users</remarks>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// MapColumn calls bind each field by reference to its helper, the DateTime field
			// included, in the same order as Columns.All.
			builder.SetMapAction(
				delegate (IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _epeventhistorynum, Columns.EPEVENTHISTORYNUM);
					objectMapper.MapColumn(ref _epprojectnum, Columns.EPPROJECTNUM);
					objectMapper.MapColumn(ref _epreviewcyclenum, Columns.EPREVIEWCYCLENUM);
					objectMapper.MapColumn(ref _eventdate, Columns.EVENTDATE);
					objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
					objectMapper.MapColumn(ref _eplogactionnum, Columns.EPLOGACTIONNUM);
					objectMapper.MapColumn(ref _eventdetail, Columns.EVENTDETAIL);
				}
			);
		}

		/// <summary>
		/// Sets key values provided by MAXNUM.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A zero key means none assigned; a non-zero key, whether set by the caller or loaded,
			// is left alone, so repeated calls do not replace it.
			if (this.epeventhistorynum == 0)
			{
				this.epeventhistorynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EpEventHistoryNum);
			}
		}
		#endregion

		#region Non-Standard Key Information
		/// <summary>
		/// Gets whether this data object uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Always false; the key comes from SetMaxnumKey instead.
				return false;
			}
		}
		#endregion

		#region TableDefinition
		/// <summary>
		/// Defines the table to use for generation.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Configures the table to use for generation.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[7];
			columns[0] = new ColumnDefinition("epeventhistorynum", Meldanix.Data.DataType.INTEGER);
			columns[0].Property = "_epeventhistorynum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// The primary key is the only column with a non-zero MaxNumKey.
			columns[0].MaxNumKey = 1406;
			columns[1] = new ColumnDefinition("epprojectnum", Meldanix.Data.DataType.INTEGER);
			columns[1].Property = "_epprojectnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("epreviewcyclenum", Meldanix.Data.DataType.INTEGER);
			columns[2].Property = "_epreviewcyclenum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			// DATETIME column matching the DateTime field and the DateTimeColumn helper.
			columns[3] = new ColumnDefinition("eventdate", Meldanix.Data.DataType.DATETIME);
			columns[3].Property = "_eventdate";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER);
			columns[4].Property = "_usernum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("eplogactionnum", Meldanix.Data.DataType.INTEGER);
			columns[5].Property = "_eplogactionnum";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("eventdetail", Meldanix.Data.DataType.StringFixedLength, 200);
			columns[6].Property = "_eventdetail";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			IndexDefinition[] indices = new IndexDefinition[2];
			// eplaneventhistory1 is the only unique index, on the key column.
			indices[0] = new IndexDefinition("eplaneventhistory1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.DefaultIndTableSpace);
			indices[0].IsUnique = true;
			// The ascending sort direction is set on a clone of columns[3] rather than on
			// columns[3] itself, which also goes into the table's column list; the second index
			// then pairs epprojectnum with this sorted eventdate copy.
			ColumnDefinition i1 = (ColumnDefinition)columns[3].Clone();
			i1.IndexSortDirection = Meldanix.Data.OrderType.ASCENDING;
			indices[1] = new IndexDefinition("eplaneventhistory2", new ColumnDefinition[] { columns[1], i1 }, Meldanix.Data.DbSpace.DefaultIndTableSpace);
			// Bundles the seven columns and two indexes into the shared static definition.
			return new TableDefinition("eplaneventhistory", columns, indices, Meldanix.Data.DbSpace.DefaultIndTableSpace, typeof(eplaneventhistory), "dranerel");
		}
		#endregion
	}
}
