/*
 * Property keys for scan batch elements, including the scan queue's ID, name, auto-name and
 * document type.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class ScanBatch
    {
      /// <summary>
      /// The key text is "UserID", while Envelope and Note map their CreatedByUserID constants to
      /// "CreatedBy", so the constants are not interchangeable.
      /// </summary>
      public const string CreatedByUserID = "UserID";
      public const string EndDate = "EndDate";
      public const string ID = "ID";
      public const string Name = "Name";
      public const string ScanQueueAutoName = "ScanQueueAutoName";
      public const string ScanQueueDocumentTypeID = "ScanQueueDocumentTypeID";
      public const string ScanQueueID = "ScanQueueID";
      public const string ScanQueueName = "ScanQueueName";
      public const string StartDate = "StartDate";
      public const string Status = "Status";
    }
  }
}
