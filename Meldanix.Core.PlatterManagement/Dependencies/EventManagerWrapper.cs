using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  /// <summary>
  /// This class is a wrapper around the Event Manager
  /// </summary>
  class EventManagerWrapper : IEventManager
  {
    /// <summary>
    /// Accepts only a DocumentWrapper; any other IDocumentPM implementation throws
    /// InvalidCastException.
    /// </summary>
    public void OnCommitDocument(IDocumentPM document)
    {
      DocumentWrapper da4opm = (DocumentWrapper)document;
      EventManager.OnDocumentEvent(da4opm.Document.Session, da4opm.Document, EventManager.DocumentEventType.CommitDocument,
          EventManager.DocumentEventFlags.None, null);
    }
  }
}
