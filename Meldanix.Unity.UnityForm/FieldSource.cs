using System;
using System.ComponentModel;

namespace Meldanix.Unity.UnityForm
{
  /// <summary>
  /// Describes the sources for populating fields.
  /// </summary>
  [Obsolete("Do not use")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public enum FieldSource : long
  {
    /// <summary>Gets a value from the SourceParam field on the fields specified by their XmlNodeXPath property.</summary>
    Xml,

    /// <summary>Gets a value from the keyword specified in the SourceParam field.</summary>
    Keyword,

    /// <summary>Gets a value from the document property specified in the SourceParam field.</summary>
    DocumentProperty,
    /// <summary>Shares its value with InternalFieldSource.Old: both read the one stored source.</summary>
    Old = 6,
  }
}
