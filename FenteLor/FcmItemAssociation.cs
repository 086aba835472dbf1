/*
 * Maps one row of the fcmitemassociation table onto a DataObject holding two (type id, id) pairs,
 * together with flags and a user number. Property setters report changes through
 * setFieldIfDifferent, and InitializeColumns binds the seven private fields to the Columns
 * objects. initTableDef defines the primary key and the indexes that look rows up from either side
 * of the pair. SetMaxnumKey fills fcitemassocnnum from KeyGenerator only when it is 0.
 */
using System;
using System.Runtime.Serialization.Formatters;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class fcmitemassociation : DataObject
	{
		/// <summary>
		/// All fields are longs starting at 0. For fcitemassocnnum, 0 is the value SetMaxnumKey
		/// reads as unassigned.
		/// </summary>
		private long _fcitemassocnnum;
		private long _fcassociatedtypeid1;
		private long _fcassociatedid1;
		private long _fcassociatedtypeid2;
		private long _fcassociatedid2;
		private long _flags;
		private long _usernum;
		public static class Columns
		{
			public static readonly IntegerColumn FCITEMASSOCNNUM = DatabaseColumn.Create<IntegerColumn>("fcitemassocnnum", _tableDef);
			public static readonly IntegerColumn FCASSOCIATEDTYPEID1 = DatabaseColumn.Create<IntegerColumn>("fcassociatedtypeid1", _tableDef);
			public static readonly IntegerColumn FCASSOCIATEDID1 = DatabaseColumn.Create<IntegerColumn>("fcassociatedid1", _tableDef);
			public static readonly IntegerColumn FCASSOCIATEDTYPEID2 = DatabaseColumn.Create<IntegerColumn>("fcassociatedtypeid2", _tableDef);
			public static readonly IntegerColumn FCASSOCIATEDID2 = DatabaseColumn.Create<IntegerColumn>("fcassociatedid2", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			/// <summary>
			/// All lists the seven columns in the order that initTableDef declares them.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(FCITEMASSOCNNUM, FCASSOCIATEDTYPEID1, FCASSOCIATEDID1, FCASSOCIATEDTYPEID2, FCASSOCIATEDID2, FLAGS, USERNUM);
		}
		/// <summary>
		/// The column names spelled as constants. The same literals appear in Columns, in the
		/// setters and in initTableDef, and all four places need to agree.
		/// </summary>
		public static class ColumnNames
		{
			public const string FCITEMASSOCNNUM = "fcitemassocnnum";
			public const string FCASSOCIATEDTYPEID1 = "fcassociatedtypeid1";
			public const string FCASSOCIATEDID1 = "fcassociatedid1";
			public const string FCASSOCIATEDTYPEID2 = "fcassociatedtypeid2";
			public const string FCASSOCIATEDID2 = "fcassociatedid2";
			public const string FLAGS = "flags";
			public const string USERNUM = "usernum";
		}
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long fcitemassocnnum
		{
			get { return _fcitemassocnnum; }
			set { setFieldIfDifferent(ref _fcitemassocnnum, value, "fcitemassocnnum"); }
		}
		
		public long fcassociatedtypeid1
		{
			get { return _fcassociatedtypeid1; }
			set { setFieldIfDifferent(ref _fcassociatedtypeid1, value, "fcassociatedtypeid1"); }
		}
		
		public long fcassociatedid1
		{
			get { return _fcassociatedid1; }
			set { setFieldIfDifferent(ref _fcassociatedid1, value, "fcassociatedid1"); }
		}
		
		public long fcassociatedtypeid2
		{
			get { return _fcassociatedtypeid2; }
			set { setFieldIfDifferent(ref _fcassociatedtypeid2, value, "fcassociatedtypeid2"); }
		}
		
		public long fcassociatedid2
		{
			get { return _fcassociatedid2; }
			set { setFieldIfDifferent(ref _fcassociatedid2, value, "fcassociatedid2"); }
		}
		
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		
		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}
		
		
		
		static string _tableName = null;
		/// <summary>
		/// Computed once from the class name and then served from _tableName. The result equals the
		/// fcmitemassociation name given to TableDefinition.
		/// </summary>
		public static string TableName { get { return _tableName == null ? _tableName = typeof(fcmitemassociation).Name : _tableName; } }
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field goes to the mapper by reference with its matching column object. The
			// side-1 and side-2 pairs are bound separately, so swapping two of these lines would
			// load one side's values into the other side's fields.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _fcitemassocnnum, Columns.FCITEMASSOCNNUM);
				objectMapper.MapColumn(ref _fcassociatedtypeid1, Columns.FCASSOCIATEDTYPEID1);
				objectMapper.MapColumn(ref _fcassociatedid1, Columns.FCASSOCIATEDID1);
				objectMapper.MapColumn(ref _fcassociatedtypeid2, Columns.FCASSOCIATEDTYPEID2);
				objectMapper.MapColumn(ref _fcassociatedid2, Columns.FCASSOCIATEDID2);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
            // For example, an association built with fcitemassocnnum 0 gets a key from
            // GenerateLegacyKey for dataSourceName and LegacyKeys.FCItemassocnNum. One loaded or
            // set with a nonzero key is not touched.
            if (this.fcitemassocnnum == 0)
            {
				this.fcitemassocnnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCItemassocnNum);
            }
		}
		
		public
		override bool UseNonStandardKeyGeneration { get { return ( false ); } }
		
		internal static TableDefinition initTableDef ()
		{
			// The index definitions below refer to these entries by position: entries 1 and 2 are
			// the first type id and id, and entries 3 and 4 are the second pair.
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("fcitemassocnnum", DataType.Integer) { Property = "_fcitemassocnnum", IsPrimary = true, MaxNumKey = 595},
				new ColumnDefinition("fcassociatedtypeid1", DataType.Integer) { Property = "_fcassociatedtypeid1"},
				new ColumnDefinition("fcassociatedid1", DataType.Integer) { Property = "_fcassociatedid1"},
				new ColumnDefinition("fcassociatedtypeid2", DataType.Integer) { Property = "_fcassociatedtypeid2"},
				new ColumnDefinition("fcassociatedid2", DataType.Integer) { Property = "_fcassociatedid2"},
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags"},
				new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum"}
			};
			// fcmitemassociation2 and 3 look up rows by either complete pair, and
			// fcmitemassociation4 looks them up by the two type ids together. Only the primary-key
			// index is declared unique; none of the pair indexes is.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("fcmitemassociation1", new ColumnDefinition[] {columns[0]}, DbSpace.DataSource) { IsUnique = true},
				new IndexDefinition("fcmitemassociation2", new ColumnDefinition[] {columns[1], columns[2]}, DbSpace.DataSource),
				new IndexDefinition("fcmitemassociation3", new ColumnDefinition[] {columns[3], columns[4]}, DbSpace.DataSource),
				new IndexDefinition("fcmitemassociation4", new ColumnDefinition[] {columns[1], columns[3]}, DbSpace.DataSource)
			};
			return new TableDefinition("fcmitemassociation", columns, indexes, DbSpace.DataSource, typeof(fcmitemassociation), "dranerel");
		}

		[NonSerialized] // Do not attempt to serialize the table definition when serializing this object
		static TableDefinition _tableDef = initTableDef();
		
		public fcmitemassociation() : base()
		{
		}
	}
}
