/*
 * Maps the referenceitem table, which has five integer columns, onto a data object whose setters
 * store into private fields. Loading the type runs initTableDef once to build a static table
 * definition with a two-column primary key. The nested Columns class then creates its column
 * objects against that definition, and InitializeColumns binds each column to its field by
 * reference. Field names appear again as Property strings in the definition, and column names
 * appear in Columns, ColumnNames and initTableDef, so adding or renaming a column means editing
 * every one of those places.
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
	/// A reference row links a packet instance to an item; the pair is the primary key, so an item
	/// appears once per packet instance.
	/// </summary>
	[Serializable]
	public sealed class referenceitem : DataObject
	{
		private long _packetinstancenum = default;

		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		public long packetinstancenum
		{
			get => _packetinstancenum;
			set => setFieldIfDifferent (ref _packetinstancenum, value);
		}

		private long _itemnum = default;

		public long itemnum
		{
			get => _itemnum;
			set => setFieldIfDifferent (ref _itemnum, value);
		}

		private long _refitemflags = default;

		public long refitemflags
		{
			get => _refitemflags;
			set => setFieldIfDifferent (ref _refitemflags, value);
		}

		private long _refitemstatus = default;

		public long refitemstatus
		{
			get => _refitemstatus;
			set => setFieldIfDifferent (ref _refitemstatus, value);
		}

		private long _refitemseq = default;

		public long refitemseq
		{
			get => _refitemseq;
			set => setFieldIfDifferent (ref _refitemseq, value);
		}

		/// <summary>
		/// Computed once and then cached; nameof gives "referenceitem", matching the table name
		/// string in initTableDef.
		/// </summary>
		public static string TableName => ( _tableName ?? ( _tableName = nameof(referenceitem) ) );

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => 
			{
				// Each field is paired with the column whose definition names that field in
				// Property, in the same order as the definition's column array.
				objectMapper.MapColumn(ref _packetinstancenum, Columns.PACKETINSTANCENUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _refitemflags, Columns.REFITEMFLAGS);
				objectMapper.MapColumn(ref _refitemstatus, Columns.REFITEMSTATUS);
				objectMapper.MapColumn(ref _refitemseq, Columns.REFITEMSEQ);
			});
		}

		public static class Columns
		{
			public static readonly IntegerColumn PACKETINSTANCENUM = DatabaseColumn.Create<IntegerColumn>("packetinstancenum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn REFITEMFLAGS = DatabaseColumn.Create<IntegerColumn>("refitemflags", _tableDef);
			public static readonly IntegerColumn REFITEMSTATUS = DatabaseColumn.Create<IntegerColumn>("refitemstatus", _tableDef);
			public static readonly IntegerColumn REFITEMSEQ = DatabaseColumn.Create<IntegerColumn>("refitemseq", _tableDef);
			/// <summary>
			/// All lists the five columns in definition order, with the two key columns first.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PACKETINSTANCENUM, ITEMNUM, REFITEMFLAGS, REFITEMSTATUS, REFITEMSEQ });
		}

		public static class ColumnNames
		{
			public const string PACKETINSTANCENUM = "packetinstancenum";
			public const string ITEMNUM = "itemnum";
			public const string REFITEMFLAGS = "refitemflags";
			public const string REFITEMSTATUS = "refitemstatus";
			public const string REFITEMSEQ = "refitemseq";
		}

		#region Unischema

		/// <summary>
		/// Set during static initialization before Columns first reads it, because reading this
		/// field from Columns runs the outer type's initializer if it has not run yet.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

		/// <summary>
		/// Empty, so calling it has no effect for this table.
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
		/// Flags, status and sequence are plain integers with no check here on their range or
		/// meaning.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Both packetinstancenum and itemnum carry IsPrimary, so the key is the pair: item 7
			// may appear in packet instances 1 and 2, but a second row for instance 1 and item 7
			// breaks the key.
			var packetinstancenumCol = new ColumnDefinition("packetinstancenum", Meldanix.Data.DataType.INTEGER) { Property = "_packetinstancenum", IsPrimary = true };
			var itemnumCol = new ColumnDefinition("itemnum", Meldanix.Data.DataType.INTEGER) { Property = "_itemnum", IsPrimary = true };
			var refitemflagsCol = new ColumnDefinition("refitemflags", Meldanix.Data.DataType.INTEGER) { Property = "_refitemflags" };
			var refitemstatusCol = new ColumnDefinition("refitemstatus", Meldanix.Data.DataType.INTEGER) { Property = "_refitemstatus" };
			var refitemseqCol = new ColumnDefinition("refitemseq", Meldanix.Data.DataType.INTEGER) { Property = "_refitemseq" };

			// No secondary indexes are declared, and the table goes in the default space, so
			// queries that do not filter on packetinstancenum and itemnum have no index to use.
			return new TableDefinition("referenceitem", new ColumnDefinition[] { packetinstancenumCol, itemnumCol, refitemflagsCol, refitemstatusCol, refitemseqCol }, new IndexDefinition[0], DbSpace.Default, typeof(referenceitem), "dranerel");
		}

        public referenceitem()
		{
			
		}

        #endregion
	}
}
