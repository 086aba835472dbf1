/*
 * Maps one row of the sigfiledesc table to an object with three backing fields. initTableDef
 * builds the schema once during type initialization, and the nested Columns class builds its typed
 * columns from it. No column is marked primary, and SetMaxnumKey is empty, so this class never
 * generates a key itself. InitializeColumns binds each column to its backing field through a
 * mapping delegate.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class sigfiledesc : DataObject
	{
      private long _itemtypenum;
      /// <summary>
      /// Stored in a Char column 255 wide per initTableDef.
      /// </summary>
      private string _assocsigfile = Default.ONBASE_DEFAULT_STRING;
      private long _sigfileflags;

		public sigfiledesc()
		{ }

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

	/// <summary>
	/// Set during type initialization and read by Columns, so initTableDef must stay free of
	/// Columns references.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	public static class Columns
		{
         public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
         public static readonly CharColumn ASSOCSIGFILE = DatabaseColumn.Create<CharColumn>("assocsigfile", _tableDef);
         public static readonly IntegerColumn SIGFILEFLAGS = DatabaseColumn.Create<IntegerColumn>("sigfileflags", _tableDef);
			/// <summary>
			/// The order here matches the ColumnDefinition array and the MapColumn calls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
            ITEMTYPENUM,
            ASSOCSIGFILE,
            SIGFILEFLAGS
			});
		}

		public static class ColumnNames
		{
         public const string ITEMTYPENUM = "itemtypenum";
         public const string ASSOCSIGFILE = "assocsigfile";
         public const string SIGFILEFLAGS = "sigfileflags";
		}

      public long itemtypenum
		{
         get { return _itemtypenum; }
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}

      public string assocsigfile
		{
         get { return _assocsigfile; }
			set { setFieldIfDifferent(ref _assocsigfile, value, "assocsigfile"); }
		}

      public long sigfileflags
		{
         get { return _sigfileflags; }
			set { setFieldIfDifferent(ref _sigfileflags, value, "sigfileflags"); }
		}

      private static string _tableName = null;
      public static string TableName
      {
         get
         {
            if (_tableName == null)
               _tableName = typeof(sigfiledesc).Name;
            return _tableName;
         }
      }

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
			// Refs go to the backing fields, so mapped values bypass the property setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
            objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
            objectMapper.MapColumn(ref _assocsigfile, Columns.ASSOCSIGFILE);
            objectMapper.MapColumn(ref _sigfileflags, Columns.SIGFILEFLAGS);
			});

		}

      /// <summary>
      /// Empty: every IsPrimary flag in initTableDef is false, so there is no key here to fill.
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
         // Every column has IsPrimary false and MaxNumKey 0.
         ColumnDefinition[] colSig = new ColumnDefinition[3];
         colSig[0] = new ColumnDefinition("itemtypenum", DataType.Integer);
         colSig[0].Property = "_itemtypenum";
         colSig[0].IsPrimary = false;
         colSig[0].IsIdentity = false;
         colSig[0].MaxNumKey = 0;
         colSig[1] = new ColumnDefinition("assocsigfile", DataType.Char, 255);
         colSig[1].Property = "_assocsigfile";
         colSig[1].IsPrimary = false;
         colSig[1].IsIdentity = false;
         colSig[1].MaxNumKey = 0;
         colSig[2] = new ColumnDefinition("sigfileflags", DataType.Integer);
         colSig[2].Property = "_sigfileflags";
         colSig[2].IsPrimary = false;
         colSig[2].IsIdentity = false;
         colSig[2].MaxNumKey = 0;

         IndexDefinition[] idxSig = new IndexDefinition[1];
         // The single index, on itemtypenum, is not marked IsUnique. This table and its index use
         // DBSPACE1 rather than DBSPACE8.
         idxSig[0] = new IndexDefinition("sigfiledesc1", new ColumnDefinition[] { colSig[0] }, DbSpace.DBSPACE1);
         return new TableDefinition("sigfiledesc", colSig, idxSig, DbSpace.DBSPACE1, typeof(sigfiledesc), "dranerel");
		}
	}
}
