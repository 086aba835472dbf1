using FenteLor;
using System.Collections.Generic;

namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Represents a mapping of DB field names to the values instantiated on the WorkView objects, taking into consideration record
  /// multiplication to the object level within the doctype-classgroup-class-source chain.
  /// Useful for equation resolution and filter query result expansion or executing on raw result sets.
  /// Keys are DataSourceName{.*} and values are an INameValueCollection 
  /// </summary>
  public interface INameValueMap : IDictionary<string, INullableValue>
  {
    /// <summary>
    /// Instance of object containing relevant fields; may be a field reader, datarow, or code object list
    /// </summary>
    object MapSource { get; set; }

    /// <summary>
    /// The object that the mapped values were resolved to.
    /// </summary>
    IObject ResolvedObject { get; set; }

    /// <summary>
    /// Set while transient values are being resolved.
    /// </summary>
    bool ResolvingTransients { get; set; }
  }
}
