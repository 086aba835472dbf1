/*
 * Describes an attribute mapping that finds its value by looking up an object of a named class
 * through a set of key mappings, then reading a value data address from that object. Key mappings
 * are child mappings: they come from XML when loaded from a definition, or else from the transfer
 * object provider by this mapping's ID on first access. Deleting the mapping deletes its key
 * mappings first.
 */
using Schema = FenteLor;
using System.Xml;

using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Internal;


namespace Meldanix.WorkView.Core
{
  public class AttributeLookupMapping : AttributeMapping<Schema.rmattributelookupmapping>, IAttributeLookupMapping
  {
    /// <summary>
    /// Used both to load key mappings on first access and to build each key mapping from XML.
    /// </summary>
    private readonly ITransferObjectProvider _transferObjectProvider;
    private ICoreObjectList<IAttributeMapping> _keyMappings ;

    public AttributeLookupMapping(string dataSourceName, ITransferObjectProvider transferObjectProvider)
      : this(dataSourceName, new Schema.rmattributemapping(), new Schema.rmattributelookupmapping(), transferObjectProvider)
    { }

    public AttributeLookupMapping(string dataSourceName, Schema.rmattributemapping attributeMapping, Schema.rmattributelookupmapping dObj, ITransferObjectProvider transferObjectProvider)
      : base(dataSourceName, attributeMapping, dObj)
    {
      _transferObjectProvider = transferObjectProvider;
    }

    public string LookupClassName
    {
      get { return this.ExtendedDataObject.lookupclassname; }
      set { this.ExtendedDataObject.lookupclassname = value; }
    }
    /// <summary>
    /// Loaded from the provider by DataSourceName and the ID held at the time of the first read,
    /// then cached. Setting null makes the next read load again.
    /// </summary>
    public ICoreObjectList<IAttributeMapping> KeyMappings
    {
      get
      {
        if (_keyMappings == null)
        {
          _keyMappings = _transferObjectProvider.GetAttributesMappingsByParent(DataSourceName, ID);
        }
        return _keyMappings;
      }
      set { _keyMappings = value; }
    }

    public string ValueDataAddress
    {
      get
      {
        return this.ExtendedDataObject.valuedataaddress;
      }
      set
      {
        this.ExtendedDataObject.valuedataaddress = value;
      }
    }

    /// <summary>
    /// Every key mapping is deleted even if an earlier one fails, because &amp;= does not
    /// short-circuit. The result is true only if all key deletes and the base delete succeed.
    /// Reading KeyMappings here may trigger the provider load.
    /// </summary>
    public override bool Delete(DatabaseContext context)
    {
      bool retVal = true;
      foreach (var key in KeyMappings)
      {
        retVal &= key.Delete(context);
      }

      retVal &= base.Delete(context);

      return retVal;
    }

    protected override void SetExtendedID(long id)
    {
      this.ExtendedDataObject.attributemappingid = id;
    }

    internal override void InitializeFromXmlNode(string dataSourceName, XmlNode node)
    {
      base.InitializeFromXmlNode(dataSourceName, node);

      XmlNode lookupClassNode = node.SelectSingleNode("(@LookupClassName)[1]");
      if (lookupClassNode != null)
      {
        this.LookupClassName = lookupClassNode.Value;
      }

      XmlNode valueAttrNode = node.SelectSingleNode("(@ValueAttribute)[1]");
      if (valueAttrNode != null)
      {
        this.ValueDataAddress = valueAttrNode.Value;
      }

      // Replaces any existing key list. With no KeyMappings element the list is empty rather than
      // null, so no provider lookup happens later.
      CoreObjectList<IAttributeMapping> keysList = new CoreObjectList<IAttributeMapping> ();
      XmlNodeList keyNodes = node.SelectNodes("(KeyMappings/child::*)");
      foreach (XmlNode keyNode in keyNodes)
      {
        // Each child element of KeyMappings is built into a mapping by the provider's FromXmlNode.
        keysList.Add(_transferObjectProvider.FromXmlNode(dataSourceName, keyNode));
      }

      this.KeyMappings = keysList;
    }
  }
}
