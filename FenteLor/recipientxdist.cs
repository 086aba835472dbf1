/*
 * Describes the recipientxdist table as a DataObject with ten columns, each held in a private
 * backing field and exposed by a property that writes through setFieldIfDifferent. initTableDef
 * runs once in the static initializer, and its result is stored in _tableDef. GetTableDefinition
 * returns that result, and every Columns entry is created from it. InitializeColumns then binds
 * each backing field to its Columns entry by reference, in the same order as the definition's
 * column list.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using FenteLor;
using FenteLor.Common;

using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	[Serializable]
	public sealed class recipientxdist : DataObject
	{
		private long _recipientnum = default;

		/// <summary>
		/// Every instance returns the same static definition, which exists before any instance
		/// because _tableDef is set by a static field initializer.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		public long recipientnum
		{
			get => _recipientnum;
			set => setFieldIfDifferent (ref _recipientnum, value);
		}

		private long _distprocessnum = default;

		public long distprocessnum
		{
			get => _distprocessnum;
			set => setFieldIfDifferent (ref _distprocessnum, value);
		}

		/// <summary>
		/// String fields start from the shared default string instead of null; numeric fields start
		/// at zero.
		/// </summary>
		private string _idkeywords = Common.Default.ONBASE_DEFAULT_STRING;

		public string idkeywords
		{
			get => _idkeywords;
			set => setFieldIfDifferent (ref _idkeywords, value);
		}

		private long _distributionflags = default;

		public long distributionflags
		{
			get => _distributionflags;
			set => setFieldIfDifferent (ref _distributionflags, value);
		}

		private long _numbercopies = default;

		public long numbercopies
		{
			get => _numbercopies;
			set => setFieldIfDifferent (ref _numbercopies, value);
		}

		private long _stmtdelivinfonum = default;

		public long stmtdelivinfonum
		{
			get => _stmtdelivinfonum;
			set => setFieldIfDifferent (ref _stmtdelivinfonum, value);
		}

		private long _processclassnum = default;

		public long processclassnum
		{
			get => _processclassnum;
			set => setFieldIfDifferent (ref _processclassnum, value);
		}

		private string _customerid = Common.Default.ONBASE_DEFAULT_STRING;

		public string customerid
		{
			get => _customerid;
			set => setFieldIfDifferent (ref _customerid, value);
		}

		private string _sitecode = Common.Default.ONBASE_DEFAULT_STRING;

		public string sitecode
		{
			get => _sitecode;
			set => setFieldIfDifferent (ref _sitecode, value);
		}

		private long _accounts = default;

		public long accounts
		{
			get => _accounts;
			set => setFieldIfDifferent (ref _accounts, value);
		}

		/// <summary>
		/// Lazily caches nameof(recipientxdist), which matches the "recipientxdist" name in
		/// initTableDef; two concurrent first reads would both store the same string.
		/// </summary>
		public static string TableName => ( _tableName ?? ( _tableName = nameof(recipientxdist) ) );

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate is handed to the builder rather than run here. Because each field is
			// passed by ref, values the mapper stores land directly in the backing fields without
			// going through the setters.
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _recipientnum, Columns.RECIPIENTNUM);
				objectMapper.MapColumn(ref _distprocessnum, Columns.DISTPROCESSNUM);
				objectMapper.MapColumn(ref _idkeywords, Columns.IDKEYWORDS);
				objectMapper.MapColumn(ref _distributionflags, Columns.DISTRIBUTIONFLAGS);
				objectMapper.MapColumn(ref _numbercopies, Columns.NUMBERCOPIES);
				objectMapper.MapColumn(ref _stmtdelivinfonum, Columns.STMTDELIVINFONUM);
				objectMapper.MapColumn(ref _processclassnum, Columns.PROCESSCLASSNUM);
				objectMapper.MapColumn(ref _customerid, Columns.CUSTOMERID);
				objectMapper.MapColumn(ref _sitecode, Columns.SITECODE);
				objectMapper.MapColumn(ref _accounts, Columns.ACCOUNTS);
			});
		}

		/// <summary>
		/// Each column object is created from _tableDef. Touching Columns first therefore forces
		/// the outer type's static initializer, and initTableDef, to run before these fields are
		/// built.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn RECIPIENTNUM = DatabaseColumn.Create<IntegerColumn>("recipientnum", _tableDef);
			public static readonly IntegerColumn DISTPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("distprocessnum", _tableDef);
			public static readonly CharColumn IDKEYWORDS = DatabaseColumn.Create<CharColumn>("idkeywords", _tableDef);
			public static readonly IntegerColumn DISTRIBUTIONFLAGS = DatabaseColumn.Create<IntegerColumn>("distributionflags", _tableDef);
			public static readonly IntegerColumn NUMBERCOPIES = DatabaseColumn.Create<IntegerColumn>("numbercopies", _tableDef);
			public static readonly IntegerColumn STMTDELIVINFONUM = DatabaseColumn.Create<IntegerColumn>("stmtdelivinfonum", _tableDef);
			public static readonly IntegerColumn PROCESSCLASSNUM = DatabaseColumn.Create<IntegerColumn>("processclassnum", _tableDef);
			public static readonly CharColumn CUSTOMERID = DatabaseColumn.Create<CharColumn>("customerid", _tableDef);
			public static readonly CharColumn SITECODE = DatabaseColumn.Create<CharColumn>("sitecode", _tableDef);
			public static readonly IntegerColumn ACCOUNTS = DatabaseColumn.Create<IntegerColumn>("accounts", _tableDef);
			/// <summary>
			/// All lists the ten columns in the same order as the definition and the map action.
			/// Adding a column means updating this array, the map action, ColumnNames and
			/// initTableDef together.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RECIPIENTNUM, DISTPROCESSNUM, IDKEYWORDS, DISTRIBUTIONFLAGS, NUMBERCOPIES, STMTDELIVINFONUM, PROCESSCLASSNUM, CUSTOMERID, SITECODE, ACCOUNTS });
		}

		/// <summary>
		/// Compile-time constants, usable where a constant is required such as attribute arguments
		/// or switch labels. They repeat the literals passed to Columns and initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string RECIPIENTNUM = "recipientnum";
			public const string DISTPROCESSNUM = "distprocessnum";
			public const string IDKEYWORDS = "idkeywords";
			public const string DISTRIBUTIONFLAGS = "distributionflags";
			public const string NUMBERCOPIES = "numbercopies";
			public const string STMTDELIVINFONUM = "stmtdelivinfonum";
			public const string PROCESSCLASSNUM = "processclassnum";
			public const string CUSTOMERID = "customerid";
			public const string SITECODE = "sitecode";
			public const string ACCOUNTS = "accounts";
		}

		#region Unischema

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

		/// <summary>
		/// Empty override, so calling it for this type has no effect.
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


		internal static TableDefinition initTableDef()
		{
			// The primary key spans recipientnum, distprocessnum and idkeywords. One recipient can
			// therefore hold several rows for the same process as long as idkeywords differs, e.g.
			// recipient 5, process 7 with two distinct keyword strings.
			var recipientnumCol = new ColumnDefinition("recipientnum", Meldanix.Data.DataType.INTEGER) { Property = "_recipientnum", IsPrimary = true };
			var distprocessnumCol = new ColumnDefinition("distprocessnum", Meldanix.Data.DataType.INTEGER) { Property = "_distprocessnum", IsPrimary = true };
			// idkeywords, a CHAR of length 250, is the only text column in the key; customerid has
			// the same length, and sitecode is limited to 10.
			var idkeywordsCol = new ColumnDefinition("idkeywords", Meldanix.Data.DataType.CHAR, 250) { Property = "_idkeywords", IsPrimary = true };
			var distributionflagsCol = new ColumnDefinition("distributionflags", Meldanix.Data.DataType.INTEGER) { Property = "_distributionflags" };
			var numbercopiesCol = new ColumnDefinition("numbercopies", Meldanix.Data.DataType.INTEGER) { Property = "_numbercopies" };
			var stmtdelivinfonumCol = new ColumnDefinition("stmtdelivinfonum", Meldanix.Data.DataType.INTEGER) { Property = "_stmtdelivinfonum" };
			var processclassnumCol = new ColumnDefinition("processclassnum", Meldanix.Data.DataType.INTEGER) { Property = "_processclassnum" };
			var customeridCol = new ColumnDefinition("customerid", Meldanix.Data.DataType.CHAR, 250) { Property = "_customerid" };
			var sitecodeCol = new ColumnDefinition("sitecode", Meldanix.Data.DataType.CHAR, 10) { Property = "_sitecode" };
			var accountsCol = new ColumnDefinition("accounts", Meldanix.Data.DataType.INTEGER) { Property = "_accounts" };

			// Index 1 covers the first two key columns. Index 2 leads with idkeywords followed by
			// distprocessnum. Index 3 covers customerid alone, a column outside the key.
			var recipientxdist1Index = new IndexDefinition("recipientxdist1", new ColumnDefinition[] { recipientnumCol, distprocessnumCol }, DbSpace.DRANEREL);
			var recipientxdist2Index = new IndexDefinition("recipientxdist2", new ColumnDefinition[] { idkeywordsCol, distprocessnumCol }, DbSpace.DRANEREL);
			var recipientxdist3Index = new IndexDefinition("recipientxdist3", new ColumnDefinition[] { customeridCol }, DbSpace.DRANEREL);

			// The table and its indexes go in the DRANEREL space and belong to the dranerel schema.
			return new TableDefinition("recipientxdist", new ColumnDefinition[] { recipientnumCol, distprocessnumCol, idkeywordsCol, distributionflagsCol, numbercopiesCol, stmtdelivinfonumCol, processclassnumCol, customeridCol, sitecodeCol, accountsCol }, new IndexDefinition[] { recipientxdist1Index, recipientxdist2Index, recipientxdist3Index }, DbSpace.DRANEREL, typeof(recipientxdist), "dranerel");
		}

        /// <summary>
        /// Empty body; every field keeps its initializer value until the mapper or a setter changes
        /// it.
        /// </summary>
        public recipientxdist()
		{
			
		}

        #endregion
	}
}
