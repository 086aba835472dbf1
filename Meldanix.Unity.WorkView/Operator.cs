namespace Meldanix.Unity.WorkView
{
  /// <summary>The type of operators that can be used.</summary>
  public enum Operator : long
  {
    /// <summary>Find equal matches.</summary>
    Equal,

    /// <summary>Find values less than the value.</summary>
    LessThan,

    /// <summary>Find values greater than the value.</summary>
    GreaterThan,

    /// <summary>Find values less than or equal to the value.</summary>
    LessThanEqual,

    /// <summary>Find values greater than or equal to the value.</summary>
    GreaterThanEqual,

    /// <summary>Find values not equal the value.</summary>
    NotEqual,

    /// <summary>Find values that match a pseudo-regex.</summary>
    Like = 7,

    /// <summary>Finds values that do not match a pseudo-regex.</summary>
    NotLike = 8,

    /// <summary>Find null values.</summary>
    Null = 9,

    /// <summary>Find not null values.</summary>
    NotNull = 10,
  }
}
