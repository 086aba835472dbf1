/*
 * Describes one row of the actionprops table and binds it to the Meldanix data layer. initTableDef
 * builds the schema once into the static _tableDef, and the nested Columns class turns that schema
 * into typed column handles. InitializeColumns gives the builder a lambda that ties each private
 * backing field to its handle by reference. Public properties read the backing fields directly and
 * send writes through setFieldIfDifferent along with the column name. Rows are keyed by actionnum,
 * propertyname and elementloc together, and INTEGER columns are held in long fields.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	using FenteLor.Common;
	
	[Serializable]
	public sealed class actionprops : DataObject
	{	
		/// <summary>
		/// Typed column handles, each created against _tableDef. All lists the eight handles in the
		/// same order as the columns in initTableDef and the bindings in InitializeColumns, so a
		/// new column has to be added in all three places, in step.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
			public static readonly Meldanix.Data.CharColumn PROPERTYNAME = DatabaseColumn.Create<CharColumn>("propertyname", _tableDef);
			public static readonly Meldanix.Data.CharColumn PROPERTYVALUE = DatabaseColumn.Create<CharColumn>("propertyvalue", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PROPERTYTYPE = DatabaseColumn.Create<IntegerColumn>("propertytype", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ELEMENTLOC = DatabaseColumn.Create<IntegerColumn>("elementloc", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PROPERTYVALUELEN = DatabaseColumn.Create<IntegerColumn>("propertyvaluelen", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ACTIONNUM, PROPERTYNAME, PROPERTYVALUE, PROPERTYTYPE, ELEMENTLOC, FLAGS, PROPERTYVALUELEN, SEQNUM });
		}

		/// <summary>
		/// Plain string constants usable where a compile-time constant is required; each must stay
		/// equal to the name passed for the same column in Columns and initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string ACTIONNUM = @"actionnum";
			public const string PROPERTYNAME = @"propertyname";
			public const string PROPERTYVALUE = @"propertyvalue";
			public const string PROPERTYTYPE = @"propertytype";
			public const string ELEMENTLOC = @"elementloc";
			public const string FLAGS = @"flags";
			public const string PROPERTYVALUELEN = @"propertyvaluelen";
			public const string SEQNUM = @"seqnum";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _actionnum ;
		public long actionnum
		{
			get { return _actionnum; }
			// The setter passes the backing field by reference, the new value and the column name,
			// which is the same text as ColumnNames.ACTIONNUM; every other setter here follows
			// this pattern.
			set { setFieldIfDifferent(ref _actionnum, value, "actionnum"); }
		}
		/// <summary>
		/// String fields start from the Default constant rather than null, while the long fields
		/// start at zero.
		/// </summary>
		private string _propertyname = Default.ONBASE_DEFAULT_STRING;
		public string propertyname
		{
			get { return _propertyname; }
			set { setFieldIfDifferent(ref _propertyname, value, "propertyname"); }
		}
		private string _propertyvalue = Default.ONBASE_DEFAULT_STRING;
		public string propertyvalue
		{
			get { return _propertyvalue; }
			set { setFieldIfDifferent(ref _propertyvalue, value, "propertyvalue"); }
		}
		private long _propertytype ;
		public long propertytype
		{
			get { return _propertytype; }
			set { setFieldIfDifferent(ref _propertytype, value, "propertytype"); }
		}
		private long _elementloc ;
		public long elementloc
		{
			get { return _elementloc; }
			set { setFieldIfDifferent(ref _elementloc, value, "elementloc"); }
		}
		private long _flags ;
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		private long _propertyvaluelen ;
		public long propertyvaluelen
		{
			get { return _propertyvaluelen; }
			set { setFieldIfDifferent(ref _propertyvaluelen, value, "propertyvaluelen"); }
		}
		private long _seqnum ;
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}

    private static string _tableName;
    /// <summary>
    /// Fills _tableName on the first read and afterwards returns the stored value, the same literal
    /// that initTableDef passes to TableDefinition.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = "actionprops";
        }

        return _tableName;
      }
    }
    /// <summary>
    /// Registers a lambda with the builder instead of mapping at once; each MapColumn call pairs a
    /// backing field, passed by reference, with its Columns handle.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
        objectMapper.MapColumn(ref _propertyname, Columns.PROPERTYNAME);
        objectMapper.MapColumn(ref _propertyvalue, Columns.PROPERTYVALUE);
        objectMapper.MapColumn(ref _propertytype, Columns.PROPERTYTYPE);
        objectMapper.MapColumn(ref _elementloc, Columns.ELEMENTLOC);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _propertyvaluelen, Columns.PROPERTYVALUELEN);
        objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
      });
    }

    /// <summary>
    /// Left empty, matching MaxNumKey = 0 on every column definition and
    /// UseNonStandardKeyGeneration returning false.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {}

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }
    /// <summary>
    /// Set by the static initializer. Columns reads this field when Columns is first touched, so
    /// initTableDef must not reference Columns, or Columns would be initialized while this field is
    /// still null.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    internal static TableDefinition initTableDef()
    {
      // Property names the private backing field, not the public property, so renaming _actionnum
      // means changing this string too.
      var asActionnum = new ColumnDefinition(@"actionnum",DataType.INTEGER)
      {
        Property = @"_actionnum",IsPrimary = true,IsIdentity = false,MaxNumKey = 0
      };
      // propertyname is limited to 64 characters and propertyvalue below to 255; propertyvaluelen
      // is stored as its own column, and nothing here derives it from the string.
      var asPropertyname = new ColumnDefinition(@"propertyname",DataType.CHAR,64)
      {
        Property = @"_propertyname",IsPrimary = true,IsIdentity = false,MaxNumKey = 0
      };
      var asPropertyvalue = new ColumnDefinition(@"propertyvalue",DataType.CHAR,255)
      {
        Property = @"_propertyvalue",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };
      var asPropertytype = new ColumnDefinition(@"propertytype",DataType.INTEGER)
      {
        Property = @"_propertytype",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };
      var asElementloc = new ColumnDefinition(@"elementloc",DataType.INTEGER)
      {
        Property = @"_elementloc",IsPrimary = true,IsIdentity = false,MaxNumKey = 0
      };
      var asFlags = new ColumnDefinition(@"flags",DataType.INTEGER)
      {
        Property = @"_flags",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };
      var asPropertyvaluelen = new ColumnDefinition(@"propertyvaluelen",DataType.INTEGER)
      {
        Property = @"_propertyvaluelen",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };
      var asSeqnum = new ColumnDefinition(@"seqnum",DataType.INTEGER)
      {
        Property = @"_seqnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };

      // actionprops2 is not unique and covers only actionnum and elementloc: rows with actionnum
      // 5, elementloc 2 and propertyname A or B are two distinct keys, yet both fall under index
      // value (5, 2).
      var asIdxActionprops2 = new IndexDefinition(@"actionprops2", new ColumnDefinition[] { asActionnum, asElementloc }, DbSpace.DRANEREL_WORKFLOW);

			// The table and its index both go in the DRANEREL_WORKFLOW storage area.
			return new TableDefinition("actionprops", new ColumnDefinition[] { asActionnum, asPropertyname, asPropertyvalue, asPropertytype, asElementloc, asFlags, asPropertyvaluelen, asSeqnum }, new IndexDefinition[] { asIdxActionprops2 }, DbSpace.DRANEREL_WORKFLOW, typeof(actionprops), "dranerel");
		}
	}
}
