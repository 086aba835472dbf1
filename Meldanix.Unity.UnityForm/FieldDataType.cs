namespace Meldanix.Unity.UnityForm
{
  /// <summary>
  /// Form field data types. The values are stored as numbers and are not contiguous, so members
  /// must keep their explicit numbers.
  /// </summary>
  public enum FieldDataType : long
  {
    /// <summary>
    /// String field with a fixed 9 character length.
    /// </summary>
    Numeric9 = 0,

    /// <summary>
    /// String field with a fixed 20 character length.
    /// </summary>
    Numeric20 = 1,

    /// <summary>
    /// Float field fixed to use "C" format.
    /// </summary>
    FloatingPoint = 2,

    /// <summary>
    /// Maps to a Keyword Date Type.
    /// </summary>
    Date = 3,

    /// <summary>
    /// String field.
    /// </summary>
    AlphaNumeric = 4,

    /// <summary>
    /// Maps to a Keyword Currency Type.
    /// </summary>
    Currency = 5,

    /// <summary>
    /// Decimal Field
    /// </summary>
    Decimal = 11,

    /// <summary>
    /// Boolean Field
    /// </summary>
    Boolean = 12,

    /// <summary>
    /// Maps to a Keyword DateTime Type.
    /// </summary>
    DateTime = 14,
    OldDate = 15,
    SpecificCurrency = 16,
  }
}
