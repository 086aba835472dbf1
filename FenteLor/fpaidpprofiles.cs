/*
 * Maps a row of fpaidpprofiles, a ten-column table keyed by idpprofilenum, onto an object of
 * string and long fields. The static initializer builds one table definition, which
 * GetTableDefinition and the Columns fields share and which sets the length of each text column.
 * InitializeColumns gives the mapper a reference to each field, and the setters report changes by
 * column name. SetMaxnumKey generates the profile number from the legacy key generator while it is
 * zero. Values are stored as assigned; no member transforms the string fields.
 */
using System;
using FenteLor.Common;


#pragma warning disable

namespace FenteLor
{
  [Serializable]
  public sealed class fpaidpprofiles : Meldanix.Data.DataObject
  {
    private long _idpprofilenum;
    /// <summary>
    /// Each of the seven string fields starts at Default.ONBASE_DEFAULT_STRING, so a new profile
    /// holds that value in every text column until it is set.
    /// </summary>
    private string _idpprofilename = Default.ONBASE_DEFAULT_STRING;
    private string _idpbaseurl = Default.ONBASE_DEFAULT_STRING;
    private string _idptenantname = Default.ONBASE_DEFAULT_STRING;
    private string _idpclientid = Default.ONBASE_DEFAULT_STRING;
    private string _idpclientsecret = Default.ONBASE_DEFAULT_STRING;
    private string _idpscopes = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Besides its getter, setter and mapping, nothing in this class reads cryptotype or
    /// initvectordata; they are stored values only.
    /// </summary>
    private long _cryptotype;
    private string _initvectordata = Default.ONBASE_DEFAULT_STRING;
    private long _flags;
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    private static string _tableName;

    protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }

    public long idpprofilenum
    {
      get { return _idpprofilenum; }
      set { setFieldIfDifferent(ref _idpprofilenum, value, "idpprofilenum"); }
    }


    public string idpprofilename
    {
      get { return _idpprofilename; }
      set { setFieldIfDifferent(ref _idpprofilename, value, "idpprofilename"); }
    }


    public string idpbaseurl
    {
      get { return _idpbaseurl; }
      set { setFieldIfDifferent(ref _idpbaseurl, value, "idpbaseurl"); }
    }


    public string idptenantname
    {
      get { return _idptenantname; }
      set { setFieldIfDifferent(ref _idptenantname, value, "idptenantname"); }
    }


    public string idpclientid
    {
      get { return _idpclientid; }
      set { setFieldIfDifferent(ref _idpclientid, value, "idpclientid"); }
    }


    public string idpclientsecret
    {
      get { return _idpclientsecret; }
      // Returns the string exactly as stored; the column definition declares it with length 255.
      set { setFieldIfDifferent(ref _idpclientsecret, value, "idpclientsecret"); }
    }


    public string idpscopes
    {
      get { return _idpscopes; }
      set { setFieldIfDifferent(ref _idpscopes, value, "idpscopes"); }
    }


    public long cryptotype
    {
      get { return _cryptotype; }
      set { setFieldIfDifferent(ref _cryptotype, value, "cryptotype"); }
    }


    public string initvectordata
    {
      get { return _initvectordata; }
      set { setFieldIfDifferent(ref _initvectordata, value, "initvectordata"); }
    }


    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }


    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(fpaidpprofiles).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
          {
            // Mapping follows the column order in initTableDef: the key first, then the six
            // profile strings, cryptotype, initvectordata and flags.
            objectMapper.MapColumn(ref _idpprofilenum, Columns.IDPPROFILENUM);
            objectMapper.MapColumn(ref _idpprofilename, Columns.IDPPROFILENAME);
            objectMapper.MapColumn(ref _idpbaseurl, Columns.IDPBASEURL);
            objectMapper.MapColumn(ref _idptenantname, Columns.IDPTENANTNAME);
            objectMapper.MapColumn(ref _idpclientid, Columns.IDPCLIENTID);
            objectMapper.MapColumn(ref _idpclientsecret, Columns.IDPCLIENTSECRET);
            objectMapper.MapColumn(ref _idpscopes, Columns.IDPSCOPES);
            objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
            objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
          });
    }

    public static class Columns
    {
      public static readonly Meldanix.Data.IntegerColumn IDPPROFILENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("idpprofilenum", _tableDef);
      public static readonly Meldanix.Data.CharColumn IDPPROFILENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("idpprofilename", _tableDef);
      public static readonly Meldanix.Data.CharColumn IDPBASEURL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("idpbaseurl", _tableDef);
      public static readonly Meldanix.Data.CharColumn IDPTENANTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("idptenantname", _tableDef);
      public static readonly Meldanix.Data.CharColumn IDPCLIENTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("idpclientid", _tableDef);
      public static readonly Meldanix.Data.CharColumn IDPCLIENTSECRET = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("idpclientsecret", _tableDef);
      public static readonly Meldanix.Data.CharColumn IDPSCOPES = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("idpscopes", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn CRYPTOTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cryptotype", _tableDef);
      public static readonly Meldanix.Data.CharColumn INITVECTORDATA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("initvectordata", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
      public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {IDPPROFILENUM, IDPPROFILENAME, IDPBASEURL, IDPTENANTNAME, IDPCLIENTID, IDPCLIENTSECRET, IDPSCOPES, CRYPTOTYPE, INITVECTORDATA, FLAGS});
    }

    public static class ColumnNames
    {
      public const string IDPPROFILENUM = "idpprofilenum";
      public const string IDPPROFILENAME = "idpprofilename";
      public const string IDPBASEURL = "idpbaseurl";
      public const string IDPTENANTNAME = "idptenantname";
      public const string IDPCLIENTID = "idpclientid";
      public const string IDPCLIENTSECRET = "idpclientsecret";
      public const string IDPSCOPES = "idpscopes";
      public const string CRYPTOTYPE = "cryptotype";
      public const string INITVECTORDATA = "initvectordata";
      public const string FLAGS = "flags";
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      if (this.idpprofilenum == 0)
      {
        // Runs only when idpprofilenum is still zero, so a profile whose number is already set
        // keeps it.
        this.idpprofilenum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.IdpProfileNum);
      }
    }

    public override bool UseNonStandardKeyGeneration { get { return false; } }

    internal static Meldanix.Data.TableDefinition initTableDef()
    {
      Meldanix.Data.ColumnDefinition columndef0 = new Meldanix.Data.ColumnDefinition("idpprofilenum", Meldanix.Data.DataType.LongInteger);
      columndef0.Property = "_idpprofilenum";
      columndef0.IsPrimary = true;
      columndef0.IsIdentity = false;
      // The only column with a nonzero MaxNumKey, and the same key that SetMaxnumKey fills.
      columndef0.MaxNumKey = 1403;

      // Declared lengths of the text columns: 150 for the profile and tenant names, 500 for the
      // base URL, 100 for the client id, 200 for scopes, and 255 for both the client secret and
      // the init vector data.
      Meldanix.Data.ColumnDefinition columndef1 = new Meldanix.Data.ColumnDefinition("idpprofilename", Meldanix.Data.DataType.Char, 150L);
      columndef1.Property = "_idpprofilename";
      columndef1.IsPrimary = false;
      columndef1.IsIdentity = false;
      columndef1.MaxNumKey = 0;

      Meldanix.Data.ColumnDefinition columndef2 = new Meldanix.Data.ColumnDefinition("idpbaseurl", Meldanix.Data.DataType.Char, 500L);
      columndef2.Property = "_idpbaseurl";
      columndef2.IsPrimary = false;
      columndef2.IsIdentity = false;
      columndef2.MaxNumKey = 0;

      Meldanix.Data.ColumnDefinition columndef3 = new Meldanix.Data.ColumnDefinition("idptenantname", Meldanix.Data.DataType.Char, 150L);
      columndef3.Property = "_idptenantname";
      columndef3.IsPrimary = false;
      columndef3.IsIdentity = false;
      columndef3.MaxNumKey = 0;

      Meldanix.Data.ColumnDefinition columndef4 = new Meldanix.Data.ColumnDefinition("idpclientid", Meldanix.Data.DataType.Char, 100L);
      columndef4.Property = "_idpclientid";
      columndef4.IsPrimary = false;
      columndef4.IsIdentity = false;
      columndef4.MaxNumKey = 0;

      Meldanix.Data.ColumnDefinition columndef5 = new Meldanix.Data.ColumnDefinition("idpclientsecret", Meldanix.Data.DataType.Char, 255L);
      columndef5.Property = "_idpclientsecret";
      columndef5.IsPrimary = false;
      columndef5.IsIdentity = false;
      columndef5.MaxNumKey = 0;

      Meldanix.Data.ColumnDefinition columndef6 = new Meldanix.Data.ColumnDefinition("idpscopes", Meldanix.Data.DataType.Char, 200L);
      columndef6.Property = "_idpscopes";
      columndef6.IsPrimary = false;
      columndef6.IsIdentity = false;
      columndef6.MaxNumKey = 0;

      // cryptotype and flags are the only long columns besides the key.
      Meldanix.Data.ColumnDefinition columndef7 = new Meldanix.Data.ColumnDefinition("cryptotype", Meldanix.Data.DataType.LongInteger);
      columndef7.Property = "_cryptotype";
      columndef7.IsPrimary = false;
      columndef7.IsIdentity = false;
      columndef7.MaxNumKey = 0;

      Meldanix.Data.ColumnDefinition columndef8 = new Meldanix.Data.ColumnDefinition("initvectordata", Meldanix.Data.DataType.Char, 255L);
      columndef8.Property = "_initvectordata";
      columndef8.IsPrimary = false;
      columndef8.IsIdentity = false;
      columndef8.MaxNumKey = 0;

      Meldanix.Data.ColumnDefinition columndef9 = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.LongInteger);
      columndef9.Property = "_flags";
      columndef9.IsPrimary = false;
      columndef9.IsIdentity = false;
      columndef9.MaxNumKey = 0;


      // The single index is unique on the primary key. No other column, including idpprofilename,
      // is indexed, so this definition does not stop two profiles from sharing a name.
      Meldanix.Data.IndexDefinition indexdef0 = new Meldanix.Data.IndexDefinition("fpaidpprofiles1", new Meldanix.Data.ColumnDefinition[] {columndef0}, Meldanix.Data.DbSpace.Index);
      indexdef0.IsUnique = true;

      // The table and its index are placed in DbSpace.Index. Columns.All and the mapper follow the
      // order of the column array given here.
      return new Meldanix.Data.TableDefinition("fpaidpprofiles", new Meldanix.Data.ColumnDefinition[] {columndef0, columndef1, columndef2, columndef3, columndef4, columndef5, columndef6, columndef7, columndef8, columndef9}, new Meldanix.Data.IndexDefinition[] {indexdef0}, Meldanix.Data.DbSpace.Index, typeof(fpaidpprofiles), "dranerel");
    }
  }
}
