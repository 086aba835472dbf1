/*
 * Maps one row of the siginstance table to an object with five backing fields, keyed by
 * siginstancenum. Rows also hold sigfieldnum, itemnum, a Char hash and a DateTime. initTableDef
 * builds the schema once during type initialization, and Columns and ColumnNames repeat its column
 * strings. Setters route changes through setFieldIfDifferent, the InitializeColumns delegate binds
 * columns straight to the fields, and SetMaxnumKey generates the key from
 * LegacyKeys.SigInstanceNum when it is zero.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class siginstance : DataObject
	{
      /// <summary>
      /// Primary key column. Zero marks it as not yet assigned.
      /// </summary>
      private long _siginstancenum;
      private long _sigfieldnum;
      private long _itemnum;
      /// <summary>
      /// Char column 32 wide in initTableDef.
      /// </summary>
      private string _siginstancehash = Default.ONBASE_DEFAULT_STRING;
      /// <summary>
      /// Starts from the shared Default DateTime constant, not from a value read from the database.
      /// It maps to a Datetime column.
      /// </summary>
      private DateTime _sigdate = Default.ONBASE_DEFAULT_DATETIME;

		public siginstance()
		{ }

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

	/// <summary>
	/// Built while the type initializes and read by Columns, so initTableDef must not touch
	/// Columns.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	public static class Columns
		{
         public static readonly IntegerColumn SIGINSTANCENUM = DatabaseColumn.Create<IntegerColumn>("siginstancenum", _tableDef);
         public static readonly IntegerColumn SIGFIELDNUM = DatabaseColumn.Create<IntegerColumn>("sigfieldnum", _tableDef);
         public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
         public static readonly CharColumn SIGINSTANCEHASH = DatabaseColumn.Create<CharColumn>("siginstancehash", _tableDef);
         /// <summary>
         /// SIGDATE is the only DateTimeColumn among these; the rest are Integer or Char columns.
         /// </summary>
         public static readonly DateTimeColumn SIGDATE = DatabaseColumn.Create<DateTimeColumn>("sigdate", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
            SIGINSTANCENUM,
            SIGFIELDNUM,
            ITEMNUM,
            SIGINSTANCEHASH,
            SIGDATE
			});
		}

		public static class ColumnNames
		{
         public const string SIGINSTANCENUM = "siginstancenum";
         public const string SIGFIELDNUM = "sigfieldnum";
         public const string ITEMNUM = "itemnum";
         public const string SIGINSTANCEHASH = "siginstancehash";
         public const string SIGDATE = "sigdate";
		}

      public long siginstancenum
		{
         get { return _siginstancenum; }
			set { setFieldIfDifferent(ref _siginstancenum, value, "siginstancenum"); }
		}

      public long sigfieldnum
		{
         get { return _sigfieldnum; }
			set { setFieldIfDifferent(ref _sigfieldnum, value, "sigfieldnum"); }
		}

      public long itemnum
		{
         get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}

      public string siginstancehash
		{
         get { return _siginstancehash; }
			set { setFieldIfDifferent(ref _siginstancehash, value, "siginstancehash"); }
		}

      public DateTime sigdate
		{
         get { return _sigdate; }
			set { setFieldIfDifferent(ref _sigdate, value, "sigdate"); }
		}

      private static string _tableName = null;
      /// <summary>
      /// Cached from the class name on first read and equal to "siginstance", the table name in
      /// initTableDef.
      /// </summary>
      public static string TableName
      {
         get
         {
            if (_tableName == null)
               _tableName = typeof(siginstance).Name;
            return _tableName;
         }
      }

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
			// Refs go to the backing fields, so mapped values, including sigdate, skip
			// setFieldIfDifferent.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
            objectMapper.MapColumn(ref _siginstancenum, Columns.SIGINSTANCENUM);
            objectMapper.MapColumn(ref _sigfieldnum, Columns.SIGFIELDNUM);
            objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
            objectMapper.MapColumn(ref _siginstancehash, Columns.SIGINSTANCEHASH);
            objectMapper.MapColumn(ref _sigdate, Columns.SIGDATE);
			});

		}

      public override void SetMaxnumKey(string dataSourceName)
      {
         // A key is generated only for zero. For example, siginstancenum 0 becomes a generated
         // value, and a second call then leaves it unchanged.
         if (siginstancenum == 0)
         {
            siginstancenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SigInstanceNum);
         }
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
         ColumnDefinition[] colSig = new ColumnDefinition[5];
         colSig[0] = new ColumnDefinition("siginstancenum", DataType.Integer);
         colSig[0].Property = "_siginstancenum";
         colSig[0].IsPrimary = true;
         colSig[0].IsIdentity = false;
         // Only siginstancenum is primary and carries a non-zero MaxNumKey.
         colSig[0].MaxNumKey = 539;
         colSig[1] = new ColumnDefinition("sigfieldnum", DataType.Integer);
         colSig[1].Property = "_sigfieldnum";
         colSig[1].IsPrimary = false;
         colSig[1].IsIdentity = false;
         colSig[1].MaxNumKey = 0;
         colSig[2] = new ColumnDefinition("itemnum", DataType.Integer);
         colSig[2].Property = "_itemnum";
         colSig[2].IsPrimary = false;
         colSig[2].IsIdentity = false;
         colSig[2].MaxNumKey = 0;
         colSig[3] = new ColumnDefinition("siginstancehash", DataType.Char, 32);
         colSig[3].Property = "_siginstancehash";
         colSig[3].IsPrimary = false;
         colSig[3].IsIdentity = false;
         colSig[3].MaxNumKey = 0;
         colSig[4] = new ColumnDefinition("sigdate", DataType.Datetime);
         colSig[4].Property = "_sigdate";
         colSig[4].IsPrimary = false;
         colSig[4].IsIdentity = false;
         colSig[4].MaxNumKey = 0;

         IndexDefinition[] idxSig = new IndexDefinition[2];
         idxSig[0] = new IndexDefinition("siginstance1", new ColumnDefinition[] { colSig[0] }, DbSpace.DBSPACE8);
         idxSig[0].IsUnique = true;
         // The first index, on siginstancenum, is marked unique. The second covers itemnum, and
         // sigfieldnum has no index.
         idxSig[1] = new IndexDefinition("siginstance2", new ColumnDefinition[] { colSig[2] }, DbSpace.DBSPACE8);
         return new TableDefinition("siginstance", colSig, idxSig, DbSpace.DBSPACE8, typeof(siginstance), "dranerel");
		}
	}
}
