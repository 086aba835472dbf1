/*
 * Describes the registereddevices table as a DataObject with three columns: rdproduct, macaddress
 * and flags. Its definition is built once in the static initializer and reused by every instance
 * and by the nested Columns objects. The map set up in InitializeColumns binds each backing field
 * to its column by reference.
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
	public sealed class registereddevices : DataObject
	{
		private long _rdproduct = default;

		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		public long rdproduct
		{
			get => _rdproduct;
			set => setFieldIfDifferent (ref _rdproduct, value);
		}

		private string _macaddress = Common.Default.ONBASE_DEFAULT_STRING;

		public string macaddress
		{
			get => _macaddress;
			set => setFieldIfDifferent (ref _macaddress, value);
		}

		private long _flags = default;

		public long flags
		{
			get => _flags;
			set => setFieldIfDifferent (ref _flags, value);
		}

		/// <summary>
		/// Cached after the first read; nameof gives the same string as the table name used in
		/// initTableDef.
		/// </summary>
		public static string TableName => ( _tableName ?? ( _tableName = nameof(registereddevices) ) );

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _rdproduct, Columns.RDPRODUCT);
				objectMapper.MapColumn(ref _macaddress, Columns.MACADDRESS);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		public static class Columns
		{
			public static readonly IntegerColumn RDPRODUCT = DatabaseColumn.Create<IntegerColumn>("rdproduct", _tableDef);
			public static readonly CharColumn MACADDRESS = DatabaseColumn.Create<CharColumn>("macaddress", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RDPRODUCT, MACADDRESS, FLAGS });
		}

		public static class ColumnNames
		{
			public const string RDPRODUCT = "rdproduct";
			public const string MACADDRESS = "macaddress";
			public const string FLAGS = "flags";
		}

		#region Unischema

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

		/// <summary>
		/// Empty override, so calling it on this type changes nothing.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Always reports false for this type.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}


		internal static TableDefinition initTableDef()
		{
			// No column here sets IsPrimary, and the definition passes an empty index array, so
			// the table declares neither a key nor an index.
			var rdproductCol = new ColumnDefinition("rdproduct", Meldanix.Data.DataType.INTEGER) { Property = "_rdproduct" };
			// macaddress is a CHAR column of length 12; Columns.MACADDRESS maps it as a CharColumn
			// onto the string field.
			var macaddressCol = new ColumnDefinition("macaddress", Meldanix.Data.DataType.CHAR, 12) { Property = "_macaddress" };
			var flagsCol = new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER) { Property = "_flags" };

			return new TableDefinition("registereddevices", new ColumnDefinition[] { rdproductCol, macaddressCol, flagsCol }, new IndexDefinition[0], DbSpace.Index1, typeof(registereddevices), "dranerel");
		}

        public registereddevices()
		{
			
		}

        #endregion
	}
}
