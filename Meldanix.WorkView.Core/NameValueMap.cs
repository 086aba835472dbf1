/*
 * Holds column values as typed nullable values keyed by column name, and copies them back into
 * plain dictionaries or into an object's attribute values. NameValueMap is a string-keyed
 * dictionary of INullableValue entries plus three settable properties for the caller, and its
 * object-ID constructor seeds the key "_1" with the ID. NullableValue pairs a raw value with a
 * NullableValueType, maps attribute types to value types and supplies a per-type default when the
 * value is null.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using Meldanix;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Services;

#endregion

namespace Meldanix.WorkView.Core
{
  // Wraps a map of column name => NullableValue for data exchange with external code,
  // supplies any provider access needed for the name/value map.
  internal class NameValueMap : Dictionary<string, INullableValue>, INameValueMap
  {
    private IProviderAccess _providerAccess;

    public NameValueMap(IProviderAccess providerAccess)
    {
      _providerAccess = providerAccess;
    }

    public NameValueMap(long objectID, IProviderAccess providerAccess)
    {
      _providerAccess = providerAccess;

      // The "_1" entry carries the object ID as a Number attribute, which converts to
      // NullableValueType.Long; the IObject overload of UpdateFromNameValueMap skips this key.
      Add("_1", new NullableValue(AttributeType.Number, objectID));
    }

    #region Properties

    public object MapSource
    {
      get;
      set;
    }

    public bool ResolvingTransients
    {
      get;
      set;
    }

    public IObject ResolvedObject
    {
      get;
      set;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Copies every map entry's raw Value into the dictionary, overwriting any existing entry of
    /// the same name; columns found only in the dictionary are left as they are.
    /// </summary>
    static internal void UpdateFromNameValueMap(Dictionary<string, object> values, INameValueMap nvMap)
    {
      foreach (string colName in nvMap.Keys)
      {
        INullableValue nVal = null;

        nvMap.TryGetValue(colName, out nVal);

        values.Remove(colName);
        values[colName] = nVal.Value;
      }
    }

    /// <summary>
    /// Writes map entries back onto the object's attribute values. An existing attribute value
    /// receives the value's string form, with null becoming an empty string. A column with no
    /// attribute value is read as an attribute ID after its first character, so "_42" looks up
    /// attribute 42 and adds a new value for it; names whose remainder does not parse as a long are
    /// skipped.
    /// </summary>
    static internal void UpdateFromNameValueMap(IObject obj, INameValueMap nvMap, IHelperObjectFactory helperObjectFactory)
    {
      var attributes = obj.Class.Attributes;
      var attrValues = obj.InstanceData.AttributeValues;

      foreach (string colName in nvMap.Keys)
      {
        if (colName == "_1")
          continue;

        object colValue = nvMap[colName].Value;

        IAttributeValue av = attrValues.FindBy(colName);
        if (av == null)
        {
          // Namevalue map contains a column for which there is no attribute value.

          if (long.TryParse(colName.Substring(1), out System.Int64 attributeID))
          {
            IAttribute attr = attributes.Find(attributeID);
            attrValues.Add(AttributeValue.CreateAttributeValue(obj.Session, attr, colValue, null));
          }

          continue;
        }
        else
        {
          av.Value = (colValue==null) ? "" : colValue.ToString();
        }
      }
    }
    #endregion
  }

  public class NullableValue : INullableValue
  {
    /// <summary>
    /// Returned by GetDefaultForType for DateTime; it stays default(DateTime) unless other code
    /// assigns it.
    /// </summary>
    static public DateTime _defaultDate;

    protected NullableValue()
    {
    }

    public NullableValue(NullableValueType type, object value)
    {
      Type = type;
      Value = value;
    }

    // Constructor taking an attribute value.
    public NullableValue(IAttributeValue value)
    {
      Type = convertToValueType(value.Attribute.Type);
      Value = (value == null) ? null : value.RawValue;
    }

    public NullableValue(AttributeType type, object value)
    {
      Type = convertToValueType(type);
      Value = value;
    }

    #region INullableValue Members

    public NullableValueType Type
    {
      get;
      set;
    }

    public object Value
    {
      get;
      set;
    }

    public bool IsNull
    {
      get
      {
        return Value == null;
      }
    }

    public bool HasValue
    {
      get
      {
        return Value != null;
      }
    }

    /// <summary>
    /// A null Value is replaced by the type's default, e.g. 0L for Long or String.Empty for String,
    /// while the stored Value itself stays null.
    /// </summary>
    public object GetValueOrDefault()
    {
      if (Value == null)
        return GetDefaultForType(Type);
      else
        return Value;
    }

    public bool IsNumericType
    {
      get
      {
        switch (Type)
        {
          case NullableValueType.Integer:
          case NullableValueType.Long:

          case NullableValueType.Decimal:
          case NullableValueType.Double:
            return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Accepts any boxed ValueType but only handles NullableValueType; any other type, or a member
    /// not listed, throws NotImplementedException naming its numeric value.
    /// </summary>
    static public object GetDefaultForType(ValueType type)
    {
      if (type is NullableValueType)
      {
        switch ((NullableValueType)type)
        {
          case NullableValueType.Long:
            return (long)0;
          case NullableValueType.Integer:
            return (int)0;
          case NullableValueType.Decimal:
            return 0.0m;
          case NullableValueType.DateTime:
            return _defaultDate;
          case NullableValueType.Boolean:
            return false;
          case NullableValueType.Double:
            return (double)0;
          case NullableValueType.String:
            return String.Empty;
        }
      }

      throw new System.NotImplementedException("Unknown NullableValueType encountered: " + Convert.ToInt64(type));
    }

    #endregion

    #region Methods

    /// <summary>
    /// Currency shares Decimal with Decimal, and Date and Time both become DateTime. Layout and
    /// dotted-reference types, and any type not listed, reach the throw.
    /// </summary>
    private NullableValueType convertToValueType(AttributeType type)
    {
      switch (type)
      {
        case AttributeType.Integer:
          return NullableValueType.Integer;
        case AttributeType.Boolean:
          return NullableValueType.Boolean;
        case AttributeType.Number:
        case AttributeType.AutoIncrementNumber:
        case AttributeType.AggregateNumber:
          return NullableValueType.Long;
        case AttributeType.Decimal:
          return NullableValueType.Decimal;
        case AttributeType.Float:
          return NullableValueType.Double;
        case AttributeType.Date:
        case AttributeType.Time:
          return NullableValueType.DateTime;
        case AttributeType.BoundedString:
        case AttributeType.FullText:
        case AttributeType.GlobalChoice:
        case AttributeType.FullTextSegment:
          return NullableValueType.String;
        case AttributeType.Currency:
          return NullableValueType.Decimal;
        case AttributeType.Unknown:
        case AttributeType.BlankLine:
        case AttributeType.SystemLine:
        case AttributeType.DottedReference:
          break;
      }
      throw new System.NotImplementedException("Unknown AttributeType encountered: " + (int)type);
    }

    #endregion
  }
} // end namespace
