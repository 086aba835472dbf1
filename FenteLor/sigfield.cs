/*
 * Maps one row of the sigfield table, keyed by sigfieldnum, to an object. initTableDef describes
 * five columns and three indexes, and Columns and ColumnNames expose the same column names.
 * Property setters send changes through setFieldIfDifferent, while the mapping delegate from
 * InitializeColumns binds columns straight to the backing fields. SetMaxnumKey draws a key from
 * LegacyKeys.SigFieldNum only when sigfieldnum is still zero.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class sigfield : DataObject
	{
      /// <summary>
      /// Primary key column. Zero means unassigned to SetMaxnumKey.
      /// </summary>
      private long _sigfieldnum;
      private long _itrevnum;
      private long _formitemnum;
      /// <summary>
      /// Both name fields are Char columns 100 wide in initTableDef.
      /// </summary>
      private string _friendlyname = Default.ONBASE_DEFAULT_STRING;
      private string _sigfieldname = Default.ONBASE_DEFAULT_STRING;

		public sigfield()
		{ }

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

	/// <summary>
	/// Filled by initTableDef during type initialization and read by Columns, so initTableDef must
	/// not reference Columns.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	public static class Columns
		{
         /// <summary>
         /// The column strings here must match both initTableDef and ColumnNames.
         /// </summary>
         public static readonly IntegerColumn SIGFIELDNUM = DatabaseColumn.Create<IntegerColumn>("sigfieldnum", _tableDef);
         public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
         public static readonly IntegerColumn FORMITEMNUM = DatabaseColumn.Create<IntegerColumn>("formitemnum", _tableDef);
         public static readonly CharColumn FRIENDLYNAME = DatabaseColumn.Create<CharColumn>("friendlyname", _tableDef);
         public static readonly CharColumn SIGFIELDNAME = DatabaseColumn.Create<CharColumn>("sigfieldname", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
            SIGFIELDNUM,
            ITREVNUM,
            FORMITEMNUM,
            FRIENDLYNAME,
            SIGFIELDNAME
			});
		}

		public static class ColumnNames
		{
         public const string SIGFIELDNUM = "sigfieldnum";
         public const string ITREVNUM = "itrevnum";
         public const string FORMITEMNUM = "formitemnum";
         public const string FRIENDLYNAME = "friendlyname";
         public const string SIGFIELDNAME = "sigfieldname";
		}

      public long sigfieldnum
		{
         get { return _sigfieldnum; }
			set { setFieldIfDifferent(ref _sigfieldnum, value, "sigfieldnum"); }
		}

      public long itrevnum
		{
         get { return _itrevnum; }
			set { setFieldIfDifferent(ref _itrevnum, value, "itrevnum"); }
		}

      public long formitemnum
		{
         get { return _formitemnum; }
			set { setFieldIfDifferent(ref _formitemnum, value, "formitemnum"); }
		}

      public string friendlyname
		{
         get { return _friendlyname; }
			set { setFieldIfDifferent(ref _friendlyname, value, "friendlyname"); }
		}

      public string sigfieldname
		{
         get { return _sigfieldname; }
			set { setFieldIfDifferent(ref _sigfieldname, value, "sigfieldname"); }
		}

      private static string _tableName = null;
      /// <summary>
      /// Cached on first read from typeof(sigfield).Name, giving "sigfield", which matches the
      /// table name passed to TableDefinition.
      /// </summary>
      public static string TableName
      {
         get
         {
            if (_tableName == null)
               _tableName = typeof(sigfield).Name;
            return _tableName;
         }
      }

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
			// Refs go to the backing fields, so values loaded by the mapper skip
			// setFieldIfDifferent. The call order matches Columns.All.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
            objectMapper.MapColumn(ref _sigfieldnum, Columns.SIGFIELDNUM);
            objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
            objectMapper.MapColumn(ref _formitemnum, Columns.FORMITEMNUM);
            objectMapper.MapColumn(ref _friendlyname, Columns.FRIENDLYNAME);
            objectMapper.MapColumn(ref _sigfieldname, Columns.SIGFIELDNAME);
			});

		}

      public override void SetMaxnumKey(string dataSourceName)
      {
         // For example, a new sigfield with sigfieldnum 0 gets a key generated for this data
         // source, while one already holding 12 keeps 12.
         if (sigfieldnum == 0)
         {
            sigfieldnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SigFieldNum);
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
         colSig[0] = new ColumnDefinition("sigfieldnum", DataType.Integer);
         colSig[0].Property = "_sigfieldnum";
         colSig[0].IsPrimary = true;
         colSig[0].IsIdentity = false;
         // Only sigfieldnum is primary and only it has a non-zero MaxNumKey.
         colSig[0].MaxNumKey = 538;
         colSig[1] = new ColumnDefinition("itrevnum", DataType.Integer);
         colSig[1].Property = "_itrevnum";
         colSig[1].IsPrimary = false;
         colSig[1].IsIdentity = false;
         colSig[1].MaxNumKey = 0;
         colSig[2] = new ColumnDefinition("formitemnum", DataType.Integer);
         colSig[2].Property = "_formitemnum";
         colSig[2].IsPrimary = false;
         colSig[2].IsIdentity = false;
         colSig[2].MaxNumKey = 0;
         colSig[3] = new ColumnDefinition("friendlyname", DataType.Char, 100);
         colSig[3].Property = "_friendlyname";
         colSig[3].IsPrimary = false;
         colSig[3].IsIdentity = false;
         colSig[3].MaxNumKey = 0;
         colSig[4] = new ColumnDefinition("sigfieldname", DataType.Char, 100);
         colSig[4].Property = "_sigfieldname";
         colSig[4].IsPrimary = false;
         colSig[4].IsIdentity = false;
         colSig[4].MaxNumKey = 0;

         IndexDefinition[] idxSig = new IndexDefinition[3];
         // Only the first index, on sigfieldnum, is marked unique. The second and third cover
         // itrevnum and formitemnum, one column each.
         idxSig[0] = new IndexDefinition("sigfield1", new ColumnDefinition[] { colSig[0] }, DbSpace.DBSPACE8);
         idxSig[0].IsUnique = true;
         idxSig[1] = new IndexDefinition("sigfield2", new ColumnDefinition[] { colSig[1] }, DbSpace.DBSPACE8);
         idxSig[2] = new IndexDefinition("sigfield3", new ColumnDefinition[] { colSig[2] }, DbSpace.DBSPACE8);
         return new TableDefinition("sigfield", colSig, idxSig, DbSpace.DBSPACE8, typeof(sigfield), "dranerel");
		}
	}
}
