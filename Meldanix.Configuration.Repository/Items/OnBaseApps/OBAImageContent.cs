using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Unity;
using Newtonsoft.Json;
using System;
using System.IO.Compression;
using System.Runtime.Serialization;

namespace Meldanix.Configuration.Repository.Items.OnBaseApps
{
  /// <summary>
  ///  Object that is serialized and returned to client-side
  /// </summary>
  ///<remarks>
  ///  These fields are intentionally lower case for JS serialization.
  /// </remarks>
  [DataContract]
  public class OBAImageContent
  {
    /// <summary>
    ///  Filename of the image being handled.
    /// </summary>
    [DataMember(Name = "fileName")]
    public string fileName { get; set; }

    /// <summary>
    ///  Name of this item within the DataObject for the invoking application to bind to.
    /// </summary>
    [DataMember(Name = "componentPropertyType")]
    public long ComponentPropertyType { get; set; }

    /// <summary>
    ///  Base64Encoded image string.
    /// </summary>
    [DataMember(Name = "data")]
    public string data { get; set; }

    /// <summary>
    ///  Not Used.
    /// </summary>
    [DataMember(Name = "itemNum")]
    public string itemNum { get; set; }
  }
}
