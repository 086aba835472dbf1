using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Applications.Sharepoint.Services
{
  /// <summary>
  /// A SharePoint list item handed in for archiving: its content, the document type it is
  /// stored as, its column values mapped to keyword types and its SharePoint version.
  /// </summary>
  public class SpsDocument
  {
    public SpsDocument()
    {
      Fields = new List<SpsFieldData>();
    }

    /// <summary>
    /// The document type the item is archived as.
    /// </summary>
    public long TypeID { get; set; }

    /// <summary>
    /// The list item's unique id; Guid.Empty when unknown.
    /// </summary>
    public Guid ListItemID { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// The SharePoint version of the item.
    /// </summary>
    public long Version { get; set; }

    /// <summary>
    /// Whether SharePoint versions the item, so versions already archived are skipped.
    /// </summary>
    public bool IsRevisable { get; set; }

    /// <summary>
    /// The item's creation date as SharePoint sends it; becomes the document date.
    /// </summary>
    public string CreateDate { get; set; }

    /// <summary>
    /// The file extension of the item.
    /// </summary>
    public string FileType { get; set; }

    public Stream DataStream { get; set; }

    public List<SpsFieldData> Fields { get; set; }
  }
}
