/*
 * Creates a document from an item, a file name and a process ID, or lists a process's documents
 * through a session.
 */
using System.Collections.Generic;

namespace Meldanix.ContentComposer
{
	public interface IContentComposerDocumentProvider
	{
		IContentComposerDocument Create( long itemnum, string fileName, long processId );

		IEnumerable<IContentComposerDocument> GetDocumentsForProcess( ISession session, long processId );
	}
}
