/*
 * Describes the recipparseflds table as a DataObject with four private backing fields, each
 * exposed by a property whose setter passes the field by reference to setFieldIfDifferent. The
 * static initializer builds _tableDef once through initTableDef, and the nested Columns objects
 * are created against that definition. For that reason the column names in initTableDef, Columns
 * and ColumnNames must stay identical. InitializeColumns ties each backing field to its Columns
 * entry by reference.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using FenteLor;
using FenteLor.Common;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class recipparseflds : DataObject
	{
		private long _parsefilenum = default;

		/// <summary>
		/// Returns the single static definition shared by every instance.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		public long parsefilenum
		{
			get => _parsefilenum;
			set => setFieldIfDifferent (ref _parsefilenum, value);
		}

		private long _keytypenum = default;

		public long keytypenum
		{
			get => _keytypenum;
			set => setFieldIfDifferent (ref _keytypenum, value);
		}

		private long _ordernum = default;

		public long ordernum
		{
			get => _ordernum;
			set => setFieldIfDifferent (ref _ordernum, value);
		}

		/// <summary>
		/// Starts from the shared default string constant rather than null; the numeric fields
		/// start at zero.
		/// </summary>
		private string _defaultvalue = Common.Default.ONBASE_DEFAULT_STRING;

		public string defaultvalue
		{
			get => _defaultvalue;
			set => setFieldIfDifferent (ref _defaultvalue, value);
		}

		/// <summary>
		/// Computed on first read and cached; nameof yields "recipparseflds", the same name passed
		/// to TableDefinition in initTableDef.
		/// </summary>
		public static string TableName => ( _tableName ?? ( _tableName = nameof(recipparseflds) ) );

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Hands a delegate to the builder instead of mapping here. Each ref gives the mapper
			// the backing field itself, so values written through it do not pass through the
			// property setters.
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _ordernum, Columns.ORDERNUM);
				objectMapper.MapColumn(ref _defaultvalue, Columns.DEFAULTVALUE);
			});
		}

		public static class Columns
		{
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly IntegerColumn ORDERNUM = DatabaseColumn.Create<IntegerColumn>("ordernum", _tableDef);
			public static readonly CharColumn DEFAULTVALUE = DatabaseColumn.Create<CharColumn>("defaultvalue", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PARSEFILENUM, KEYTYPENUM, ORDERNUM, DEFAULTVALUE });
		}

		public static class ColumnNames
		{
			public const string PARSEFILENUM = "parsefilenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string ORDERNUM = "ordernum";
			public const string DEFAULTVALUE = "defaultvalue";
		}

		#region Unischema

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}


		internal static TableDefinition initTableDef()
		{
			// parsefilenum and keytypenum together form the primary key, while ordernum and
			// defaultvalue are plain columns. The Property string names the private backing field,
			// so renaming a field means updating this string too.
			var parsefilenumCol = new ColumnDefinition("parsefilenum", Meldanix.Data.DataType.INTEGER) { Property = "_parsefilenum", IsPrimary = true };
			var keytypenumCol = new ColumnDefinition("keytypenum", Meldanix.Data.DataType.INTEGER) { Property = "_keytypenum", IsPrimary = true };
			var ordernumCol = new ColumnDefinition("ordernum", Meldanix.Data.DataType.INTEGER) { Property = "_ordernum" };
			var defaultvalueCol = new ColumnDefinition("defaultvalue", Meldanix.Data.DataType.CHAR, 255) { Property = "_defaultvalue" };

			// The index pairs parsefilenum with ordernum rather than with keytypenum, so it orders
			// rows by file and position instead of following the key.
			var recipparseflds1Index = new IndexDefinition("recipparseflds1", new ColumnDefinition[] { parsefilenumCol, ordernumCol }, DbSpace.Index1);

			return new TableDefinition("recipparseflds", new ColumnDefinition[] { parsefilenumCol, keytypenumCol, ordernumCol, defaultvalueCol }, new IndexDefinition[] { recipparseflds1Index }, DbSpace.Index1, typeof(recipparseflds), "dranerel");
		}

        public recipparseflds()
		{
			
		}

        #endregion
	}
}
