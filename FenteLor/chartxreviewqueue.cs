using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	///   <para>
	/// This is the current version of the chartxreviewqueue class. It is not recommended to use the
	/// versioned classes tied to a product version. <see cref="T:FenteLor.chartxreviewqueue" /> is the most recent version.
	/// </para>
	/// </summary>
	/// <remarks>
	///   <para>
	/// This class is an in-memory representation of a row in the chartxreviewqueue table and
	/// <see cref="T:Meldanix.Data.DatabaseConnection" /> can be used with the <see cref="M:Meldanix.Data.Selectable`2.Find" />, <see cref="M:Meldanix.Data.DatabaseConnection.FindAll``1(System.Collections.Generic.IEnumerable{``0})" />, and <see cref="M:Meldanix.Data.DatabaseConnection.FindAll``1(Meldanix.Data.ISqlStatement,System.Boolean)" /> functions. The <see cref="T:FenteLor.chartxreviewqueue.Columns" />
	/// class can also be used with <see cref="M:Meldanix.Data.DatabaseConnection.Find``2(``1,Meldanix.Data.DatabaseColumn[])" /> for advanced queries and <see cref="T:Meldanix.Data.DataObject" /> is used with the
	/// <see cref="M:Meldanix.Data.DataObject.Save(Meldanix.Data.DatabaseConnection)" />, <see cref="M:Meldanix.Data.DataObject.Insert(Meldanix.Data.DatabaseConnection)" />, <see cref="M:Meldanix.Data.DataObject.Update(Meldanix.Data.DatabaseConnection)" />, and <see cref="M:Meldanix.Data.SaveContext.Add(Meldanix.Data.DataObject)" /> functions.
	/// </para>
	///   <para>
	/// The <see cref="T:Meldanix.Data.DataObject" /> version of a table has the definition snapshot of the table in the Unity Client or WPF Client.  The properties in
	/// this chartxreviewqueue class start at the beginning of Unity Client development. Unless you are
	/// using the oldest built version of Unity Client, fields may be available for this
	/// chartxreviewqueue that are not available in this version of the chartxreviewqueue class for the
	/// oldest Unity Client or WPF Solution.
	/// The <see cref="T:FenteLor.chartxreviewqueue" /> class is the most recent version of the <see cref="T:Meldanix.Data.DataObject" />-based chartxreviewqueue class.
	/// </para>
	/// </remarks>
	[Serializable]
	public sealed class chartxreviewqueue : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Shares one table definition built when the type is initialized.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }


		#region numbers

		private long _mrreviewqueuenum;

		private long _chtnum;

		private long _status;

		private long _flags;


		#endregion

		public long mrreviewqueuenum
		{
			get { return _mrreviewqueuenum; }
			// Writing the value the field already holds does not count as a change.
			set { setFieldIfDifferent(ref _mrreviewqueuenum, value, "mrreviewqueuenum"); }
		}

		public long chtnum
		{
			get { return _chtnum; }
			set { setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
		}

		/// <summary>
		/// Both dates start at the common default date and time rather than DateTime.MinValue, so
		/// an unset date matches the data layer's default value.
		/// </summary>
		private DateTime _availabledate = Common.Default.ONBASE_DEFAULT_DATETIME;

		public DateTime availabledate
		{
			get { return _availabledate; }
			set { setFieldIfDifferent(ref _availabledate, value, "availabledate"); }
		}

		private DateTime _expiredate = Common.Default.ONBASE_DEFAULT_DATETIME;

		public DateTime expiredate
		{
			get { return _expiredate; }
			set { setFieldIfDifferent(ref _expiredate, value, "expiredate"); }
		}

		public long status
		{
			get { return _status; }
			set { setFieldIfDifferent(ref _status, value, "status"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		#region strings

		#endregion

		#region numbers
		#endregion

		#region dates

		#endregion

		#region special
		#endregion

		/// <summary>
		/// Not carried with a serialized row; each process rebuilds it from initTableDef.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Cached on first read; concurrent first reads all store the same type name.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// The object name of this table's associated <see cref="T:Meldanix.Data.DataObject" />.  This is not necessarily the same as the database table name but typically are.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(chartxreviewqueue).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Mapping order follows the column array in initTableDef; the two date fields map to
		/// DateTime columns and the rest to numeric ones.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				objectMapper =>
				{
					objectMapper.MapColumn(ref _mrreviewqueuenum, Columns.MRREVIEWQUEUENUM);
					objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
					objectMapper.MapColumn(ref _availabledate, Columns.AVAILABLEDATE);
					objectMapper.MapColumn(ref _expiredate, Columns.EXPIREDATE);
					objectMapper.MapColumn(ref _status, Columns.STATUS);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);

				});
		}

		/// <summary>
		/// Nothing to do: mrreviewqueuenum is defined with no MaxNumKey and as neither primary nor
		/// identity.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{

		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#region DatabaseColumns
		/// <summary>
		/// Provides a series of <see cref="T:Meldanix.Data.DatabaseColumn" /> fields that can be used for referencing the table structure.
		/// This is useful when using specialized queries with <see cref="T:Meldanix.Data.DatabaseConnection" /> or with <see cref="T:Meldanix.Data.AdvancedFind" />.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn MRREVIEWQUEUENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("mrreviewqueuenum", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn CHTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);

			public static readonly Meldanix.Data.DateTimeColumn AVAILABLEDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("availabledate", _tableDef);

			public static readonly Meldanix.Data.DateTimeColumn EXPIREDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("expiredate", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// Get all available DataBaseColumn
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(MRREVIEWQUEUENUM, CHTNUM, AVAILABLEDATE, EXPIREDATE, STATUS, FLAGS);
		}

		public static class ColumnNames
		{
			public const string MRREVIEWQUEUENUM = "mrreviewqueuenum";

			public const string CHTNUM = "chtnum";

			public const string AVAILABLEDATE = "availabledate";

			public const string EXPIREDATE = "expiredate";

			public const string STATUS = "status";

			public const string FLAGS = "flags";
		}
		#endregion DatabaseColumns

		#region TableDefinition
		internal static Meldanix.Data.TableDefinition initTableDef()
		{

		    // No column is marked primary, so the definition gives this table no key;
		    // mrreviewqueuenum is indexed but not declared unique.
		    Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
		    new Meldanix.Data.ColumnDefinition("mrreviewqueuenum", Meldanix.Data.DataType.Num) { Property="_mrreviewqueuenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("chtnum", Meldanix.Data.DataType.Num) { Property="_chtnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("availabledate", Meldanix.Data.DataType.DateTime) { Property="_availabledate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("expiredate", Meldanix.Data.DataType.DateTime) { Property="_expiredate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.Num) { Property="_status", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Num) { Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
		    };
		    // Unlike the other chart tables, this table and both of its indexes are placed in the
		    // IDX space instead of GENERAL. columns[0] is mrreviewqueuenum and columns[1] is
		    // chtnum, both picked by position.
		    Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
		        new Meldanix.Data.IndexDefinition("chartxreviewqueue1", new Meldanix.Data.ColumnDefinition[] { columns[0]}, Meldanix.Data.DbSpace.IDX),
		        new Meldanix.Data.IndexDefinition("chartxreviewqueue2", new Meldanix.Data.ColumnDefinition[] { columns[1]}, Meldanix.Data.DbSpace.IDX)
		    };
		    return new Meldanix.Data.TableDefinition("chartxreviewqueue", columns, indexes, Meldanix.Data.DbSpace.IDX, typeof(chartxreviewqueue), "dranerel");
		}
		#endregion 
	}
}
