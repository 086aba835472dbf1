/*
 * Property-key constants for document elements, covering identity, dates, type, keyword records,
 * notes, revisions, versions and status.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class Document
    {
      public const string AllowVersioning = "AllowVersioning";
      public const string CreatedBy = "CreatedBy";
      public const string DateStored = "DateStored";
      public const string DocumentDate = "DocumentDate";
      public const string DocumentType = "DocumentType";
      public const string ID = "ID";
      public const string KeywordRecords = "KeywordRecords";
      /// <summary>
      /// LatestAllowedRevisionID and LatestAllowedRevID are distinct strings, so one cannot stand
      /// in for the other.
      /// </summary>
      public const string LatestAllowedRevisionID = "LatestAllowedRevisionID";
      public const string LatestAllowedRevID = "LatestAllowedRevID";
      /// <summary>
      /// MaximumRevisionID and MaxRevID likewise differ in text.
      /// </summary>
      public const string MaximumRevisionID = "MaximumRevisionID";
      public const string MaxRevID = "MaxRevID";
      public const string Name = "Name";
      public const string Notes = "Notes";
      public const string Revisions = "Revisions";
      public const string Status = "Status";
      /// <summary>
      /// Both the name and the value are lowercase, unlike the other keys in this class.
      /// </summary>
      public const string versions = "versions";
    }
  }
}
