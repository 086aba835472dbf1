using System.Collections.Generic;

namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Represents a mapping to attributes and functions required to calculate
  /// attribute results.
  /// </summary>
  public interface IEquationManifest : IEnumerable<object>
  {
    /// <summary>
    /// Display identifier for the manifest.
    /// </summary>
    string DisplayID { get; set; }

    /// <summary>
    /// Type of the attribute being calculated.
    /// </summary>
    AttributeType TargetType { get; set; }

    /// <summary>
    /// Main Manifest list
    /// </summary>
    List<object> AttributeManifest { get; }

    /// <summary>
    /// Dictionary of keys whose returned value is string.Format'ed with
    /// formatstring using the key's values.
    /// </summary>
    Dictionary<IFunction, KeyValuePair<string, string>> DBAggregateManifest { get; }

    /// <summary>
    /// Add and Clear change the main manifest list.
    /// </summary>
    void Add(object item);

    void Clear();
  }
}
