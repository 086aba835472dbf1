/*
 * Argument checks that throw an exception from the ArgumentException family when a condition fails
 * and return quietly otherwise, so callers run them before doing any work. The numeric checks take
 * long, so int arguments widen without loss. Their messages come from the two private formatters
 * at the end.
 */
using System;
using System.Linq;
using System.Collections.Generic;


namespace BRARENEX.Interop.Utilities
{
  public static class Guard
  {
    public static void VerifyArgumentNotNull<T>( T obj, string argumentName ) where T : class
    {
      if (obj == null)
      {
        throw new ArgumentNullException(argumentName);
      }
    }

    /// <summary>
    /// Null gets ArgumentNullException from the first check, while empty and whitespace-only
    /// strings such as "" or "  " both get the ArgumentException.
    /// </summary>
    public static void StringIsNotNullOrWhitespace(string val,  string argumentName)
    {
      VerifyArgumentNotNull(val, argumentName);

      if (string.IsNullOrWhiteSpace(val))
      {
        throw new ArgumentException(argumentName + " is a whitespace string", argumentName);
      }
    }


    public static void VerifyArgumentGreaterThanZero(long value, string argumentName)
    {
      if (value <= 0)
      {
        throw new ArgumentOutOfRangeException(argumentName, value, GetMessageForGreaterThanEqualZeroGuard(value, argumentName));
      }
    }

    public static void VerifyArgumentNotEqualToZero(long value, string argumentName)
    {
      if (value == 0)
      {
        throw new ArgumentOutOfRangeException(argumentName, value, GetMessageForEqualToZeroGuard(value, argumentName));
      }
    }

    /// <summary>
    /// Unlike the other checks, the ArgumentException thrown here carries no parameter name.
    /// </summary>
    public static void VerifyItemIsInCollection<T>(T item, string argumentName, IEnumerable<T> collection, string collectionName)
    {
      if (!collection.Contains(item))
      {
        throw new ArgumentException(argumentName + " was not found in " + collectionName);          
      }
    }

    /// <summary>
    /// The collection is enumerated twice. For value types other than nullable ones, FirstOrDefault
    /// never equals null, so only the emptiness test applies.
    /// </summary>
    public static void VerifyItemsInCollection<T>(IEnumerable<T> collection, string collectionName)
    {
      if (!collection.Any() || collection.FirstOrDefault() == null)
      {
        throw new ArgumentException(collectionName + " did not contain any items");
      }
    }

    private static string GetMessageForGreaterThanEqualZeroGuard(long value, string argumentName)
    {
      return $"The value {value} for {argumentName} must be greater than zero";
    }

    private static string GetMessageForEqualToZeroGuard(long value, string argumentName)
    {
      return $"The value {value} for {argumentName} must not be equal to zero";
    }
  }
}
