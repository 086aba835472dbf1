/*
 * Hooks document events so that any event on a document, whatever its type or flags, drops that
 * document's cached renditions and later requests fetch them again.
 */
namespace Meldanix.Canvas.Foundation.Services
{
	internal sealed class RenditionCacheDocumentListener : Core.IDocumentListener
	{
		public Core.DocumentEventHandler GetDocumentEventHandler()
		{
			return new Core.DocumentEventHandler(DocumentEventHandler);
		}

		private static void DocumentEventHandler(Core.Session session,
			Core.Document document,
			Core.EventManager.DocumentEventType eventType,
			Core.EventManager.DocumentEventFlags flags,
			Core.EventManager.DocumentEventProperties properties)
		{
			RenditionCache.InvalidateCachedRenditions(session, document.ID);
		}
	}
}
