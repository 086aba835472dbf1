/*
 * Maps one row of the lbuserprivileges table, keyed by externaluserid and lockboxnum, to an object
 * holding a userprivilege0 value. initTableDef describes the columns and index once, Columns wraps
 * that description in typed descriptors, and InitializeColumns binds them to the fields behind the
 * public properties.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class lbuserprivileges : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Built from _tableDef, which must already exist; initTableDef needs nothing from
			/// Columns, so that holds in either load order.
			/// </summary>
			public static readonly CharColumn EXTERNALUSERID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("externaluserid", _tableDef);
			public static readonly IntegerColumn LOCKBOXNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
			public static readonly IntegerColumn USERPRIVILEGE0 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("userprivilege0", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { EXTERNALUSERID, LOCKBOXNUM, USERPRIVILEGE0 });
		}
		public static class ColumnNames
		{
			public const string EXTERNALUSERID = "externaluserid";
			public const string LOCKBOXNUM = "lockboxnum";
			/// <summary>
			/// These constants repeat the literal names used in Columns and initTableDef, and all
			/// three places have to stay identical.
			/// </summary>
			public const string USERPRIVILEGE0 = "userprivilege0";
		}
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Defaults to the shared default string, so the key text is not null on a fresh object.
		/// </summary>
		private string _externaluserid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _lockboxnum;
		private long _userprivilege0;
		private static string _tableName;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public string externaluserid
		{
			get
			{
				return _externaluserid;
			}
			set
			{
				// All three setters pass the column name to setFieldIfDifferent instead of
				// assigning the field.
				setFieldIfDifferent(ref _externaluserid, value, "externaluserid");
			}
		}
		public long lockboxnum
		{
			get
			{
				return _lockboxnum;
			}
			set
			{
				setFieldIfDifferent(ref _lockboxnum, value, "lockboxnum");
			}
		}
		public long userprivilege0
		{
			get
			{
				return _userprivilege0;
			}
			set
			{
				setFieldIfDifferent(ref _userprivilege0, value, "userprivilege0");
			}
		}
		public static string TableName
		{
			get
			{
				// Caches the type name on first use, giving the same string as the table name
				// passed to TableDefinition.
				var tableNameUnset = _tableName == null;
				if (tableNameUnset)
				{
					_tableName = typeof(lbuserprivileges).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate( IDataObjectMapper objectMapper)
			{
				// Each ref field meets the descriptor for the same column, following the column
				// definition order.
				objectMapper.MapColumn(ref _externaluserid, Columns.EXTERNALUSERID);
				objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
				objectMapper.MapColumn(ref _userprivilege0, Columns.USERPRIVILEGE0);
			});
		}
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		/// <summary>
		/// Returns false, and SetMaxnumKey does nothing, so this class supplies no generated key.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		internal static TableDefinition initTableDef()
		{
			var columnDefinitions = new ColumnDefinition[]
			{
				new ColumnDefinition("externaluserid", DataType.Char, 30L)
				{
					// Property is the private field's name as text that the compiler does not
					// verify, so it must follow any rename of the field.
					Property = "_externaluserid",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("lockboxnum", DataType.Integer)
				{
					Property = "_lockboxnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("userprivilege0", DataType.Integer)
				{
					Property = "_userprivilege0",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// The single index lbuserprivileges1 covers externaluserid only, while the primary key
			// also includes lockboxnum.
			IndexDefinition[] indexDefinitions = new IndexDefinition[]
			{
				new IndexDefinition("lbuserprivileges1", new ColumnDefinition[]
				{
					columnDefinitions[0]
				}, DbSpace.SM_DBSpace)
			};
			return new TableDefinition("lbuserprivileges", columnDefinitions, indexDefinitions, DbSpace.SM_DBSpace, typeof(lbuserprivileges), "dranerel");
		}
	}
}
