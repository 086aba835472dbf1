/*
 * Maps the chartdfcytypexreason table in the System database space, where each row pairs a
 * dfcytypenum with a reasonmnemonic of up to 30 characters. It uses the same pattern as the other
 * data objects: a static table definition, typed column handles bound to it, and a map action that
 * links those handles to the backing fields. Neither column is primary or carries a MaxNumKey, so
 * rows are stored with whatever dfcytypenum the caller assigns.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class chartdfcytypexreason : DataObject
	{
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public static class ColumnNames
		{
			public const string DFCYTYPENUM = "dfcytypenum";
			public const string REASONMNEMONIC = "reasonmnemonic";
		}

		/// <summary>
		/// Reading _tableDef here runs the outer type's static initializers first, so both handles
		/// bind to a finished definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn DFCYTYPENUM = DatabaseColumn.Create<IntegerColumn>("dfcytypenum", _tableDef);
			public static readonly CharColumn REASONMNEMONIC = DatabaseColumn.Create<CharColumn>("reasonmnemonic", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DFCYTYPENUM, REASONMNEMONIC });
		}

		#region Data Members

		private long _dfcytypenum;
		public long dfcytypenum
		{
			get { return _dfcytypenum; }
			set { this.setFieldIfDifferent(ref this._dfcytypenum, value, "dfcytypenum"); }
		}

		/// <summary>
		/// The string starts at the shared default string in Common.Default until a value is
		/// assigned or loaded.
		/// </summary>
		private string _reasonmnemonic = Common.Default.ONBASE_DEFAULT_STRING;
		public string reasonmnemonic
		{
			get { return _reasonmnemonic; }
			set { this.setFieldIfDifferent(ref this._reasonmnemonic, value, "reasonmnemonic"); }
		}

		#endregion
		private static string _tableName;
		/// <summary>
		/// Gets the dynamic data service table
		/// </summary>
		/// <value>The name of the dataservice</value>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(chartdfcytypexreason).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Gets the table definition this object maps to.
		/// </summary>
		/// <returns>The table definition.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return chartdfcytypexreason._tableDef;
		}

		/// <summary>
		/// Initializes the objects column definitions.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The long field pairs with the IntegerColumn handle and the string field with the
			// CharColumn handle. Both are passed by ref, so loading bypasses the setters.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _dfcytypenum, Columns.DFCYTYPENUM);
				objectMapper.MapColumn(ref _reasonmnemonic, Columns.REASONMNEMONIC);
			});
		}

        #region MaxNum Key Handling

        /// <summary>
        /// Sets the MaxNum key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Gets a value indicating whether to use non standard key generation
        /// </summary>
        /// <value>True to use the non-standard path</value>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
				return false;
            }
        }

        #endregion


		#region Constructors

		public chartdfcytypexreason()
		{
		}

		#endregion

		/// <summary>
		/// Both columns have IsPrimary false and MaxNumKey 0, which matches the empty SetMaxnumKey:
		/// no key is generated for this table.
		/// </summary>
		internal static new TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("dfcytypenum", DataType.Integer) { Property = "_dfcytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("reasonmnemonic", DataType.Char, 30) { Property = "_reasonmnemonic", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			// The only index covers dfcytypenum alone and is not marked unique, so several reason
			// rows may share one dfcytypenum. columns[0] refers to an array position, not a name.
			IndexDefinition[] indeces = new IndexDefinition[]
			{
				new IndexDefinition("chartdfcytypexreason1", new ColumnDefinition[] { columns[0] }, DbSpace.System),
			};

			// Unlike the chart tables, both the table and its index are placed in DbSpace.System.
			return new TableDefinition("chartdfcytypexreason", columns, indeces, DbSpace.System, typeof(chartdfcytypexreason), "dranerel");
		}
	}
}
