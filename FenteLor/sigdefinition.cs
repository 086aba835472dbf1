/*
 * Maps one row of the sigdefinition table to an object with five backing fields. Each property
 * setter passes the new value and the column name to setFieldIfDifferent. The static initTableDef
 * builds the table's column and index schema once, during type initialization, and the nested
 * Columns class creates its typed columns from that same definition. InitializeColumns gives the
 * data layer a delegate that binds each column to its backing field, and SetMaxnumKey fills the
 * primary key from the legacy key generator when no key is set yet.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class sigdefinition : DataObject
	{
      /// <summary>
      /// Primary key column. It stays 0 until the mapper or SetMaxnumKey assigns it, and
      /// SetMaxnumKey reads 0 as "no key yet".
      /// </summary>
      private long _siglocationnum;
      /// <summary>
      /// String fields start from the shared Default constant; initTableDef gives this column a
      /// Char width of 50.
      /// </summary>
      private string _signame = Default.ONBASE_DEFAULT_STRING;
      private long _itemtypenum;
      private long _itrevnum;
      private long _sigflags;

		public sigdefinition()
		{ }

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

	/// <summary>
	/// Built by initTableDef while the type initializes. Columns reads this field, so initTableDef
	/// must not touch Columns, or the columns would be created while the field is still unset.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	public static class Columns
		{
         /// <summary>
         /// Each Create call repeats the column string from initTableDef and ColumnNames, so
         /// renaming a column means changing all three.
         /// </summary>
         public static readonly IntegerColumn SIGLOCATIONNUM = DatabaseColumn.Create<IntegerColumn>("siglocationnum", _tableDef);
         public static readonly CharColumn SIGNAME = DatabaseColumn.Create<CharColumn>("signame", _tableDef);
         public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
         public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
         public static readonly IntegerColumn SIGFLAGS = DatabaseColumn.Create<IntegerColumn>("sigflags", _tableDef);
			/// <summary>
			/// All lists the columns in the same order as the ColumnDefinition array and the
			/// MapColumn calls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
            SIGLOCATIONNUM,
            SIGNAME,
            ITEMTYPENUM,
            ITREVNUM,
            SIGFLAGS
			});
		}

		public static class ColumnNames
		{
         public const string SIGLOCATIONNUM = "siglocationnum";
         public const string SIGNAME = "signame";
         public const string ITEMTYPENUM = "itemtypenum";
         public const string ITREVNUM = "itrevnum";
         public const string SIGFLAGS = "sigflags";
		}

      public long siglocationnum
		{
         get { return _siglocationnum; }
			set { setFieldIfDifferent(ref _siglocationnum, value, "siglocationnum"); }
		}

      public string signame
		{
         get { return _signame; }
			set { setFieldIfDifferent(ref _signame, value, "signame"); }
		}

      public long itemtypenum
		{
         get { return _itemtypenum; }
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}

      public long itrevnum
		{
         get { return _itrevnum; }
			set { setFieldIfDifferent(ref _itrevnum, value, "itrevnum"); }
		}

      public long sigflags
		{
         get { return _sigflags; }
			set { setFieldIfDifferent(ref _sigflags, value, "sigflags"); }
		}

      private static string _tableName = null;
      /// <summary>
      /// Computed from the class name on first read and then cached. It yields "sigdefinition", the
      /// same string passed to TableDefinition; renaming the class would change this value but not
      /// the table name in initTableDef.
      /// </summary>
      public static string TableName
      {
         get
         {
            if (_tableName == null)
               _tableName = typeof(sigdefinition).Name;
            return _tableName;
         }
      }

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
			// The delegate passes refs to the backing fields, so mapping reads and writes them
			// directly and bypasses the property setters and setFieldIfDifferent.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
            objectMapper.MapColumn(ref _siglocationnum, Columns.SIGLOCATIONNUM);
            objectMapper.MapColumn(ref _signame, Columns.SIGNAME);
            objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
            objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
            objectMapper.MapColumn(ref _sigflags, Columns.SIGFLAGS);
			});

		}

      public override void SetMaxnumKey(string dataSourceName)
      {
         // Only a zero key is replaced. A second call after a key is assigned leaves it alone
         // rather than drawing another value.
         if (siglocationnum == 0)
         {
            siglocationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SigLocationNum);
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
         colSig[0] = new ColumnDefinition("siglocationnum", DataType.Integer);
         colSig[0].Property = "_siglocationnum";
         // siglocationnum is the only primary column and the only one with a non-zero MaxNumKey.
         colSig[0].IsPrimary = true;
         colSig[0].IsIdentity = false;
         colSig[0].MaxNumKey = 391;
         colSig[1] = new ColumnDefinition("signame", DataType.Char, 50);
         colSig[1].Property = "_signame";
         colSig[1].IsPrimary = false;
         colSig[1].IsIdentity = false;
         colSig[1].MaxNumKey = 0;
         colSig[2] = new ColumnDefinition("itemtypenum", DataType.Integer);
         colSig[2].Property = "_itemtypenum";
         colSig[2].IsPrimary = false;
         colSig[2].IsIdentity = false;
         colSig[2].MaxNumKey = 0;
         colSig[3] = new ColumnDefinition("itrevnum", DataType.Integer);
         colSig[3].Property = "_itrevnum";
         colSig[3].IsPrimary = false;
         colSig[3].IsIdentity = false;
         colSig[3].MaxNumKey = 0;
         colSig[4] = new ColumnDefinition("sigflags", DataType.Integer);
         colSig[4].Property = "_sigflags";
         colSig[4].IsPrimary = false;
         colSig[4].IsIdentity = false;
         colSig[4].MaxNumKey = 0;

         IndexDefinition[] idxSig = new IndexDefinition[2];
         // Only the first index, on siglocationnum, is marked unique. The second index covers
         // itemtypenum.
         idxSig[0] = new IndexDefinition("sigdefinition1", new ColumnDefinition[] { colSig[0] }, DbSpace.DBSPACE8);
         idxSig[0].IsUnique = true;
         idxSig[1] = new IndexDefinition("sigdefinition2", new ColumnDefinition[] { colSig[2] }, DbSpace.DBSPACE8);
         return new TableDefinition("sigdefinition", colSig, idxSig, DbSpace.DBSPACE8, typeof(sigdefinition), "dranerel");
		}
	}
}
