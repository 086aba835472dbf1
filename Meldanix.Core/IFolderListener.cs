/*
 * Implementers return a FolderEventHandler, whose signature carries the session, folder event type
 * and properties.
 */
using Meldanix.Diagnostics;

namespace Meldanix.Core
{
    public interface IFolderListener
    {
        FolderEventHandler GetFolderEventHandler();
    }
}
