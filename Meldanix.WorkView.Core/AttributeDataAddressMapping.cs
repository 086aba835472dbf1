/*
 * Describes an attribute mapping that copies a value from a named data address of the source
 * object. The address is kept in its own extended data object next to the base mapping row.
 */
using Schema = FenteLor;
using System;
using System.Xml;

using Meldanix.Data;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Internal;


namespace Meldanix.WorkView.Core
{
  public class AttributeDataAddressMapping : AttributeMapping<Schema.rmattributedataaddressmapping>, IAttributeDataAddressMapping
  {
    public AttributeDataAddressMapping(string dataSourceName)
      : this(dataSourceName, new Schema.rmattributemapping(), new Schema.rmattributedataaddressmapping())
    { }

    public AttributeDataAddressMapping(string dataSourceName, Schema.rmattributemapping attributeMapping, Schema.rmattributedataaddressmapping dObj)
      : base(dataSourceName, attributeMapping, dObj)
    {
    }

    /// <summary>
    /// Stored in the extended row, not in the base row that holds DataAddress.
    /// </summary>
    public string SourceDataAddress
    {
      get { return this.ExtendedDataObject.sourcedataaddress; }
      set { this.ExtendedDataObject.sourcedataaddress = value; }
    }

    protected override void SetExtendedID(long id)
    {
      this.ExtendedDataObject.attributemappingid = id;
    }

    internal override void InitializeFromXmlNode(string dataSourceName, XmlNode node)
    {
      base.InitializeFromXmlNode(dataSourceName, node);

      XmlNode attrNode = node.SelectSingleNode("(@Attribute)[1]");
      if (attrNode != null)
      {
        this.SourceDataAddress = attrNode.Value;
      }
    }
  }
}
