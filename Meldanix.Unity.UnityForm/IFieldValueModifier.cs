using System;

namespace Meldanix.Unity.UnityForm
{
  /// <summary>
  /// Identifies the methods and properties that are part of the <see cref="IFieldValueModifier" /> instance.
  /// </summary>
  public interface IFieldValueModifier
  {
    /// <summary>
    /// Clears the value from the specified field.
    /// </summary>
    /// <param name="fieldName">
    /// The field to clear the value from.
    /// </param>
    void ClearFieldValue(string fieldName);

    /// <summary>
    /// Sets a value to the specified field.
    /// </summary>
    /// <param name="fieldName">
    /// The field to clear the value from.
    /// </param>
    /// <param name="value">
    /// The value to set.
    /// </param>
    void SetFieldValue(string fieldName, string value);

    /// <summary>
    /// Sets a value to the specified field.
    /// </summary>
    /// <param name="fieldName">
    /// The field to clear the value from.
    /// </param>
    /// <param name="value">
    /// The value to set.
    /// </param>
    void SetFieldValue(string fieldName, decimal value);

    /// <summary>
    /// Sets a value to the specified field.
    /// </summary>
    /// <param name="fieldName">
    /// The field to clear the value from.
    /// </param>
    /// <param name="value">
    /// The value to set.
    /// </param>
    void SetFieldValue(string fieldName, double value);

    /// <summary>
    /// Sets a value to the specified field.
    /// </summary>
    /// <param name="fieldName">
    /// The field to clear the value from.
    /// </param>
    /// <param name="value">
    /// The value to set.
    /// </param>
    void SetFieldValue(string fieldName, DateTime value);

    /// <summary>
    /// Sets a value to the specified field.
    /// </summary>
    /// <param name="fieldName">
    /// The field to clear the value from.
    /// </param>
    /// <param name="value">
    /// The value to set.
    /// </param>
    void SetFieldValue(string fieldName, long value);
  }
}
