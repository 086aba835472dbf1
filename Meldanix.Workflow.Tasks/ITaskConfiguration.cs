using Meldanix.Workflow.PropertyBags;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Meldanix.Workflow.Tasks;

/// <summary>
/// This interface describes a way to get values out of and add
///   values into a task's data storage. It is simply a name value paird list with extra properties.
/// </summary>
public interface ITaskConfiguration : IEnumerable<KeyValuePair<string, object>>, IEnumerable, IComparable<ITaskConfiguration>
{
  /// <summary>
  /// Typed setters store values by key; TryGetValue returns false when the key is absent rather
  /// than throwing.
  /// </summary>
  void Set(string key, bool value);

  void Set(string key, long value);

  void Set(string key, string value);

  void Set(string key, DateTime value);

  void Set(string key, IItemID value);

  void Set(string key, bool[] value);

  void Set(string key, long[] value);

  void Set(string key, string[] value);

  void Set(string key, IItemID[] value);

  void Set(string key, DateTime[] value);

  void Set(string key, IItemIDOrNameWrapper[] value);

  void Set(string key, IFormField[] value);

  /// <summary>
  /// Each TryGetValue overload reads back the type stored by the matching Set overload.
  /// </summary>
  bool TryGetValue(string key, out bool value);

  bool TryGetValue(string key, out long value);

  bool TryGetValue(string key, out long[] value);

  bool TryGetValue(string key, out string value);

  bool TryGetValue(string key, out bool[] value);

  bool TryGetValue(string key, out string[] value);

  bool TryGetValue(string key, out IItemID value);

  bool TryGetValue(string key, out IItemID[] value);

  bool TryGetValue(string key, out DateTime value);

  bool TryGetValue(string key, out IItemIDOrNameWrapper[] value);

  bool TryGetValue(string key, out IFormField[] value);

  /// <summary>
  /// Reads the value stored under key as T, the same way as the typed overload for T.
  /// </summary>
  bool TryGetValue<T>(string key, out T value);

  bool Remove(string key);

  bool ContainsKey(string key);

  /// <summary>
  /// Untyped indexer over the same name/value store as the typed accessors.
  /// </summary>
  object this[string name] { get; set; }

  /// <summary>
  /// Xml and CompressedXml expose the stored configuration document in plain and compressed form.
  /// </summary>
  string Xml { get; set; }

  byte[] CompressedXml { get; set; }

  XmlDocument GetXmlDocument();

  /// <summary>
  /// The defaultXml argument supplies the document to use when none is stored.
  /// </summary>
  XmlDocument GetXmlDocument(string defaultXml);

  IRelatedTaskConfiguration RelatedConfiguration { get; set; }

  IFormField[] FormFieldsConfiguration { get; set; }

  PropertyBagType WFPropertyBagType { get; }

  bool IsReadOnly { get; }

  void Clear();

  /// <summary>
  /// Copies every entry from other except the names listed in excludePropertyNames.
  /// </summary>
  void SetFrom(ITaskConfiguration other, IEnumerable<string> excludePropertyNames);

  event EventHandler BeforeChanged;

  /// <summary>
  /// Changed firing can be paused with SuspendChangedEventsFiring and restarted with
  /// ResumeChangedEventsFiring, so the two calls should be paired.
  /// </summary>
  event EventHandler<TaskConfigurationChangedEventArgs> Changed;

  void SuspendChangedEventsFiring();

  void ResumeChangedEventsFiring();

  /// <summary>
  /// Registers a handler for changes to one property; useCurrentSynchronizationContext chooses
  /// whether it runs on the caller's context.
  /// </summary>
  void RegisterPropertyChangedCallback(string propertyName, EventHandler<TaskConfigurationChangedEventArgs> handler, bool useCurrentSynchronizationContext = false);
}
