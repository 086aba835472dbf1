/*
 * Maps rows of the leaselockconfig table to a serializable data object holding a lock type and two
 * integer values whose column names give lease time and heartbeat in seconds. A static table
 * definition declares the three columns, makes locktype the primary key and adds a unique index on
 * it. The Columns handles are built against that definition, InitializeColumns binds them to the
 * fields, and setters go through setFieldIfDifferent with the ColumnNames strings. No key is
 * generated here, so callers supply locktype themselves.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Types;
using Meldanix.Data;

namespace FenteLor {
	[Serializable()]
	public sealed class leaselockconfig : DataObject
	{
		#region Constants

		/// <summary>
		/// The handles are created against _tableDef. initTableDef must not read them, because
		/// their initializers depend on _tableDef already being set.
		/// </summary>
		public static class Columns 
		{
			public static readonly IntegerColumn LOCKTYPE = DatabaseColumn.Create<IntegerColumn>("locktype", _tableDef);
			public static readonly IntegerColumn LEASETIMESECONDS = DatabaseColumn.Create<IntegerColumn>("leasetimeseconds", _tableDef);
			public static readonly IntegerColumn LEASEHEARTBEATSECONDS = DatabaseColumn.Create<IntegerColumn>("leaseheartbeatseconds", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				LOCKTYPE,
				LEASETIMESECONDS,
				LEASEHEARTBEATSECONDS
			});
		}

		public static class ColumnNames 
		{
			public const string LOCKTYPE = "locktype";
			public const string LEASETIMESECONDS = "leasetimeseconds";
			public const string LEASEHEARTBEATSECONDS = "leaseheartbeatseconds";
		}

		#endregion // Constants

		#region Fields

		/// <summary>
		/// All three fields start at 0, so a new object has locktype 0 until a caller or the map
		/// action sets it.
		/// </summary>
		private long		_locktype;
		private long		_leasetimeseconds;
		private long		_leaseheartbeatseconds;

		#endregion
	
		#region Constructors

		/// <summary>
		///     Default constructor.
		/// </summary>
		public leaselockconfig() {}

		#endregion

		#region Properties

		public long locktype
		{
			get { return _locktype; }
			set { setFieldIfDifferent(ref _locktype, value, ColumnNames.LOCKTYPE); }
		}

		public long leasetimeseconds
		{
			get { return _leasetimeseconds; }
			// Any long is accepted, and nothing ties this value to leaseheartbeatseconds. For
			// example, a lease of 30 with a heartbeat of 60 is stored as given.
			set { setFieldIfDifferent(ref _leasetimeseconds, value, ColumnNames.LEASETIMESECONDS); }
		}

		public long leaseheartbeatseconds
		{
			get { return _leaseheartbeatseconds; }
			set { setFieldIfDifferent(ref _leaseheartbeatseconds, value, ColumnNames.LEASEHEARTBEATSECONDS); }
		}

		/// <summary>
		/// Gets the table name of the schema object represented by this wrapper.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof(leaselockconfig).Name;
				}

				return _tableName;
			}
		}

		#endregion // Properties

		#region abstract methods

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// The map action binds the three fields by reference in the same order as the column array
		/// in initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction( (IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _locktype, Columns.LOCKTYPE);
				objectMapper.MapColumn(ref _leasetimeseconds, Columns.LEASETIMESECONDS);
				objectMapper.MapColumn(ref _leaseheartbeatseconds, Columns.LEASEHEARTBEATSECONDS);
			});
		}

		/// <summary>
		/// Sets an appropriate key value to the primary key column if designated as needed by this type.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Fixed at false for this type, as SetMaxnumKey above also does nothing.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region table definition

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;

		internal static TableDefinition initTableDef()
		{
			// locktype is primary with MaxNumKey 0, matching the empty SetMaxnumKey, so no key is
			// drawn for it. A caller must set locktype, or the object keeps the default 0.
			ColumnDefinition[] columns = new ColumnDefinition[]{
					new ColumnDefinition( "locktype", Meldanix.Data.DataType.INTEGER ) { Property = "_locktype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "leasetimeseconds", Meldanix.Data.DataType.INTEGER ) { Property = "_leasetimeseconds", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "leaseheartbeatseconds", Meldanix.Data.DataType.INTEGER ) { Property = "_leaseheartbeatseconds", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				};

			// The unique index reuses columns[0], the same locktype ColumnDefinition instance that
			// appears in the column list. Reordering the array would therefore move the unique
			// index to another column.
			return new TableDefinition( "leaselockconfig", columns, new IndexDefinition[]{
					new IndexDefinition( "leaselockconfig1", new ColumnDefinition[]{ columns[0] }, Meldanix.Data.DbSpace.SHARED ) { IsUnique = true },
				}, Meldanix.Data.DbSpace.SHARED, typeof(leaselockconfig), "dranerel" );
		}

		#endregion // table definition	
	}
}
