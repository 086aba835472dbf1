/*
 * The value of one attribute, as a string, a raw object and database text; values can be cloned,
 * compared and tested for equality.
 */
using System;

namespace Meldanix.WorkView
{
  public interface IAttributeValue :
    ICloneable,
    IComparable<IAttributeValue>,
    IEquatable<IAttributeValue>
  {
    IAttribute Attribute { get; }

    string DBValue { get; }

    object RawValue { get; set; }

    string Value { get; set; }

    bool IsBlank { get; }

    string GetLocalizedString();
  }
}
