using System;
using System.Linq;
using Meldanix.Data.Utils;

namespace Meldanix.Data
{
  /// <summary>
  /// Guard clauses to use when performing data validation when calling methods.
  /// </summary>
  internal static class Guard
  {
    /// <summary>
    /// Verifies that a string is not null or empty
    /// </summary>
    /// <param name="val">The string to be tested.</param>
    /// <param name="argumentName">Name of the parameter that is being guarded</param>
    /// <param name="message">Message to send to the exception if val is null or empty.</param>
    /// <param name="parameters">Parameters for the message string.</param>
    public static void StringIsNotNullOrEmpty( 
      string val, string argumentName, string message = null, params object[] parameters )
    {
      // A null value throws ArgumentNullException, and an empty value throws ArgumentException.
      // The custom message is used only for the null case.
      VerifyArgumentNotNull( val, argumentName, message, parameters );
      if( val.Length == 0 )
      {
        throw new ArgumentException( argumentName + " is an empty string.", argumentName );
      }
    }

    /// <summary>
    /// Determines if a long value is greater than zero.
    /// </summary>
    /// <param name="val">The value to be tested.</param>
    /// <param name="argumentName">Name of the parameter that is being guarded</param>
    /// <param name="message">Optional message to display in the exception thrown if there is an error.</param>
    /// <param name="parameters">Parameters for the message string</param>
    /// <exception cref="ArgumentException">Thrown if val is less than or equal to 0.</exception>
    internal static void VerifyArgumentIsPositive(long val, string argumentName, string message = null, params object[] parameters)
    {
      if (val <= 0)
      {
        throw new ArgumentException(message != null ? StringFormatter.Invariant( message, parameters) : argumentName + " is less than or equal to 0.", argumentName);
      }
    }

    /// <summary>
    /// Determines that a string only contains alphanumeric characters.
    /// </summary>
    /// <param name="val">The value to be tested.</param>
    /// <param name="argumentName">Name of the parameter that is being guarded</param>
    /// <param name="message">Optional message to display in the exception thrown if there is an error.</param>
    /// <param name="parameters">Parameters for the message string.</param>
    /// <exception cref="ArgumentException">Thrown if val contains non-alphanumeric characters.</exception>
    internal static void StringIsAlphanumeric( 
      string val, string argumentName, string message = null, params object[] parameters )
    {
      VerifyArgumentNotNull( val, argumentName, message, parameters );
      // char.IsLetterOrDigit accepts Unicode letters and digits, not only ASCII. An empty string
      // passes.
      if( !val.All( char.IsLetterOrDigit ) )
      {
        throw new ArgumentException( message != null
            ? StringFormatter.Invariant( message, parameters )
            : StringFormatter.Invariant( "Argument '{0}' may only contain alphanumeric characters.", argumentName ) );
      }
    }

    /// <summary>
    /// Makes sure the parameter is not null.
    /// </summary>
    /// <param name="obj">The object to test.</param>
    /// <param name="argumentName">The name of the argument that will be thrown in ArgumentNullException.</param>
    /// <param name="message">Optional message to display in the exception thrown if there is an error.</param>
    /// <param name="parameters">Parameters for the message string</param>
    internal static void VerifyArgumentNotNull<T>(
      T obj, string argumentName = null, string message = null, params object[] parameters ) where T : class
    {
      if( obj == null )
      {
        // When no argument name is given, the type name is used as the parameter name.
        throw new ArgumentNullException( argumentName ?? typeof( T ).Name,
            message != null ? StringFormatter.Invariant( message, parameters ) : null );
      }
    }

    /// <summary>
    /// Verifies an object is not null.
    /// </summary>
    /// <param name="obj">The object to verify.</param>
    /// <param name="message">The message for the exception on failure.</param>
    internal static void VerifyNotNullInvalidOperation<T>( T obj, string message ) where T : class
    {
      if( obj == null )
      {
        throw new InvalidOperationException( message );
      }
    }

    /// <summary>
    /// Verifies that a boolean expression is true.
    /// </summary>
    /// <param name="val">The boolean value to verify.</param>
    /// <param name="argumentName">Name of the parameter that is being guarded.</param>
    /// <param name="message">Optional message to display in the exception thrown if there is an error.</param>
    /// <param name="parameters">Parameters for the message string</param>
    internal static void VerifyArgumentNotFalse( 
      bool val, string argumentName, string message = null, params object[] parameters )
    {
      if( !val )
      {
        // With no message, ArgumentException supplies its own default text.
        throw new ArgumentException( message != null ? StringFormatter.Invariant( message, parameters ) : null, 
          argumentName );
      }
    }

    /// <summary>
    /// Verifies that a boolean expression is false.
    /// </summary>
    /// <param name="val">The boolean value to verify.</param>
    /// <param name="message">The message for the exception on failure.</param>
    internal static void VerifyBoolInvalidOperation( bool val, string message )
    {
      // Throws when val is true, the opposite of VerifyArgumentNotFalse.
      if( val )
      {
        throw new InvalidOperationException( message );
      }
    }

    /// <summary>
    /// Verifies that a boolean expression is false.
    /// </summary>
    /// <param name="val">The boolean value to verify.</param>
    /// <param name="argumentName">The name of the argument for the exception if it failes.</param>
    /// <param name="message">The message for the exception on failure.</param>
    /// <param name="parameters">The Format parameters for <paramref name="message"/>.</param>
    internal static void VerifyBoolArgument( 
      bool val, string argumentName, string message, params object[] parameters )
    {
      // Throws when val is true.
      if( val )
      {
        throw new ArgumentException( message != null ? StringFormatter.Invariant( message, parameters ) : null, 
          argumentName );
      }
    }
    
    /// <summary>
    /// Verify that a given object is of a specific type.
    /// </summary>
    /// <typeparam name="T">The derived type to check for.</typeparam>
    /// <param name="obj">The object to check.</param>
    /// <param name="argumentName">The name of the argument for the exception if it failes.</param>
    /// <param name="returnValue">Outputs the same parameter object, but casted to the derived type.</param>
    internal static void VerifyType<T>(object obj, string argumentName, out T returnValue)
    {
      // A null obj fails the type test and throws, even for nullable T.
      if (obj is T value)
      {
        returnValue = value;
      }
      else
      {
        throw new ArgumentException("Must be of type " + typeof(T).Name, argumentName);
      }
    }
  
    /// <summary>
    /// Casts a database column to one of the column interfaces it implements.
    /// </summary>
    /// <typeparam name="T">The column interface to cast to.</typeparam>
    /// <param name="column">The column to cast.</param>
    /// <param name="columnDescription">What the column is used for, for the exception if it fails.</param>
    /// <returns>The same column, casted to <typeparamref name="T"/>.</returns>
    /// <exception cref="InvalidCastException">Thrown if the column does not implement <typeparamref name="T"/>.</exception>
    internal static T CastDatabaseColumnTo<T>(object column, string columnDescription) where T : class
    {
      VerifyArgumentNotNull(column, nameof(column), "{0} is null.", columnDescription);
      if (column is T value)
      {
        return value;
      }

      throw new InvalidCastException(StringFormatter.Invariant(
        "{0} of type '{1}' is not a {2}.", columnDescription, column.GetType().Name, typeof(T).Name));
    }
}
}
