/*
 * Creates serializer options from workflow properties and switches that choose whether the DocPop
 * URLs and bytes of the current and related documents are included.
 */
using System.Collections.Generic;

namespace Meldanix.ContentComposer
{
	public interface ICoreAbsSerializerOptionsProvider
	{
		ICoreAbsSerializerOptions Create( IDictionary<string, object> workflowProperties, bool includeCurrentDocumentDocPopURL,
			bool includeCurrentDocumentBytes, bool includeRelatedDocuments, bool includeRelatedDocumentDocPopURL,
			bool includeRelatedDocumentBytes );
	}
}
