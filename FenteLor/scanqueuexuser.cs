/*
 * Holds one row of the scanqueuexuser table with three integer columns, using the same DataObject
 * pattern as the other tables here: a static TableDefinition built once by initTableDef, typed
 * column handles created against it, setters routed through the base class, and a map action that
 * binds the fields to their columns. The key is the pair queuenum and usernum.
 */
using System.IO;
using System;
using System.Xml.Serialization;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using Meldanix.ADCU;

namespace FenteLor
{
	[Serializable()]
	public sealed class scanqueuexuser : DataObject
	{
		#region Table Schema Information
		#region Table Definition Variables
		/// <summary>
		/// Backing fields; their names appear again as Property strings in initTableDef and must
		/// stay in step with them.
		/// </summary>
		private long _queuenum;
		private long _usernum;
		private long _qapercent;
		#endregion

		/// <summary>
		/// Returns the table definition to use with this data object instance
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		#region Table Schema
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn QAPERCENT = DatabaseColumn.Create<IntegerColumn>("qapercent", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ QUEUENUM,USERNUM,QAPERCENT });
		}
		
		public static class ColumnNames
		{
			public const string QUEUENUM = "queuenum";
			public const string USERNUM = "usernum";
			public const string QAPERCENT = "qapercent";
		}
		#endregion
		
		#region Actual Table Data
		public long queuenum
		{
			get { return _queuenum; }
			set { setFieldIfDifferent<long>(ref _queuenum, value, nameof(queuenum)); }
		}
		
		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent<long>(ref _usernum, value, nameof(usernum)); }
		}
		
		/// <summary>
		/// qapercent is a plain long; nothing in this class limits it to a range.
		/// </summary>
		public long qapercent
		{
			get { return _qapercent; }
			set { setFieldIfDifferent<long>(ref _qapercent, value, nameof(qapercent)); }
		}
		#endregion
		#endregion

		#region Table Attributes
		private static string _tableName = null;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Yields "scanqueuexuser", which matches the table name literal in
					// initTableDef only as long as the class keeps its name.
					_tableName = typeof(scanqueuexuser).Name;
				}
				return _tableName;
			}
		}
		#endregion

		/// <summary>
		/// Field-to-column bindings, in the same order as the column definitions and Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _qapercent, Columns.QAPERCENT);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{ }

		#region Table Data Management
		public override bool UseNonStandardKeyGeneration => false;
		
		/// <summary>
		///	Initializes the table definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// queuenum and usernum are both IsPrimary and form a two-column key; qapercent is the
			// only non-key column.
			var _cols = new ColumnDefinition[]
			{
					new ColumnDefinition("queuenum", DataType.Integer )
					{
						Property = "_queuenum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("usernum", DataType.Integer )
					{
						Property = "_usernum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("qapercent", DataType.Integer )
					{
						Property = "_qapercent",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}
			};

			// scanqueuexuser1 covers _cols[0] and _cols[1], that is queuenum then usernum, the
			// same two columns as the key; it is placed in DbSpace.Data.
			var _idx = new IndexDefinition [] 
			{
				new IndexDefinition("scanqueuexuser1", new ColumnDefinition[] {_cols[0], _cols[1]}, DbSpace.Data)
				{
				}
			};

			return new TableDefinition("scanqueuexuser", _cols, _idx, DbSpace.Data, typeof(scanqueuexuser), "dranerel");
		}
		
		#endregion

	}
}
