using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// Class representing the table licensecontrol of the database
  /// </summary>
  #pragma warning disable 1591
  [Serializable()]
  public sealed class licensecontrol : DataObject
  {
    #region Table Definition
    /// <summary>
    /// Every instance returns the same static definition built once in initTableDef, so nothing set
    /// per instance can change the table layout.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    #endregion
    #region Table Member Variables and Accessors
    /// <summary>
    /// String fields start at the shared schema default rather than null, so an object that has not
    /// been loaded still reads as that default.
    /// </summary>
    private string _dblogicalname = Common.Default.ONBASE_DEFAULT_STRING;
    public string dblogicalname
    {
      get
      {
        return _dblogicalname;
      }
      set
      {
        // The third argument names the changed field and must equal the column name; a misspelling
        // here does not fail to compile because it is a plain string.
        setFieldIfDifferent<string>(ref _dblogicalname, value, "dblogicalname");
      }
    }
    /// <summary>
    /// Date fields start at the shared default date, so an unset start date cannot be told apart
    /// from a stored value equal to that default.
    /// </summary>
    private DateTime _startdate = Common.Default.ONBASE_DEFAULT_DATETIME;
    public DateTime startdate
    {
      get
      {
        return _startdate;
      }
      set
      {
        setFieldIfDifferent<DateTime>(ref _startdate, value, "startdate");
      }
    }
    /// <summary>
    /// Nothing here checks that enddate is after startdate; any range check has to happen in the
    /// caller.
    /// </summary>
    private DateTime _enddate = Common.Default.ONBASE_DEFAULT_DATETIME;
    public DateTime enddate
    {
      get
      {
        return _enddate;
      }
      set
      {
        setFieldIfDifferent<DateTime>(ref _enddate, value, "enddate");
      }
    }
    private string _address = Common.Default.ONBASE_DEFAULT_STRING;
    public string address
    {
      get
      {
        return _address;
      }
      set
      {
        setFieldIfDifferent<string>(ref _address, value, "address");
      }
    }
    private string _city = Common.Default.ONBASE_DEFAULT_STRING;
    public string city
    {
      get
      {
        return _city;
      }
      set
      {
        setFieldIfDifferent<string>(ref _city, value, "city");
      }
    }
    private string _companyname = Common.Default.ONBASE_DEFAULT_STRING;
    public string companyname
    {
      get
      {
        return _companyname;
      }
      set
      {
        setFieldIfDifferent<string>(ref _companyname, value, "companyname");
      }
    }
    private string _country = Common.Default.ONBASE_DEFAULT_STRING;
    public string country
    {
      get
      {
        return _country;
      }
      set
      {
        setFieldIfDifferent<string>(ref _country, value, "country");
      }
    }
    private string _customername = Common.Default.ONBASE_DEFAULT_STRING;
    public string customername
    {
      get
      {
        return _customername;
      }
      set
      {
        setFieldIfDifferent<string>(ref _customername, value, "customername");
      }
    }
    /// <summary>
    /// Customer and dealer numbers are stored as text of up to 100 characters, so leading zeros and
    /// letters are kept as entered.
    /// </summary>
    private string _customernumber = Common.Default.ONBASE_DEFAULT_STRING;
    public string customernumber
    {
      get
      {
        return _customernumber;
      }
      set
      {
        setFieldIfDifferent<string>(ref _customernumber, value, "customernumber");
      }
    }
    /// <summary>
    /// dbversion holds at most 8 characters, per its column definition.
    /// </summary>
    private string _dbversion = Common.Default.ONBASE_DEFAULT_STRING;
    public string dbversion
    {
      get
      {
        return _dbversion;
      }
      set
      {
        setFieldIfDifferent<string>(ref _dbversion, value, "dbversion");
      }
    }
    private string _dealername = Common.Default.ONBASE_DEFAULT_STRING;
    public string dealername
    {
      get
      {
        return _dealername;
      }
      set
      {
        setFieldIfDifferent<string>(ref _dealername, value, "dealername");
      }
    }
    private string _dealernum = Common.Default.ONBASE_DEFAULT_STRING;
    public string dealernum
    {
      get
      {
        return _dealernum;
      }
      set
      {
        setFieldIfDifferent<string>(ref _dealernum, value, "dealernum");
      }
    }
    private DateTime _installdate = Common.Default.ONBASE_DEFAULT_DATETIME;
    public DateTime installdate
    {
      get
      {
        return _installdate;
      }
      set
      {
        setFieldIfDifferent<DateTime>(ref _installdate, value, "installdate");
      }
    }
    /// <summary>
    /// serialnum is the shortest text column in this table, at 25 characters; longer values may be
    /// rejected or cut off by the database.
    /// </summary>
    private string _serialnum = Common.Default.ONBASE_DEFAULT_STRING;
    public string serialnum
    {
      get
      {
        return _serialnum;
      }
      set
      {
        setFieldIfDifferent<string>(ref _serialnum, value, "serialnum");
      }
    }
    private string _state = Common.Default.ONBASE_DEFAULT_STRING;
    public string state
    {
      get
      {
        return _state;
      }
      set
      {
        setFieldIfDifferent<string>(ref _state, value, "state");
      }
    }
    private string _zip = Common.Default.ONBASE_DEFAULT_STRING;
    public string zip
    {
      get
      {
        return _zip;
      }
      set
      {
        setFieldIfDifferent<string>(ref _zip, value, "zip");
      }
    }
    #endregion
    #region Table Static Property for Name
    private static string _tableName;
    public static string TableName
    {
      get
      {
        // This lazy check takes no lock, so two threads may both assign it. That is harmless
        // because both compute the same string.
        if( _tableName == null )
        {
          // This takes the class name, not the "licensecontrol" string given to the table
          // definition. Renaming the class would change TableName but not the real table name.
          _tableName = typeof(licensecontrol).Name;
        }
        return _tableName;
      }
    }
    #endregion
    #region Table Column Mapping
    protected override void InitializeColumns( DatabaseColumnBuilder builder )
    {
      // The mapper gets each field by reference, so it reads or writes the backing fields directly
      // and bypasses the property setters.
      builder.SetMapAction(new Action<IDataObjectMapper>(objectMapper =>
        {
          // One line per column, in the same order as Columns.All and the definition array. A
          // column added in initTableDef but not mapped here is never loaded into the object.
          objectMapper.MapColumn(ref _dblogicalname, Columns.DBLOGICALNAME);
          objectMapper.MapColumn(ref _startdate, Columns.STARTDATE);
          objectMapper.MapColumn(ref _enddate, Columns.ENDDATE);
          objectMapper.MapColumn(ref _address, Columns.ADDRESS);
          objectMapper.MapColumn(ref _city, Columns.CITY);
          objectMapper.MapColumn(ref _companyname, Columns.COMPANYNAME);
          objectMapper.MapColumn(ref _country, Columns.COUNTRY);
          objectMapper.MapColumn(ref _customername, Columns.CUSTOMERNAME);
          objectMapper.MapColumn(ref _customernumber, Columns.CUSTOMERNUMBER);
          objectMapper.MapColumn(ref _dbversion, Columns.DBVERSION);
          objectMapper.MapColumn(ref _dealername, Columns.DEALERNAME);
          objectMapper.MapColumn(ref _dealernum, Columns.DEALERNUM);
          objectMapper.MapColumn(ref _installdate, Columns.INSTALLDATE);
          objectMapper.MapColumn(ref _serialnum, Columns.SERIALNUM);
          objectMapper.MapColumn(ref _state, Columns.STATE);
          objectMapper.MapColumn(ref _zip, Columns.ZIP);


        }));
    }
    #endregion
    #region Table Column Definition
    /// <summary> Class holding reference for columns contained within table </summary>
    public static class Columns
    {
      /// <summary> 
      /// "Holds the name of the LB database this software instance reads/writes to" 
      /// </summary>
      public static readonly CharColumn DBLOGICALNAME = DatabaseColumn.Create<CharColumn>(nameof(dblogicalname), _tableDef);
      /// <summary> 
      /// "Start date for license key - entered during license key generation" 
      /// </summary>
      public static readonly DateTimeColumn STARTDATE = DatabaseColumn.Create<DateTimeColumn>(nameof(startdate), _tableDef);
      /// <summary> 
      /// "Expiration date for license key based on start and expiration date in license key during generation" 
      /// </summary>
      public static readonly DateTimeColumn ENDDATE = DatabaseColumn.Create<DateTimeColumn>(nameof(enddate), _tableDef);
      /// <summary> 
      /// Customer's address, supplied during license key generation 
      /// </summary>
      public static readonly CharColumn ADDRESS = DatabaseColumn.Create<CharColumn>(nameof(address), _tableDef);
      /// <summary> 
      /// Customer's city, supplied during license key generation 
      /// </summary>
      public static readonly CharColumn CITY = DatabaseColumn.Create<CharColumn>(nameof(city), _tableDef);
      /// <summary> 
      /// Customer's company name, supplied during license key generation 
      /// </summary>
      public static readonly CharColumn COMPANYNAME = DatabaseColumn.Create<CharColumn>(nameof(companyname), _tableDef);
      /// <summary> 
      /// Customer's country, supplied during license key generation 
      /// </summary>
      public static readonly CharColumn COUNTRY = DatabaseColumn.Create<CharColumn>(nameof(country), _tableDef);
      /// <summary> 
      /// Name of the customer for official reports/documents, supplied during license key generation 
      /// </summary>
      public static readonly CharColumn CUSTOMERNAME = DatabaseColumn.Create<CharColumn>(nameof(customername), _tableDef);
      /// <summary> 
      /// Number issued by Meldanix ECM to the customer, supplied during license key generation 
      /// </summary>
      public static readonly CharColumn CUSTOMERNUMBER = DatabaseColumn.Create<CharColumn>(nameof(customernumber), _tableDef);
      /// <summary> 
      /// Tells what version of LB these tables were made in.  May be useful for data migration 
      /// </summary>
      public static readonly CharColumn DBVERSION = DatabaseColumn.Create<CharColumn>(nameof(dbversion), _tableDef);
      /// <summary> 
      /// Name of Meldanix ECM/OnBase Partner/Dealer reselling the software, supplied during license key generation 
      /// </summary>
      public static readonly CharColumn DEALERNAME = DatabaseColumn.Create<CharColumn>(nameof(dealername), _tableDef);
      /// <summary> 
      /// Num of Meldanix ECM/OnBase Partner/Dealer reselling software, supplied during license key generation 
      /// </summary>
      public static readonly CharColumn DEALERNUM = DatabaseColumn.Create<CharColumn>(nameof(dealernum), _tableDef);
      /// <summary> 
      /// Date of an install of some sorts. 
      /// </summary>
      public static readonly DateTimeColumn INSTALLDATE = DatabaseColumn.Create<DateTimeColumn>(nameof(installdate), _tableDef);
      /// <summary> 
      /// Serial number of LB product, supplied during license key generation 
      /// </summary>
      public static readonly CharColumn SERIALNUM = DatabaseColumn.Create<CharColumn>(nameof(serialnum), _tableDef);
      /// <summary> 
      /// State of customer, supplied during license key generation 
      /// </summary>
      public static readonly CharColumn STATE = DatabaseColumn.Create<CharColumn>(nameof(state), _tableDef);
      /// <summary> 
      /// Zip code of customer, supplied during license key generation 
      /// </summary>
      public static readonly CharColumn ZIP = DatabaseColumn.Create<CharColumn>(nameof(zip), _tableDef);

      /// <summary> All columns defined for the table </summary>
      public static readonly AllColumns All = DatabaseColumn.Create( (IEnumerable<DatabaseColumn>)new DatabaseColumn[]{ DBLOGICALNAME, STARTDATE, ENDDATE, ADDRESS, CITY, COMPANYNAME, COUNTRY, CUSTOMERNAME, CUSTOMERNUMBER, DBVERSION, DEALERNAME, DEALERNUM, INSTALLDATE, SERIALNUM, STATE, ZIP } );
    }
    /// <summary> Class holding the column name strings for columns contained in table </summary>
    public static class ColumnNames
    {
      /// <summary> "Holds the name of the LB database this software instance reads/writes to" </summary>
      public const string DBLOGICALNAME = "dblogicalname";
      /// <summary> "Start date for license key - entered during license key generation" </summary>
      public const string STARTDATE = "startdate";
      /// <summary> "Expiration date for license key based on start and expiration date in license key during generation" </summary>
      public const string ENDDATE = "enddate";
      /// <summary> "Customer's address, supplied during license key generation" </summary>
      public const string ADDRESS = "address";
      /// <summary> "Customer's city, supplied during license key generation" </summary>
      public const string CITY = "city";
      /// <summary> "Customer's company name, supplied during license key generation" </summary>
      public const string COMPANYNAME = "companyname";
      /// <summary> "Customer's country, supplied during license key generation" </summary>
      public const string COUNTRY = "country";
      /// <summary> "Name of the customer for official reports/documents, supplied during license key generation" </summary>
      public const string CUSTOMERNAME = "customername";
      /// <summary> "Number issued by Meldanix ECM to the customer, supplied during license key generation" </summary>
      public const string CUSTOMERNUMBER = "customernumber";
      /// <summary> "Tells what version of LB these tables were made in.  May be useful for data migration" </summary>
      public const string DBVERSION = "dbversion";
      /// <summary> "Name of Meldanix ECM/OnBase Partner/Dealer reselling the software, supplied during license key generation" </summary>
      public const string DEALERNAME = "dealername";
      /// <summary> "Num of Meldanix ECM/OnBase Partner/Dealer reselling software, supplied during license key generation" </summary>
      public const string DEALERNUM = "dealernum";
      /// <summary> "Date of an install of some sorts." </summary>
      public const string INSTALLDATE = "installdate";
      /// <summary> "Serial number of LB product, supplied during license key generation" </summary>
      public const string SERIALNUM = "serialnum";
      /// <summary> "State of customer, supplied during license key generation" </summary>
      public const string STATE = "state";
      /// <summary> "Zip code of customer, supplied during license key generation" </summary>
      public const string ZIP = "zip";
    }
    #endregion
    /// <summary> Table Definition instance, defined statically </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    #region Key Generation related
    /// <summary>
    /// This is empty on purpose for this table: no column is marked as a key and every MaxNumKey is
    /// 0, so there is no counter to advance.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }
    /// <summary>
    /// This is false, so keys for this table use the standard generation path; together with the
    /// empty SetMaxnumKey, no key work is done here.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }
    #endregion
    #region Table definition initialization
    /// <summary> Static Method which initializes the TableDefinition instance </summary>
    /// <returns> The defined TableDefinition instance for this table </returns>
    internal static TableDefinition initTableDef()
    {
      // Each Property string must equal the private field name exactly, including the underscore.
      // Column names must match the nameof values used in Columns, which are the lowercase
      // property names.
      ColumnDefinition[] columnDefArray = new ColumnDefinition[]
      {
        new ColumnDefinition( "dblogicalname", DataType.StringFixedLength, 128L ){ Property = "_dblogicalname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "startdate", DataType.DateTime ){ Property = "_startdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "enddate", DataType.DateTime ){ Property = "_enddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "address", DataType.StringFixedLength, 200L ){ Property = "_address", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "city", DataType.StringFixedLength, 200L ){ Property = "_city", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "companyname", DataType.StringFixedLength, 200L ){ Property = "_companyname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "country", DataType.StringFixedLength, 200L ){ Property = "_country", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "customername", DataType.StringFixedLength, 200L ){ Property = "_customername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "customernumber", DataType.StringFixedLength, 100L ){ Property = "_customernumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "dbversion", DataType.StringFixedLength, 8L ){ Property = "_dbversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "dealername", DataType.StringFixedLength, 200L ){ Property = "_dealername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "dealernum", DataType.StringFixedLength, 100L ){ Property = "_dealernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "installdate", DataType.DateTime ){ Property = "_installdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "serialnum", DataType.StringFixedLength, 25L ){ Property = "_serialnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "state", DataType.StringFixedLength, 100L ){ Property = "_state", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition( "zip", DataType.StringFixedLength, 50L ){ Property = "_zip", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
      };

      // There is no primary key and an empty index list, so duplicate rows are not prevented at
      // this layer. The table sits in the Dranerel space under the "dranerel" owner.
      TableDefinition tableDefinition = new TableDefinition( "licensecontrol", columnDefArray, new IndexDefinition[]{}, DbSpace.Dranerel, typeof(licensecontrol), "dranerel" );

      // The result is assigned to the static _tableDef once, at type initialization, and shared by
      // every instance and by the Columns entries.
      return tableDefinition;
    }
    #endregion
  }
}
