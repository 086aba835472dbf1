using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  ///  Represents an instance of the &apos;OBGEXAM&apos; table in a database. This class is serializable.
  /// </summary>
	[global::System.Serializable]
	public sealed class obgexam : DataObject
  {
    /// <summary>
    ///  The columns that the &apos;obgexam&apos; table contains.
    /// </summary>
    public static class Columns {

      /// <summary>
      ///  The &apos;examnum&apos; column.
      /// </summary>
      public static readonly IntegerColumn EXAMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXAMNUM, _tableDef);

      /// <summary>
      ///  The &apos;chtnum&apos; column.
      /// </summary>
      public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHTNUM, _tableDef);

      /// <summary>
      ///  The &apos;examdate&apos; column.
      /// </summary>
      public static readonly DateTimeColumn EXAMDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EXAMDATE, _tableDef);

      /// <summary>
      ///  The &apos;examtypenum&apos; column.
      /// </summary>
      public static readonly IntegerColumn EXAMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXAMTYPENUM, _tableDef);

      /// <summary>
      ///  The &apos;patientaccountnumber&apos; column.
      /// </summary>
      public static readonly CharColumn PATIENTACCOUNTNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.PATIENTACCOUNTNUMBER, _tableDef);

      /// <summary>
      ///  The &apos;patientage&apos; column.
      /// </summary>
      public static readonly IntegerColumn PATIENTAGE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PATIENTAGE, _tableDef);

      /// <summary>
      ///  The &apos;lmpdate&apos; column.
      /// </summary>
      public static readonly DateTimeColumn LMPDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LMPDATE, _tableDef);

      /// <summary>
      ///  The &apos;lmpuncertain&apos; column.
      /// </summary>
      public static readonly IntegerColumn LMPUNCERTAIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LMPUNCERTAIN, _tableDef);

      /// <summary>
      ///  The &apos;abortions&apos; column.
      /// </summary>
      public static readonly IntegerColumn ABORTIONS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ABORTIONS, _tableDef);

      /// <summary>
      ///  The &apos;fullterm&apos; column.
      /// </summary>
      public static readonly IntegerColumn FULLTERM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FULLTERM, _tableDef);

      /// <summary>
      ///  The &apos;preterm&apos; column.
      /// </summary>
      public static readonly IntegerColumn PRETERM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRETERM, _tableDef);

      /// <summary>
      ///  The &apos;livingchildren&apos; column.
      /// </summary>
      public static readonly IntegerColumn LIVINGCHILDREN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LIVINGCHILDREN, _tableDef);

      /// <summary>
      ///  The &apos;ectopics&apos; column.
      /// </summary>
      public static readonly IntegerColumn ECTOPICS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ECTOPICS, _tableDef);

      /// <summary>
      ///  The &apos;gravidity&apos; column.
      /// </summary>
      public static readonly IntegerColumn GRAVIDITY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GRAVIDITY, _tableDef);

      /// <summary>
      ///  The &apos;interestingstudy&apos; column.
      /// </summary>
      public static readonly CharColumn INTERESTINGSTUDY = DatabaseColumn.Create<CharColumn>(ColumnNames.INTERESTINGSTUDY, _tableDef);

      /// <summary>
      ///  The &apos;finalized&apos; column.
      /// </summary>
      public static readonly IntegerColumn FINALIZED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FINALIZED, _tableDef);

      /// <summary>
      ///  The &apos;finaldatetime&apos; column.
      /// </summary>
      public static readonly DateTimeColumn FINALDATETIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.FINALDATETIME, _tableDef);

      /// <summary>
      ///  The &apos;unfinaldatetime&apos; column.
      /// </summary>
      public static readonly DateTimeColumn UNFINALDATETIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.UNFINALDATETIME, _tableDef);

      /// <summary>
      ///  The &apos;examstate&apos; column.
      /// </summary>
      public static readonly IntegerColumn EXAMSTATE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXAMSTATE, _tableDef);

      /// <summary>
      ///  The &apos;patientarrivaltime&apos; column.
      /// </summary>
      public static readonly DateTimeColumn PATIENTARRIVALTIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.PATIENTARRIVALTIME, _tableDef);

      /// <summary>
      ///  The &apos;examstarttime&apos; column.
      /// </summary>
      public static readonly DateTimeColumn EXAMSTARTTIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EXAMSTARTTIME, _tableDef);

      /// <summary>
      ///  The &apos;readyforreviewtime&apos; column.
      /// </summary>
      public static readonly DateTimeColumn READYFORREVIEWTIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.READYFORREVIEWTIME, _tableDef);

      /// <summary>
      ///  The &apos;reviewstarttime&apos; column.
      /// </summary>
      public static readonly DateTimeColumn REVIEWSTARTTIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.REVIEWSTARTTIME, _tableDef);

      /// <summary>
      ///  The &apos;clinicaldatetime&apos; column.
      /// </summary>
      public static readonly DateTimeColumn CLINICALDATETIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.CLINICALDATETIME, _tableDef);

      /// <summary>
      ///  The &apos;editdatetime&apos; column.
      /// </summary>
      public static readonly DateTimeColumn EDITDATETIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EDITDATETIME, _tableDef);

      /// <summary>
      ///  The &apos;flags&apos; column.
      /// </summary>
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

      /// <summary>
      ///  The &apos;examvisitnumber&apos; column.
      /// </summary>
      public static readonly IntegerColumn EXAMVISITNUMBER = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXAMVISITNUMBER, _tableDef);

      /// <summary>
      ///  The &apos;obgynparity&apos; column.
      /// </summary>
      public static readonly IntegerColumn OBGYNPARITY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBGYNPARITY, _tableDef);


      /// <summary>
      ///  Represents all of the columns that this table contains.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
        EXAMNUM,
        CHTNUM,
        EXAMDATE,
        EXAMTYPENUM,
        PATIENTACCOUNTNUMBER,
        PATIENTAGE,
        LMPDATE,
        LMPUNCERTAIN,
        ABORTIONS,
        FULLTERM,
        PRETERM,
        LIVINGCHILDREN,
        ECTOPICS,
        GRAVIDITY,
        INTERESTINGSTUDY,
        FINALIZED,
        FINALDATETIME,
        UNFINALDATETIME,
        EXAMSTATE,
        PATIENTARRIVALTIME,
        EXAMSTARTTIME,
        READYFORREVIEWTIME,
        REVIEWSTARTTIME,
        CLINICALDATETIME,
        EDITDATETIME,
        FLAGS,
        EXAMVISITNUMBER,
        OBGYNPARITY
      );
    }

    /// <summary>
    ///  The column names that the &apos;obgexam&apos; table contains.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      ///  The &apos;examnum&apos; column.
      /// </summary>
      public const string EXAMNUM = "examnum";

      /// <summary>
      ///  The &apos;chtnum&apos; column.
      /// </summary>
      public const string CHTNUM = "chtnum";

      /// <summary>
      ///  The &apos;examdate&apos; column.
      /// </summary>
      public const string EXAMDATE = "examdate";

      /// <summary>
      ///  The &apos;examtypenum&apos; column.
      /// </summary>
      public const string EXAMTYPENUM = "examtypenum";

      /// <summary>
      ///  The &apos;patientaccountnumber&apos; column.
      /// </summary>
      public const string PATIENTACCOUNTNUMBER = "patientaccountnumber";

      /// <summary>
      ///  The &apos;patientage&apos; column.
      /// </summary>
      public const string PATIENTAGE = "patientage";

      /// <summary>
      ///  The &apos;lmpdate&apos; column.
      /// </summary>
      public const string LMPDATE = "lmpdate";

      /// <summary>
      ///  The &apos;lmpuncertain&apos; column.
      /// </summary>
      public const string LMPUNCERTAIN = "lmpuncertain";

      /// <summary>
      ///  The &apos;abortions&apos; column.
      /// </summary>
      public const string ABORTIONS = "abortions";

      /// <summary>
      ///  The &apos;fullterm&apos; column.
      /// </summary>
      public const string FULLTERM = "fullterm";

      /// <summary>
      ///  The &apos;preterm&apos; column.
      /// </summary>
      public const string PRETERM = "preterm";

      /// <summary>
      ///  The &apos;livingchildren&apos; column.
      /// </summary>
      public const string LIVINGCHILDREN = "livingchildren";

      /// <summary>
      ///  The &apos;ectopics&apos; column.
      /// </summary>
      public const string ECTOPICS = "ectopics";

      /// <summary>
      ///  The &apos;gravidity&apos; column.
      /// </summary>
      public const string GRAVIDITY = "gravidity";

      /// <summary>
      ///  The &apos;interestingstudy&apos; column.
      /// </summary>
      public const string INTERESTINGSTUDY = "interestingstudy";

      /// <summary>
      ///  The &apos;finalized&apos; column.
      /// </summary>
      public const string FINALIZED = "finalized";

      /// <summary>
      ///  The &apos;finaldatetime&apos; column.
      /// </summary>
      public const string FINALDATETIME = "finaldatetime";

      /// <summary>
      ///  The &apos;unfinaldatetime&apos; column.
      /// </summary>
      public const string UNFINALDATETIME = "unfinaldatetime";

      /// <summary>
      ///  The &apos;examstate&apos; column.
      /// </summary>
      public const string EXAMSTATE = "examstate";

      /// <summary>
      ///  The &apos;patientarrivaltime&apos; column.
      /// </summary>
      public const string PATIENTARRIVALTIME = "patientarrivaltime";

      /// <summary>
      ///  The &apos;examstarttime&apos; column.
      /// </summary>
      public const string EXAMSTARTTIME = "examstarttime";

      /// <summary>
      ///  The &apos;readyforreviewtime&apos; column.
      /// </summary>
      public const string READYFORREVIEWTIME = "readyforreviewtime";

      /// <summary>
      ///  The &apos;reviewstarttime&apos; column.
      /// </summary>
      public const string REVIEWSTARTTIME = "reviewstarttime";

      /// <summary>
      ///  The &apos;clinicaldatetime&apos; column.
      /// </summary>
      public const string CLINICALDATETIME = "clinicaldatetime";

      /// <summary>
      ///  The &apos;editdatetime&apos; column.
      /// </summary>
      public const string EDITDATETIME = "editdatetime";

      /// <summary>
      ///  The &apos;flags&apos; column.
      /// </summary>
      public const string FLAGS = "flags";

      /// <summary>
      ///  The &apos;examvisitnumber&apos; column.
      /// </summary>
      public const string EXAMVISITNUMBER = "examvisitnumber";

      /// <summary>
      ///  The &apos;obgynparity&apos; column.
      /// </summary>
      public const string OBGYNPARITY = "obgynparity";

    }

    /// <summary>
    /// Static initializers run in textual order, and the column fields in Columns read _tableDef
    /// when that nested class is first touched. initTableDef must therefore build the definition
    /// only from ColumnNames constants and TableName and never from Columns. Otherwise the column
    /// objects would be created while _tableDef is still null.
    /// </summary>
    [global::System.NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Retrieves information about the structure of the &apos;obgexam&apos; table.
    /// </summary>
    /// <returns> information about the structure of the &apos;obgexam&apos; table.</returns>
		protected internal override TableDefinition GetTableDefinition()
    {
      // The same static definition instance is returned for every obgexam object.
      return _tableDef;
    }
    /// <summary>
    /// Integer columns are held as long fields and mapped to IntegerColumn. A new object starts
    /// with 0 in all of them, and for examnum, 0 is what lets SetMaxnumKey assign a key.
    /// </summary>
    private long _examnum;
    private long _chtnum;
    /// <summary>
    /// Date fields start at Common.Default.ONBASE_DEFAULT_DATETIME rather than default(DateTime),
    /// so an unset date on a new object holds that shared default value.
    /// </summary>
    private System.DateTime _examdate = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _examtypenum;
    /// <summary>
    /// String fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null.
    /// </summary>
    private string _patientaccountnumber = Common.Default.ONBASE_DEFAULT_STRING;
    private long _patientage;
    private System.DateTime _lmpdate = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _lmpuncertain;
    private long _abortions;
    private long _fullterm;
    private long _preterm;
    private long _livingchildren;
    private long _ectopics;
    private long _gravidity;
    private string _interestingstudy = Common.Default.ONBASE_DEFAULT_STRING;
    private long _finalized;
    private System.DateTime _finaldatetime = Common.Default.ONBASE_DEFAULT_DATETIME;
    private System.DateTime _unfinaldatetime = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _examstate;
    private System.DateTime _patientarrivaltime = Common.Default.ONBASE_DEFAULT_DATETIME;
    private System.DateTime _examstarttime = Common.Default.ONBASE_DEFAULT_DATETIME;
    private System.DateTime _readyforreviewtime = Common.Default.ONBASE_DEFAULT_DATETIME;
    private System.DateTime _reviewstarttime = Common.Default.ONBASE_DEFAULT_DATETIME;
    private System.DateTime _clinicaldatetime = Common.Default.ONBASE_DEFAULT_DATETIME;
    private System.DateTime _editdatetime = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _flags;
    private long _examvisitnumber;
    private long _obgynparity;

    /// <summary>
    ///  Creates an instance of OBGEXAM.
    /// </summary>
    public obgexam() : base()
    {
    }

    /// <summary>
    ///  Property for the &apos;examnum column.
    /// </summary>
    public long examnum
    {
      get
      {
        return _examnum;
      }
      set
      {
        // Every setter writes through setFieldIfDifferent and passes the column name as a string
        // literal. That string must match the corresponding ColumnNames constant. Assigning the
        // value a field already holds goes through the same call.
        this.setFieldIfDifferent(ref _examnum, value, "examnum");
      }
    }

    /// <summary>
    ///  Property for the &apos;chtnum column.
    /// </summary>
    public long chtnum
    {
      get
      {
        return _chtnum;
      }
      set
      {
        this.setFieldIfDifferent(ref _chtnum, value, "chtnum");
      }
    }

    /// <summary>
    ///  Property for the &apos;examdate column.
    /// </summary>
    public System.DateTime examdate
    {
      get
      {
        return _examdate;
      }
      set
      {
        this.setFieldIfDifferent(ref _examdate, value, "examdate");
      }
    }

    /// <summary>
    ///  Property for the &apos;examtypenum column.
    /// </summary>
    public long examtypenum
    {
      get
      {
        return _examtypenum;
      }
      set
      {
        this.setFieldIfDifferent(ref _examtypenum, value, "examtypenum");
      }
    }

    /// <summary>
    ///  Property for the &apos;patientaccountnumber column.
    /// </summary>
    public string patientaccountnumber
    {
      get
      {
        return _patientaccountnumber;
      }
      set
      {
        this.setFieldIfDifferent(ref _patientaccountnumber, value, "patientaccountnumber");
      }
    }

    /// <summary>
    ///  Property for the &apos;patientage column.
    /// </summary>
    public long patientage
    {
      get
      {
        return _patientage;
      }
      set
      {
        this.setFieldIfDifferent(ref _patientage, value, "patientage");
      }
    }

    /// <summary>
    ///  Property for the &apos;lmpdate column.
    /// </summary>
    public System.DateTime lmpdate
    {
      get
      {
        return _lmpdate;
      }
      set
      {
        this.setFieldIfDifferent(ref _lmpdate, value, "lmpdate");
      }
    }

    /// <summary>
    ///  Property for the &apos;lmpuncertain column.
    /// </summary>
    public long lmpuncertain
    {
      get
      {
        return _lmpuncertain;
      }
      set
      {
        this.setFieldIfDifferent(ref _lmpuncertain, value, "lmpuncertain");
      }
    }

    /// <summary>
    ///  Property for the &apos;abortions column.
    /// </summary>
    public long abortions
    {
      get
      {
        return _abortions;
      }
      set
      {
        this.setFieldIfDifferent(ref _abortions, value, "abortions");
      }
    }

    /// <summary>
    ///  Property for the &apos;fullterm column.
    /// </summary>
    public long fullterm
    {
      get
      {
        return _fullterm;
      }
      set
      {
        this.setFieldIfDifferent(ref _fullterm, value, "fullterm");
      }
    }

    /// <summary>
    ///  Property for the &apos;preterm column.
    /// </summary>
    public long preterm
    {
      get
      {
        return _preterm;
      }
      set
      {
        this.setFieldIfDifferent(ref _preterm, value, "preterm");
      }
    }

    /// <summary>
    ///  Property for the &apos;livingchildren column.
    /// </summary>
    public long livingchildren
    {
      get
      {
        return _livingchildren;
      }
      set
      {
        this.setFieldIfDifferent(ref _livingchildren, value, "livingchildren");
      }
    }

    /// <summary>
    ///  Property for the &apos;ectopics column.
    /// </summary>
    public long ectopics
    {
      get
      {
        return _ectopics;
      }
      set
      {
        this.setFieldIfDifferent(ref _ectopics, value, "ectopics");
      }
    }

    /// <summary>
    ///  Property for the &apos;gravidity column.
    /// </summary>
    public long gravidity
    {
      get
      {
        return _gravidity;
      }
      set
      {
        this.setFieldIfDifferent(ref _gravidity, value, "gravidity");
      }
    }

    /// <summary>
    ///  Property for the &apos;interestingstudy column.
    /// </summary>
    public string interestingstudy
    {
      get
      {
        return _interestingstudy;
      }
      set
      {
        this.setFieldIfDifferent(ref _interestingstudy, value, "interestingstudy");
      }
    }

    /// <summary>
    ///  Property for the &apos;finalized column.
    /// </summary>
    public long finalized
    {
      get
      {
        return _finalized;
      }
      set
      {
        this.setFieldIfDifferent(ref _finalized, value, "finalized");
      }
    }

    /// <summary>
    ///  Property for the &apos;finaldatetime column.
    /// </summary>
    public System.DateTime finaldatetime
    {
      get
      {
        return _finaldatetime;
      }
      set
      {
        this.setFieldIfDifferent(ref _finaldatetime, value, "finaldatetime");
      }
    }

    /// <summary>
    ///  Property for the &apos;unfinaldatetime column.
    /// </summary>
    public System.DateTime unfinaldatetime
    {
      get
      {
        return _unfinaldatetime;
      }
      set
      {
        this.setFieldIfDifferent(ref _unfinaldatetime, value, "unfinaldatetime");
      }
    }

    /// <summary>
    ///  Property for the &apos;examstate column.
    /// </summary>
    public long examstate
    {
      get
      {
        return _examstate;
      }
      set
      {
        this.setFieldIfDifferent(ref _examstate, value, "examstate");
      }
    }

    /// <summary>
    ///  Property for the &apos;patientarrivaltime column.
    /// </summary>
    public System.DateTime patientarrivaltime
    {
      get
      {
        return _patientarrivaltime;
      }
      set
      {
        this.setFieldIfDifferent(ref _patientarrivaltime, value, "patientarrivaltime");
      }
    }

    /// <summary>
    ///  Property for the &apos;examstarttime column.
    /// </summary>
    public System.DateTime examstarttime
    {
      get
      {
        return _examstarttime;
      }
      set
      {
        this.setFieldIfDifferent(ref _examstarttime, value, "examstarttime");
      }
    }

    /// <summary>
    ///  Property for the &apos;readyforreviewtime column.
    /// </summary>
    public System.DateTime readyforreviewtime
    {
      get
      {
        return _readyforreviewtime;
      }
      set
      {
        this.setFieldIfDifferent(ref _readyforreviewtime, value, "readyforreviewtime");
      }
    }

    /// <summary>
    ///  Property for the &apos;reviewstarttime column.
    /// </summary>
    public System.DateTime reviewstarttime
    {
      get
      {
        return _reviewstarttime;
      }
      set
      {
        this.setFieldIfDifferent(ref _reviewstarttime, value, "reviewstarttime");
      }
    }

    /// <summary>
    ///  Property for the &apos;clinicaldatetime column.
    /// </summary>
    public System.DateTime clinicaldatetime
    {
      get
      {
        return _clinicaldatetime;
      }
      set
      {
        this.setFieldIfDifferent(ref _clinicaldatetime, value, "clinicaldatetime");
      }
    }

    /// <summary>
    ///  Property for the &apos;editdatetime column.
    /// </summary>
    public System.DateTime editdatetime
    {
      get
      {
        return _editdatetime;
      }
      set
      {
        this.setFieldIfDifferent(ref _editdatetime, value, "editdatetime");
      }
    }

    /// <summary>
    ///  Property for the &apos;flags column.
    /// </summary>
    public long flags
    {
      get
      {
        return _flags;
      }
      set
      {
        this.setFieldIfDifferent(ref _flags, value, "flags");
      }
    }

    /// <summary>
    ///  Property for the &apos;examvisitnumber column.
    /// </summary>
    public long examvisitnumber
    {
      get
      {
        return _examvisitnumber;
      }
      set
      {
        this.setFieldIfDifferent(ref _examvisitnumber, value, "examvisitnumber");
      }
    }

    /// <summary>
    ///  Property for the &apos;obgynparity column.
    /// </summary>
    public long obgynparity
    {
      get
      {
        return _obgynparity;
      }
      set
      {
        this.setFieldIfDifferent(ref _obgynparity, value, "obgynparity");
      }
    }

    private static string _tableName;

    /// <summary>
    ///  Returns the name of the table that this class represents ('obgexam').
    /// </summary>
    public static string TableName {
      get{
        // The name is computed on first use and then cached. If two threads race here, both
        // compute the same string, so whichever write wins leaves the same result.
        if (_tableName == null)
        {
          // The result is "obgexam", the class name exactly as written, lowercase.
          _tableName = typeof(obgexam).Name;
        }

        return _tableName;
      }
    }

    /// <summary>
    ///  Initializes the columns that the &apos;obgexam&apos; table contains.
    /// </summary>
    /// <param name="builder"> the DatabaseColumnBuilder to use. </param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each field is passed by ref, so the mapper reads and writes the backing fields directly
      // and bypasses the property setters and setFieldIfDifferent. Every column in Columns.All
      // needs exactly one line here, paired with the field of matching type.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _examnum, Columns.EXAMNUM);
        objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
        objectMapper.MapColumn(ref _examdate, Columns.EXAMDATE);
        objectMapper.MapColumn(ref _examtypenum, Columns.EXAMTYPENUM);
        objectMapper.MapColumn(ref _patientaccountnumber, Columns.PATIENTACCOUNTNUMBER);
        objectMapper.MapColumn(ref _patientage, Columns.PATIENTAGE);
        objectMapper.MapColumn(ref _lmpdate, Columns.LMPDATE);
        objectMapper.MapColumn(ref _lmpuncertain, Columns.LMPUNCERTAIN);
        objectMapper.MapColumn(ref _abortions, Columns.ABORTIONS);
        objectMapper.MapColumn(ref _fullterm, Columns.FULLTERM);
        objectMapper.MapColumn(ref _preterm, Columns.PRETERM);
        objectMapper.MapColumn(ref _livingchildren, Columns.LIVINGCHILDREN);
        objectMapper.MapColumn(ref _ectopics, Columns.ECTOPICS);
        objectMapper.MapColumn(ref _gravidity, Columns.GRAVIDITY);
        objectMapper.MapColumn(ref _interestingstudy, Columns.INTERESTINGSTUDY);
        objectMapper.MapColumn(ref _finalized, Columns.FINALIZED);
        objectMapper.MapColumn(ref _finaldatetime, Columns.FINALDATETIME);
        objectMapper.MapColumn(ref _unfinaldatetime, Columns.UNFINALDATETIME);
        objectMapper.MapColumn(ref _examstate, Columns.EXAMSTATE);
        objectMapper.MapColumn(ref _patientarrivaltime, Columns.PATIENTARRIVALTIME);
        objectMapper.MapColumn(ref _examstarttime, Columns.EXAMSTARTTIME);
        objectMapper.MapColumn(ref _readyforreviewtime, Columns.READYFORREVIEWTIME);
        objectMapper.MapColumn(ref _reviewstarttime, Columns.REVIEWSTARTTIME);
        objectMapper.MapColumn(ref _clinicaldatetime, Columns.CLINICALDATETIME);
        objectMapper.MapColumn(ref _editdatetime, Columns.EDITDATETIME);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _examvisitnumber, Columns.EXAMVISITNUMBER);
        objectMapper.MapColumn(ref _obgynparity, Columns.OBGYNPARITY);
      });
    }

    /// <summary>
    ///  Initializes the TableDefinition for 'obgexam'.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
			// The array length must equal the number of columns. Slots 0 to 27 follow the same
			// order as Columns.All and the map action. The index definitions below refer to slots
			// 0, 1 and 2 by position, so reordering these entries moves those indexes onto other
			// columns.
			ColumnDefinition[] columns = new ColumnDefinition[28];
			columns[0] = new ColumnDefinition(ColumnNames.EXAMNUM ,DataType.Integer);
			// Property names the private backing field as a string. Renaming a field without
			// changing this string breaks the link, and the compiler will not catch it.
			columns[0].Property = "_examnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// The primary key column is the only one given a nonzero MaxNumKey. Every other column
			// sets it to 0.
			columns[0].MaxNumKey = 1116;
			columns[1] = new ColumnDefinition(ColumnNames.CHTNUM ,DataType.Integer);
			columns[1].Property = "_chtnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition(ColumnNames.EXAMDATE ,DataType.DateTime);
			columns[2].Property = "_examdate";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition(ColumnNames.EXAMTYPENUM ,DataType.Integer);
			columns[3].Property = "_examtypenum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			// The account number is a fixed-width Char column of 36 characters.
			columns[4] = new ColumnDefinition(ColumnNames.PATIENTACCOUNTNUMBER ,DataType.Char, (uint)36);
			columns[4].Property = "_patientaccountnumber";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition(ColumnNames.PATIENTAGE ,DataType.Integer);
			columns[5].Property = "_patientage";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition(ColumnNames.LMPDATE ,DataType.DateTime);
			columns[6].Property = "_lmpdate";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition(ColumnNames.LMPUNCERTAIN ,DataType.Integer);
			columns[7].Property = "_lmpuncertain";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition(ColumnNames.ABORTIONS ,DataType.Integer);
			columns[8].Property = "_abortions";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new ColumnDefinition(ColumnNames.FULLTERM ,DataType.Integer);
			columns[9].Property = "_fullterm";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			columns[10] = new ColumnDefinition(ColumnNames.PRETERM ,DataType.Integer);
			columns[10].Property = "_preterm";
			columns[10].IsPrimary = false;
			columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 0;
			columns[11] = new ColumnDefinition(ColumnNames.LIVINGCHILDREN ,DataType.Integer);
			columns[11].Property = "_livingchildren";
			columns[11].IsPrimary = false;
			columns[11].IsIdentity = false;
			columns[11].MaxNumKey = 0;
			columns[12] = new ColumnDefinition(ColumnNames.ECTOPICS ,DataType.Integer);
			columns[12].Property = "_ectopics";
			columns[12].IsPrimary = false;
			columns[12].IsIdentity = false;
			columns[12].MaxNumKey = 0;
			columns[13] = new ColumnDefinition(ColumnNames.GRAVIDITY ,DataType.Integer);
			columns[13].Property = "_gravidity";
			columns[13].IsPrimary = false;
			columns[13].IsIdentity = false;
			columns[13].MaxNumKey = 0;
			// The interestingstudy column is Char with a width of 15.
			columns[14] = new ColumnDefinition(ColumnNames.INTERESTINGSTUDY ,DataType.Char, (uint)15);
			columns[14].Property = "_interestingstudy";
			columns[14].IsPrimary = false;
			columns[14].IsIdentity = false;
			columns[14].MaxNumKey = 0;
			columns[15] = new ColumnDefinition(ColumnNames.FINALIZED ,DataType.Integer);
			columns[15].Property = "_finalized";
			columns[15].IsPrimary = false;
			columns[15].IsIdentity = false;
			columns[15].MaxNumKey = 0;
			columns[16] = new ColumnDefinition(ColumnNames.FINALDATETIME ,DataType.DateTime);
			columns[16].Property = "_finaldatetime";
			columns[16].IsPrimary = false;
			columns[16].IsIdentity = false;
			columns[16].MaxNumKey = 0;
			columns[17] = new ColumnDefinition(ColumnNames.UNFINALDATETIME ,DataType.DateTime);
			columns[17].Property = "_unfinaldatetime";
			columns[17].IsPrimary = false;
			columns[17].IsIdentity = false;
			columns[17].MaxNumKey = 0;
			columns[18] = new ColumnDefinition(ColumnNames.EXAMSTATE ,DataType.Integer);
			columns[18].Property = "_examstate";
			columns[18].IsPrimary = false;
			columns[18].IsIdentity = false;
			columns[18].MaxNumKey = 0;
			columns[19] = new ColumnDefinition(ColumnNames.PATIENTARRIVALTIME ,DataType.DateTime);
			columns[19].Property = "_patientarrivaltime";
			columns[19].IsPrimary = false;
			columns[19].IsIdentity = false;
			columns[19].MaxNumKey = 0;
			columns[20] = new ColumnDefinition(ColumnNames.EXAMSTARTTIME ,DataType.DateTime);
			columns[20].Property = "_examstarttime";
			columns[20].IsPrimary = false;
			columns[20].IsIdentity = false;
			columns[20].MaxNumKey = 0;
			columns[21] = new ColumnDefinition(ColumnNames.READYFORREVIEWTIME ,DataType.DateTime);
			columns[21].Property = "_readyforreviewtime";
			columns[21].IsPrimary = false;
			columns[21].IsIdentity = false;
			columns[21].MaxNumKey = 0;
			columns[22] = new ColumnDefinition(ColumnNames.REVIEWSTARTTIME ,DataType.DateTime);
			columns[22].Property = "_reviewstarttime";
			columns[22].IsPrimary = false;
			columns[22].IsIdentity = false;
			columns[22].MaxNumKey = 0;
			columns[23] = new ColumnDefinition(ColumnNames.CLINICALDATETIME ,DataType.DateTime);
			columns[23].Property = "_clinicaldatetime";
			columns[23].IsPrimary = false;
			columns[23].IsIdentity = false;
			columns[23].MaxNumKey = 0;
			columns[24] = new ColumnDefinition(ColumnNames.EDITDATETIME ,DataType.DateTime);
			columns[24].Property = "_editdatetime";
			columns[24].IsPrimary = false;
			columns[24].IsIdentity = false;
			columns[24].MaxNumKey = 0;
			columns[25] = new ColumnDefinition(ColumnNames.FLAGS ,DataType.Integer);
			columns[25].Property = "_flags";
			columns[25].IsPrimary = false;
			columns[25].IsIdentity = false;
			columns[25].MaxNumKey = 0;
			columns[26] = new ColumnDefinition(ColumnNames.EXAMVISITNUMBER ,DataType.Integer);
			columns[26].Property = "_examvisitnumber";
			columns[26].IsPrimary = false;
			columns[26].IsIdentity = false;
			columns[26].MaxNumKey = 0;
			columns[27] = new ColumnDefinition(ColumnNames.OBGYNPARITY ,DataType.Integer);
			columns[27].Property = "_obgynparity";
			columns[27].IsPrimary = false;
			columns[27].IsIdentity = false;
			columns[27].MaxNumKey = 0;

			// There are three single-column indexes. Only obgexam1, on the examnum primary key, is
			// marked unique. The chtnum and examdate indexes leave IsUnique at its default, so
			// many exams may share a chart number or an exam date.
			IndexDefinition[] indices = new IndexDefinition[3];
			// Index names are literal strings. Each one must stay distinct from the others in this
			// table.
			indices[0] = new IndexDefinition("obgexam1", new ColumnDefinition[] { columns[0] }, DbSpace.Default);
			indices[0].IsUnique = true;
			indices[1] = new IndexDefinition("obgexam2", new ColumnDefinition[] { columns[1] }, DbSpace.Default);
			indices[2] = new IndexDefinition("obgexam3", new ColumnDefinition[] { columns[2] }, DbSpace.Default);
			// The table name comes from the class name through TableName, so it is "obgexam".
			// Renaming the class renames the table it maps to. The "dranerel" argument and
			// DbSpace.Default are passed through as given.
			return new TableDefinition(TableName, columns, indices, DbSpace.Default, typeof(obgexam), "dranerel");
    }

    /// <summary>
    ///  Sets the value of the &apos;examnum&apos; column.
    /// </summary>
    /// <param name="dataSourceName"> the name of the data source containing this column. </param>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // A key is drawn only while examnum is still 0. An exam number the caller already set is
      // kept, and calling this again after a key was assigned does not use up another legacy key.
      if (examnum == 0)
      {
        // The number comes from the legacy ExamNum counter for the given data source, not from the
        // database. That is why examnum is declared with IsIdentity = false.
        // The value goes through the property setter, so the change is recorded the same way as
        // any other assignment.
        examnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExamNum);
      }
    }

    /// <summary>
    ///  Indicates if this table should use non-standard key generation.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
      get
      {
        // Returning false keeps this table on the standard key generation path rather than a
        // custom one.
        return false;
      }
    }
  }
}
