using System;
using System.Collections;
using System.Linq;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Workflow.Core.PropertyBags
{
  /// <summary>
  /// One property bag value as <see cref="PropertyBagValueProvider"/> makes it. For an array,
  /// <see cref="Type"/> and <see cref="TypeCode"/> describe its elements.
  /// </summary>
  internal sealed class PropertyBagValue : IPropertyBagValue
  {
    internal PropertyBagValue(object value, Type type, TypeCode typeCode, bool isArray)
    {
      Value = value;
      Type = type;
      TypeCode = typeCode;
      IsArray = isArray;
    }

    public bool IsArray { get; }

    public Type Type { get; }

    public TypeCode TypeCode { get; }

    public object Value { get; }

    /// <summary>
    /// Another bag value is compared by its value; arrays are equal when their elements are,
    /// in order.
    /// </summary>
    public bool ValueEquals(object other)
    {
      object otherValue = other is IPropertyBagValue bagValue ? bagValue.Value : other;
      if (IsArray && Value is IList mine && otherValue is IList theirs && !(otherValue is string))
      {
        return mine.Cast<object>().SequenceEqual(theirs.Cast<object>());
      }
      return Equals(Value, otherValue);
    }
  }
}
