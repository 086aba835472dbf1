/*
 * Maps rows of the mrattachmentitem table, holding an itemnum and a forceattachment value, onto a
 * serializable DataObject. initTableDef describes the two numeric columns and a single index,
 * once, at type initialization. The Columns constants and GetTableDefinition share that
 * definition. Setters go through setFieldIfDifferent, and InitializeColumns binds the fields for
 * the mapper. No primary key or key generation is defined.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[System.Serializable()]
	public sealed class mrattachmentitem : DataObject
	{

		#region Fields
		private long _itemnum;
		private long _forceattachment;
		/// <summary>
		/// Created by initTableDef when the type initializes and read by Columns during its own
		/// initialization; initTableDef must not reach back into Columns.
		/// </summary>
		[System.NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		#endregion

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long itemnum
		{
			get
			{
				return this._itemnum;
			}
			set
			{
				setFieldIfDifferent(ref this._itemnum, value, "itemnum");
			}
		}
		public long forceattachment
		{
			get
			{
				return this._forceattachment;
			}
			set
			{
				// Routed through setFieldIfDifferent with the column name, which must match
				// ColumnNames.FORCEATTACHMENT.
				setFieldIfDifferent(ref this._forceattachment, value, "forceattachment");
			}
		}

		#region Statics
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(mrattachmentitem).Name;
				}
				return _tableName;
			}
		}
		#endregion
		#region Columns

		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn FORCEATTACHMENT = DatabaseColumn.Create<IntegerColumn>("forceattachment", _tableDef);
			/// <summary>
			/// Must remain after ITEMNUM and FORCEATTACHMENT so both are already set when All is
			/// built.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(DatabaseColumn.ConvertToEnumerable(ITEMNUM, FORCEATTACHMENT));
		}
		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string FORCEATTACHMENT = "forceattachment";
		}
		#endregion


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				// The mapper gets the field by reference, not the property, so mapped values skip
				// setFieldIfDifferent.
				objectMapper.MapColumn(ref _forceattachment, Columns.FORCEATTACHMENT);
			});
		}


		/// <summary>
		/// Empty: this table has no primary column, and both MaxNumKey values are 0.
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

		static internal TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[2];
			columns[0] = new ColumnDefinition("itemnum", DataType.Number);
			columns[0].Property = "_itemnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("forceattachment", DataType.Number);
			// The field name is held as a string; renaming _forceattachment requires changing this
			// as well.
			columns[1].Property = "_forceattachment";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			// Only one index, on itemnum (columns[0]); forceattachment has none, so queries
			// filtering only on it cannot use an index from this definition.
			IndexDefinition[] indexes = new IndexDefinition[1];
			indexes[0] = new IndexDefinition("mrattachmentitem1", new ColumnDefinition[] { columns[0] }, DbSpace.Data);

			return new TableDefinition("mrattachmentitem", columns, indexes, DbSpace.Data, typeof(mrattachmentitem), "dranerel");
		}
	}
}
