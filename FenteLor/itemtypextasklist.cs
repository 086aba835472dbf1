/*
 * Maps one row of the itemtypextasklist table onto an object with four long fields, each starting
 * at 0. Property setters delegate to setFieldIfDifferent, and InitializeColumns binds the fields
 * by reference to the typed columns. A single static table definition feeds GetTableDefinition and
 * the nested Columns class. The primary key is itemtypenum plus tasklistnum, and a second,
 * non-unique index pairs itemtypenum with wfcontenttype.
 */
using System;
using Meldanix.Data;
using FenteLor;
namespace FenteLor {
	[Serializable()]
	public sealed class itemtypextasklist : DataObject
	{
		private long _itemtypenum;
		private long _tasklistnum;
		private long _flags;
		private long _wfcontenttype;
		private static String _tableName;
		/// <summary>
		/// initTableDef runs during type initialization, before the Columns fields below read
		/// _tableDef.
		/// </summary>
		[NonSerialized()] private static TableDefinition _tableDef = initTableDef();

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				// The field goes by reference, with its property name as text, so the write
				// happens inside the base class rather than by assignment here.
				setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
			} 
		}
		public long tasklistnum
		{
			get
			{
				return _tasklistnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _tasklistnum, value, "tasklistnum");
			} 
		}
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent<long>(ref _flags, value, "flags");
			} 
		}
		public long wfcontenttype
		{
			get
			{
				return _wfcontenttype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _wfcontenttype, value, "wfcontenttype");
			} 
		}
		public static String TableName
		{
			get
			{
				// Lazily cached as typeof(itemtypextasklist).Name; concurrent first reads can each
				// assign it, but all assign the same string.
				if( _tableName == null )
				{
					_tableName = typeof(itemtypextasklist).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Binds the four fields in the same order as Columns.All and the columns array in
			// initTableDef.
			builder.SetMapAction(objectMapper =>{
				objectMapper.MapColumn( ref this._itemtypenum, Columns.ITEMTYPENUM );
				objectMapper.MapColumn( ref this._tasklistnum, Columns.TASKLISTNUM );
				objectMapper.MapColumn( ref this._flags, Columns.FLAGS );
				objectMapper.MapColumn( ref this._wfcontenttype, Columns.WFCONTENTTYPE );
			});
		}
		public override void SetMaxnumKey(string dataSourceName) {
		}
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		public static class Columns
		{
			/// <summary>
			/// Each column object is created from nameof the property and the shared _tableDef, so
			/// the property name must match the column literal in initTableDef.
			/// </summary>
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( nameof(itemtypextasklist.itemtypenum), _tableDef );
			public static readonly IntegerColumn TASKLISTNUM = DatabaseColumn.Create<IntegerColumn>( nameof(itemtypextasklist.tasklistnum), _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( nameof(itemtypextasklist.flags), _tableDef );
			public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>( nameof(itemtypextasklist.wfcontenttype), _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
				ITEMTYPENUM,
				TASKLISTNUM,
				FLAGS,
				WFCONTENTTYPE,
			} );
		}

		public static class ColumnNames
		{
			public const string ITEMTYPENUM = nameof(itemtypextasklist.itemtypenum);
			public const string TASKLISTNUM = nameof(itemtypextasklist.tasklistnum);
			public const string FLAGS = nameof(itemtypextasklist.flags);
			public const string WFCONTENTTYPE = nameof(itemtypextasklist.wfcontenttype);
		}

		internal static TableDefinition initTableDef()
		{
			var columns = new ColumnDefinition[] { 
				new ColumnDefinition("itemtypenum", DataType.INTEGER)
				{
					// Property names the field as text, not by symbol, so renaming a field needs
					// this string updated; itemtypenum and tasklistnum together form the primary
					// key.
					Property = "_itemtypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("tasklistnum", DataType.INTEGER)
				{
					Property = "_tasklistnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("flags", DataType.INTEGER)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("wfcontenttype", DataType.INTEGER)
				{
					Property = "_wfcontenttype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
			// Indexes columns[0] and columns[3], itemtypenum then wfcontenttype, without IsUnique:
			// rows with keys (5, 1) and (5, 2) may both carry wfcontenttype 7.
			var indexes = new IndexDefinition[] {
			new IndexDefinition("itemtypextasklist2", new ColumnDefinition[]{ columns[0], columns[3] }, DbSpace.DRANEREL_DATA_DEFAULT)
			};
			return new TableDefinition( "itemtypextasklist", columns, indexes, DbSpace.DRANEREL_DATA_DEFAULT, typeof(itemtypextasklist), "dranerel" );
		}
	}
}
