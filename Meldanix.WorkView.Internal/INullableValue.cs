using System;


namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// A value that can be missing or a database null, with its type.
  /// </summary>
  public interface INullableValue
  {
    /// <summary>Indicates whether this instance of Nullable&lt;T&gt; has a valid
    /// value of its underlying type.</summary>
    bool HasValue { get; }

    /// <summary>Gets a value indicating whether the current value is a database
    /// null</summary>
    bool IsNull { get; }

    /// <summary>Retrieves the value of the current Nullable&lt;T&gt; object, or
    /// the default value of T if the HasValue property is false.</summary>
    object GetValueOrDefault();

    /// <summary>
    /// Value of the nullable object
    /// </summary>
    object Value { get; set; }

    /// <summary>
    /// Type of the nullable object
    /// </summary>
    NullableValueType Type { get; set; }

    /// <summary>Gets a vlaue indicating whether Type is numeric.</summary>
    bool IsNumericType { get; }
  }
}
