/*
 * Maps one row of the m2wdispurlwebpart table: a web part number, a primary URL of up to 255
 * characters and a flags value. A static TableDefinition built once by initTableDef backs Columns
 * and InitializeColumns. No column is primary and SetMaxnumKey does nothing, so callers must
 * supply webpartnum themselves.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// Represents the primary URLs for web parts
	/// </summary>
	[Serializable()]
	public sealed class m2wdispurlwebpart : DataObject
	{
		#region "Constructors"
		
		/// <summary>
		/// Shared by every instance and read by the nested Columns class.
		/// </summary>
		[NonSerialized()]     
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
				return _tableDef;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="m2wdispurlwebpart" /> class.
		/// </summary>
		public m2wdispurlwebpart()
			: base()
		{
		}
		#endregion
		
		#region "Properties"
		
		private long _webpartnum;
		private string _primaryurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The flags value is stored as a plain integer column, and this class gives no meaning to
		/// its bits.
		/// </summary>
		private long _flags;
		private static string _tableName;
		
		/// <summary>
		/// Key associated with the record / object.
		/// </summary>
		public long webpartnum
		{
			get { return _webpartnum; }
			set { setFieldIfDifferent(ref _webpartnum, value, "webpartnum"); }
		}
		public string primaryurl
		{
			get { return _primaryurl; }
			set { setFieldIfDifferent(ref _primaryurl, value, "primaryurl"); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		#endregion "Properties"
                
		/// <summary>
		/// Caches the class name, which equals the table name literal only while the class is not
		/// renamed.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(m2wdispurlwebpart).Name;
				}
				return _tableName;
			}
		}
        
		public static class ColumnNames
		{
			public const string WEBPARTNUM = "webpartnum";
			public const string PRIMARYURL = "primaryurl";
			public const string FLAGS = "flags";
		}

		public static class Columns
		{
			public static readonly IntegerColumn WEBPARTNUM = DatabaseColumn.Create<IntegerColumn>("webpartnum", m2wdispurlwebpart._tableDef);
			public static readonly CharColumn PRIMARYURL = DatabaseColumn.Create<CharColumn>("primaryurl", m2wdispurlwebpart._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", m2wdispurlwebpart._tableDef);

			/// Represents all columns
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { WEBPARTNUM, PRIMARYURL, FLAGS });
		}

		/// <summary>
		/// The three fields are mapped by ref and bypass the property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref this._webpartnum, m2wdispurlwebpart.Columns.WEBPARTNUM);
				objectMapper.MapColumn(ref this._primaryurl, m2wdispurlwebpart.Columns.PRIMARYURL);
				objectMapper.MapColumn(ref this._flags, m2wdispurlwebpart.Columns.FLAGS);
			});
		}

		/// <summary>
		/// Empty because webpartnum is not a primary column, so no key is generated here.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;

		internal static TableDefinition initTableDef() {
			var columns = new ColumnDefinition[] {
				new ColumnDefinition("webpartnum", Meldanix.Data.DataType.INTEGER) { Property = "_webpartnum", IsPrimary = false, IsIdentity = false },
				new ColumnDefinition("primaryurl", Meldanix.Data.DataType.CHAR, 255) { Property = "_primaryurl", IsPrimary = false, IsIdentity = false },
				new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false }
			};
			// The index on columns[0], webpartnum, is not marked unique, so one web part number
			// can appear in more than one row.
			var indexes = new IndexDefinition[] {
				new IndexDefinition("m2wdispurlwebpart1", new ColumnDefinition[] { columns[0] }, DbSpace.MELDANIX_INDEXES)
			};
			return new TableDefinition("m2wdispurlwebpart", columns, indexes, DbSpace.MELDANIX_INDEXES, typeof(m2wdispurlwebpart), "dranerel");
		}
	}
}
