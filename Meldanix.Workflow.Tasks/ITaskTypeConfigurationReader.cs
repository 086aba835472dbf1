using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Tasks;

/// <summary>
/// Read side of a task type's stored configuration; TryGetValue returns false for a missing key.
/// </summary>
public interface ITaskTypeConfigurationReader
{
  bool TryGetValue(string key, out bool value);

  bool TryGetValue(string key, out long value);

  bool TryGetValue(string key, out long[] value);

  bool TryGetValue(string key, out string value);

  bool TryGetValue(string key, out bool[] value);

  bool TryGetValue(string key, out string[] value);

  bool TryGetValue(string key, out IItemID value);

  bool TryGetValue(string key, out IItemID[] value);

  bool TryGetValue(string key, out DateTime value);

  /// <summary>
  /// Reads the value stored under key converted to T; false when it is absent or does not convert.
  /// </summary>
  bool TryGetValue<T>(string key, out T value);

  /// <summary>
  /// The configuration document in plain and compressed form.
  /// </summary>
  string GetXml();

  byte[] GetCompressedXml();

  IEnumerable<IFormField> GetFormFields();

  IRelatedTaskConfiguration GetRelatedConfiguration();

  PropertyBagType GetPropertyBagType();
}
