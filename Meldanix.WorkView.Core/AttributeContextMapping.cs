/*
 * Describes an attribute mapping whose value is taken from an object higher up the import context.
 * It stores a context path and a value data address in an extended data object, next to the base
 * mapping row. InitializeFromXmlNode fills both from XML attributes after the base fields are
 * read, and AttributeContextMappingResolver later uses them to walk the context and read the
 * value.
 */
using Schema = FenteLor;
using System.Xml;

using Meldanix.Data;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Internal;


namespace Meldanix.WorkView.Core
{
  public class AttributeContextMapping : AttributeMapping<Schema.rmattributecontextmapping>, IAttributeContextMapping
  {
    /// <summary>
    /// Starts with fresh, empty base and extended data objects, so nothing is set until
    /// InitializeFromXmlNode or the setters fill them.
    /// </summary>
    public AttributeContextMapping(string dataSourceName)
      : this(dataSourceName, new Schema.rmattributemapping(), new Schema.rmattributecontextmapping())
    { }

    public AttributeContextMapping(string dataSourceName, Schema.rmattributemapping attributeMapping, Schema.rmattributecontextmapping dObj)
      : base(dataSourceName, attributeMapping, dObj)
    {
    }

    public string ContextPath
    {
      get { return this.ExtendedDataObject.contextpath; }
      set { this.ExtendedDataObject.contextpath = value; }
    }

    public string ValueDataAddress
    {
      get { return this.ExtendedDataObject.valuedataaddress; }
      set { this.ExtendedDataObject.valuedataaddress = value; }
    }

    protected override void SetExtendedID(long id)
    {
      this.ExtendedDataObject.attributemappingid = id;
    }

    internal override void InitializeFromXmlNode(string dataSourceName, XmlNode node)
    {
      base.InitializeFromXmlNode(dataSourceName, node);

      // A missing ContextPath or ValueAttribute attribute leaves the current value untouched
      // rather than clearing it.
      XmlNode ctxPathNode = node.SelectSingleNode("(@ContextPath)[1]");
      if (ctxPathNode != null)
      {
        this.ContextPath = ctxPathNode.Value;
      }

      XmlNode valueAttrNode = node.SelectSingleNode("(@ValueAttribute)[1]");
      if (valueAttrNode != null)
      {
        this.ValueDataAddress = valueAttrNode.Value;
      }
    }
  }
}
