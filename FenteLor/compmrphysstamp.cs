/*
 * Maps a two-column table, compmrphysstamp, holding usernum and itemnum, onto a DataObject. It
 * follows the same pattern as the other table classes: setters go through setFieldIfDifferent,
 * Columns builds handles against the static _tableDef, and InitializeColumns binds the backing
 * fields to those handles. Neither column is marked as primary, and the table declares no indexes.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[System.Serializable()]
	public sealed class compmrphysstamp : DataObject
	{
		#region Table Definition

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Both setters pass the column name string, which must match ColumnNames and initTableDef.
		/// </summary>
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				base.setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}
		public long itemnum
		{
			get
			{
				return _itemnum;
			}
			set
			{
				base.setFieldIfDifferent(ref _itemnum, value, "itemnum");
			}
		}

		#endregion

		#region Table Definition

		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef triggers the outer type's static initializer, so the definition
			/// exists before these handles are created.
			/// </summary>
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, ITEMNUM });
		}

		public static class ColumnNames
		{
			public const string USERNUM = "usernum";
			public const string ITEMNUM = "itemnum";
		}

		#endregion

		#region Instance Variables

		private long _usernum;
		private long _itemnum;

		#endregion

		#region Constructors and Static Factories

		public compmrphysstamp()
		{
		}

		#endregion

		#region Table Fields

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(compmrphysstamp).Name;
				return _tableName;
			}
		}

		#endregion

		#region Table Initialization

		/// <summary>
		/// Binds each backing field by ref to its handle, in the same order as initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			});
		}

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
			// Both definitions leave IsPrimary false, so the definition names no primary key
			// column.
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[2] {
				new ColumnDefinition("usernum", DataType.Integer){
					Property = "_usernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("itemnum", DataType.Integer){
					Property = "_itemnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
			};
			// An empty array: the table is defined with no indexes.
			IndexDefinition[] indexDefinitions = new IndexDefinition[0] {
			};
			return new TableDefinition("compmrphysstamp", columnDefinitions, indexDefinitions, DbSpace.Data, typeof(compmrphysstamp), "dranerel");
		}

		#endregion
	}
}
