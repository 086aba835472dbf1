/*
 * Wraps the session-based document type lookup in a virtual method, so a subclass can replace
 * where the list comes from.
 */
namespace Meldanix.Core.DataAccessAdapter
{
  using Meldanix.Core;
  using Meldanix.Core.Batch;
  using Meldanix.Core.Data;
  using Meldanix.Data;
  using Meldanix.Logging.Legacy;

  public class ScanQueueDocumentTypeCache
  {
    public virtual DocumentTypeList GetDocumentTypes(Session session)
    {
      return DocumentType.GetDocumentTypes(session);
    }
  }
}
