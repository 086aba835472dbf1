using System;
using System.Collections.Generic;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Workflow.Services
{
  /// <summary>
  /// Provides a single place to set and retrieve property bag values, keeping string
  /// conversions and exception handling out of the calling code. Being an interface,
  /// it can be mocked in unit tests.
  /// </summary>
  public interface IPropertyBagService
  {
    /// <summary>
    /// Sets the property to the given value.
    /// </summary>
    /// <param name="propertyBag">The property bag.</param>
    /// <param name="trace">The trace.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="value">The value.</param>
    void SetProperty(IPropertyBag propertyBag, IWorkflowTrace trace, string propertyName, object value);

    /// <summary>
    /// Gets the property value.
    /// </summary>
    /// <typeparam name="T">The type of the property.</typeparam>
    /// <param name="propertyBag">The property bag.</param>
    /// <param name="trace">The trace.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns>The value of the property.</returns>
    T GetProperty<T>(IPropertyBag propertyBag, IWorkflowTrace trace, string propertyName)
        where T : IConvertible;

    /// <summary>
    /// Gets an array property value.
    /// An array property is a property that is a list of other properties.
    /// Example: Recipient1, Recipient2, Recipient3 = Recipient[].
    /// </summary>
    /// <typeparam name="T">The type of the property.</typeparam>
    /// <param name="propertyBag">The property bag.</param>
    /// <param name="trace">The trace.</param>
    /// <param name="propertyName">Name of the property. For the above example, "Recipient"</param>
    /// <returns>The values of the array.</returns>
    T[] GetPropertyArray<T>(IPropertyBag propertyBag, IWorkflowTrace trace, string propertyName)
        where T : IConvertible;

    /// <summary>
    /// Tries to get the property value.
    /// </summary>
    /// <typeparam name="T">The type of the property.</typeparam>
    /// <param name="propertyBag">The property bag.</param>
    /// <param name="trace">The trace.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="value">The value.</param>
    /// <returns>Whether or not the value was a valid value.</returns>
    bool TryGetProperty<T>(
      IPropertyBag propertyBag,
      IWorkflowTrace trace,
      string propertyName,
      out T value)
        where T : IConvertible;

    /// <summary>
    /// Tries to get an array of property values.
    /// An array property is a property that is a list of other properties.
    /// Example: Recipient1, Recipient2, Recipient3 = Recipient[].
    /// </summary>
    /// <typeparam name="T">The type of the property.</typeparam>
    /// <param name="propertyBag">The property bag.</param>
    /// <param name="trace">The trace.</param>
    /// <param name="propertyName">Name of the property. For the above example, "Recipient"</param>
    /// <param name="value">The value.</param>
    /// <returns>Whether or not the array was valid.</returns>
    bool TryGetPropertyArray<T>(
      IPropertyBag propertyBag,
      IWorkflowTrace trace,
      string propertyName,
      out T[] value)
        where T : IConvertible;

    /// <summary>
    /// Tries to get an array of property values.
    /// An array property is a property that is a list of other properties.
    /// Example: Recipient1, Recipient2, Recipient3 = Recipient[].
    /// </summary>
    /// <param name="propertyBag">The property bag.</param>
    /// <param name="propertyName">Name of the property. For the above example, "Recipient"</param>
    /// <param name="value">The value.</param>
    /// <returns>Whether or not the array was valid.</returns>
    bool TryGetPropertyArray(IPropertyBag propertyBag, string propertyName, out Array value);

    /// <summary>
    /// Copies the given property bag to a dictionary.
    /// </summary>
    /// <param name="propertyBag">The property bag.</param>
    /// <param name="session">The session.</param>
    /// <param name="content">Any content.</param>
    /// <returns>A dictionary for the property bag.</returns>
    IDictionary<string, object> CopyToDictionary(
      IPropertyBag propertyBag,
      ISession session,
      IWorkItem content);
  }
}
