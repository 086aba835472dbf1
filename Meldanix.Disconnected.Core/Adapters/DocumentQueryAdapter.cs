/*
 * Forwards query building to a DocumentQuery. Document types are looked up by ID, keywords are
 * passed through, and Execute wraps the matching documents in a DocumentResultsAdapter for
 * enumeration.
 */
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.Keywords;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Adapters
{
	internal sealed class DocumentQueryAdapter : DocumentQueryAdapterBase<DocumentQuery>
	{
		public DocumentQueryAdapter(DocumentQuery documentQuery)
			: base(documentQuery)
		{
		}

		public override void AddDocumentType(long typeid)
		{
			// The ID is resolved to a document type data object through the data context before it
			// is added.
			DataObject.AddDocumentType(OnBaseDataContext.GetItemByID<Data.Obsolete.DocumentTypeDataObject>(typeid));
		}

		public override void AddKeyword(Keyword keywordAdapter)
		{
			DataObject.AddKeyword(keywordAdapter);
		}

		public override IDocumentResultsAdapter Execute()
		{
			return new DocumentResultsAdapter(DataObject.Execute());
		}
	}
}
