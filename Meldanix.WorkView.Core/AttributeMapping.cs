/*
 * Forms the base of the attribute mappings. A non-generic class wraps the shared mapping row, and
 * a generic subclass adds a second, type-specific row that is saved together with it. Setting ID
 * writes the key into both rows through SetExtendedID. Insert and Update handle the base row
 * before the extended row, while Delete removes the extended row first; each later step runs only
 * if the earlier one succeeded.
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
  public abstract class AttributeMapping : BasicDataObjectContainer<Schema.rmattributemapping>, IAttributeMapping
  {
    public AttributeMapping(string dataSourceName, Schema.rmattributemapping dObj)
      : base(dObj)
    {
      // DataType is held only in memory, not in the data object, so each new instance starts as
      // ClassPointer.
      this.DataType = AttributeType.ClassPointer;
      this.DataSourceName = dataSourceName;
    }

    #region IDataSourceConsumer Members

    public string DataSourceName
    {
      get;
      private set;
    }

    #endregion

    public string DataAddress
    {
      get { return this.DataObject.dataaddress; }
      set { this.DataObject.dataaddress = value; }
    }
    public AttributeType DataType
    {
      get;
      set;
    }
    /// <summary>
    /// The setter also calls SetExtendedID, so the extended row carries the same key as the base
    /// row.
    /// </summary>
    public long ID
    {
      get { return this.DataObject.attributemappingid; }
      set
      {
        this.DataObject.attributemappingid = value;
        this.SetExtendedID(value);
      }
    }
    public long InstanceMappingID
    {
      get { return this.DataObject.instancemappingid; }
      set { this.DataObject.instancemappingid = value; }
    }
    /// <summary>
    /// Stored as 1 or 0; any non-zero stored value reads as true.
    /// </summary>
    public bool KeyField
    {
      get { return this.DataObject.keyfield != 0; }
      set { this.DataObject.keyfield = value == true ? 1 : 0; }
    }

    public string MultipleValuesXPathRoot
    {
      get { return this.DataObject.multiplevaluesxpathroot; }
      set { this.DataObject.multiplevaluesxpathroot = value; }
    }
    public long ParentID
    {
      get { return this.DataObject.parentid; }
      set { this.DataObject.parentid = value; }
    }
    public string XPath
    {
      get { return this.DataObject.xpath; }
      set { this.DataObject.xpath = value; }
    }

    public abstract bool Delete(DatabaseContext context);
    public virtual bool Insert(DatabaseContext context)
    {
      return context.Insert(this.DataObject);
    }
    protected abstract void SetExtendedID(long id);
    public abstract long Update(DatabaseContext context);

    /// <summary>
    /// Draws a new key from the key generator for the mapping table and assigns it through ID, so
    /// both rows get it.
    /// </summary>
    public void Initialize(string dataSourceName)
    {
      this.ID = KeyGenerator.GenerateKey<Schema.rmkey>(dataSourceName, TableDefinitionManager.GetTableDefinition<Schema.rmattributemapping>().TableName);
    }
    /// <summary>
    /// Missing Attribute, XPath or MultipleValuesXPathRoot attributes leave those properties
    /// unchanged, while a missing Key resets KeyField to false.
    /// </summary>
    internal virtual void InitializeFromXmlNode(string dataSourceName, XmlNode node)
    {
      XmlNode attrNode = node.SelectSingleNode("(@Attribute)[1]");
      if (attrNode != null)
      {
        this.DataAddress = attrNode.Value;
      }

      XmlNode keyNode = node.SelectSingleNode("(@Key)[1]");
      if (keyNode != null)
      {
        // Convert.ToBoolean accepts only "True" or "False" in any case, ignoring surrounding white
        // space; any other text throws FormatException.
        this.KeyField = Convert.ToBoolean(keyNode.Value);
      }
      else
      {
        this.KeyField = false;
      }

      XmlNode xpathNode = node.SelectSingleNode("(@XPath)[1]");
      if (xpathNode != null)
      {
        this.XPath = xpathNode.Value;
      }

      XmlNode mvRootNode = node.SelectSingleNode("(@MultipleValuesXPathRoot)[1]");
      if (mvRootNode != null)
      {
        this.MultipleValuesXPathRoot = mvRootNode.Value;
      }
    }
  }

  public abstract class AttributeMapping<T> : AttributeMapping where T : DataObject, new()
  {
    private T _extendedDataObject;

    public AttributeMapping(string dataSourceName, Schema.rmattributemapping attributeMapping, T dObj)
      : base(dataSourceName, attributeMapping)
    {
      _extendedDataObject = dObj;
    }

    protected T ExtendedDataObject
    {
      get
      {
        return _extendedDataObject;
      }
    }

    public override bool Delete(DatabaseContext context)
    {
      bool retVal = false;
      // The extended row is deleted first; the base row is deleted only if that removed at least
      // one row, so a failed extended delete leaves both rows in place.
      if (context.Delete<T>(_extendedDataObject) > 0)
      {
        retVal = context.Delete(DataObject) > 0;
      }

      return retVal;
    }

    public override bool Insert(DatabaseContext context)
    {
      bool retVal = false;

      // The base row is written first, and the extended row only if that insert succeeded.
      if (base.Insert(context))
      {
        retVal = context.Insert(_extendedDataObject);
      }

      return retVal;
    }

    public override long Update(DatabaseContext context)
    {
      long retVal = 0;
      // Returns the extended row's update count, or 0 when the base update changed nothing, in
      // which case the extended row is not updated.
      if (context.Update(this.DataObject) > 0)
      {
        retVal = context.Update<T>(_extendedDataObject);
      }

      return retVal;
    }
  }
}
