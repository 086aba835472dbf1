/*
 * Describes one row of the mporiginstatus table: an origin number, a heartbeat time, an active
 * stream count and a status value. A static TableDefinition built once by initTableDef backs
 * GetTableDefinition and the nested Columns entries. InitializeColumns binds each private field by
 * reference to its column, in definition order. Here mporiginnum is a plain, non-primary integer
 * with no MaxNumKey, so SetMaxnumKey does nothing and the number comes only through the property
 * or the mapper. Both the table and its index are kept in DbSpace.HistoryFileSpace.
 */
using System;
using FenteLor.Common;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	/// <summary>
	/// Standard data object for mporiginstatus
	/// </summary>
	[Serializable]
	public sealed class mporiginstatus : DataObject
	{
		private long _mporiginnum;
		/// <summary>
		/// Starts at Default.ONBASE_DEFAULT_DATETIME instead of the DateTime default, so an unset
		/// heartbeat carries that value into the row.
		/// </summary>
		private DateTime _mpheartbeat = Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Both counters start at zero until assigned or mapped.
		/// </summary>
		private long _mpactivestreamcount;
		private long _status;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public static class Columns
		{
			public static readonly IntegerColumn MPORIGINNUM = DatabaseColumn.Create<IntegerColumn>("mporiginnum", _tableDef);
			public static readonly DateTimeColumn MPHEARTBEAT = DatabaseColumn.Create<DateTimeColumn>("mpheartbeat", _tableDef);
			public static readonly IntegerColumn MPACTIVESTREAMCOUNT = DatabaseColumn.Create<IntegerColumn>("mpactivestreamcount", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			    MPORIGINNUM,
			    MPHEARTBEAT,
			    MPACTIVESTREAMCOUNT,
			    STATUS});
		}
		
		public static class ColumnNames
		{
			public const string MPORIGINNUM = "mporiginnum";
			public const string MPHEARTBEAT = "mpheartbeat";
			public const string MPACTIVESTREAMCOUNT = "mpactivestreamcount";
			public const string STATUS = "status";
		}
		
		#region Properties
		public long mporiginnum
		{
			get { return _mporiginnum; }
			set { setFieldIfDifferent<long>(ref _mporiginnum, value, "mporiginnum"); }
		}
		
		public DateTime mpheartbeat
		{
			get { return _mpheartbeat; }
			set { setFieldIfDifferent<DateTime>(ref _mpheartbeat, value, "mpheartbeat"); }
		}
		
		public long mpactivestreamcount
		{
			get { return _mpactivestreamcount; }
			set { setFieldIfDifferent<long>(ref _mpactivestreamcount, value, "mpactivestreamcount"); }
		}
		
		public long status
		{
			get { return _status; }
			set { setFieldIfDifferent<long>(ref _status, value, "status"); }
		}
		#endregion

		#region Static
		private static string _tableName = null;
		public static string TableName
		{
			get
			{
				// Set on first read to the class name, the same text initTableDef uses as the
				// table name.
				if (_tableName == null)
				{
					_tableName = typeof(mporiginstatus).Name;
				}
				
				return _tableName;
			}
		}
		#endregion

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _mporiginnum, Columns.MPORIGINNUM);
				// The heartbeat is passed by reference as a DateTime, matching its DATE_TIME
				// definition; the other three bindings are long fields mapped to integer columns.
				objectMapper.MapColumn(ref _mpheartbeat, Columns.MPHEARTBEAT);
				objectMapper.MapColumn(ref _mpactivestreamcount, Columns.MPACTIVESTREAMCOUNT);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
			});
		}
		
		#region Initialization
		/// <summary>
		/// This function sets the maxnum key for any keys set to MAXNUM_KEY.
		/// </summary>
		/// <param name="dataSourceName">The data source for accessing the database.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
	    {
		    get  { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			// No column is primary. mporiginnum shares its name with mporigin's key, but nothing
			// in this definition declares a link between the two tables.
			ColumnDefinition[] columnDefs = new ColumnDefinition[]
			{
				new ColumnDefinition("mporiginnum", DataType.INTEGER)
				{
					Property = "_mporiginnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("mpheartbeat", DataType.DATE_TIME)
				{
					Property = "_mpheartbeat",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("mpactivestreamcount", DataType.INTEGER)
				{
					Property = "_mpactivestreamcount",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("status", DataType.INTEGER)
				{
					Property = "_status",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			
			
			// The index covers mporiginnum alone, picked as columnDefs[0], and unlike mporigin1 it
			// sets no IsUnique.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition("mporiginstatus1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.HistoryFileSpace)
			};
			
			
			return new TableDefinition("mporiginstatus", columnDefs, indexDefs, DbSpace.HistoryFileSpace, typeof(mporiginstatus), "dranerel");
		}
		#endregion

		public mporiginstatus()
		{
		}
	}
}
