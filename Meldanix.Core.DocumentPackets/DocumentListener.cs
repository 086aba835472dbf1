/*
 * Clears document packet data when a document is deleted. The handler ignores every other event
 * type. On deletion it removes the docpacketitem rows and then the docpacket rows keyed by the
 * deleted document's ID, and writes a trace line for each step that removed at least one row.
 */
using Meldanix.Common;
using Meldanix.Core.DocumentPackets.Data;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// Document event handler for doc packet related functionality.
    /// </summary>
    internal class DocumentListener : IDocumentListener
    {
        /// <summary>
        /// Wraps the static handler in a new delegate on each call, so every caller gets its own
        /// delegate instance pointing at the same method.
        /// </summary>
        public DocumentEventHandler GetDocumentEventHandler()
        {
            return new DocumentEventHandler( DocumentEventHandler );
        }

        public static void DocumentEventHandler( Session session, Document document, EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentNotNull( document, "document" );

            switch ( eventType )
            {
                // Each deletion builds its own data access from the event's session.
                case EventManager.DocumentEventType.Deleted:
                {
                    var dataAccess = new DocumentPacketDataAccess( session );
                    long deletecount = dataAccess.DeletePacketItemsForDocPacket( document.ID );
                    if ( deletecount > 0 )
                    {
                        TraceLogWriter.Write( "{0} '{1}': Deleted {2} docpacketitem rows", document.ID, document.Name, deletecount );
                    }
                    // Runs after the item rows are removed and reuses the same count variable. A
                    // zero count writes nothing to the trace.
                    deletecount = dataAccess.DeleteDocPacket( document.ID );
                    if ( deletecount > 0 )
                    {
                        TraceLogWriter.Write( "{0} '{1}': Deleted {2} docpacket rows", document.ID, document.Name, deletecount );
                    }
                    break;
                }
            }
        }
   }
}
