using Meldanix.Diagnostics;
using Meldanix.ModuleSupport;
using Meldanix.EventMessages;

namespace Meldanix.Core
{
    public interface IDocumentListener
    {
        DocumentEventHandler GetDocumentEventHandler();
    }
}
