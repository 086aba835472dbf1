/*
 * Extension methods that turn an EForm into rendered HTML form pages and store submitted form
 * data. Each method builds a FormFillerContext bound to DisconnectedSession.Current plus a
 * document type and document. It passes that context, with GenerationOptions, to a FormGenerator
 * and reads the page stream that comes back. The template paths can autofill from a keyset when
 * given a keyset ID and a primary key value. The update path stores posted data as the document's
 * first page, queues an update event, rewrites the keywords and submits the data context once at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Meldanix.Common.Config;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.Forms;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Disconnected.Core
{
    internal static class EFormBusinessLogic
    {
        internal static byte[] GenerateTemplateBytes(this EForm form)
        {
            // A keyset ID of 0 with an empty key does not turn on autofill, because only a
            // positive keyset ID switches it on below.
            return form.GenerateTemplateBytesWithKeyset(0, String.Empty);
        }

        internal static byte[] GenerateTemplateBytesWithKeyset(this EForm form, long keysetID, String primaryKeyValue)
        {
            // This method owns the template stream and disposes it once it has been copied, so the
            // caller gets a byte array that stands on its own.
            using (Stream templateStream = form.GenerateTemplateStreamWithKeyset(keysetID, primaryKeyValue))
            {
                return StreamUtils.CopyStreamToByteArray(templateStream);
            }
        }

        internal static Stream GenerateTemplateStream(this EForm form)
        {
            return form.GenerateTemplateStreamWithKeyset(0, String.Empty);
        }

        internal static Stream GenerateTemplateStreamWithKeyset(this EForm form, long keysetID, String primaryKeyValue)
        {
            // The keyset is looked up before the ID is checked, so this call also runs for ID 0;
            // its result is read only inside the positive-ID branch.
            KeySet keysetDO = OnBaseDataContext.Current.GetByID<KeySet>(keysetID);
            
            var generationOptions = new GenerationOptions();
            if (keysetID > 0)
            {
                if (primaryKeyValue.IsNullOrEmpty())
                {
                    // For example, keyset 5 with an empty key fails here before any form is
                    // generated.
                    throw new Exception("Primary key is required when providing keysetid.");
                }
                generationOptions.Autofill = true;
                generationOptions.KeysetId = keysetID;
                generationOptions.PostData = new PostData();
                // The primary key is passed in as post data, under the field name that HTMLUtil
                // builds from the keyset's primary keyword type name.
                generationOptions.PostData.Add(HTMLUtil.MakeKeywordFieldNameWithName(keysetDO.PrimaryKeywordTypeName), primaryKeyValue);
            }

            var formFillerContext = new FormFillerContext(DisconnectedSession.Current);
            formFillerContext.DocumentType = form.DocumentType;
            formFillerContext.Document = form.Document;

            var template = new FormGenerator(formFillerContext, generationOptions).GetElectronicFormPage();

            // The stream is returned open and the caller must dispose it, as
            // GenerateTemplateBytesWithKeyset does.
            return template.Stream;
        }

        [Obsolete]
        internal static DocumentDataObject CreateNewDocument(this EForm form, PostData postdata)
        {
            FormFillerContext formFillerContext = new FormFillerContext(DisconnectedSession.Current);
            formFillerContext.DocumentType = form.DocumentType;
            formFillerContext.Document = form.Document;

            FormGenerator formGenerator = new FormGenerator(formFillerContext, new GenerationOptions());

            //Write the post data to file and store
            byte[] postdataBytes = postdata.CreatePostDataBytes(String.Empty, Encoding.UTF8);
            // Page 0 holds the stored post data file; its rendition and virtual flag come from the
            // document type's file type.
            DocumentPageDataObject page = new DocumentPageDataObject()
                                              {
                                                  Extension = "htm",
                                                  FormDisplayType = FormDisplayType.Browser,
                                                  IsHtml = false,
                                                  RenditionID = form.DocumentType.FileType.LocalID,
                                                  IsVirtual = form.DocumentType.FileType.LocalID == (long)FileTypeIDs.Virtual,
                                                  Page = 0,
                                                  FileID = StorageProvider.StoreFileBytes(postdataBytes)
                                              };

            //Create an ECM document
            DateTime? dateCreated;
            KeywordRecordList keywords = new KeywordRecordList();
            // Keyword values are taken from the same post data, so the new document is created
            // with its keywords already set.
            formGenerator.GetKeywordRecordsFromPostData(postdata, formFillerContext.DocumentType, keywords, out dateCreated);

            DocumentDataObject ret = form.DocumentType.CreateNewDocument(form.DocumentType.FileType,
                                                  new List<DocumentPageDataObject>() {page},
                                                keywords);

            // Nothing is persisted until this submit, which commits the document created above.
            OnBaseDataContext.Current.SubmitChanges();

            return ret;
        }

        internal static Document UpdatePostdataForDocument(this EForm form, Document document, PostData postdata)
        {
            FormFillerContext formFillerContext = new FormFillerContext(DisconnectedSession.Current);
            formFillerContext.DocumentType = form.DocumentType;
            formFillerContext.Document = form.Document;

            // The blank template for this form is rendered first because CreatePostDataBytes is
            // given its text along with the posted values, unlike the empty string used in
            // CreateNewDocument.
            String template = new StreamReader(form.GenerateTemplateStream()).ReadToEnd();

            //Write the post data to file and store
            byte[] postdataBytes = postdata.CreatePostDataBytes(template, Encoding.UTF8);
            // Only the first page is pointed at the newly stored file; First throws if the
            // document has no pages.
            document.Pages.First().FileID = StorageProvider.StoreFileBytes(postdataBytes);

            KeywordRecordList keywords = new KeywordRecordList();
            var formGenerator = new FormGenerator(formFillerContext);

            formGenerator.GetKeywordRecordsFromPostData(postdata, formFillerContext.DocumentType, keywords);

            // A page-modified event for this document is queued before the keyword update, and the
            // single SubmitChanges below commits both.
            UpdateEvent ue = new UpdateEvent(UpdateEventType.ModifiedDocumentPage, document.ID, "0");
            OnBaseDataContext.Current.DoInsertUpdateEvent(ue);
            document.UpdateKeywordRecords(keywords);

            OnBaseDataContext.Current.SubmitChanges();

            return document;
        }

        internal static byte[] GetHtmlBytesForParsedForm(this EForm form, PostData postData, bool isDisplayBadEformParsing)
        {
            // Renders against the form's own document; the WithDocument variant renders for any
            // other document.
            return form.GetHtmlBytesForParsedFormWithDocument(form.Document, postData, isDisplayBadEformParsing);
        }

        internal static byte[] GetHtmlBytesForParsedFormWithDocument(this EForm form, Document document, PostData postData, bool isDisplayBadEformParsing)
        {
			// The document comes from the caller, but the document type always comes from this
			// form.
			var context = new FormFillerContext(DisconnectedSession.Current) { Document = document, DocumentType = form.DocumentType };
            var options = new GenerationOptions {PostData = postData, IsDisplayBadEformParsing = isDisplayBadEformParsing};
            var parser = new FormGenerator(context, options);
            var page = parser.GetElectronicFormPage();
            using (page.Stream)
            {
                return StreamUtils.CopyStreamToByteArray(page.Stream);
            }
        }

        internal static byte[] GetHtmlBytesForDocumentWithID(long documentID)
        {
            return GetHtmlBytesForDocument(Document.FromID(documentID));
        }

        internal static byte[] GetHtmlBytesForDocument(Document document)
        {
            // Unlike the form-based methods, this takes the document type from the document itself
            // and uses default generation options, so no post data is applied.
            var context = new FormFillerContext(DisconnectedSession.Current) { Document = document, DocumentType = document.DocumentType };
            var parser = new FormGenerator(context);
            var page = parser.GetElectronicFormPage();
            using (page.Stream)
            {
                return StreamUtils.CopyStreamToByteArray(page.Stream);
            }
        }

        internal static byte[] GetHtmlBytesForAutoFilledForm(this EForm form, PostData postData, long keysetID, long keysetInstanceID, long keysetDataInstanceID)
        {
            // Autofill is turned on with the keyset, keyset instance and data instance IDs, and
            // ReadOnly is set false so the page is not generated read-only.
            var options = new GenerationOptions
            {
                Autofill = true,
                ReadOnly = false,
                PostData = postData,
                KeysetId = keysetID,
                KeysetInstanceId = keysetInstanceID,
                KeysetDataInstanceId = keysetDataInstanceID
            };
            var context = new FormFillerContext(DisconnectedSession.Current) { Document = form.Document, DocumentType = form.DocumentType };
            var parser = new FormGenerator(context, options);
            var page = parser.GetElectronicFormPage();
            using (page.Stream)
            {
                return StreamUtils.CopyStreamToByteArray(page.Stream);
            }
        }

        internal static PostData GetPostDataForDocument(DocumentDataObject document)
        {
            Guard.VerifyArgumentNotNull(document, "document");

            // Page 0 is read in full as UTF-8 text and parsed back into post data, the reverse of
            // the UTF-8 post data bytes written for form pages above.
            return PostData.FromString(Encoding.UTF8.GetString(StreamUtils.CopyStreamToByteArray(document.GetPage(0).Stream)), Encoding.UTF8);
        }
    }
}
