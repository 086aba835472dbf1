/*
 * Maps the medrecprivs table onto a DataObject: a group number and two privilege values, all
 * integers. initTableDef builds the static schema on first use, and Columns derives its column
 * objects from that schema. InitializeColumns binds those columns by reference to the three
 * backing fields. Setters hand each change to the base class under its column name. No column is a
 * primary key, and SetMaxnumKey leaves every value as given.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class medrecprivs : DataObject
	{
		#region PK / Column / Column Name constants

		private long _usergroupnum;
		private long _userprivilege0;
		private long _userprivilege1;

		#endregion

		/// <summary>
		/// Static and shared by all instances. The type initializer sets it before Columns reads
		/// it.
		/// </summary>
		[NonSerialized] 
		private static TableDefinition _tableDef = initTableDef();

		#region Public Properties

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		public static class Columns
		{
			/// <summary>
			/// These name strings must agree with initTableDef and ColumnNames.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usergroupnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn USERPRIVILEGE0 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("userprivilege0", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn USERPRIVILEGE1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("userprivilege1", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { USERGROUPNUM, USERPRIVILEGE0, USERPRIVILEGE1 });
		}

		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string USERPRIVILEGE0 = "userprivilege0";
			public const string USERPRIVILEGE1 = "userprivilege1";
		}

		#region properties accessors 


		public long usergroupnum
		{
			get { return _usergroupnum; }
			// The column name passed with the field matches ColumnNames.USERGROUPNUM. Both
			// privilege setters do the same for their own columns.
			set { base.setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
		}
		public long userprivilege0
		{
			get { return _userprivilege0; }
			set { base.setFieldIfDifferent(ref _userprivilege0, value, "userprivilege0"); }
		}
		public long userprivilege1
		{
			get { return _userprivilege1; }
			set { base.setFieldIfDifferent(ref _userprivilege1, value, "userprivilege1"); }
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				// The class name is cached on first read, so it equals the schema's literal
				// "medrecprivs" only while the class keeps that name.
				if (_tableName == null)
				{
					_tableName = typeof(medrecprivs).Name;
				}
				return _tableName;
			}
		}

		#endregion

		#endregion 

		#region construction 

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds group number, then privilege 0, then privilege 1, matching the schema order.
			builder.SetMapAction(i_objectMapper =>
			{
				i_objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				i_objectMapper.MapColumn(ref _userprivilege0, Columns.USERPRIVILEGE0);
				i_objectMapper.MapColumn(ref _userprivilege1, Columns.USERPRIVILEGE1);
			});

		}

		/// <summary>
		/// Sets bound properties that are keys but flagged not to use the standard auto-generated maxnum value.
		/// This implementation does nothing.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{

		}

		/// <summary>
		/// This table does not use non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#endregion

		#region schema 

		internal static TableDefinition initTableDef()
		{
            // Each Property string names its backing field. All three columns are integers with no
            // primary, identity or maxnum key set.
            ColumnDefinition[] columnDefs = new[]
            {
                new ColumnDefinition("usergroupnum", DataType.Integer) { Property = "_usergroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("userprivilege0", DataType.Integer) { Property = "_userprivilege0", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("userprivilege1", DataType.Integer) { Property = "_userprivilege1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

            // The only index reaches usergroupnum through columnDefs[0], so reordering the array
            // changes what it covers. It sets no IsUnique, unlike the medservice indexes.
            IndexDefinition[] indexDefs = new[]
            {
                new IndexDefinition("medrecprivs1", new[] { columnDefs[0] }, DbSpace.Data) { },
			};

			return new TableDefinition("medrecprivs", columnDefs, indexDefs, DbSpace.Data, typeof(medrecprivs), "dranerel");

		}
		#endregion
	}
}
