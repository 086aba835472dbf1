namespace FenteLor
{
using System;
using Meldanix.Data;
using FenteLor.Common;

/// <summary>
/// Provides conversion between .Net types and <see cref="DatabaseColumn"/>
/// for the <see cref="IDataObjectMapper"/> to handle generically.
/// <para/>
/// Defines the table name, indexes, and columns of dctemplatefields.
/// 
/// This class maps to the <code>DCTEMPLATEFIELDS</code> table in the SQL database.
/// </summary>
[Serializable]
public sealed class dctemplatefields : DataObject
{

  /// <summary>
  /// The definition of the table.
  /// </summary>
  [NonSerialized]
  private static TableDefinition _tableDef = initTableDef();

  /// <summary>
  /// Defines the available columns.
  /// </summary>
  public static class Columns
  {
    /// <summary>
    /// An integer column representing the dctemplatefldnum (primary key) member.
    /// </summary>
    public static readonly IntegerColumn DCTEMPLATEFLDNUM = DatabaseColumn.Create<IntegerColumn>("dctemplatefldnum", _tableDef);

    /// <summary>
    /// An integer column representing the dctemplatenum member.
    /// </summary>
    public static readonly IntegerColumn DCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("dctemplatenum", _tableDef);

    /// <summary>
    /// An integer column representing the fieldtype member.
    /// </summary>
    public static readonly IntegerColumn FIELDTYPE = DatabaseColumn.Create<IntegerColumn>("fieldtype", _tableDef);

    /// <summary>
    /// A fixed length character column representing the dcfieldname member.
    /// </summary>
    public static readonly CharColumn DCFIELDNAME = DatabaseColumn.Create<CharColumn>("dcfieldname", _tableDef);

    /// <summary>
    /// An integer column representing the fragtemplatenum member.
    /// </summary>
    public static readonly IntegerColumn FRAGTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("fragtemplatenum", _tableDef);

    /// <summary>
    /// An integer column representing the keytypenum member.
    /// </summary>
    public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);

    /// <summary>
    /// An integer column representing the classid member.
    /// </summary>
    public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>("classid", _tableDef);

    /// <summary>
    /// An integer column representing the attributeid member.
    /// </summary>
    public static readonly IntegerColumn ATTRIBUTEID = DatabaseColumn.Create<IntegerColumn>("attributeid", _tableDef);

    /// <summary>
    /// An integer column representing the dcuserinputnum member.
    /// </summary>
    public static readonly IntegerColumn DCUSERINPUTNUM = DatabaseColumn.Create<IntegerColumn>("dcuserinputnum", _tableDef);

    /// <summary>
    /// An integer column representing the dcodbcinputnum member.
    /// </summary>
    public static readonly IntegerColumn DCODBCINPUTNUM = DatabaseColumn.Create<IntegerColumn>("dcodbcinputnum", _tableDef);

    /// <summary>
    /// A fixed length character column representing the inputname member.
    /// </summary>
    public static readonly CharColumn INPUTNAME = DatabaseColumn.Create<CharColumn>("inputname", _tableDef);

    /// <summary>
    /// A fixed length character column representing the statictext member.
    /// </summary>
    public static readonly CharColumn STATICTEXT = DatabaseColumn.Create<CharColumn>("statictext", _tableDef);

    /// <summary>
    /// An integer column representing the itemnum member.
    /// </summary>
    public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

    /// <summary>
    /// An integer column representing the filterid member.
    /// </summary>
    public static readonly IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);

    /// <summary>
    /// An integer column representing the cqnum member.
    /// </summary>
    public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>("cqnum", _tableDef);

    /// <summary>
    /// An integer column representing the barcodenum member.
    /// </summary>
    public static readonly IntegerColumn BARCODENUM = DatabaseColumn.Create<IntegerColumn>("barcodenum", _tableDef);

    /// <summary>
    /// A fixed length character column representing the xpath member.
    /// </summary>
    public static readonly CharColumn XPATH = DatabaseColumn.Create<CharColumn>("xpath", _tableDef);

    /// <summary>
    /// An integer column representing the vbscriptnum member.
    /// </summary>
    public static readonly IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("vbscriptnum", _tableDef);

    /// <summary>
    /// An integer column representing the fieldflags member.
    /// </summary>
    public static readonly IntegerColumn FIELDFLAGS = DatabaseColumn.Create<IntegerColumn>("fieldflags", _tableDef);

    /// <summary>
    /// An integer column representing the sourcefieldnum member.
    /// </summary>
    public static readonly IntegerColumn SOURCEFIELDNUM = DatabaseColumn.Create<IntegerColumn>("sourcefieldnum", _tableDef);

    /// <summary>
    /// An integer column representing the keywordmapping member.
    /// </summary>
    public static readonly IntegerColumn KEYWORDMAPPING = DatabaseColumn.Create<IntegerColumn>("keywordmapping", _tableDef);

    /// <summary>
    /// A fixed length character column representing the dataaccess member.
    /// </summary>
    public static readonly CharColumn DATAACCESS = DatabaseColumn.Create<CharColumn>("dataaccess", _tableDef);

    /// <summary>
    /// An integer column representing the dcplaceholdernum member.
    /// </summary>
    public static readonly IntegerColumn DCPLACEHOLDERNUM = DatabaseColumn.Create<IntegerColumn>("dcplaceholdernum", _tableDef);

    /// <summary>
    /// An integer column representing the ufformnum member.
    /// </summary>
    public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);

    /// <summary>
    /// An integer column representing the rptprovidernum member.
    /// </summary>
    public static readonly IntegerColumn RPTPROVIDERNUM = DatabaseColumn.Create<IntegerColumn>("rptprovidernum", _tableDef);

    /// <summary>
    /// An integer column representing the dcrepeaternum member.
    /// </summary>
    public static readonly IntegerColumn DCREPEATERNUM = DatabaseColumn.Create<IntegerColumn>("dcrepeaternum", _tableDef);

    /// <summary>
    /// An integer column representing the dcrepeaterscope member.
    /// </summary>
    public static readonly IntegerColumn DCREPEATERSCOPE = DatabaseColumn.Create<IntegerColumn>("dcrepeaterscope", _tableDef);

    /// <summary>
    /// Static <see cref="AllColumns"/> instance that contains all columns
    /// </summary>
    public static readonly AllColumns All = DatabaseColumn.Create(
      new DatabaseColumn[] {
        DCTEMPLATEFLDNUM,
        DCTEMPLATENUM,
        FIELDTYPE,
        DCFIELDNAME,
        FRAGTEMPLATENUM,
        KEYTYPENUM,
        CLASSID,
        ATTRIBUTEID,
        DCUSERINPUTNUM,
        DCODBCINPUTNUM,
        INPUTNAME,
        STATICTEXT,
        ITEMNUM,
        FILTERID,
        CQNUM,
        BARCODENUM,
        XPATH,
        VBSCRIPTNUM,
        FIELDFLAGS,
        SOURCEFIELDNUM,
        KEYWORDMAPPING,
        DATAACCESS,
        DCPLACEHOLDERNUM,
        UFFORMNUM,
        RPTPROVIDERNUM,
        DCREPEATERNUM,
        DCREPEATERSCOPE
      });

  }

  /// <summary>
  /// The real name of all columns.
  /// </summary>
  public static class ColumnNames
  {
    /// <summary>
    /// The name of the dctemplatefldnum column.
    /// </summary>
    public const string DCTEMPLATEFLDNUM = "dctemplatefldnum";

    /// <summary>
    /// The name of the dctemplatenum column.
    /// </summary>
    public const string DCTEMPLATENUM = "dctemplatenum";

    /// <summary>
    /// The name of the fieldtype column.
    /// </summary>
    public const string FIELDTYPE = "fieldtype";

    /// <summary>
    /// The name of the dcfieldname column.
    /// </summary>
    public const string DCFIELDNAME = "dcfieldname";

    /// <summary>
    /// The name of the fragtemplatenum column.
    /// </summary>
    public const string FRAGTEMPLATENUM = "fragtemplatenum";

    /// <summary>
    /// The name of the keytypenum column.
    /// </summary>
    public const string KEYTYPENUM = "keytypenum";

    /// <summary>
    /// The name of the classid column.
    /// </summary>
    public const string CLASSID = "classid";

    /// <summary>
    /// The name of the attributeid column.
    /// </summary>
    public const string ATTRIBUTEID = "attributeid";

    /// <summary>
    /// The name of the dcuserinputnum column.
    /// </summary>
    public const string DCUSERINPUTNUM = "dcuserinputnum";

    /// <summary>
    /// The name of the dcodbcinputnum column.
    /// </summary>
    public const string DCODBCINPUTNUM = "dcodbcinputnum";

    /// <summary>
    /// The name of the inputname column.
    /// </summary>
    public const string INPUTNAME = "inputname";

    /// <summary>
    /// The name of the statictext column.
    /// </summary>
    public const string STATICTEXT = "statictext";

    /// <summary>
    /// The name of the itemnum column.
    /// </summary>
    public const string ITEMNUM = "itemnum";

    /// <summary>
    /// The name of the filterid column.
    /// </summary>
    public const string FILTERID = "filterid";

    /// <summary>
    /// The name of the cqnum column.
    /// </summary>
    public const string CQNUM = "cqnum";

    /// <summary>
    /// The name of the barcodenum column.
    /// </summary>
    public const string BARCODENUM = "barcodenum";

    /// <summary>
    /// The name of the xpath column.
    /// </summary>
    public const string XPATH = "xpath";

    /// <summary>
    /// The name of the vbscriptnum column.
    /// </summary>
    public const string VBSCRIPTNUM = "vbscriptnum";

    /// <summary>
    /// The name of the fieldflags column.
    /// </summary>
    public const string FIELDFLAGS = "fieldflags";

    /// <summary>
    /// The name of the sourcefieldnum column.
    /// </summary>
    public const string SOURCEFIELDNUM = "sourcefieldnum";

    /// <summary>
    /// The name of the keywordmapping column.
    /// </summary>
    public const string KEYWORDMAPPING = "keywordmapping";

    /// <summary>
    /// The name of the dataaccess column.
    /// </summary>
    public const string DATAACCESS = "dataaccess";

    /// <summary>
    /// The name of the dcplaceholdernum column.
    /// </summary>
    public const string DCPLACEHOLDERNUM = "dcplaceholdernum";

    /// <summary>
    /// The name of the ufformnum column.
    /// </summary>
    public const string UFFORMNUM = "ufformnum";

    /// <summary>
    /// The name of the rptprovidernum column.
    /// </summary>
    public const string RPTPROVIDERNUM = "rptprovidernum";

    /// <summary>
    /// The name of the dcrepeaternum column.
    /// </summary>
    public const string DCREPEATERNUM = "dcrepeaternum";

    /// <summary>
    /// The name of the dcrepeaterscope column.
    /// </summary>
    public const string DCREPEATERSCOPE = "dcrepeaterscope";

  }

  /// <inheritdoc/>
  protected internal override TableDefinition GetTableDefinition()
  {
    // Returns the definition built once by the static initializer, so every instance shares one
    // TableDefinition.
    return _tableDef;
  }

  // Fields
  private long _dctemplatefldnum;
  private long _dctemplatenum;
  private long _fieldtype;
  /// <summary>
  /// String fields start from the shared default rather than null, so an unloaded record still has
  /// a value to compare and map.
  /// </summary>
  private string _dcfieldname = Default.ONBASE_DEFAULT_STRING;
  private long _fragtemplatenum;
  private long _keytypenum;
  private long _classid;
  private long _attributeid;
  private long _dcuserinputnum;
  private long _dcodbcinputnum;
  private string _inputname = Default.ONBASE_DEFAULT_STRING;
  private string _statictext = Default.ONBASE_DEFAULT_STRING;
  private long _itemnum;
  private long _filterid;
  private long _cqnum;
  private long _barcodenum;
  private string _xpath = Default.ONBASE_DEFAULT_STRING;
  private long _vbscriptnum;
  private long _fieldflags;
  private long _sourcefieldnum;
  private long _keywordmapping;
  private string _dataaccess = Default.ONBASE_DEFAULT_STRING;
  private long _dcplaceholdernum;
  private long _ufformnum;
  private long _rptprovidernum;
  private long _dcrepeaternum;
  private long _dcrepeaterscope;

  /// <summary>
  /// Primary key for dctemplatefields.
  /// </summary>
  public long dctemplatefldnum
  {
    get
    {
      return this._dctemplatefldnum;
    }
    set
    {
      // dctemplatefldnum is also set from SetMaxnumKey, which only fills it in while it is still
      // zero.
      this.setFieldIfDifferent(ref _dctemplatefldnum, value, "dctemplatefldnum");
    }
  }

  /// <summary>
  /// Numberic reference to the DC template.
  /// </summary>
  public long dctemplatenum
  {
    get
    {
      return this._dctemplatenum;
    }
    set
    {
      this.setFieldIfDifferent(ref _dctemplatenum, value, "dctemplatenum");
    }
  }

  /// <summary>
  /// Identifies the field type.
  /// </summary>
  public long fieldtype
  {
    get
    {
      return this._fieldtype;
    }
    set
    {
      this.setFieldIfDifferent(ref _fieldtype, value, "fieldtype");
    }
  }

  /// <summary>
  /// Name of the placeholder filed for this data collection field.
  /// </summary>
  public string dcfieldname
  {
    get
    {
      return this._dcfieldname;
    }
    set
    {
      this.setFieldIfDifferent(ref _dcfieldname, value, "dcfieldname");
    }
  }

  /// <summary>
  /// Id of the fragment for this field if static.
  /// </summary>
  public long fragtemplatenum
  {
    get
    {
      return this._fragtemplatenum;
    }
    set
    {
      this.setFieldIfDifferent(ref _fragtemplatenum, value, "fragtemplatenum");
    }
  }

  /// <summary>
  /// Numberic value identifying the key type of the field.
  /// </summary>
  public long keytypenum
  {
    get
    {
      return this._keytypenum;
    }
    set
    {
      this.setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
    }
  }

  /// <summary>
  /// ClassID used to locate this document field.
  /// </summary>
  public long classid
  {
    get
    {
      return this._classid;
    }
    set
    {
      this.setFieldIfDifferent(ref _classid, value, "classid");
    }
  }

  /// <summary>
  /// AttributeID used to locate this document field.
  /// </summary>
  public long attributeid
  {
    get
    {
      return this._attributeid;
    }
    set
    {
      this.setFieldIfDifferent(ref _attributeid, value, "attributeid");
    }
  }

  /// <summary>
  /// FK to the user input table.
  /// </summary>
  public long dcuserinputnum
  {
    get
    {
      return this._dcuserinputnum;
    }
    set
    {
      this.setFieldIfDifferent(ref _dcuserinputnum, value, "dcuserinputnum");
    }
  }

  /// <summary>
  /// FK to the ODBC data collection table.
  /// </summary>
  public long dcodbcinputnum
  {
    get
    {
      return this._dcodbcinputnum;
    }
    set
    {
      this.setFieldIfDifferent(ref _dcodbcinputnum, value, "dcodbcinputnum");
    }
  }

  /// <summary>
  /// Text name that is presented to the users on input forms for this field.
  /// </summary>
  public string inputname
  {
    get
    {
      return this._inputname;
    }
    set
    {
      this.setFieldIfDifferent(ref _inputname, value, "inputname");
    }
  }

  /// <summary>
  /// Static text that is presented if this the field is either static or prompted.
  /// </summary>
  public string statictext
  {
    get
    {
      return this._statictext;
    }
    set
    {
      this.setFieldIfDifferent(ref _statictext, value, "statictext");
    }
  }

  /// <summary>
  /// FK to the DC list table for indexing fields select fields.
  /// </summary>
  public long itemnum
  {
    get
    {
      return this._itemnum;
    }
    set
    {
      this.setFieldIfDifferent(ref _itemnum, value, "itemnum");
    }
  }

  /// <summary>
  /// Filter ID of the filter form used for this field.
  /// </summary>
  public long filterid
  {
    get
    {
      return this._filterid;
    }
    set
    {
      this.setFieldIfDifferent(ref _filterid, value, "filterid");
    }
  }

  /// <summary>
  /// CQNum of the CQ used for retrieving rows.
  /// </summary>
  public long cqnum
  {
    get
    {
      return this._cqnum;
    }
    set
    {
      this.setFieldIfDifferent(ref _cqnum, value, "cqnum");
    }
  }

  /// <summary>
  /// BarCodeNum representing the Barcode template to use if this field is of barcode type.
  /// </summary>
  public long barcodenum
  {
    get
    {
      return this._barcodenum;
    }
    set
    {
      this.setFieldIfDifferent(ref _barcodenum, value, "barcodenum");
    }
  }

  /// <summary>
  /// Array xpath location of this field when displayed in a data array.
  /// </summary>
  public string xpath
  {
    get
    {
      return this._xpath;
    }
    set
    {
      this.setFieldIfDifferent(ref _xpath, value, "xpath");
    }
  }

  /// <summary>
  /// VBScriptNum representing the VBScript to use if this field is of scripted type.
  /// </summary>
  public long vbscriptnum
  {
    get
    {
      return this._vbscriptnum;
    }
    set
    {
      this.setFieldIfDifferent(ref _vbscriptnum, value, "vbscriptnum");
    }
  }

  /// <summary>
  /// Flags field used to enable/disable aspects of the field.
  /// </summary>
  public long fieldflags
  {
    get
    {
      return this._fieldflags;
    }
    set
    {
      this.setFieldIfDifferent(ref _fieldflags, value, "fieldflags");
    }
  }

  /// <summary>
  /// SourceFieldNumber representing the number of the source keyword or field.
  /// </summary>
  public long sourcefieldnum
  {
    get
    {
      return this._sourcefieldnum;
    }
    set
    {
      this.setFieldIfDifferent(ref _sourcefieldnum, value, "sourcefieldnum");
    }
  }

  /// <summary>
  /// KeywordMapping representing a specific keyword on the target.
  /// </summary>
  public long keywordmapping
  {
    get
    {
      return this._keywordmapping;
    }
    set
    {
      this.setFieldIfDifferent(ref _keywordmapping, value, "keywordmapping");
    }
  }

  /// <summary>
  /// DataAccess representing the header text for the column.
  /// </summary>
  public string dataaccess
  {
    get
    {
      return this._dataaccess;
    }
    set
    {
      this.setFieldIfDifferent(ref _dataaccess, value, "dataaccess");
    }
  }

  /// <summary>
  /// DC Placeholder numeric identifier.
  /// </summary>
  public long dcplaceholdernum
  {
    get
    {
      return this._dcplaceholdernum;
    }
    set
    {
      this.setFieldIfDifferent(ref _dcplaceholdernum, value, "dcplaceholdernum");
    }
  }

  /// <summary>
  /// Identifier referencing the UFForms indexing form.
  /// </summary>
  public long ufformnum
  {
    get
    {
      return this._ufformnum;
    }
    set
    {
      this.setFieldIfDifferent(ref _ufformnum, value, "ufformnum");
    }
  }

  /// <summary>
  /// Identifier for the report provider.
  /// </summary>
  public long rptprovidernum
  {
    get
    {
      return this._rptprovidernum;
    }
    set
    {
      this.setFieldIfDifferent(ref _rptprovidernum, value, "rptprovidernum");
    }
  }

  /// <summary>
  /// FK to the DC Repeater table.
  /// </summary>
  public long dcrepeaternum
  {
    get
    {
      return this._dcrepeaternum;
    }
    set
    {
      this.setFieldIfDifferent(ref _dcrepeaternum, value, "dcrepeaternum");
    }
  }

  /// <summary>
  /// Determines the scope for the line item repeater.
  /// </summary>
  public long dcrepeaterscope
  {
    get
    {
      return this._dcrepeaterscope;
    }
    set
    {
      this.setFieldIfDifferent(ref _dcrepeaterscope, value, "dcrepeaterscope");
    }
  }

  /// <summary>
  /// The name of the table as it exists on the database.
  /// </summary>
  public static String TableName
  {
    get
    {
      if (null == _tableName)
      {
        // The table name is taken from the class name, so renaming this class changes the name
        // reported here while the definition below keeps "dctemplatefields".
        _tableName = typeof(dctemplatefields).Name;
      }
      return _tableName;
    }
  }

  private static String _tableName = null;

  /// <inheritdoc/>
  protected override void InitializeColumns(DatabaseColumnBuilder builder)
  {
    // The mapper writes straight into the backing fields by reference, so loading a row never goes
    // through the property setters or setFieldIfDifferent.
    builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
    {
      // Adding a column needs a matching field, a MapColumn call, an entry in Columns.All and
      // ColumnNames, and a slot in initTableDef.
      objectMapper.MapColumn(ref _dctemplatefldnum, Columns.DCTEMPLATEFLDNUM);
      objectMapper.MapColumn(ref _dctemplatenum, Columns.DCTEMPLATENUM);
      objectMapper.MapColumn(ref _fieldtype, Columns.FIELDTYPE);
      objectMapper.MapColumn(ref _dcfieldname, Columns.DCFIELDNAME);
      objectMapper.MapColumn(ref _fragtemplatenum, Columns.FRAGTEMPLATENUM);
      objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
      objectMapper.MapColumn(ref _classid, Columns.CLASSID);
      objectMapper.MapColumn(ref _attributeid, Columns.ATTRIBUTEID);
      objectMapper.MapColumn(ref _dcuserinputnum, Columns.DCUSERINPUTNUM);
      objectMapper.MapColumn(ref _dcodbcinputnum, Columns.DCODBCINPUTNUM);
      objectMapper.MapColumn(ref _inputname, Columns.INPUTNAME);
      objectMapper.MapColumn(ref _statictext, Columns.STATICTEXT);
      objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
      objectMapper.MapColumn(ref _filterid, Columns.FILTERID);
      objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
      objectMapper.MapColumn(ref _barcodenum, Columns.BARCODENUM);
      objectMapper.MapColumn(ref _xpath, Columns.XPATH);
      objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
      objectMapper.MapColumn(ref _fieldflags, Columns.FIELDFLAGS);
      objectMapper.MapColumn(ref _sourcefieldnum, Columns.SOURCEFIELDNUM);
      objectMapper.MapColumn(ref _keywordmapping, Columns.KEYWORDMAPPING);
      objectMapper.MapColumn(ref _dataaccess, Columns.DATAACCESS);
      objectMapper.MapColumn(ref _dcplaceholdernum, Columns.DCPLACEHOLDERNUM);
      objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
      objectMapper.MapColumn(ref _rptprovidernum, Columns.RPTPROVIDERNUM);
      objectMapper.MapColumn(ref _dcrepeaternum, Columns.DCREPEATERNUM);
      objectMapper.MapColumn(ref _dcrepeaterscope, Columns.DCREPEATERSCOPE);

    });
  }

  /// <inheritdoc/>
  public override void SetMaxnumKey(String dataSourceName)
  {
    // Zero marks an unassigned key, so a key already set by the caller or loaded from the database
    // is kept, and calling this twice does not change it.
    if (dctemplatefldnum == 0)
    {
      // The key comes from the legacy counter for this table in the named data source, not from an
      // identity column, since IsIdentity is false.
      dctemplatefldnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DCTemplateFldNum);
    }
  }

  /// <inheritdoc/>
  public override bool UseNonStandardKeyGeneration
  {
    get { return false; }
  }

  /// <inheritdoc/>
  internal new static TableDefinition initTableDef()
  {
    // The array size must equal the number of columns defined below; a 28th column needs the size
    // raised first.
    ColumnDefinition[] columns = new ColumnDefinition[27];
    columns[0] = new ColumnDefinition("dctemplatefldnum", DataType.INTEGER);
    columns[0].Property = "_dctemplatefldnum";
    columns[0].IsPrimary = true;
    columns[0].IsIdentity = false;
    // Only the key column has a nonzero MaxNumKey, which ties it to the generated key in
    // SetMaxnumKey; every other column uses 0.
    columns[0].MaxNumKey = 279;
    columns[1] = new ColumnDefinition("dctemplatenum", DataType.INTEGER);
    columns[1].Property = "_dctemplatenum";
    columns[1].IsPrimary = false;
    columns[1].IsIdentity = false;
    columns[1].MaxNumKey = 0;
    columns[2] = new ColumnDefinition("fieldtype", DataType.INTEGER);
    columns[2].Property = "_fieldtype";
    columns[2].IsPrimary = false;
    columns[2].IsIdentity = false;
    columns[2].MaxNumKey = 0;
    // CHAR columns are fixed length: dcfieldname holds up to 80 characters, inputname 75, and
    // statictext, xpath and dataaccess 255 each.
    columns[3] = new ColumnDefinition("dcfieldname", DataType.CHAR, 80);
    columns[3].Property = "_dcfieldname";
    columns[3].IsPrimary = false;
    columns[3].IsIdentity = false;
    columns[3].MaxNumKey = 0;
    columns[4] = new ColumnDefinition("fragtemplatenum", DataType.INTEGER);
    columns[4].Property = "_fragtemplatenum";
    columns[4].IsPrimary = false;
    columns[4].IsIdentity = false;
    columns[4].MaxNumKey = 0;
    columns[5] = new ColumnDefinition("keytypenum", DataType.INTEGER);
    columns[5].Property = "_keytypenum";
    columns[5].IsPrimary = false;
    columns[5].IsIdentity = false;
    columns[5].MaxNumKey = 0;
    columns[6] = new ColumnDefinition("classid", DataType.INTEGER);
    columns[6].Property = "_classid";
    columns[6].IsPrimary = false;
    columns[6].IsIdentity = false;
    columns[6].MaxNumKey = 0;
    columns[7] = new ColumnDefinition("attributeid", DataType.INTEGER);
    columns[7].Property = "_attributeid";
    columns[7].IsPrimary = false;
    columns[7].IsIdentity = false;
    columns[7].MaxNumKey = 0;
    columns[8] = new ColumnDefinition("dcuserinputnum", DataType.INTEGER);
    columns[8].Property = "_dcuserinputnum";
    columns[8].IsPrimary = false;
    columns[8].IsIdentity = false;
    columns[8].MaxNumKey = 0;
    columns[9] = new ColumnDefinition("dcodbcinputnum", DataType.INTEGER);
    columns[9].Property = "_dcodbcinputnum";
    columns[9].IsPrimary = false;
    columns[9].IsIdentity = false;
    columns[9].MaxNumKey = 0;
    columns[10] = new ColumnDefinition("inputname", DataType.CHAR, 75);
    columns[10].Property = "_inputname";
    columns[10].IsPrimary = false;
    columns[10].IsIdentity = false;
    columns[10].MaxNumKey = 0;
    columns[11] = new ColumnDefinition("statictext", DataType.CHAR, 255);
    columns[11].Property = "_statictext";
    columns[11].IsPrimary = false;
    columns[11].IsIdentity = false;
    columns[11].MaxNumKey = 0;
    columns[12] = new ColumnDefinition("itemnum", DataType.INTEGER);
    columns[12].Property = "_itemnum";
    columns[12].IsPrimary = false;
    columns[12].IsIdentity = false;
    columns[12].MaxNumKey = 0;
    columns[13] = new ColumnDefinition("filterid", DataType.INTEGER);
    columns[13].Property = "_filterid";
    columns[13].IsPrimary = false;
    columns[13].IsIdentity = false;
    columns[13].MaxNumKey = 0;
    columns[14] = new ColumnDefinition("cqnum", DataType.INTEGER);
    columns[14].Property = "_cqnum";
    columns[14].IsPrimary = false;
    columns[14].IsIdentity = false;
    columns[14].MaxNumKey = 0;
    columns[15] = new ColumnDefinition("barcodenum", DataType.INTEGER);
    columns[15].Property = "_barcodenum";
    columns[15].IsPrimary = false;
    columns[15].IsIdentity = false;
    columns[15].MaxNumKey = 0;
    columns[16] = new ColumnDefinition("xpath", DataType.CHAR, 255);
    columns[16].Property = "_xpath";
    columns[16].IsPrimary = false;
    columns[16].IsIdentity = false;
    columns[16].MaxNumKey = 0;
    columns[17] = new ColumnDefinition("vbscriptnum", DataType.INTEGER);
    columns[17].Property = "_vbscriptnum";
    columns[17].IsPrimary = false;
    columns[17].IsIdentity = false;
    columns[17].MaxNumKey = 0;
    columns[18] = new ColumnDefinition("fieldflags", DataType.INTEGER);
    columns[18].Property = "_fieldflags";
    columns[18].IsPrimary = false;
    columns[18].IsIdentity = false;
    columns[18].MaxNumKey = 0;
    columns[19] = new ColumnDefinition("sourcefieldnum", DataType.INTEGER);
    columns[19].Property = "_sourcefieldnum";
    columns[19].IsPrimary = false;
    columns[19].IsIdentity = false;
    columns[19].MaxNumKey = 0;
    columns[20] = new ColumnDefinition("keywordmapping", DataType.INTEGER);
    columns[20].Property = "_keywordmapping";
    columns[20].IsPrimary = false;
    columns[20].IsIdentity = false;
    columns[20].MaxNumKey = 0;
    columns[21] = new ColumnDefinition("dataaccess", DataType.CHAR, 255);
    columns[21].Property = "_dataaccess";
    columns[21].IsPrimary = false;
    columns[21].IsIdentity = false;
    columns[21].MaxNumKey = 0;
    columns[22] = new ColumnDefinition("dcplaceholdernum", DataType.INTEGER);
    columns[22].Property = "_dcplaceholdernum";
    columns[22].IsPrimary = false;
    columns[22].IsIdentity = false;
    columns[22].MaxNumKey = 0;
    columns[23] = new ColumnDefinition("ufformnum", DataType.INTEGER);
    columns[23].Property = "_ufformnum";
    columns[23].IsPrimary = false;
    columns[23].IsIdentity = false;
    columns[23].MaxNumKey = 0;
    columns[24] = new ColumnDefinition("rptprovidernum", DataType.INTEGER);
    columns[24].Property = "_rptprovidernum";
    columns[24].IsPrimary = false;
    columns[24].IsIdentity = false;
    columns[24].MaxNumKey = 0;
    columns[25] = new ColumnDefinition("dcrepeaternum", DataType.INTEGER);
    columns[25].Property = "_dcrepeaternum";
    columns[25].IsPrimary = false;
    columns[25].IsIdentity = false;
    columns[25].MaxNumKey = 0;
    columns[26] = new ColumnDefinition("dcrepeaterscope", DataType.INTEGER);
    columns[26].Property = "_dcrepeaterscope";
    columns[26].IsPrimary = false;
    columns[26].IsIdentity = false;
    columns[26].MaxNumKey = 0;
    
    // The one index covers only the primary key, so lookups by dctemplatenum have no index here.
    IndexDefinition[] indexes = new IndexDefinition[1];
    indexes[0] = new IndexDefinition("dctemplatefields1", new ColumnDefinition[] {
        columns[0]
        },DbSpace.CONTENT);

    // This table and its index use the CONTENT space, while dctemplateblob uses AUTOPATH.
    return new TableDefinition("dctemplatefields", columns, indexes, DbSpace.CONTENT, typeof(dctemplatefields), "dranerel");
  }
}
}
