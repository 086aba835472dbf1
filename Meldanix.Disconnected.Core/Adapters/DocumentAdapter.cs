/*
 * Wraps a disconnected Document in the common document adapter contract, passing its ID, document
 * type and keywords straight through and wrapping its first page in a DocumentPageAdapter.
 */
using System;
using System.Linq;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;

namespace Meldanix.Disconnected.Core.Adapters
{
	internal class DocumentAdapter : DocumentAdapterBase<Document>
	{
		public DocumentAdapter(Document document) : base(document)
		{
		}

		public override IDocumentPageAdapter GetPage()
		{
			// First() throws if the document has no pages, and only the first page is ever
			// exposed.
			return new DocumentPageAdapter(DataObject.Pages.First());
		}

		public override KeywordList Keywords
		{
			get
			{
				return DataObject.KeywordRecords.Keywords;
			}
		}

		public override KeywordRecordList KeywordRecords
		{
			get
			{
				// Returns a new list on every get, built from the document's records and then
				// given each record through Add.
				KeywordRecordList krl = new KeywordRecordList(DataObject.KeywordRecords);
				foreach (var kr in DataObject.KeywordRecords)
					krl.Add(kr);
				return krl;
			}
		}

		public override Int64 ID
		{
			get
			{
				return DataObject.ID;
			}
		}

		public override IDocumentType DocumentType
		{
			get
			{
				return DataObject.DocumentType;
			}
		}
	}
}
