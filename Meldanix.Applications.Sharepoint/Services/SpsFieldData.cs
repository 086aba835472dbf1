namespace Meldanix.Applications.Sharepoint.Services
{
  /// <summary>
  /// One SharePoint column value of an item being archived, already mapped to the keyword type
  /// it is stored under.
  /// </summary>
  public class SpsFieldData
  {
    public long KeyTypeID { get; set; }

    public string Value { get; set; }
  }
}
