/*
 * Maps the exportxusergroup table, pairing a formatnum with a usergroupnum, and both columns
 * together form the primary key. One formatnum can therefore be linked to many user group numbers,
 * but each pair occurs once. An extra index on formatnum alone covers listing the groups of one
 * format. The static definition from initTableDef feeds the Columns handles and
 * GetTableDefinition, and InitializeColumns binds both fields by ref.
 */
using Meldanix.Data;
using System;
namespace FenteLor {
	[Serializable]
	public sealed class exportxusergroup : DataObject {

		public static class Columns {
			public static readonly IntegerColumn FORMATNUM = DatabaseColumn.Create<IntegerColumn>("formatnum", _tableDef);
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {FORMATNUM, USERGROUPNUM});
		}

		public static class ColumnNames {
			public const string FORMATNUM = "formatnum";
			public const string USERGROUPNUM = "usergroupnum";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private long _formatnum;
		private long _usergroupnum;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		
		public exportxusergroup() {
		}

		/// <summary>
		/// Both properties are key columns, so a change to either moves the object to a different
		/// row identity.
		/// </summary>
		public Int64 formatnum {
			get { return _formatnum; }
			set { setFieldIfDifferent(ref _formatnum, value, "formatnum"); }
		}
		public Int64 usergroupnum {
			get { return _usergroupnum; }
			set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
		}

		public static string TableName {
			get {
				if (_tableName == null) {
					// Caches "exportxusergroup", matching the table name given in initTableDef.
					_tableName = typeof(exportxusergroup).Name;
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _formatnum, Columns.FORMATNUM);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
			});
		}
		/// <summary>
		/// Empty override, in line with MaxNumKey 0 on both columns.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		public override bool UseNonStandardKeyGeneration { get { return false; }}

		internal static TableDefinition initTableDef() {
			ColumnDefinition exportxusergroup_formatnum = new ColumnDefinition("formatnum", Meldanix.Data.DataType.Integer, null) {Property = "_formatnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
			// Example: (3, 5) and (4, 5) are separate rows, since uniqueness applies to the pair
			// rather than to usergroupnum alone.
			ColumnDefinition exportxusergroup_usergroupnum = new ColumnDefinition("usergroupnum", Meldanix.Data.DataType.Integer, null) {Property = "_usergroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
			// Index on formatnum only, so searches by usergroupnum alone have no secondary index
			// here.
			IndexDefinition exportxusergroup_exportxusergroup1 = new IndexDefinition("exportxusergroup1", new ColumnDefinition[] {exportxusergroup_formatnum}, DbSpace.Standard);
			return new TableDefinition("exportxusergroup", new ColumnDefinition[] { exportxusergroup_formatnum, exportxusergroup_usergroupnum }, new IndexDefinition[] { exportxusergroup_exportxusergroup1 }, DbSpace.Standard, typeof(exportxusergroup), "dranerel");
		}
	}
}
