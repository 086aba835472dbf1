/*
 * Maps the two-column entitykey table, a name of up to 40 characters and an integer value, using
 * the same field, column and mapping pattern as the other DataObjects. The table has no primary
 * key, no indexes and no key generation.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable()]
	public sealed class entitykey : DataObject
	{
		public entitykey()
        {
        }

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Defaults to the shared default string rather than null, like the other string columns.
		/// </summary>
		private string _etkeyname = Common.Default.ONBASE_DEFAULT_STRING;
		public string etkeyname
		{
			get
			{
				return _etkeyname;
			}
			set
			{
				setFieldIfDifferent(ref _etkeyname, value, "etkeyname");
			}
		}

		private long _etkeyvalue;
		public long etkeyvalue
		{
			get
			{
				return _etkeyvalue;
			}
			set
			{
				setFieldIfDifferent(ref _etkeyvalue, value, "etkeyvalue");
			}
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (null == _tableName) _tableName = typeof(entitykey).Name;
				return _tableName;
			}
		}

		public static class ColumnNames
		{
			public const string ETKEYNAME = "etkeyname";

			public const string ETKEYVALUE = "etkeyvalue";

		}

		public static class Columns
		{
			public static readonly CharColumn ETKEYNAME = DatabaseColumn.Create<CharColumn>("etkeyname", entitykey._tableDef);

			public static readonly IntegerColumn ETKEYVALUE = DatabaseColumn.Create<IntegerColumn>("etkeyvalue", entitykey._tableDef);

			/// <summary>
			/// It must stay below ETKEYNAME and ETKEYVALUE, because static initializers run in
			/// textual order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {entitykey.Columns.ETKEYNAME, entitykey.Columns.ETKEYVALUE});

		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _etkeyname, entitykey.Columns.ETKEYNAME);
				objectMapper.MapColumn(ref _etkeyvalue, entitykey.Columns.ETKEYVALUE);
			});
		}

		/// <summary>
		/// Left empty because this table has no primary or generated key, so callers must set both
		/// columns themselves.
		/// </summary>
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

		/// <summary>
		/// Neither column is primary or identity, and the index array is empty. Its table is placed
		/// in DbSpace.Data, where entityitemhistory uses DbSpace.IndexPart.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var p1 = new ColumnDefinition("etkeyname", DataType.Char, 40);
			p1.Property = "_etkeyname";
			p1.IsPrimary = false;
			p1.IsIdentity = false;
			p1.MaxNumKey = 0;
			var p2 = new ColumnDefinition("etkeyvalue", DataType.Integer);
			p2.Property = "_etkeyvalue";
			p2.IsPrimary = false;
			p2.IsIdentity = false;
			p2.MaxNumKey = 0;
			return new TableDefinition("entitykey", new[] { p1, p2 }, new IndexDefinition[0], DbSpace.Data, typeof(entitykey), "dranerel");
		}

	}
}
