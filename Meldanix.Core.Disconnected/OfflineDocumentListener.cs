using Meldanix.Types;
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Common;
using Meldanix.Localization;

namespace Meldanix.Core.Disconnected
{
  /// <summary>
  /// Provides an implementation of an IDocumentListener
  /// to keep the offline objects in sync with the offlinedocs table
  /// </summary>
  public class OfflineDocumentListener : IDocumentListener
  {
    /// <summary>
    /// A method responsible for handling document events including
    /// folder events the folder will be the source located in the
    /// properties.
    /// </summary>
    /// <returns>
    /// The DocumentEventHandler responsible for handling the document events
    /// </returns>
    public DocumentEventHandler GetDocumentEventHandler()
    {
      // The handler runs for every document event it receives, and each one bumps the offline
      // version of that document.
      return OfflineDocumentUtility.DocumentEventHandler;
    }
  }
}
