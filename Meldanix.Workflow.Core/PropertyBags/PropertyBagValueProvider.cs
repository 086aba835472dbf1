/*
 * Builds IPropertyBagValue objects from typed values, from untyped objects and from stored text
 * plus a TypeCode. The text overloads convert each string with convert and then wrap the result,
 * and Create(object) chooses between a single value and an array by testing for IList. For arrays,
 * Type and TypeCode describe the element type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.PropertyBags
{
  /// <summary>
  /// Makes the values a property bag holds: one convertible value, or an array of them. Stored
  /// text is read back with the invariant culture, the way the storage writes it.
  /// </summary>
  [DependencyInjected(ServiceLifetime.Singleton, typeof(IPropertyBagValueProvider))]
  internal class PropertyBagValueProvider : IPropertyBagValueProvider
  {
    public IPropertyBagValue Create<T>(T value) where T : IConvertible
    {
      // The type comes from T, not from the value, so a null string passed with T as string still
      // gets TypeCode String.
      return new PropertyBagValue(value, typeof(T), Type.GetTypeCode(typeof(T)), false);
    }

    public IPropertyBagValue Create<T>(T[] value) where T : IConvertible
    {
      return new PropertyBagValue(value, typeof(T), Type.GetTypeCode(typeof(T)), true);
    }

    public IPropertyBagValue Create(TypeCode typeCode, string value)
    {
      // One text value goes through Create(object), so its type is the converted value's; for
      // Empty or DBNull that value is null, giving Type object and TypeCode Empty.
      return Create(convert(typeCode, value));
    }

    public IPropertyBagValue Create(TypeCode typeCode, IEnumerable<string> values)
    {
      Type type = typeFor(typeCode);
      // The element type is fixed by typeCode, not by the values, so Int32 with no strings gives
      // an empty int[].
      var array = Array.CreateInstance(type, values.Count());
      int index = 0;
      foreach (string value in values)
      {
        // Each string converts in the invariant culture, so "1.5" with Double gives 1.5 whatever
        // the thread culture; unparsable text throws FormatException.
        array.SetValue(convert(typeCode, value), index++);
      }
      return new PropertyBagValue(array, type, typeCode, true);
    }

    /// <summary>
    /// A list (other than a string) is an array value, typed by its first element that is set.
    /// </summary>
    public IPropertyBagValue Create(object value)
    {
      if (value is IList list && !(value is string))
      {
        // Nulls are skipped, so a list of null then 3 types as Int32; an empty or all-null list
        // gets Type object and TypeCode Empty.
        object first = list.Cast<object>().FirstOrDefault(o => o != null);
        Type elementType = first?.GetType() ?? typeof(object);
        return new PropertyBagValue(value, elementType, Type.GetTypeCode(first?.GetType()), true);
      }
      // A null gets Type object and TypeCode Empty; other values take their runtime type, so 5L
      // gives Int64.
      return new PropertyBagValue(value, value?.GetType() ?? typeof(object), Convert.GetTypeCode(value), false);
    }

    private static object convert(TypeCode typeCode, string value)
    {
      // Empty and DBNull have no text form, so they give null without calling ChangeType.
      return typeCode == TypeCode.Empty || typeCode == TypeCode.DBNull
        ? null
        : Convert.ChangeType(value, typeCode, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Maps each primitive TypeCode to the CLR element type for an array; Empty, Object and DBNull
    /// fall through to object.
    /// </summary>
    private static Type typeFor(TypeCode typeCode)
    {
      switch (typeCode)
      {
        case TypeCode.Boolean: return typeof(bool);
        case TypeCode.Char: return typeof(char);
        case TypeCode.SByte: return typeof(sbyte);
        case TypeCode.Byte: return typeof(byte);
        case TypeCode.Int16: return typeof(short);
        case TypeCode.UInt16: return typeof(ushort);
        case TypeCode.Int32: return typeof(int);
        case TypeCode.UInt32: return typeof(uint);
        case TypeCode.Int64: return typeof(long);
        case TypeCode.UInt64: return typeof(ulong);
        case TypeCode.Single: return typeof(float);
        case TypeCode.Double: return typeof(double);
        case TypeCode.Decimal: return typeof(decimal);
        case TypeCode.DateTime: return typeof(DateTime);
        case TypeCode.String: return typeof(string);
        default: return typeof(object);
      }
    }
  }
}
