/*
 * Maps one row of the sigitemxfile table, keyed by itemnum, to an object holding a path string.
 * initTableDef builds the schema once during type initialization. Columns, ColumnNames and the
 * InitializeColumns mapping delegate all refer to the same two columns. SetMaxnumKey is empty, so
 * itemnum comes only from the caller or the mapper.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class sigitemxfile : DataObject
	{
      private long _itemnum;
      /// <summary>
      /// Stored in a Char column 255 wide per initTableDef.
      /// </summary>
      private string _localpath = Default.ONBASE_DEFAULT_STRING;

		public sigitemxfile()
		{ }

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

	/// <summary>
	/// Set during type initialization and read by Columns, so initTableDef must not reference
	/// Columns.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	public static class Columns
		{
         public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
         public static readonly CharColumn LOCALPATH = DatabaseColumn.Create<CharColumn>("localpath", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
            ITEMNUM,
            LOCALPATH
			});
		}

		public static class ColumnNames
		{
         public const string ITEMNUM = "itemnum";
         public const string LOCALPATH = "localpath";
		}

      public long itemnum
		{
         get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}

      public string localpath
		{
         get { return _localpath; }
			set { setFieldIfDifferent(ref _localpath, value, "localpath"); }
		}

      private static string _tableName = null;
      public static string TableName
      {
         get
         {
            if (_tableName == null)
               _tableName = typeof(sigitemxfile).Name;
            return _tableName;
         }
      }

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
			// Refs go to the backing fields, so mapped values bypass the property setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
            objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
            objectMapper.MapColumn(ref _localpath, Columns.LOCALPATH);
			});

		}

      /// <summary>
      /// Empty: itemnum is primary but has MaxNumKey 0, and this class never assigns it.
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
         ColumnDefinition[] colSig = new ColumnDefinition[2];
         colSig[0] = new ColumnDefinition("itemnum", DataType.Integer);
         colSig[0].Property = "_itemnum";
         colSig[0].IsPrimary = true;
         colSig[0].IsIdentity = false;
         colSig[0].MaxNumKey = 0;
         colSig[1] = new ColumnDefinition("localpath", DataType.Char, 255);
         colSig[1].Property = "_localpath";
         colSig[1].IsPrimary = false;
         colSig[1].IsIdentity = false;
         colSig[1].MaxNumKey = 0;

         IndexDefinition[] idxSig = new IndexDefinition[1];
         // The one index, on itemnum, is marked unique. The table and index use DBSPACE1.
         idxSig[0] = new IndexDefinition("sigitemxfile1", new ColumnDefinition[] { colSig[0] }, DbSpace.DBSPACE1);
         idxSig[0].IsUnique = true;
         return new TableDefinition("sigitemxfile", colSig, idxSig, DbSpace.DBSPACE1, typeof(sigitemxfile), "dranerel");
		}
	}
}
