/*
 * Maps the hl7sendqueue table, whose rows hold only an hl7lognum, onto a serializable DataObject.
 * The static definition from initTableDef feeds GetTableDefinition, the Columns handles and the
 * single field mapping.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
	[Serializable]
	public sealed class hl7sendqueue : DataObject {
		private long _hl7lognum;
		public hl7sendqueue() {}

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		public long hl7lognum {
			get { return _hl7lognum; }
			set { setFieldIfDifferent(ref _hl7lognum, value, "hl7lognum"); }
		}

		/// <summary>
		/// Lazily cached; typeof(hl7sendqueue).Name yields "hl7sendqueue", which matches the table
		/// name passed to TableDefinition.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(hl7sendqueue).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _hl7lognum, Columns.HL7LOGNUM);
			});
		}
		/// <summary>
		/// Left empty because hl7lognum is not primary and has MaxNumKey 0, so there is no key to
		/// generate.
		/// </summary>
		public override void SetMaxnumKey (string dataSourceName) {
		}

		public override bool UseNonStandardKeyGeneration {
			get{
				return false;
			}
		}

		internal static TableDefinition initTableDef(){
				ColumnDefinition columndef_hl7lognum = new ColumnDefinition("hl7lognum", DataType.Int);
				columndef_hl7lognum.Property = "_hl7lognum";
				columndef_hl7lognum.IsPrimary = false;
				columndef_hl7lognum.IsIdentity = false;
				columndef_hl7lognum.MaxNumKey = 0;
				// The table has one column, no indexes and no primary key, so nothing in this
				// definition marks hl7lognum as unique.
				return new TableDefinition("hl7sendqueue", new ColumnDefinition[] {
					columndef_hl7lognum }, 
					new IndexDefinition[] { }, DbSpace.Data, typeof(hl7sendqueue), "dranerel");
			}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		#region "MetaData"
		public static class Columns
		{
			/// <summary>
			/// Created from the name and _tableDef, so this string repeats the column name in
			/// initTableDef.
			/// </summary>
			public static readonly IntegerColumn HL7LOGNUM = DatabaseColumn.Create<IntegerColumn>("hl7lognum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HL7LOGNUM });
		}
		public static class ColumnNames
		{
			public const string HL7LOGNUM = "hl7lognum";
		}
		#endregion
	}
}//End of namespace
