namespace Meldanix.Unity.WorkView
{
  /// <summary>The data type of a attribute definition.</summary>
  public enum AttributeType : long
  {
    /// <summary>The attribute is 9-number length string.</summary>
    Integer = 1,

    /// <summary>The attribute maps to a keyword currency field.</summary>
    Currency = 2,

    /// <summary>The attribute is a fixed 20-digit string.</summary>
    Float = 3,

    /// <summary>The attribute maps to a keyword date field.</summary>
    Date = 4,

    /// <summary>The attribute maps to a keyword datetime field.</summary>
    DateTime = 5,

    /// <summary>The attribute maps to a keyword string field.</summary>
    Alphanumeric = 6,

    /// <summary>Text datatype.  Win32 only.</summary>
    Text = 7,

    /// <summary>Relation data type. Win32 only.</summary>
    Relation = 8,

    /// <summary>True/False datatype. Win32 only.</summary>
    Boolean = 9,

    /// <summary>Document datatype. Win32 only.</summary>
    Document = 10,

    /// <summary>FormattedText datatype. Win32 only.</summary>
    FormattedText = 11,

    /// <summary>Maps to a keyword decimal field.</summary>
    Decimal = 15,

    /// <summary>Maps to a encrypted alpha-numeric keyword field.</summary>
    EncryptedAlphanumeric = 16,

    /// <summary>Maps to a column of an external table; its value is a string. No code or data gives its number, so it takes the next unused one.</summary>
    ExternalTable = 17,
  }
}
