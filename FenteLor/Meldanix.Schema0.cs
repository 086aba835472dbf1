/*
 * Maps the recipientxinst table onto a data object with two integer fields, institution and
 * numcopieslic. initTableDef builds the static table definition once, when the type is
 * initialized, and the nested Columns class creates its column objects against that definition.
 * InitializeColumns then binds each column to its backing field by reference. The Property names
 * in the definition, the Columns entries and the ColumnNames constants all repeat the same names
 * and have to change together.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using FenteLor;
using FenteLor.Common;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// One licence row per institution, holding the number of copies licensed to it.
	/// </summary>
	[Serializable]
	public sealed class recipientxinst : DataObject
	{
		private long _institution = default;

		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		public long institution
		{
			get => _institution;
			set => setFieldIfDifferent (ref _institution, value);
		}

		private long _numcopieslic = default;

		public long numcopieslic
		{
			get => _numcopieslic;
			set => setFieldIfDifferent (ref _numcopieslic, value);
		}

		/// <summary>
		/// Computed on first read and then cached; nameof yields "recipientxinst", the same text
		/// passed as the table name in initTableDef.
		/// </summary>
		public static string TableName => ( _tableName ?? ( _tableName = nameof(recipientxinst) ) );

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
				objectMapper.MapColumn(ref _numcopieslic, Columns.NUMCOPIESLIC);
			});
		}

		public static class Columns
		{
			public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
			public static readonly IntegerColumn NUMCOPIESLIC = DatabaseColumn.Create<IntegerColumn>("numcopieslic", _tableDef);
			/// <summary>
			/// All lists the columns in the same order as the definition's column array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { INSTITUTION, NUMCOPIESLIC });
		}

		public static class ColumnNames
		{
			public const string INSTITUTION = "institution";
			public const string NUMCOPIESLIC = "numcopieslic";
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
			// institution is the only column marked primary, so a key is a single institution
			// number.
			var institutionCol = new ColumnDefinition("institution", Meldanix.Data.DataType.INTEGER) { Property = "_institution", IsPrimary = true };
			var numcopieslicCol = new ColumnDefinition("numcopieslic", Meldanix.Data.DataType.INTEGER) { Property = "_numcopieslic" };

			// The unique index on institution matches the single-column primary key, so a second
			// row for the same institution is rejected.
			var recipientxinst1Index = new IndexDefinition("recipientxinst1", new ColumnDefinition[] { institutionCol }, DbSpace.DRANEREL) { IsUnique = true };

			return new TableDefinition("recipientxinst", new ColumnDefinition[] { institutionCol, numcopieslicCol }, new IndexDefinition[] { recipientxinst1Index }, DbSpace.DRANEREL, typeof(recipientxinst), "dranerel");
		}

        public recipientxinst()
		{
			
		}

        #endregion
	}
}
