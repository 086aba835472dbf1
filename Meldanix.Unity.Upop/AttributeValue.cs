#region Using Directives

using System;
using Meldanix.Canvas.Automation;

#endregion

namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Represents a value that corresponds to a
    /// Meldanix.Unity.WorkView.AttributeValue.
    /// </summary>
  public class AttributeValue
  {
    #region Public Properties

    /// <summary>
    /// Gets the Unity WorkView Attribute's dotted address.
    /// </summary>
    public string DottedAddress { get; internal set; }

    /// <summary>
    /// Gets the WorkView Attribute value.
    /// </summary>
    public string Value { get; internal set; }

    #endregion

    #region Internal Constructor

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="Meldanix.Unity.Upop.AttributeValue">AttributeValue</see>
    /// class.
    /// </summary>
    /// <param name="dottedAddress">
    /// The WorkView Attribute's dotted address.
    /// </param>
    /// <param name="value">
    /// The WorkView Attribute's value.
    /// </param>
    /// <exception cref="System.ArgumentException">
    /// Thrown if the <paramref name="dottedAddress"/> or <paramref name="value"/> is null or empty.
    /// </exception>
    internal AttributeValue(string dottedAddress, string value)
    {
      // Null and empty are rejected, while whitespace-only values pass here and are caught later
      // by the generator's Validate.
      if(string.IsNullOrEmpty(dottedAddress))
      {
        throw ArgumentExceptions.StringNullOrEmpty("dottedAddress", dottedAddress);
      }

      if(string.IsNullOrEmpty(value))
      {
        throw ArgumentExceptions.StringNullOrEmpty("value", value);
      }

      DottedAddress = dottedAddress;
      Value = value;
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Returns a copy of this object represented as
    /// Meldanix.Canvas.Automation.UpopAttributeValue.
    /// </summary>
    /// <returns> A copy of this object represented as
    /// <see cref="Meldanix.Canvas.Automation.UpopAttributeValue">UpopAttributeValue</see>.
    /// </returns>
    internal UpopAttributeValue ToUpopAttributeValue()
    {
      // Returns a fresh copy each call, so later changes to this object do not affect actions
      // already built.
      return new Meldanix.Canvas.Automation.UpopAttributeValue { Value = this.Value, DottedAddress = this.DottedAddress };
    }

    #endregion
  }
}
