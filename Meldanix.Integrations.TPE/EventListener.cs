using Meldanix.Core;
using System;
namespace Meldanix.Integrations.TPE
{
    public class EventListener : IDocumentListener
    {
        /// <summary>
        /// A new delegate to the static handler is returned on every call.
        /// </summary>
        public DocumentEventHandler GetDocumentEventHandler()
        {
            //Return our static method as the event handler for document events
            return new DocumentEventHandler(EventHandler.OnDocumentEvent);
        }
    }
}
