/*
 * Storage handler for HTML form documents that takes its keywords from the form itself.
 * GetKeywords parses the first page as UTF-8 post data and lets a FormGenerator fill a new keyword
 * record list. UpdateDocument merges the given records into the document. When the document type
 * has an EForm, the merge also uses the keyword types behind the template's INPUT controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Forms;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Core;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Types;

namespace Meldanix.Disconnected.Core.Storage
{
	internal class HtmlFormStorageHandler : DefaultStorageHandler
	{
		protected internal override KeywordRecordList GetKeywords(DocumentType documentType, PageDataList pageDataList,
			FileTypeDataObject fileType, DocumentStorageProperties properties)
		{
			var factory = new FormFillerContext(DisconnectedSession.Current) { DocumentType = documentType };
			var generator = new FormGenerator(factory);
			// Only the first page is read, and the list must hold at least one page.
			var post = PostData.FromStreamWithEncoding(pageDataList[0].Stream, System.Text.Encoding.UTF8, false);

			DateTime? formDate;
			var records = new KeywordRecordList();

			// The form date returned through the out parameter is discarded.
			generator.GetKeywordRecordsFromPostData(post, factory.DocumentType, records, out formDate);

			return records;
		}

		protected internal override bool UpdateDocument(
			Document document,
			IEnumerable<DocumentPageDataObject> pages,
			KeywordRecordList records,
			bool updateExistingPage)
		{
			if (records != null)
			{
				KeywordTypeList keywordTypesStayingOnTheDocument = null;
				var eform = OnBaseDataContext.Current.GetByID<EForm>(((ICoreObjectIndexedById)document.DocumentType).ID);
				// Without a matching EForm, the list stays null and the merge receives no keyword
				// types.
				if (eform != null)
				{
					using (Stream templateStream = EFormBusinessLogic.GenerateTemplateStream(eform))
						keywordTypesStayingOnTheDocument = HTMLUtil.GetKeywordTypesForHtmlForm(DisconnectedSession.Current.DataSourceName,
							templateStream, HtmlControlType.INPUT);
				}
				KeywordRecordUtility.MergeAndReplaceKeywordRecordsOnContainerSetKeywordsOnContainerToBlankIfPresentInKeywordTypeList((Meldanix.Keywords.IKeywordContainer)document, records, (ICoreObjectList<Meldanix.Keywords.IKeywordType>)keywordTypesStayingOnTheDocument);
			}
			// Returns true in every case, including when records is null and nothing is merged.
			return true;
		}
	}
}
