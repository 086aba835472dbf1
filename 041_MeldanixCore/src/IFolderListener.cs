using Meldanix.Diagnostics;
using Meldanix.ModuleSupport;

namespace Meldanix.Core
{
    public interface IFolderListener
    {
        FolderEventHandler GetFolderEventHandler();
    }
}
