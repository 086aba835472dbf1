/*
 * Implementers return a DocumentEventHandler, whose signature carries the session, document, event
 * type, flags and properties.
 */
using Meldanix.Diagnostics;

namespace Meldanix.Core
{
    public interface IDocumentListener
    {
        DocumentEventHandler GetDocumentEventHandler();
    }
}
