/*
 * Describes one stored text row, a numeric key plus a long text value, as a persistable data
 * object. A static table definition from initTableDef backs the Columns entries, the properties
 * route changes through setFieldIfDifferent, and a map action binds the two backing fields by
 * reference. SetMaxnumKey assigns a generated legacy key only while fctextnum is still zero.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
	/// <summary>
	/// *** Data Object Class ***
	/// 
	/// </summary>
	[Serializable]
	public sealed class fcmtextistory: DataObject
	{
		#region Constructor/Member variables
		public fcmtextistory() {}
		
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _fctextnum;
		
		private string _entitytext = Default.ONBASE_DEFAULT_STRING;
		
		private static string _tableName;
		#endregion
		
		#region Column Definitions
		public static class Columns
		{
			public static readonly IntegerColumn FCTEXTNUM = DatabaseColumn.Create<IntegerColumn>("fctextnum", _tableDef);
			/// <summary>
			/// Declared as a VarcharColumn, unlike a fixed-size character column, matching the
			/// DataType.String definition of up to 64000 characters in initTableDef.
			/// </summary>
			public static readonly VarcharColumn ENTITYTEXT = DatabaseColumn.Create<VarcharColumn>("entitytext", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FCTEXTNUM, ENTITYTEXT });
		}

		public static class ColumnNames
		{
			public const string FCTEXTNUM = "fctextnum";
			public const string ENTITYTEXT = "entitytext";
		}
		#endregion

		#region Methods
		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		public long fctextnum { 
			get { return _fctextnum; } 
			set { setFieldIfDifferent(ref _fctextnum, value, nameof(fctextnum)); }
		}
		
		public string entitytext { 
			get { return _entitytext; } 
			set { setFieldIfDifferent(ref _entitytext, value, nameof(entitytext)); }
		}

		/// <summary>
		/// Returns the class name "fcmtextistory", the same string given as the table name in
		/// initTableDef.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(fcmtextistory).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Helpers		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _fctextnum, Columns.FCTEXTNUM);
				objectMapper.MapColumn(ref _entitytext, Columns.ENTITYTEXT);
				
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A zero fctextnum means no key yet; any non-zero value is kept as is.
			if (fctextnum == 0)
				fctextnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCTextNum);

		}
		
		public override bool UseNonStandardKeyGeneration 
		{
			get { return false; }
		}

		#endregion
		#region Initialization
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[2];
			cols[0] = new ColumnDefinition("fctextnum", DataType.TinyInt);
			cols[0].Property = "_fctextnum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 639;
			// The 64000 length is what the table declares for the text; the entitytext setter does
			// not trim longer values.
			cols[1] = new ColumnDefinition("entitytext", DataType.String, 64000);
			cols[1].Property = "_entitytext";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;

			// A single unique index on the primary key; both it and the table are placed in
			// DbSpace.OB2_RwIndex.
			IndexDefinition[] indexes = new IndexDefinition[1];
			indexes[0] = new IndexDefinition("fcmtextistory1", new ColumnDefinition[] { cols[0] }, DbSpace.OB2_RwIndex);
			indexes[0].IsUnique = true;
			  
			return new TableDefinition("fcmtextistory", cols, indexes, DbSpace.OB2_RwIndex, typeof(fcmtextistory), "dranerel");
		}
		#endregion
	}		// End of class
}			// End of namespace
