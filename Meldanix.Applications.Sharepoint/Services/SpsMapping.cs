using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  /// <summary>
  /// Maps a field in an (Sharepoint) content type to a SPS keyword.
  /// <example>Maps (Sharepoint) Content Type "Document" field "Region" to SPS Keyword "AD_REGION".</example>
  /// </summary>
  [VirtualColumn("keytype", DataType.String, 51, Property = "_keytypename")]
  [VirtualColumn("spscontenttypeid", DataType.Text, 64000, Property = "_spscontenttypeid")]
  public class SpsMapping : DataObjectContainer<spsmappings>
  {
    /// <summary>
    /// Property names shared by the element constructor and GetElement; both sides must agree.
    /// </summary>
    internal static readonly string SPSMAPPINGNUM = "SpsMappingNum";
    internal static readonly string SPSCONFIGNUM = "SpsConfigNum";
    internal static readonly string KEYTYPENUM = "KeyTypeNum";
    internal static readonly string KEYTYPENAME = "KeyTypeName";
    internal static readonly string HASDEPENDENTS = "HasDependents";
    internal static readonly string SPSFIELDID = "SpsFieldID";
    internal static readonly string SPSFIELDTYPE = "SpsFieldType";
    internal static readonly string CONTENTTYPE = "ContentType";
    internal static readonly string ELEMENTMAPPING = "Mapping";

    /// <summary>
    /// These two fields are backed by the virtual columns declared on the class, not by table
    /// columns.
    /// </summary>
    private string _spscontenttypeid;
    private string _keytypename;
    /// <summary>
    /// Held only in memory here; it is carried through elements but has no table or virtual column.
    /// </summary>
    private bool _hasDependents;

    /// <summary>
    /// Gets the unique id of this object.
    /// </summary>
    /// <value>The spsmappingid.</value>
    public long ID
    {
      get { return dataObject.spsmappingnum; }
      set { dataObject.spsmappingnum = value; }
    }

    /// <summary>
    /// Gets or sets the SPS configuration ID.
    /// </summary>
    /// <value>The spsconfigid.</value>
    public long SpsConfigID
    {
      get { return dataObject.spsconfignum; }
      set { dataObject.spsconfignum = value; }
    }

    /// <summary>
    /// Gets the SharePoint field internal name that maps to the KeyTypeID.
    /// </summary>
    /// <value>The sharepiont internal name.</value>
    public string SpsFieldID
    {
      get { return dataObject.spsfieldid; }
      set { dataObject.spsfieldid = value; }
    }

    /// <summary>
    /// Gets the type of field in SharePoint.
    /// Type consistency is not required.
    /// </summary>
    /// <value>Type of the sharepoint field.</value>
    public string SpsFieldType
    {
      get { return dataObject.spsfieldtype; }
      set { dataObject.spsfieldtype = value; }
    }

    /// <summary>
    /// Gets or sets the type of the key.
    /// </summary>
    /// <value>The type of the key.</value>
    public long KeyTypeID
    {
      get { return dataObject.keytypenum; }
      set { dataObject.keytypenum = value; }
    }

    /// <summary>
    /// Filled from the "keytype" virtual column, not from the mappings table.
    /// </summary>
    public string KeyTypeName
    {
      get { return _keytypename; }
      set { _keytypename = value; }
    }

    /// <summary>
    /// Gets or sets the content type ID.
    /// </summary>
    /// <value>The content type ID.</value>
    public string ContentTypeID
    {
      get { return _spscontenttypeid; }
      set { _spscontenttypeid = value; }
    }

    /// <summary>
    /// Set by whoever builds the mapping; it is kept only in memory and in elements.
    /// </summary>
    public bool HasDependents
    {
      get { return _hasDependents; }
      set { _hasDependents = value; }
    }

    #region Constructor
    public SpsMapping()
    {
    }

    /// <summary>
    /// Missing numeric properties become 0, missing strings become null, and a missing
    /// HasDependents becomes false.
    /// </summary>
    public SpsMapping(Element element)
    {
      ID = Convert.ToInt64(element.Properties[SPSMAPPINGNUM]);
      SpsConfigID = Convert.ToInt64(element.Properties[SPSCONFIGNUM]);
      SpsFieldID = element.Properties[SPSFIELDID] as string;
      SpsFieldType = element.Properties[SPSFIELDTYPE] as string;
      KeyTypeID = Convert.ToInt64(element.Properties[KEYTYPENUM]);
      KeyTypeName = element.Properties[KEYTYPENAME] as string;
      ContentTypeID = element.Properties[CONTENTTYPE] as string;
      HasDependents = Convert.ToBoolean(element.Properties[HASDEPENDENTS]);
    }
    #endregion

    /// <summary>
    /// Writes every field the element constructor reads back, so a mapping survives a round trip.
    /// </summary>
    public Element GetElement()
    {
      PropertyBag propertyBag = new PropertyBag();
      propertyBag[SPSMAPPINGNUM] = ID;
      propertyBag[SPSCONFIGNUM] = SpsConfigID;
      propertyBag[SPSFIELDID] = SpsFieldID;
      propertyBag[SPSFIELDTYPE] = SpsFieldType;
      propertyBag[KEYTYPENUM] = KeyTypeID;
      propertyBag[KEYTYPENAME] = KeyTypeName;
      propertyBag[CONTENTTYPE] = ContentTypeID;
      propertyBag[HASDEPENDENTS] = HasDependents;

      return new Element(ELEMENTMAPPING) { Properties = propertyBag };
    }
  }
}
