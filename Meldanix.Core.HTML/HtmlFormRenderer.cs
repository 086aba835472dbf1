/*
 * Turns stored HTML documents, electronic-form templates, custom-query forms and workflow user
 * forms into PageData. Each form's markup is loaded into an HTMLDocument, its controls are grouped
 * by HtmlControlType, and keyword values and property values are written into them. Each public
 * Render method hands off to a private get method, which picks the keyword records, the keyword
 * type container and the encoding, and builds a DataPageProperties bag from posted fields,
 * document facts and current-user facts. Where both run, setInitialValues first seeds dates,
 * auto-increment numbers and dataset options, and then setDocumentValues applies read-only marking
 * and matches each control kind against the records. Keywords actually written are copied into a
 * parallel placed-records structure, which getMergedFile hashes into the state store, and every
 * output is saved as UTF-8 into a paged memory stream.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Forms;
using Meldanix.Common.Core.Html;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Core.Data;
using Meldanix.Core.Keysets;
using Meldanix.Core.License;
using Meldanix.Core.PlatformRuntimeServicesExtensions;
using Meldanix.Core.PlatterManagement;
using Meldanix.Core.Security;
using Meldanix.Data;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.PlatformRuntimeServices;
using FenteLor;
using Meldanix.StateStore.Abstractions;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.HTML
{
    ///<summary>
    /// Class containing methods to render html forms into Meldanix.PageData objects.
    ///</summary>
    public static class HtmlFormRenderer
    {
        /// <summary>
        /// Renders a custom-query form for an optional rendition. With a rendition, its document
        /// type and keyword records drive the fill. Without one, an empty record list is used and
        /// the container stays null, so controls resolve against every keyword type in the data
        /// source. The encoding argument only shapes DataPageProperties; the markup's own encoding
        /// is detected from the query stream.
        /// </summary>
        public static PageData RenderHtmlCustomQuery(Session session, CustomQuery query, Rendition rendition,
                                                     string processingPage, string formTarget, Encoding encoding,
                                                     IDictionary<string, string> properties)
        {
            // Only query is guarded here; a null rendition is a supported case handled just below.
            Guard.VerifyArgumentNotNull(query, "query");

            // The caller's properties dictionary is appended after the posted, document and
            // current-user values. Its entries add extra values under a name rather than replacing
            // existing ones.
            DataPageProperties dpProperties = DataPageProperties.GetDataPageProperties(session, rendition, properties,
                                                                                       encoding);

            IKeywordTypeContainer container = null;
            KeywordRecordList records = null;

            if (rendition == null)
            {
                records = new KeywordRecordList();
            }
            else
            {
                container = rendition.Document.DocumentType;
                records = rendition.Document.KeywordRecords;
            }

            // The query stream lives only for this using block; getHtmlCustomQuery has finished
            // reading it and saving the result into its own output stream before the block ends.
            using (Stream strm = query.GetStream(session))
            {
                // The encoding is detected from the form stream for this data source using Html
                // display rules, not taken from the encoding parameter.
                Encoding string_code = StreamUtils.GetEncodingForSystem(session.DataSourceName, strm,
                                                                        DisplayType.Html);
                return getHtmlCustomQuery(session, container, records, strm, processingPage, formTarget, string_code,
                                          dpProperties);
            }
        }

        /// <summary>
        /// Renders a custom-query form from posted data. The posted fields that name keywords
        /// become one standalone keyword record, and that record is the only one the form is filled
        /// from. The same post data also feeds the property bag for non-keyword controls.
        /// </summary>
        public static PageData RenderHtmlForUnityPersonalsCustomQuery(Session session, CustomQuery query,
                                                                      Stream dataStream, string processingPage,
                                                                      string formTarget, Encoding encoding)
        {
            PostData data = PostData.FromStreamWithEncoding(dataStream, encoding, false);

            // A single standalone record holds all posted keywords, so no document type container
            // exists; null is passed below and controls map against all keyword types.
            KeywordRecord record =
                KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(session,
                                                                                  HTMLUtil.GetKeywordsFromPostData(
                                                                                      session, data));
            var records = new KeywordRecordList {record};

            DataPageProperties dpProperties = DataPageProperties.GetDataPageProperties(session, data, encoding);

            using (Stream strm = query.GetStream(session))
            {
                Encoding string_code = StreamUtils.GetEncodingForSystem(session.DataSourceName, strm,
                                                                        DisplayType.Html);
                return getHtmlCustomQuery(session, null, records, strm, processingPage, formTarget, string_code,
                                          dpProperties);
            }
        }

        /// <summary>
        /// Works like the previous method, but passes an empty processing page and target.
        /// getHtmlCustomQuery reads those as a request to leave the form's action and target as
        /// they are in the markup.
        /// </summary>
        public static PageData RenderHtmlCustomQueryFromPostData(Session session, CustomQuery query, PostData data,
                                                                 Encoding encoding)
        {
            KeywordRecord record =
                KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(session,
                                                                                  HTMLUtil.GetKeywordsFromPostData(
                                                                                      session, data));
            var records = new KeywordRecordList {record};

            DataPageProperties dpProperties = DataPageProperties.GetDataPageProperties(session, data, encoding);

            using (Stream strm = query.GetStream(session))
            {
                Encoding string_code = StreamUtils.GetEncodingForSystem(session.DataSourceName, strm,
                                                                        DisplayType.Html);
                return getHtmlCustomQuery(session, null, records, strm, string.Empty, string.Empty, string_code,
                                          dpProperties);
            }
        }

        /// <summary>
        /// Shared worker for every custom-query render. The form action and target are set first.
        /// Dataset options are appended to select elements before setDocumentValues runs, so the
        /// matching pass can mark them selected. The application server URL is set last, just
        /// before saving.
        /// </summary>
        private static PageData getHtmlCustomQuery(Session session, IKeywordTypeContainer ktContainer,
                                                   KeywordRecordList records, Stream htmlFormStream,
                                                   string processingPage, string formTarget, Encoding encoding,
                                                   DataPageProperties properties)
        {
            var doc = new HTMLDocument(htmlFormStream, encoding);
            if (!string.IsNullOrEmpty(processingPage))
            {
                doc.SetFormAction(processingPage);
            }
            if (!string.IsNullOrEmpty(formTarget))
            {
                doc.SetFormTarget(formTarget);
            }

            // placed_records starts as an empty copy of the records' structure; the fill routines
            // copy in only those keywords that were actually written into a control.
            KeywordRecordList placed_records =
                KeywordRecordUtility.CopyKeywordRecordStructure(session, records);

            // Read from the data source's system properties; on this path it only shapes the
            // display text of the appended dataset options.
            bool strip_currency_symbols =
                SystemProperties.GetSystemProperties(session.DataSourceName).StripCurrencySymbols;

            // A fresh page-properties object with IsHTMLDocument set to true. With that flag,
            // controls given an empty value keep their template defaults, and non-keyword
            // checkboxes, radios and selects keep their default state.
            IGetPageProperties pageProperties = new GetPageProperties();
            pageProperties.HtmlProperties.IsHTMLDocument = true;

            Dictionary<HtmlControlType, IList<HtmlAgilityPack.HtmlNode>> elements_map =
                HTMLUtil.FillHTMLElementMap(doc);

            IList<HtmlAgilityPack.HtmlNode> datasetElements;
            if (elements_map.TryGetValue(HtmlControlType.Select, out datasetElements) &&
                datasetElements.Count > 0)
            {
                // Passing a null container makes getKeywordTypesForForm return every keyword type
                // in the data source. Any select named for a character keyword type therefore gets
                // its dataset options.
                setDatasetValues(session, getKeywordTypesForForm(session.DataSourceName, null),
                                 datasetElements, strip_currency_symbols);
            }

            // CustomQueryForm makes handleOther encode values with HtmlUtility instead of the
            // HtmlAgilityPack encoder. No read-only keyword types are supplied, so no control is
            // marked read-only because of its keyword type.
            setDocumentValues(session, HtmlFormType.CustomQueryForm, ktContainer, null, elements_map,
                              pageProperties, properties, records, placed_records, false);

            doc.SetApplicationServerURL(HTMLServices.GetApplicationServerURL(session.DataSourceName));

            // The HTML is saved as UTF-8, whatever encoding it was read with.
            var outputStream = new PagedMemoryStream(32768);
            doc.SaveToStream(outputStream, Encoding.UTF8);
            return new PageData(outputStream, ExtensionString.htm);
        }

        /// <summary>
        /// Returns only the rendition's first page, served as an MHT stream.
        /// </summary>
        public static PageData RenderMhtDocument(Session session, Rendition rendition)
        {
            return getMhtDocument(session, rendition);
        }

        private static PageData getMhtDocument(
            Session session,
            Rendition rendition)
        {
            // A null page list and an empty one are both rejected with ArgumentException before
            // anything is retrieved.
            if (rendition.Pages == null)
            {
                throw new ArgumentException("Failed to get pages from document.");
            }
            if (rendition.Pages.Count == 0)
            {
                throw new ArgumentException("Document has no pages.");
            }

            // Only page 0 is served and any further pages are ignored. The retrieval stream is
            // handed to PageData as it is and labelled message/rfc822.
            var page = rendition.Pages[0];
            var sourceStream = Factory.GetRetrieval(session).GetDocStream(page);
            var pageData = new PageData(sourceStream, ExtensionString.mht);
            pageData.GeneralProperties.ContentType = "message/rfc822";

            return pageData;

        }

        /// <summary>
        /// Renders a stored HTML document and fills its form controls from the document's keyword
        /// records.
        /// </summary>
        public static PageData RenderHtmlDocument(Session session, Rendition rendition, IGetPageProperties properties)
        {
            return getHtmlDocument(session, rendition, properties);
        }

        private static PageData getHtmlDocument(Session session, Rendition rendition, IGetPageProperties properties)
        {
            if (rendition.Pages == null)
            {
                throw new ArgumentException("Failed to get pages from document.");
            }
            if (rendition.Pages.Count == 0)
            {
                throw new ArgumentException("Document has no pages.");
            }

            // Sets IsHTMLDocument on the caller's properties object, and it stays set after
            // return. With it set, empty values leave controls as stored, and non-keyword checkbox
            // and select states are kept.
            properties.HtmlProperties.IsHTMLDocument = true;

            // disposeStream records whether this method opened the stream itself. A stream
            // supplied through HtmlProperties.Stream belongs to the caller, and the finally block
            // leaves it open.
            var disposeStream = false;
            Stream inputStream = null;
            try
            {
                inputStream = properties.HtmlProperties.Stream;

                if (inputStream == null)
                {
                    inputStream = Factory.GetRetrieval(session).GetDocStream(rendition.Pages[0]);
                    disposeStream = true;
                }

                Encoding effectiveEncoding;

                // An encoding already recorded on the rendition wins. Otherwise the encoding is
                // detected from the stream, stored on every page and saved to each page's
                // text-encoding column through DocumentDataAccess, one save per page, all before
                // the markup is parsed.
                if (rendition.TextEncodingSet)
                {
                    effectiveEncoding = rendition.TextEncoding;
                }
                else
                {
                    effectiveEncoding = StreamUtils.GetEncodingForSystem(session.DataSourceName, inputStream,
                                                                         rendition.DisplayType);

                    foreach (DocumentPage page in rendition.Pages)
                    {
                        page.TextEncoding = effectiveEncoding;
                        var columnList = new[] {(string) (DatabaseColumn) itemdatapage.Columns.TEXTENCODING};
                        var dataAccess = new DocumentDataAccess(session);
                        dataAccess.SaveDocumentPage((CoreDocumentPage) page, columnList.ToArray());
                    }
                }

                var htmlDocument = new HTMLDocument(inputStream, effectiveEncoding, false);

                // Stamps the document ID and the document type ID into the form markup.
                htmlDocument.SetFormDocumentID(rendition.Document.ID);
                htmlDocument.SetFormDocumentType(rendition.Document.DocumentTypeID);
                if (!string.IsNullOrEmpty(properties.HtmlProperties.FormAction))
                {
                    htmlDocument.SetFormAction(properties.HtmlProperties.FormAction);
                }

                // The bag is built from the rendition alone. With no post data given,
                // getDataPageProperties reads post data from page 0 when that page is
                // ExternalHtml, then adds document facts and current-user facts.
                DataPageProperties dataPageProps = DataPageProperties.GetDataPageProperties(session, rendition,
                                                                                            rendition.
                                                                                                TextEncoding);

                // A TargetEFormDocumentType on the properties overrides the document's own type.
                // It decides both which keyword types the controls resolve to and which of those
                // types are read-only.
                IKeywordTypeContainer container = properties.TargetEFormDocumentType ??
                                                  rendition.Document.DocumentType;

                KeywordTypeList readOnlyKeyTypes = (KeywordTypeList) container.GetReadOnlyKeywordTypes(session);

                // An empty copy of the record structure. setDocumentValues fills it with the
                // keywords it actually writes, and this path does not return it.
                KeywordRecordList placedRecs =
                    KeywordRecordUtility.CopyKeywordRecordStructure(
                        session, rendition.Document.KeywordRecords);

                bool strip_currency_symbols =
                    SystemProperties.GetSystemProperties(session.DataSourceName).StripCurrencySymbols;

                Dictionary<HtmlControlType, IList<HtmlAgilityPack.HtmlNode>>
                    elements_map = HTMLUtil.FillHTMLElementMap(htmlDocument);

                // Must run before setDocumentValues. It applies current-user properties to the
                // controls, plus date and auto-increment seeding only when isNewForm is true
                // (false here). It also appends dataset options to selects and sets image sources.
                // setDocumentValues then overwrites these values or selects among the options.
                setInitialValues(session, (KeywordTypeList) container.KeywordTypes, readOnlyKeyTypes, htmlDocument,
                                 false, elements_map, dataPageProps, properties, strip_currency_symbols);

                // Unlike the custom-query path, this call passes the system strip-currency setting
                // and the container's read-only keyword types.
                setDocumentValues(session, HtmlFormType.HtmlDocument, container, readOnlyKeyTypes,
                                  elements_map, properties, dataPageProps,
                                  rendition.Document.KeywordRecords, placedRecs,
                                  strip_currency_symbols);

                htmlDocument.SetApplicationServerURL(HTMLServices.GetApplicationServerURL(session.DataSourceName));

                var outputStream = new PagedMemoryStream(32768);
                htmlDocument.SaveToStream(outputStream, Encoding.UTF8);
                var pageData = new PageData(outputStream, ExtensionString.htm);
                pageData.GeneralProperties.ContentType = "text/html";

                return pageData;
            }
            finally
            {
                // Only a stream this method retrieved is disposed, and only after the output has
                // been fully saved to the separate output stream.
                if (disposeStream && inputStream != null)
                {
                    inputStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Renders a workflow user form. keyContainer may be null, in which case no records are
        /// applied and no document IDs are stamped.
        /// </summary>
        public static PageData RenderWorkflowUserForm(Session session, IKeywordContainer keyContainer,
                                                      Stream htmlUserForm,
                                                      IDictionary<string, object> userProperties)
        {
            return getWorkflowUserForm(session, keyContainer, htmlUserForm, userProperties);
        }

        private static PageData getWorkflowUserForm(Session session, IKeywordContainer keyContainer,
                                                    Stream htmlUserForm,
                                                    IDictionary<string, object> userProperties)
        {
            IGetPageProperties properties = new GetPageProperties();
            properties.HtmlProperties.IsHTMLDocument = true;

            // The encoding is detected from the user-form stream itself.
            Encoding string_code = StreamUtils.GetEncodingForSystem(session.DataSourceName, htmlUserForm,
                                                                    DisplayType.Html);

            var document = new HTMLDocument(htmlUserForm, string_code);

            KeywordRecordList records;
            KeywordTypeList ktypes;

            IKeywordTypeContainer docType;

            // Without a container, empty records and an empty keyword type list are used. docType
            // stays null, so controls resolve against all keyword types, and no document ID or
            // type is stamped.
            if (keyContainer == null)
            {
                records = new KeywordRecordList();
                docType = null;
                ktypes = new KeywordTypeList();
            }
            else
            {
                records = (KeywordRecordList) keyContainer.KeywordRecords;
                docType = keyContainer.KeywordTypeContainer;
                // ktypes holds the container's read-only keyword types. It is passed to
                // setDocumentValues as the read-only list, not as the list the controls resolve
                // against.
                ktypes = (KeywordTypeList) docType.GetReadOnlyKeywordTypes(session);

                document.SetFormDocumentID(keyContainer.ID);
                document.SetFormDocumentType(docType.ID);
            }
            // Only a container that is a Document yields a rendition. Any other container, or
            // null, gives null, and the property bag then carries no document facts.
            var document1 = keyContainer as Document;
            Rendition rendition;
            // The latest revision's default rendition is fetched with the export and print
            // privilege checks overridden, for the length of this using block only.
            using (
                session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                    {
                        DocumentPrivilege.ExportDocuments,
                        DocumentPrivilege.Print
                    }))
            {
                rendition = document1 == null ? null : document1.DefaultRenditionOfLatestRevision;
            }

            // An empty PostData is passed, so external-HTML page data is not read. Workflow
            // properties are appended after the document and current-user facts, and
            // Encoding.Default is recorded as the bag's encoding.
            DataPageProperties pageProps =
                DataPageProperties.GetDataPagePropertiesForWorkflowUserForm(session, rendition,
                                                                            userProperties,
                                                                            Encoding.Default);

            KeywordRecordList placedRecs =
                KeywordRecordUtility.CopyKeywordRecordStructure(session, records);

            bool strip_currency_symbols =
                SystemProperties.GetSystemProperties(session.DataSourceName).StripCurrencySymbols;

            Dictionary<HtmlControlType, IList<HtmlAgilityPack.HtmlNode>> elements_map =
                HTMLUtil.FillHTMLElementMap(document);

            // Dataset options are loaded for every keyword type in the data source. The
            // keyset-keyword and keyword-type security checks are overridden, and only while the
            // options are being loaded.
            IList<HtmlAgilityPack.HtmlNode> datasetElements;
            if (elements_map.TryGetValue(HtmlControlType.Select, out datasetElements) &&
                datasetElements.Count > 0)
            {
                using (session.Security.OverrideKeysetSecurtyKeywordCheck())
                using (session.Security.OverrideKeywordTypeSecurityChecks())
                {
                    setDatasetValues(session, KeywordType.GetKeywordTypes(session.DataSourceName),
                                     datasetElements, strip_currency_symbols);
                }
            }

            // No setInitialValues call comes before this one, so workflow forms get no date or
            // auto-increment seeding. EventForm lets controls named for a SystemProperty take
            // values from the property bag in shouldSetPropertyOnForm.
            setDocumentValues(session, HtmlFormType.EventForm, docType, ktypes, elements_map, properties,
                              pageProps, records, placedRecs, strip_currency_symbols);

            document.SetApplicationServerURL(HTMLServices.GetApplicationServerURL(session.DataSourceName));

            var outputStream = new PagedMemoryStream(32768);
            document.SaveToStream(outputStream, Encoding.UTF8);
            var pageData = new PageData(outputStream, ExtensionString.htm);
            pageData.GeneralProperties.ContentType = "text/html";

            return pageData;
        }

        /// <summary>
        /// Renders a stored electronic-form document by merging its keyword values, or values taken
        /// from post data, into the form template.
        /// </summary>
        public static PageData RenderElectronicFormDocument(Session session, Rendition rendition,
                                                            IGetPageProperties properties, ElectronicForm eForm)
        {
            return getElectronicFormDocument(session, rendition, properties, eForm);
        }

        private static PageData getElectronicFormDocument(Session session, Rendition rendition,
                                                          IGetPageProperties properties, ElectronicForm electronicForm)
        {
            // A missing electronic form is reported with the document type ID, which is read from
            // the rendition, so the rendition must be non-null even on this path.
            if (electronicForm == null)
            {
                throw new InvalidOperationException("Could not find electronic form for document type id " +
                                                    rendition.Document.DocumentTypeID);
            }

            if (rendition.Pages == null)
            {
                throw new ArgumentException("Failed to get pages from document #'" + rendition.DocumentID + "'.");
            }
            if (rendition.Pages.Count == 0)
            {
                throw new ArgumentException("Document #'" + rendition.DocumentID + "' has no pages.");
            }

            // Determine post data of target eform document.
            DataPageProperties dataPageProps = DataPageProperties.GetDataPageProperties(session, rendition,
                                                                                        rendition.TextEncoding);
            // SystemForm is true when the rendition's document is the electronic form itself.
            // setElementValue then leaves controls with an empty value untouched.
            properties.HtmlProperties.SystemForm = (electronicForm.DocumentID == rendition.Document.ID);

            DocumentPage docPage = rendition.Pages[0];
            // Post data is taken from the disk group only when three things hold: no content type
            // was requested, no post data was supplied, and page 0 is not EditableHtml.
            // CopyPostData then makes the result be built from that post data instead of from the
            // bare merged stream.
            if (properties.GeneralProperties.ContentType == 0 &&
                properties.HtmlProperties.PostData == null &&
                rendition.Pages[0].DisplayTypeID != DisplayType.EditableHtml)
            {
                getDiskGroupPostData(session, properties, docPage);
                properties.HtmlProperties.CopyPostData = true;
            }

            // A page from a revision older than the document's newest is shown read-only. For a
            // non-EditableHtml page, that revision's own disk-group post data replaces any earlier
            // post data and supplies the values.
            if (docPage.RevisionID != rendition.Document.MaximumRevisionID)
            {
                properties.HtmlProperties.ReadOnlyHTML = true;

                if (docPage.DisplayTypeID != DisplayType.EditableHtml)
                {
                    getDiskGroupPostData(session, properties, docPage);
                }
            }

            PostData postData = properties.HtmlProperties.PostData;

            // Will render as readonly if user does not have proper privileges.
            if (rendition.Document.DocumentType.Options.ReadOnly)
            {
                properties.HtmlProperties.ReadOnlyHTML = true;
            }
            else
            {
                // A document type that is not read-only stays editable only if a server license
                // for ServerProductCode.EFormCaveat can be acquired. When that fails, the form is
                // rendered read-only rather than refused.
                LicenseManager lic_mgr = LicenseManager.GetLicenseManager(session.DataSourceName);
                LicenseBase edit_lic;

                // Acquire eform license.
                if (!lic_mgr.TryAcquireServerLicense(ServerProductCode.EFormCaveat, out edit_lic))
                {
                    properties.HtmlProperties.ReadOnlyHTML = true;
                }
            }

            DataPageProperties new_props;
            // new_props is non-null only when post data was present and a keyset was resolved for
            // expansion; otherwise the rendition-based bag built above is used.
            KeywordRecordList new_keywords = getFillKeywords(session, rendition, properties, postData, out new_props);
            new_props = new_props ?? dataPageProps;

            // The template stream is disposed when this block ends, after getMergedFile has
            // written its result to its own output stream.
            using (electronicForm.TemplateStream)
            {
                KeywordRecordList placed_records;
                Stream merged_stream = getMergedFile(session, HtmlFormType.EdmsForm, rendition, electronicForm,
                                                     new_props, properties, new_keywords, false, out placed_records);

                PageData data = null;
                // Without CopyPostData, the merged HTML is returned with the template's file
                // extension. With it, the post data builds the PageData around the merged stream.
                if (!properties.HtmlProperties.CopyPostData)
                {
                    data = new PageData(merged_stream, electronicForm.TemplateRendition.FileExtension);
                }
                else
                {
                    data = postData.CreatePageData(session.DataSourceName, rendition.Document, merged_stream);
                }
                data.GeneralProperties.ContentType = "text/html";

                return data;
            }
        }

        /// <summary>
        /// Renders a blank or prefilled template for a keyword type container. placedKeywords
        /// returns the keywords that were actually written into controls.
        /// </summary>
        public static PageData RenderElectronicFormTemplate(Session session, IKeywordTypeContainer ktContainer,
                                                            KeywordRecordList records, ElectronicForm eForm,
                                                            out KeywordRecordList placedKeywords)
        {
            return getElectronicFormTemplate(session, ktContainer, records, eForm, out placedKeywords);
        }

        private static PageData getElectronicFormTemplate(Session session, IKeywordTypeContainer container,
                                                          KeywordRecordList records, ElectronicForm electronicForm,
                                                          out KeywordRecordList placedRecords)
        {
            // Assigned up front; getMergedFile replaces it with its own result below.
            placedRecords = null;
            if (electronicForm == null)
            {
                throw new InvalidOperationException("Could not find electronic form for document type id " +
                                                    container.ID);
            }

            using (Stream templateStream = electronicForm.TemplateStream)
            {
                // The encoding comes from the template rendition when one is recorded there,
                // otherwise it is detected from the template stream.
                Encoding string_code = null;
                if (electronicForm.TemplateRendition.TextEncodingSet)
                {
                    string_code = electronicForm.TemplateRendition.TextEncoding;
                }
                else
                {
                    string_code =
                        StreamUtils.GetEncodingForSystem(session.DataSourceName,
                                                         templateStream,
                                                         electronicForm.TemplateRendition.FileType.DisplayType);
                }

                // Form-field post data for the container viewed as a DocumentType (null when it is
                // not one) seeds the property bag.
                PostData postData = HTMLServices.CreateFormFieldData(session, container as DocumentType,
                                                                     string_code);
                DataPageProperties dataPageProps =
                    DataPageProperties.GetDataPageProperties(session, postData, string_code);

                IGetPageProperties properties = new GetPageProperties();
                // Setting TargetEFormDocumentType, together with overrideNewForm true below, makes
                // getMergedFile treat the form as existing. The document ID is not cleared,
                // keyword values are filled, and the placed records are stored in the state store.
                // A container that is not an IDocumentType leaves the target null, and the
                // template rendition's document type is used instead.
                properties.TargetEFormDocumentType = container as IDocumentType;

                // A null record list becomes an empty one, so the fill still runs but places
                // nothing.
                KeywordRecordList new_keywords = records ?? new KeywordRecordList();

                var data = new PageData(getMergedFile(session, HtmlFormType.EdmsFormTemplate,
                                                      electronicForm.TemplateRendition, electronicForm,
                                                      dataPageProps, properties, new_keywords, true,
                                                      out placedRecords), ExtensionString.htm);
                data.GeneralProperties.ContentType = "text/html";

                return data;
            }
        }

        /// <summary>
        /// Chooses the keyword records the form is filled from. Missing or empty post data means
        /// the document's stored records. Otherwise keywords are parsed from the post data against
        /// the target container and, when auto-fill is on, expanded through a keyset.
        /// </summary>
        private static KeywordRecordList getFillKeywords(Session session, Rendition rendition,
                                                         IGetPageProperties properties, PostData postData,
                                                         out DataPageProperties datapageProps)
        {
            datapageProps = null;
            if (postData == null || postData.IsEmpty)
            {
                return rendition.Document.KeywordRecords;
            }

            var target_container = properties.TargetEFormDocumentType ?? rendition.Document.DocumentType;

            var new_keywords = new KeywordRecordList();
            HTMLServices.GetKeywordRecordsFromPostData(
                session, postData, target_container, properties, new_keywords);

            // Expand values to auto-fill any necessary keywords.
            if (properties.KeysetExpansionProperties.AutoFillKeywords)
            {
                // Use the document type's autofill keyset if keyset id is not in keyword expansion properties.
                long keyset_id = properties.KeysetExpansionProperties.KeysetID == 0
                                     ? target_container.AutofillKeysetID
                                     : properties.KeysetExpansionProperties.KeysetID;

                // Grab the post data values if there is a keyset to expand.
                if (keyset_id > 0)
                {
                    // A fresh bag is built from the rendition and this post data only when a
                    // keyset will be expanded; otherwise the caller falls back to its own bag.
                    // Example: KeysetID 0 with a container AutofillKeysetID of 12 gives keyset_id
                    // 12, so the bag is built. If both are 0, it stays null.
                    datapageProps = DataPageProperties.GetDataPageProperties(session, rendition, postData,
                                                                             rendition.TextEncoding);
                }

                // The expansion runs on a clone carrying the resolved keyset ID, so the caller's
                // KeysetID is left as it was.
                var eprops = (KeysetExpansionProperties) properties.KeysetExpansionProperties.Clone();
                eprops.KeysetID = keyset_id;

                var autoFillKeyset = Keyset.GetKeysets(session.DataSourceName).Find(keyset_id);

                // Applies only when a keyset is found for the ID. If its primary keyword type is
                // security-masked and the user lacks MaskedKeywordValuesView, AutoFillKeywords is
                // switched off on the caller's properties. getMergedFile and
                // setAutoIncrementValues read that flag later. The expansion call below still runs
                // with eprops.
                if (autoFillKeyset != null && autoFillKeyset.PrimaryKeywordType.IsSecurityMasked &&
                    !User.AccessPermissions(session, ClientPrivilege.MaskedKeywordValuesView))
                {
                    properties.KeysetExpansionProperties.AutoFillKeywords = false;
                }

                Keyset.ExpandKeysets(session, target_container, new_keywords, eprops);
            }
            return new_keywords;
        }

        /// <summary>
        /// Merges keyword values into an electronic-form template and returns the new HTML stream.
        /// placedKeywords stays null unless values are filled.
        /// </summary>
        private static Stream getMergedFile(Session session, HtmlFormType htmlType, Rendition rendition,
                                            ElectronicForm electronicForm, DataPageProperties dataPageProps,
                                            IGetPageProperties properties, KeywordRecordList fillerKeywords,
                                            bool overrideNewForm, out KeywordRecordList placedKeywords)
        {
            placedKeywords = null;
            // isNewForm becomes true only when a target document type is given and overrideNewForm
            // is false. Example: the template render passes a target and true, so isNewForm stays
            // false. A caller passing a target and false gets a new form with its document ID
            // cleared.
            bool isNewForm = false;
            Stream templateStream = electronicForm.TemplateStream;

            Encoding string_code = null;
            if (electronicForm.TemplateRendition.TextEncodingSet)
            {
                string_code = electronicForm.TemplateRendition.TextEncoding;
            }
            else
            {
                string_code =
                    StreamUtils.GetEncodingForSystem(session.DataSourceName, templateStream,
                                                     electronicForm.TemplateRendition.FileType.DisplayType);
            }

            var htmlDoc = new HTMLDocument(templateStream, string_code);

            IKeywordTypeContainer container = null;

            if (properties.TargetEFormDocumentType != null)
            {
                container = properties.TargetEFormDocumentType;
                isNewForm = !overrideNewForm;
                if (isNewForm)
                    htmlDoc.ClearDocumentID();
            }
            else
            {
                // Without a target, the rendition's document type is used. Its document ID is
                // stamped only when positive, so an ID of 0 leaves the template's document ID
                // field as it was.
                container = rendition.Document.DocumentType;
                if (rendition.Document.ID > 0)
                    htmlDoc.SetFormDocumentID(rendition.Document.ID);
            }
            // The new-form flag is written back to the caller's properties object.
            properties.IsNewForm = isNewForm;

            // The container's type ID is always stamped, for new and existing forms alike.
            htmlDoc.SetFormDocumentType(container.ID);

            Dictionary<HtmlControlType, IList<HtmlAgilityPack.HtmlNode>>
                elements_map = HTMLUtil.FillHTMLElementMap(htmlDoc);

            KeywordTypeList readOnlyKeyTypes = (KeywordTypeList) container.GetReadOnlyKeywordTypes(session);

            bool strip_currency_symbols =
                SystemProperties.GetSystemProperties(session.DataSourceName).StripCurrencySymbols;

            // isNewForm gates the seeding: only new forms get the current date and the next
            // auto-increment numbers, and only while auto-fill is off.
            setInitialValues(session, (KeywordTypeList) container.KeywordTypes, readOnlyKeyTypes, htmlDoc, isNewForm,
                             elements_map, dataPageProps, properties, strip_currency_symbols);

            if (!string.IsNullOrEmpty(properties.HtmlProperties.FormAction))
            {
                htmlDoc.SetFormAction(properties.HtmlProperties.FormAction);
            }

            // Keyword filling is skipped only for a new form without auto-fill. In that case no
            // placed records are produced, and neither a state-store entry nor a form UUID is
            // written.
            if (!isNewForm || properties.KeysetExpansionProperties.AutoFillKeywords)
            {
                // The placed records start as an empty structural copy of the filler keywords and
                // receive only the keywords written to controls.
                placedKeywords = KeywordRecordUtility.CopyKeywordRecordStructure(session, fillerKeywords);

                setDocumentValues(session, htmlType, container, readOnlyKeyTypes,
                                  elements_map, properties, dataPageProps, fillerKeywords,
                                  placedKeywords, strip_currency_symbols);

                // The placed records are hashed and saved, with their keyword records, into the
                // state store of the session's platform runtime services. The returned UUID is
                // then stamped into the form.
                IStateStore stateStore =
                    PlatformRuntimeServicesFactory.Instance.GetServices(session.AsAuthContext()).StateStore;
                var v = new HashedKeywordDataCache(session, stateStore);
                string uuid = v.CreateAndStoreHashedKeywordData(container, placedKeywords,
                                                                HashedKeywordDataOptions.SaveKeywordRecords);

                htmlDoc.SetFormUUID(uuid);
            }

            htmlDoc.SetApplicationServerURL(HTMLServices.GetApplicationServerURL(session.DataSourceName));

            var outputStream = new PagedMemoryStream(32768);
            htmlDoc.SaveToStream(outputStream, Encoding.UTF8);
            return outputStream;
        }

        /// <summary>
        /// Seeds controls before the document values are applied. Radio, checkbox and other
        /// controls go through setAutoIncrementValues, selects get dataset options appended, and
        /// images get provider URLs. Each kind runs only when the element map holds at least one
        /// node of it.
        /// </summary>
        private static void setInitialValues(Session session,
                                             KeywordTypeList keywordTypes,
                                             KeywordTypeList readOnlyKeywordTypes,
                                             HTMLDocument htmlDocument,
                                             bool isNewForm,
                                             Dictionary<HtmlControlType, IList<HtmlAgilityPack.HtmlNode>> elementsMap,
                                             DataPageProperties dataPageProps,
                                             IGetPageProperties properties,
                                             bool stripCurrencySymbols)
        {
            IList<HtmlAgilityPack.HtmlNode> elements;
            if (elementsMap.TryGetValue(HtmlControlType.Radio, out elements) && elements.Count > 0)
            {
                setAutoIncrementValues(session, keywordTypes, readOnlyKeywordTypes,
                                       elements, dataPageProps, properties, stripCurrencySymbols, isNewForm);
            }

            if (elementsMap.TryGetValue(HtmlControlType.CheckBox, out elements) && elements.Count > 0)
            {
                setAutoIncrementValues(session, keywordTypes, readOnlyKeywordTypes,
                                       elements, dataPageProps, properties, stripCurrencySymbols, isNewForm);
            }

            if (elementsMap.TryGetValue(HtmlControlType.Other, out elements) && elements.Count > 0)
            {
                setAutoIncrementValues(session, keywordTypes, readOnlyKeywordTypes,
                                       elements, dataPageProps, properties, stripCurrencySymbols, isNewForm);
            }

            if (elementsMap.TryGetValue(HtmlControlType.Select, out elements) && elements.Count > 0)
            {
                setDatasetValues(session, keywordTypes, elements, stripCurrencySymbols);
            }

            if (elementsMap.TryGetValue(HtmlControlType.Image, out elements) && elements.Count > 0)
            {
                handleImage(session, elements, dataPageProps, properties);
            }
        }

        /// <summary>
        /// Applies document state to the grouped controls. Read-only marking runs first, then
        /// keyword and property values are matched for each control kind. docRecMap indexes the
        /// source records, and placedRecMap collects the keywords that were actually placed.
        /// </summary>
        private static void setDocumentValues(Session session,
                                              HtmlFormType htmlType,
                                              IKeywordTypeContainer keyTypeContainer,
                                              KeywordTypeList readOnlyKeywordTypes,
                                              Dictionary<HtmlControlType, IList<HtmlAgilityPack.HtmlNode>> elementMap,
                                              IGetPageProperties properties,
                                              DataPageProperties dataPageProperties,
                                              KeywordRecordList keywordRecords,
                                              KeywordRecordList placedKeywords,
                                              bool stripCurrencySymbols)
        {
            // ReadOnlyHTML writes True into the disabled attribute of the OK, submit, yes and save
            // buttons. The ReadOnlyHTMLForm image type alone writes False there.
            if (properties.HtmlProperties.ReadOnlyHTML)
            {
                markHtmlElementsReadOnlyOrDisabled(elementMap, true);
            }
            else if (properties.HtmlProperties.ImageType == ImageType.ReadOnlyHTMLForm)
            {
                markHtmlElementsReadOnlyOrDisabled(elementMap, false);
            }

            KeywordRecordMapping docRecMap = KeywordRecordMapping.CreateMapping(keywordRecords);
            KeywordRecordMapping placedRecMap = KeywordRecordMapping.CreateMapping(placedKeywords);
            // Controls resolve against the container's keyword types, or against all data-source
            // keyword types when the container is null.
            KeywordTypeList keys = getKeywordTypesForForm(session.DataSourceName, keyTypeContainer);

            IList<HtmlAgilityPack.HtmlNode> elements;
            if (elementMap.TryGetValue(HtmlControlType.CheckBox, out elements) && elements.Count > 0)
            {
                handleCheckBoxes(session.DataSourceName, htmlType, keyTypeContainer,
                                 keys, elements, readOnlyKeywordTypes, docRecMap,
                                 placedRecMap, properties, dataPageProperties, stripCurrencySymbols);
            }

            if (elementMap.TryGetValue(HtmlControlType.Radio, out elements) && elements.Count > 0)
            {
                handleRadioButtons(session.DataSourceName, htmlType, keyTypeContainer,
                                   keys, elements, readOnlyKeywordTypes, docRecMap,
                                   placedRecMap, properties, dataPageProperties, stripCurrencySymbols);
            }

            if (elementMap.TryGetValue(HtmlControlType.Select, out elements) && elements.Count > 0)
            {
                handleSelect(session.DataSourceName, htmlType, keyTypeContainer, keys,
                             elements, readOnlyKeywordTypes, docRecMap, placedRecMap,
                             properties, dataPageProperties, stripCurrencySymbols);
            }

            if (elementMap.TryGetValue(HtmlControlType.Image, out elements) && elements.Count > 0)
            {
                handleImage(session, elements, dataPageProperties, properties);
            }

            if (elementMap.TryGetValue(HtmlControlType.Other, out elements) && elements.Count > 0)
            {
                handleOther(session, htmlType, keyTypeContainer, keys,
                            elements, readOnlyKeywordTypes, docRecMap,
                            placedRecMap, dataPageProperties, properties,
                            stripCurrencySymbols);
            }
        }

        /// <summary>
        /// Sets the checked state of each checkbox input whose value matches the stored keyword or
        /// property value for its name.
        /// </summary>
        private static void handleCheckBoxes(string dataSourceName, HtmlFormType htmlType,
                                             IKeywordTypeContainer docType,
                                             KeywordTypeList keywordTypes, IList<HtmlAgilityPack.HtmlNode> checkBoxElements,
                                             KeywordTypeList readOnlyKeyTypes, KeywordRecordMapping keyRecMap,
                                             KeywordRecordMapping placedRecMap, IGetPageProperties properties,
                                             DataPageProperties dataPageProps, bool stripCurrencySymbols)
        {
            // Checkboxes on read only html forms do not work.
            if (properties.HtmlProperties.ImageType == ImageType.ReadOnlyHTMLForm)
            {
                return;
            }

            foreach (HtmlAgilityPack.HtmlNode element in checkBoxElements)
            {
                // Only input elements whose type is checkbox, in any letter case, are processed;
                // unnamed ones are skipped.
                if (!element.Name.Equals("input", StringComparison.OrdinalIgnoreCase) ||
                    !"checkbox".Equals(element.GetAttributeValue("type", string.Empty), StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                string elemName = element.GetAttributeValue("name", string.Empty);
                if (string.IsNullOrEmpty(elemName))
                {
                    continue;
                }

                KeywordControl keyControl = HTMLUtil.GetKeyControl(keywordTypes, elemName);

                string elementValue = element.GetAttributeValue("value", string.Empty);
                // A checkbox without a value attribute submits on in HTML, so that is the value
                // matched against.
                if (string.IsNullOrEmpty(elementValue))
                {
                    elementValue = "on";
                }

                // multiSelect is false for checkboxes. Keyword controls match through HTMLUtil
                // against both record maps; other names match against the property-bag values.
                bool foundMatch = findMatch(dataSourceName, htmlType, docType, keyRecMap, placedRecMap,
                                            dataPageProps,
                                            keyControl, elementValue, false, HtmlControlType.CheckBox,
                                            stripCurrencySymbols);
                setValueForCheckboxOrRadio(foundMatch, keyControl, properties.HtmlProperties.IsHTMLDocument,
                                           readOnlyKeyTypes, element);
            }
        }

        /// <summary>
        /// Follows the handleCheckBoxes flow for radio inputs. Each radio is matched on its own
        /// value, so the one whose value equals the stored keyword or property is checked. Radios
        /// whose state is managed are unchecked when they do not match.
        /// </summary>
        private static void handleRadioButtons(string dataSourceName, HtmlFormType htmlType,
                                               IKeywordTypeContainer docType,
                                               KeywordTypeList keywordTypes, IList<HtmlAgilityPack.HtmlNode> radioElements,
                                               KeywordTypeList readOnlyKeyTypes, KeywordRecordMapping keyRecMap,
                                               KeywordRecordMapping placedRecMap, IGetPageProperties properties,
                                               DataPageProperties dataPageProps, bool stripCurrencySymbols)
        {
            // Radio buttons on read only html forms do not work.
            if (properties.HtmlProperties.ImageType == ImageType.ReadOnlyHTMLForm)
            {
                return;
            }

            foreach (HtmlAgilityPack.HtmlNode element in radioElements)
            {
                if (!element.Name.Equals("input", StringComparison.OrdinalIgnoreCase) ||
                    !"radio".Equals(element.GetAttributeValue("type", string.Empty), StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                string elemName = element.GetAttributeValue("name", string.Empty);
                if (string.IsNullOrEmpty(elemName))
                {
                    continue;
                }

                KeywordControl keyControl = HTMLUtil.GetKeyControl(keywordTypes, elemName);
                string elementValue = element.GetAttributeValue("value", string.Empty);
                if (string.IsNullOrEmpty(elementValue))
                {
                    elementValue = "on";
                }

                bool foundMatch = findMatch(dataSourceName, htmlType, docType, keyRecMap, placedRecMap,
                                            dataPageProps,
                                            keyControl, elementValue, false, HtmlControlType.Radio,
                                            stripCurrencySymbols);
                setValueForCheckboxOrRadio(foundMatch, keyControl, properties.HtmlProperties.IsHTMLDocument,
                                           readOnlyKeyTypes, element);
            }
        }

        /// <summary>
        /// Changes checked only for keyword-bound controls, or when the page is not a stored HTML
        /// document; otherwise the template's checked state is kept. Read-only marking by keyword
        /// type happens in either case.
        /// </summary>
        private static void setValueForCheckboxOrRadio(bool foundMatch, KeywordControl keyControl,
                                                       bool isHTMLDocument,
                                                       KeywordTypeList readOnlyKeywordTypes, HtmlAgilityPack.HtmlNode element)
        {
            // We don't want to wipe out our default settings.
            if (isKeyword(keyControl) || !isHTMLDocument)
            {
                if (foundMatch)
                {
                    // checked is written as true, and in HTML the attribute's presence alone marks
                    // the box as checked.
                    element.SetAttributeValue("checked", "true");
                }
                else if (element.Attributes["checked"] != null)
                {
                    element.Attributes["checked"].Remove();
                }
            }

            markElementReadOnlyIfNecessary(element, keyControl, readOnlyKeywordTypes);
        }

        /// <summary>
        /// A control counts as a keyword when its name resolved to a valid character or numeric
        /// keyword type.
        /// </summary>
        private static bool isKeyword(KeywordControl keyControl)
        {
            return keyControl.IsValid &&
                   (keyControl.ElementType == ElementType.CharacterKeyword ||
                    keyControl.ElementType == ElementType.NumericKeyword);
        }

        /// <summary>
        /// Read-only applies only to keyword controls whose keyword type ID is in the supplied
        /// read-only list; a null list means no control is read-only.
        /// </summary>
        private static bool shouldKeywordBeMarkedReadOnly(KeywordControl keyControl,
                                                          KeywordTypeList readOnlyKeywordTypes)
        {
            if (isKeyword(keyControl) && readOnlyKeywordTypes != null &&
                readOnlyKeywordTypes.Find(keyControl.KeywordType.ID) != null)
            {
                return true;
            }

            return false;
        }

        private static void markElementReadOnlyIfNecessary(HtmlAgilityPack.HtmlNode element, KeywordControl keyControl,
                                                           KeywordTypeList readOnlyKeywordTypes)
        {
            if (shouldKeywordBeMarkedReadOnly(keyControl, readOnlyKeywordTypes))
            {
                element.SetAttributeValue("readonly", "true");
            }
        }

        /// <summary>
        /// Selects the options whose values match stored keyword or property values. On the first
        /// match, every existing selection is cleared (when the control's state is managed) and
        /// that option is selected. A single select stops there; a multiselect goes on selecting
        /// further matches.
        /// </summary>
        private static void handleSelect(string dataSourceName, HtmlFormType htmlType,
                                         IKeywordTypeContainer docType, KeywordTypeList keywordTypes,
                                         IList<HtmlAgilityPack.HtmlNode> selectElements, KeywordTypeList readOnlyKeyTypes,
                                         KeywordRecordMapping keyRecMap, KeywordRecordMapping placedRecMap,
                                         IGetPageProperties properties, DataPageProperties dataPageProps,
                                         bool stripCurrencySymbols)
        {
            // Selects on read only html forms do not work.
            if (properties.HtmlProperties.ImageType == ImageType.ReadOnlyHTMLForm)
            {
                return;
            }

            foreach (HtmlAgilityPack.HtmlNode element in selectElements)
            {
                if (!element.Name.Equals("select", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // A select counts as multiple when the attribute is present at all, whatever its
                // value. The attribute is normalised to multiple=multiple afterwards.
                bool multiselect = element.Attributes["multiple"] != null;
                string elemName = element.GetAttributeValue("name", string.Empty);

                bool foundMatch = false;

                KeywordControl keyControl = HTMLUtil.GetKeyControl(keywordTypes, elemName);

                foreach (HtmlAgilityPack.HtmlNode option in getNextOptionElement(element))
                {
                    string elementValue = option.GetAttributeValue("value", string.Empty);

                    // If theer is no value assigned to an option then get its inner text which will be used
                    // to find a match.
                    if (string.IsNullOrEmpty(elementValue))
                    {
                        // Fallbacks for an option without a value: the text of its first child,
                        // then the text of its next sibling, which covers markup where the option
                        // text follows the option node. Example: an option holding Blue with no
                        // value attribute is matched as Blue.
                        elementValue = option.ChildNodes.Count > 0 ? option.ChildNodes[0].InnerText : string.Empty;
                        if (string.IsNullOrEmpty(elementValue))
                        {
                            elementValue = option.NextSibling != null ? option.NextSibling.InnerText : string.Empty;
                        }
                    }

                    if (findMatch(dataSourceName, htmlType, docType, keyRecMap, placedRecMap, dataPageProps,
                                  keyControl, elementValue, multiselect, HtmlControlType.Select, stripCurrencySymbols))
                    {
                        if (!foundMatch)
                        {
                            foundMatch = true;
                            clearOtherSelectedElements(keyControl, properties.HtmlProperties.IsHTMLDocument,
                                                       element);
                            option.SetAttributeValue("selected", "true");

                            // No need to keep looking if it is not a multiselect.
                            if (!multiselect)
                            {
                                break;
                            }
                        }
                        else
                        {
                            option.SetAttributeValue("selected", "true");
                        }
                    }
                }

                // When nothing matches, all selections are cleared for managed controls, so a
                // template default is not left standing for a keyword with no stored value.
                if (!foundMatch)
                {
                    clearOtherSelectedElements(keyControl, properties.HtmlProperties.IsHTMLDocument, element);
                }

                if (multiselect)
                {
                    element.SetAttributeValue("multiple", "multiple");
                }

                markElementReadOnlyIfNecessary(element, keyControl, readOnlyKeyTypes);
            }
        }

        /// <summary>
        /// Yields option elements in document order from direct children and, recursively, from
        /// optgroup children. Options nested under any other element are not found.
        /// </summary>
        private static IEnumerable<HtmlAgilityPack.HtmlNode> getNextOptionElement(HtmlAgilityPack.HtmlNode node)
        {
            foreach (HtmlAgilityPack.HtmlNode tmpNode in node.ChildNodes)
            {
                if (tmpNode == null)
                {
                    continue;
                }

                if (tmpNode.Name.Equals("option", StringComparison.OrdinalIgnoreCase))
                {
                    yield return tmpNode;
                }
                else if (tmpNode.Name.Equals("optgroup", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (HtmlAgilityPack.HtmlNode childNode in getNextOptionElement(tmpNode))
                    {
                        yield return childNode;
                    }
                }
            }
        }

        /// <summary>
        /// Removes selected from every option, but only for keyword-bound selects or for renders
        /// that are not HTML documents; checkboxes follow the same rule.
        /// </summary>
        private static void clearOtherSelectedElements(KeywordControl keyControl,
                                                       bool isHTMLDocument,
                                                       HtmlAgilityPack.HtmlNode element)
        {
            if (isKeyword(keyControl) || !isHTMLDocument)
            {
                foreach (HtmlAgilityPack.HtmlNode optElement in getNextOptionElement(element))
                {
                    if (optElement.Attributes.Contains("selected"))
                    {
                        optElement.Attributes.Remove("selected");
                    }
                }
            }
        }

        private static void handleImage(Session session, IList<HtmlAgilityPack.HtmlNode> imageElements,
                                        DataPageProperties dataPageProps, IGetPageProperties properties)
        {
            if (string.IsNullOrEmpty(properties.HtmlProperties.ImageProvider))
            {
                return;
            }

            foreach (HtmlAgilityPack.HtmlNode element in imageElements)
            {
                if (!element.Name.Equals("img", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                string altValue = element.GetAttributeValue("alt", string.Empty);
                if (string.IsNullOrEmpty(altValue))
                {
                    altValue = string.Empty;
                }

                // For MZ:I, the rest of the alt text after those four characters is taken as the
                // document ID exactly as it stands, so MZ:I123 gives 123.
                if (altValue.StartsWith("MZ:", StringComparison.OrdinalIgnoreCase))
                {
                    string docID = string.Empty;
                    string pageID = string.Empty;

                    // Format of altValue should look like:
                    //	MZ: keyword-type-id-1,keyword-value-1;keyword-type-id-2,keyword-value-2;MZ1,document-type-1;MZ1,document-type-2
                    //	MZ:I doc-id

                    if (altValue.StartsWith("MZ:I", StringComparison.OrdinalIgnoreCase))
                    {
                        // It is a direct lookup of an ID. Set ID and skip branching to query for ID.
                        docID = altValue.Substring("MZ:I".Length);
                    }
                    else
                    {
                        // Pairs are parsed from the whole alt text. Empty keys are skipped and MZ
                        // keys add a document type. Every other key must be a numeric keyword type
                        // ID: Convert.ToInt64 throws on anything else, and this method does not
                        // catch it.
                        var keyValuePairList = HTMLUtil.ParseStyleStringToKeyValuePairList(altValue);

                        // The keyword and document-query security checks are overridden while the
                        // query is built and run, and restored when these using blocks end.
                        using (session.Security.OverrideKeywordSecurityChecks())
                        using (session.Security.OverrideDocumentQuerySecurityChecks())
                        {
                            var query = new DocumentQuery(session);
                            query.ConsumeQuery = false;

                            foreach (var keyValPair in keyValuePairList)
                            {
                                string k = keyValPair.Key;
                                string v = keyValPair.Value;

                                if (string.IsNullOrEmpty(k))
                                {
                                    continue;
                                }

                                if (string.IsNullOrEmpty(v))
                                {
                                    v = string.Empty;
                                }

                                if (k.Equals("MZ", StringComparison.OrdinalIgnoreCase))
                                {
                                    query.AddDocumentType(Convert.ToInt64(v));
                                }
                                else if (Convert.ToInt64(k) == (long) DefaultKeywordTypes.DocumentDate)
                                {
                                    // A document-date pair becomes a one-day range. The value is
                                    // tried against the Date format, then the local short date
                                    // pattern, then the local medium date pattern.
                                    DateTime dateValue;
                                    if (!DateTimeFormatUtility.TryParseDateFormatUsingTheOnBaseCurrentCulture(v, DateTimeFormat.Date, out dateValue))
                                    {
                                        if (!DateTimeFormatUtility.TryParseDateFormatUsingTheOnBaseCurrentCulture(v, DateTimeFormat.LocalShortDate, out dateValue))
                                        {
                                            DateTimeFormatUtility.TryParseDateFormatUsingTheOnBaseCurrentCulture(v, DateTimeFormat.LocalMediumDate, out dateValue);
                                        }
                                    }
                                    query.AddDateRange(dateValue, dateValue);
                                }
                                else if (Convert.ToInt64(k) == (long) DefaultKeywordTypes.DocumentPage)
                                {
                                    // A document-page pair only records the page ID for the URL;
                                    // it does not filter the query.
                                    pageID = v;
                                }
                                else
                                {
                                    // Any other key is a keyword type ID. Its value is set in
                                    // normalized string form and added as a search keyword.
                                    Keyword key = KeywordType.FromID(session.DataSourceName, Convert.ToInt64(k)).
                                        CreateKeyword(session);
                                    key.SetNormalizedString(v);
                                    query.AddKeyword(key);
                                }
                            }

                            // Only the first result is used. With no result, continue moves on to
                            // the next img and leaves this one's src unchanged.
                            using (DocumentResults results = query.Execute())
                            {
                                if (!results.MoveNext())
                                {
                                    continue;
                                }

                                // Just use the first item, Search results may alter the original search intent.
                                docID = results.Current.ID.ToString();
                            }
                        }
                    }

                    if (properties.HtmlProperties.ImageProvider.Equals("file://", StringComparison.OrdinalIgnoreCase)
                        == false)
                    {
                        //only process this if we are not using the file provider.
                        string url = properties.HtmlProperties.ImageProvider;
                        url = url.Replace("{docID}", docID);
                        url = url.Replace("{pageID}", pageID.Length > 0 ? pageID : "0");
                        element.SetAttributeValue("src", url);
                    }
                }
            }
        }

        /// <summary>
        /// Writes values into text, hidden, textarea and similar controls. A keyword-named control
        /// takes the keyword for its instance from the matching record; any other name takes a
        /// value from the property bag. When a keyword's value was written, that keyword is copied
        /// into the placed records.
        /// </summary>
        private static void handleOther(Session session, HtmlFormType htmlType,
                                        IKeywordTypeContainer docType, KeywordTypeList keywordTypes,
                                        IList<HtmlAgilityPack.HtmlNode> otherElements, KeywordTypeList readOnlyKeyTypes,
                                        KeywordRecordMapping keyRecMap, KeywordRecordMapping placedRecMap,
                                        DataPageProperties dataPageProps, IGetPageProperties properties,
                                        bool stripCurrencySymbols)
        {
            // There should be no disabled elements on these type forms.
            if (properties.HtmlProperties.ImageType == ImageType.ReadOnlyHTMLForm)
            {
                return;
            }

            foreach (HtmlAgilityPack.HtmlNode element in otherElements)
            {
                string elemName = element.GetAttributeValue("name", string.Empty);
                if (string.IsNullOrEmpty(elemName))
                {
                    continue;
                }

                long instanceID = 0;
                KeywordRecordType keyRecType = null;
                string elementValue = string.Empty;
                Keyword keyToUseForPlacedKeywordRecord = null;

                KeywordControl keyControl = HTMLUtil.GetKeyControl(keywordTypes, elemName);
                switch (keyControl.ElementType)
                {
                    case ElementType.CharacterKeyword:
                    case ElementType.NumericKeyword:
                        if (keyControl.IsValid)
                        {
                            // Controls that fail the keyword-control and record-type check are
                            // skipped without touching their value.
                            if (!HTMLUtil.VerifyKeywordControlAndKeywordRecordType(keyControl, docType, out keyRecType))
                            {
                                continue;
                            }

                            instanceID = HTMLUtil.FindInstanceForKeywordControl(keyRecType, keyControl);

                            KeywordRecord record;
                            // With no record for this record type and instance, elementValue stays
                            // empty, which setElementValue treats as a request to clear the
                            // control on forms that are not HTML documents.
                            if (keyRecMap.TryGetItem(keyRecType.ID, instanceID, out record))
                            {
                                var orderedKeywordList = record.Keywords.GetKeywordsOfType(keyControl.KeywordType);
                                long kwCount = orderedKeywordList.Count;

                                // The list is reversed when it has more than one entry, so index 0
                                // is the last keyword GetKeywordsOfType returned.
                                if (kwCount > 1)
                                {
                                    orderedKeywordList.Reverse();
                                }

                                // Multiple-instance record types are indexed by the control's
                                // 1-based InstanceID. Example: with three keywords, InstanceID 2
                                // picks index 1 of the reversed list, and InstanceID 4 exceeds the
                                // count and picks nothing. Other storage types always take index
                                // 0.
                                if (keyRecType.Type == KeywordStorageType.Multiple)
                                {
                                    if (kwCount >= keyControl.InstanceID)
                                    {
                                        keyToUseForPlacedKeywordRecord = orderedKeywordList[(int) keyControl.InstanceID - 1];
                                    }
                                }
                                else if (kwCount > 0)
                                {
                                    keyToUseForPlacedKeywordRecord = orderedKeywordList[0];
                                }

                                if (keyToUseForPlacedKeywordRecord != null)
                                {
                                    // Don't let the text get too long.
                                    elementValue = HTMLUtil.GetFormDisplayString(stripCurrencySymbols,
                                                                                 CultureInfo.CurrentCulture,
                                                                                 keyToUseForPlacedKeywordRecord);
                                }
                            }
                        }
                        break;
                    default:

                        // Specifically setting values on form.
                        if (shouldSetPropertyOnForm(htmlType, dataPageProps, keyControl))
                        {
                            // We are not looking for instances.
                            long instance = ElementType.SystemProperty == keyControl.ElementType
                                                ? keyControl.InstanceID - 1
                                                : 0;
                            // SystemProperty controls read the value for their 1-based instance;
                            // other names always read the first value. Example: InstanceID 2 with
                            // stored values a and b reads b. shouldSetPropertyOnForm has already
                            // checked that enough values exist.
                            elementValue = dataPageProps[keyControl.ElementName][instance];
                        }
                        break;
                }

                try
                {
                    // Custom-query forms encode values with HtmlUtility; every other form type
                    // uses the HtmlAgilityPack encoder.
                    bool useHtmlAgilityPackToEncode = HtmlFormType.CustomQueryForm != htmlType;

                    bool elementValueWasMapped = setElementValue(readOnlyKeyTypes, properties, keyControl,
                                                                 element, elementValue, useHtmlAgilityPackToEncode);
                    // The placed records gain the keyword only when setElementValue reports that
                    // it wrote the control's value.
                    if (elementValueWasMapped && keyToUseForPlacedKeywordRecord != null)
                    {
                        placedRecMap.CopyKeywordIntoRecordMap(keyRecType, instanceID, keyToUseForPlacedKeywordRecord);
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one control is logged, and the loop moves on to the next
                    // control.
                    ErrorViewerWriter.Write(ex);
                }
            }
        }

        /// <summary>
        /// Determines whether a given form control should have its values set with values 
        /// from the given DataPageProperties
        /// </summary>
        private static bool shouldSetPropertyOnForm(HtmlFormType type,
                                                    DataPageProperties props,
                                                    KeywordControl keyControl)
        {
            // Event forms accept any control name, while other form types exclude SystemProperty
            // controls. In both cases the bag must hold a non-empty value for the name and at
            // least InstanceID values. Example: InstanceID 3 with two stored values returns false.
            if (((type == HtmlFormType.EventForm) ||
                 (keyControl.ElementType != ElementType.SystemProperty)) &&
                (props != null) &&
                (props.Exists(keyControl.ElementName)) &&
                (props.Count(keyControl.ElementName) >= keyControl.InstanceID))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Seeds values before the document values are applied. The whole pass is skipped when
        /// keyset auto-fill is on, and the item number and document type names are never seeded.
        /// </summary>
        private static void setAutoIncrementValues(Session session, KeywordTypeList keywordTypes,
                                                   KeywordTypeList readOnlyKeywordTypes,
                                                   IList<HtmlAgilityPack.HtmlNode> elements,
                                                   DataPageProperties dataPageProps, IGetPageProperties properties,
                                                   bool stripCurrencySymbols, bool isNewForm)
        {
            // Do not set these values if auto-expansion has filled the values.
            if (properties.KeysetExpansionProperties.AutoFillKeywords)
            {
                return;
            }

            foreach (HtmlAgilityPack.HtmlNode element in elements)
            {
                string elemName = element.GetAttributeValue("name", string.Empty);
                if (string.IsNullOrEmpty(elemName) || isElementItemnumOrDocumentType(elemName))
                {
                    continue;
                }

                string elementValue = string.Empty;
                KeywordControl keyControl = HTMLUtil.GetKeyControl(keywordTypes, elemName);

                switch (keyControl.ElementType)
                {
                    // Date controls get the data source's current time in ODBC format, and only on
                    // new forms.
                    case ElementType.Date:

                        if (isNewForm)
                        {
                            elementValue = DateTimeFormatUtility.ToString(DataSource.GetDataSourceTime(session.DataSourceName), DateTimeFormat.ODBC);
                        }

                        break;

                    case ElementType.NumericKeyword:

                        if (!isNewForm || (keyControl.IsValid == false))
                        {
                            break;
                        }

                        // The keyword type with ID 54 is filled with an institution ID only when
                        // the system uses institution levels. The ID comes from the page
                        // properties when given, otherwise from the session user.
                        if (keyControl.KeywordType.ID == 54)
                        {
                            if (SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel !=
                                InstitutionLevel.None)
                            {
                                if (properties.HtmlProperties.InstitutionID.HasValue)
                                {
                                    elementValue = properties.HtmlProperties.InstitutionID.ToString();
                                }
                                else
                                {
                                    elementValue = (session.User.InstitutionID).ToString();
                                }
                            }
                        }
                        else if (keyControl.KeywordType.IsAutoIncrement)
                        {
                            // Auto-increment types get the next value from
                            // AutoIncrementKeywordManager, formatted for display in the current
                            // culture.
                            var getNext = AutoIncrementKeywordManager.GetNextKeyword(session,
                                                                                     keyControl.KeywordType);
                            elementValue = HTMLUtil.GetFormDisplayString(stripCurrencySymbols,
                                                                         CultureInfo.CurrentCulture, getNext);
                        }
                        break;

                    default:
                        // Only the listed current-user and session properties are copied, first
                        // value only; other names are left for the later document pass.
                        if (dataPageProps != null && dataPageProps.Exists(elemName))
                        {
                            if (elemName.Equals("OBProperty_CurrentUserLocale", StringComparison.OrdinalIgnoreCase) ||
                                elemName.Equals("OBProperty_CurrentUserID", StringComparison.OrdinalIgnoreCase) ||
                                elemName.Equals("OBProperty_CurrentUserName", StringComparison.OrdinalIgnoreCase) ||
                                elemName.Equals("OBProperty_CurrentUserRealName", StringComparison.OrdinalIgnoreCase) ||
                                elemName.Equals("OBProperty_CurrentUserDisplayName", StringComparison.OrdinalIgnoreCase) ||
                                elemName.Equals("OBProperty_CurrentSessionID", StringComparison.OrdinalIgnoreCase) ||
                                elemName.Equals("OBProperty_CurrentUserEmailAddress", StringComparison.OrdinalIgnoreCase) ||
                                elemName.Equals("OBProperty_CurrentUserGroupIDs", StringComparison.OrdinalIgnoreCase) ||
                                elemName.Equals("OBProperty_CurrentUserGroupNames", StringComparison.OrdinalIgnoreCase))
                            {
                                elementValue = dataPageProps[elemName][0];
                            }
                        }
                        break;
                }

                try
                {
                    // elementValue may be empty here, in which case setElementValue clears the
                    // control on forms that are neither system forms nor HTML documents.
                    // Exceptions are discarded and the next control is processed.
                    setElementValue(readOnlyKeywordTypes, properties, keyControl, element, elementValue);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Makes every grouped control non-editable. disableSubmitButton only decides the text
        /// written into disabled for the OK, submit, yes and save buttons.
        /// </summary>
        private static void markHtmlElementsReadOnlyOrDisabled(
            Dictionary<HtmlControlType, IList<HtmlAgilityPack.HtmlNode>> htmlElements, bool disableSubmitButton)
        {
            foreach (var elemList in htmlElements)
            {
                HtmlControlType type = elemList.Key;

                switch (type)
                {
                    case HtmlControlType.CheckBox:
                    case HtmlControlType.Radio:
                        foreach (HtmlAgilityPack.HtmlNode element in elemList.Value)
                        {
                            // Checkbox and Radio controls will have no effect when marked read only.
                            if (element.Name.Equals("input", StringComparison.OrdinalIgnoreCase))
                            {
                                element.SetAttributeValue("disabled", "true");
                            }
                        }
                        break;
                    case HtmlControlType.Select:
                        foreach (HtmlAgilityPack.HtmlNode element in elemList.Value)
                        {
                            if (element.Name.Equals("select", StringComparison.OrdinalIgnoreCase))
                            {
                                element.SetAttributeValue("disabled", "true");
                            }
                        }
                        break;
                    case HtmlControlType.Other:
                        foreach (HtmlAgilityPack.HtmlNode element in elemList.Value)
                        {
                            // A control must have a name and a type to be considered, with the
                            // class attribute standing in when type is missing.
                            string key = element.GetAttributeValue("name", string.Empty);
                            string valgue = element.GetAttributeValue("type", string.Empty);
                            if (string.IsNullOrEmpty(valgue))
                            {
                                valgue = element.GetAttributeValue("class", string.Empty);
                            }

                            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(valgue))
                            {
                                continue;
                            }

                            if (element.Name.Equals("input", StringComparison.OrdinalIgnoreCase) ||
                                element.Name.Equals("button", StringComparison.OrdinalIgnoreCase))
                            {
                                // Text inputs become read-only. Submit buttons get their own rules
                                // below, reset buttons are left alone, and any other input or
                                // button type becomes read-only.
                                if (valgue.Equals("text", StringComparison.OrdinalIgnoreCase))
                                {
                                    element.SetAttributeValue("readonly", "true");
                                }
                                else if (valgue.Equals("submit", StringComparison.OrdinalIgnoreCase))
                                {
                                    // Always disable submission buttons unless special buttons that have code that
                                    // Receive special processing at the onbase web.
                                    if (valgue.Equals("submit", StringComparison.OrdinalIgnoreCase) &&
                                        key.Equals("OBBTN_OK", StringComparison.OrdinalIgnoreCase) ||
                                        key.Equals("OBBTN_SUBMIT", StringComparison.OrdinalIgnoreCase) ||
                                        key.Equals("OBBTN_YES", StringComparison.OrdinalIgnoreCase) ||
                                        key.StartsWith("OBBTN_SAVE", StringComparison.OrdinalIgnoreCase))
                                    {
                                        //We have to handle the situation when if read-only set form to disable.
                                        element.SetAttributeValue("disabled", disableSubmitButton.ToString());

                                        // These buttons keep the value just written and skip the
                                        // blanket disable below.
                                        continue;
                                    }
                                    else if (
valgue.Equals("submit", StringComparison.OrdinalIgnoreCase) &&
key.Equals("OBBTN_CROSSREFERENCE", StringComparison.OrdinalIgnoreCase) ||
key.Equals("OBBTN_XREFITEMNUM", StringComparison.OrdinalIgnoreCase)
                                        ||
key.Equals("OBBTN_CANCEL", StringComparison.OrdinalIgnoreCase) ||
key.StartsWith("OBBTNCQ", StringComparison.OrdinalIgnoreCase) ||
key.StartsWith("OBBTN_CQ", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Cross-reference, cancel and custom-query buttons stay
                                        // enabled on read-only forms.
                                        continue;
                                    }

                                    element.SetAttributeValue("disabled", "true");
                                }
                                else if (!valgue.Equals("reset", StringComparison.OrdinalIgnoreCase))
                                {
                                    element.SetAttributeValue("readonly", "true");
                                }
                            }
                            else if (element.Name.Equals("textarea", StringComparison.OrdinalIgnoreCase))
                            {
                                element.SetAttributeValue("readonly", "true");
                            }
                        }
                        break;
                }
            }
        }

        private static bool isElementItemnumOrDocumentType(KeywordControl keyControl)
        {
            return isElementItemnumOrDocumentType(keyControl.ElementName);
        }

        /// <summary>
        /// Case-insensitive check for the two reserved names OBProperty_ItemNum and OBDocumentType;
        /// setElementValue and setAutoIncrementValues never write to these.
        /// </summary>
        private static bool isElementItemnumOrDocumentType(string element)
        {
            if (element.Equals("OBProperty_ItemNum", StringComparison.OrdinalIgnoreCase) ||
                element.Equals("OBDocumentType", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes elementValue into one control and applies the read-only rules. Returns true when
        /// a value was written or cleared. Nothing happens for a ReadOnlyHTMLForm image type or for
        /// the reserved item number and document type names. The control type comes from the type
        /// attribute, falling back to class.
        /// </summary>
        private static bool setElementValue(KeywordTypeList readOnlyKeywordTypes, IGetPageProperties properties,
                                            KeywordControl keyControl, HtmlAgilityPack.HtmlNode element,
                                            string elementValue, bool useHtmlAgilityPackToEncode = true)
        {
            bool retVal = false;

            // Form is read only so do not set any elementvalues. 
            if (properties.HtmlProperties.ImageType == ImageType.ReadOnlyHTMLForm)
            {
                return false;
            }

            if (isElementItemnumOrDocumentType(keyControl))
            {
                return false;
            }

            string elemType = element.GetAttributeValue("type", string.Empty);
            if (string.IsNullOrEmpty(elemType))
            {
                elemType = element.GetAttributeValue("class", string.Empty);
            }

            // An empty value clears controls only on forms that are neither a system form nor a
            // stored HTML document; on those, the template keeps its defaults.
            if (string.IsNullOrEmpty(elementValue))
            {
                //Happens when we have a value of null. Because We want to make sure we clear out
                // the default values.
                if (!(properties.HtmlProperties.SystemForm || properties.HtmlProperties.IsHTMLDocument))
                {
                    if (element.Name.Equals("input", StringComparison.OrdinalIgnoreCase) ||
                        element.Name.Equals("button", StringComparison.OrdinalIgnoreCase))
                    {
                        if (elemType.Equals("text", StringComparison.OrdinalIgnoreCase) ||
                            elemType.Equals("password", StringComparison.OrdinalIgnoreCase) ||
                            elemType.Equals("hidden", StringComparison.OrdinalIgnoreCase))
                        {
                            // Text, password and hidden inputs have their value emptied.
                            element.SetAttributeValue("value", string.Empty);
                            retVal = true;
                        }
                        else if (elemType.Equals("submit", StringComparison.OrdinalIgnoreCase))
                        {
                            // Always disable these buttons even if the system has values specified.
                            if (keyControl.ElementName.Equals("OBBTN_KEYSET", StringComparison.OrdinalIgnoreCase) ||
                                keyControl.ElementName.Equals("OBBTN_AUTOSAVE", StringComparison.OrdinalIgnoreCase) ||
                                keyControl.ElementName.StartsWith("OBBTN_KS", StringComparison.OrdinalIgnoreCase))
                            {
                                element.SetAttributeValue("disabled", "true");
                            }
                        }
                        // On a read-only render with no value, submit buttons other than
                        // cross-reference, cancel and custom-query ones are disabled. Checkboxes
                        // and radios are disabled too, and other non-reset inputs become
                        // read-only.
                        if (properties.HtmlProperties.ReadOnlyHTML)
                        {
                            if (elemType.Equals("submit", StringComparison.OrdinalIgnoreCase))
                            {
                                // This only applies to keywords and submit buttons that exist in custom forms.
                                // Let all of these through.
                                if (!(keyControl.ElementName.Equals("OBBTN_CROSSREFERENCE", StringComparison.OrdinalIgnoreCase) ||
                                      keyControl.ElementName.Equals("OBBTN_XREFITEMNUM", StringComparison.OrdinalIgnoreCase) ||
                                      keyControl.ElementName.Equals("OBBTN_CANCEL", StringComparison.OrdinalIgnoreCase) ||
                                      keyControl.ElementName.StartsWith("OBBTNCQ", StringComparison.OrdinalIgnoreCase) ||
                                      keyControl.ElementName.StartsWith("OBBTN_CQ", StringComparison.OrdinalIgnoreCase)))
                                {
                                    element.SetAttributeValue("disabled", "true");
                                }
                            }
                            else if (elemType.Equals("radio", StringComparison.OrdinalIgnoreCase) ||
                                     elemType.Equals("checkbox", StringComparison.OrdinalIgnoreCase))
                            {
                                // Checkbox and Radio controls will have no effect when marked read only.
                                element.SetAttributeValue("disabled", "true");
                            }
                            else if (!elemType.Equals("reset", StringComparison.OrdinalIgnoreCase))
                            {
                                element.SetAttributeValue("readonly", "true");
                            }
                        }
                    }
                    else if (element.Name.Equals("textarea", StringComparison.OrdinalIgnoreCase))
                    {
                        // Due to bug in HtmlAgilityPack(Version=1.4.0.0) the value must be set to emtpy or the InnerHtml
                        // gets displayed on the eform in a textarea. Other equivalents remove the attribute or set an
                        // empty value.
                        element.InnerHtml = string.Empty;

                        if (properties.HtmlProperties.ReadOnlyHTML)
                        {
                            element.SetAttributeValue("readonly", "true");
                        }

                        retVal = true;
                    }
                }
            }
            else
            {
                // With a value present, the control becomes read-only if the whole render is
                // read-only or if its keyword type is in the read-only list.
                bool kwIsMarkedReadonly = shouldKeywordBeMarkedReadOnly(keyControl, readOnlyKeywordTypes);

                if (element.Name.Equals("textarea", StringComparison.OrdinalIgnoreCase))
                {
                    if (useHtmlAgilityPackToEncode)
                    {
                        // Textarea content goes into InnerHtml, encoded by whichever encoder was
                        // chosen.
                        element.InnerHtml = HtmlAgilityPack.HtmlDocument.HtmlEncode(elementValue);
                    }
                    else
                    {
                        element.InnerHtml = HtmlUtility.HtmlEncode(elementValue);
                    }

                    if (properties.HtmlProperties.ReadOnlyHTML | kwIsMarkedReadonly)
                    {
                        element.SetAttributeValue("readonly", "true");
                    }

                    retVal = true;
                }
                else
                {
                    // Setting empty values interferes with buttons.
                    if (!(string.IsNullOrEmpty(elementValue)) &&
                        (!(elemType.Equals("submit", StringComparison.OrdinalIgnoreCase) ||
                           elemType.Equals("reset", StringComparison.OrdinalIgnoreCase))))
                    {
                        // Submit and reset buttons keep their own value attribute; every other
                        // control gets the encoded value.
                        if (useHtmlAgilityPackToEncode)
                        {
                            element.SetAttributeValue("value", HtmlAgilityPack.HtmlDocument.HtmlEncode(elementValue));
                        }
                        else
                        {
                            element.SetAttributeValue("value", HtmlUtility.HtmlEncode(elementValue));
                        }

                        retVal = true;
                    }

                    // Like the empty-value branch, except that checkboxes and radios here receive
                    // readonly rather than disabled.
                    if (properties.HtmlProperties.ReadOnlyHTML | kwIsMarkedReadonly)
                    {
                        if (element.Name.Equals("input", StringComparison.OrdinalIgnoreCase) ||
                            element.Name.Equals("button", StringComparison.OrdinalIgnoreCase))
                        {
                            if (elemType.Equals("text", StringComparison.OrdinalIgnoreCase))
                            {
                                element.SetAttributeValue("readonly", "true");
                            }
                            else if (elemType.Equals("submit", StringComparison.OrdinalIgnoreCase))
                            {
                                // This only applies to keywords and submit buttons that exist in custom forms.
                                // Let all of these through.
                                if (!(keyControl.ElementName.Equals("OBBTN_CROSSREFERENCE", StringComparison.OrdinalIgnoreCase) ||
                                      keyControl.ElementName.Equals("OBBTN_XREFITEMNUM", StringComparison.OrdinalIgnoreCase) ||
                                      keyControl.ElementName.Equals("OBBTN_CANCEL", StringComparison.OrdinalIgnoreCase) ||
                                      keyControl.ElementName.StartsWith("OBBTNCQ", StringComparison.OrdinalIgnoreCase) ||
                                      keyControl.ElementName.StartsWith("OBBTN_CQ", StringComparison.OrdinalIgnoreCase)))
                                {
                                    element.SetAttributeValue("disabled", "true");
                                }
                            }
                            else if (!elemType.Equals("reset", StringComparison.OrdinalIgnoreCase))
                            {
                                element.SetAttributeValue("readonly", "true");
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Appends one option per keyword value of the character keyword type a select is named
        /// for; existing options stay, and the new ones follow them. Data-set types query their
        /// data set. An option carries a value attribute only for integer, string, date-time and
        /// currency data types, and its text is the HTML-encoded display string.
        /// </summary>
        private static void setDatasetValues(Session session, KeywordTypeList keywordTypes,
                                             IList<HtmlAgilityPack.HtmlNode> htmlElements, bool stripCurrencySymbols)
        {
            //Update the document with value.
            foreach (HtmlAgilityPack.HtmlNode element in htmlElements)
            {
                string elemName = element.GetAttributeValue("name", string.Empty);
                if (string.IsNullOrEmpty(elemName))
                {
                    continue;
                }

                KeywordControl keyControl = HTMLUtil.GetKeyControl(keywordTypes, elemName);
                // Only valid character-keyword controls on select elements get options; numeric
                // keywords and other element kinds are skipped.
                if (keyControl.ElementType != ElementType.CharacterKeyword || keyControl.IsValid == false ||
                    element.Name.Equals("select", StringComparison.OrdinalIgnoreCase) == false)
                {
                    continue;
                }

                var query = new KeywordQuery(session);
                query.SetKeywordType(keyControl.KeywordType);
                query.UseDataSet = keyControl.KeywordType.UsesDataSet;

                using (KeywordResults results = query.Execute())
                {
                    foreach (Keyword kw in results)
                    {
                        var valueOption = HtmlAgilityPack.HtmlNode.CreateNode("<option>");
                        if (kw.DataType == KeywordDataType.Integer || kw.DataType == KeywordDataType.String ||
                            kw.DataType == KeywordDataType.Datetime || kw.DataType == KeywordDataType.Currency)
                        {
                            valueOption.SetAttributeValue("value", kw.GetNormalizedString());
                        }

                        valueOption.InnerHtml = HtmlAgilityPack.HtmlDocument.HtmlEncode(
                            HTMLUtil.GetFormDisplayString(stripCurrencySymbols, CultureInfo.CurrentCulture, kw));
                        element.ChildNodes.Add(valueOption);
                    }
                }
            }
        }

        /// <summary>
        /// Used for setting values using properties from the web client
        /// </summary>
        private static bool findMatch(string dataSourceName, HtmlFormType htmlType,
                                      IKeywordTypeContainer docType,
                                      KeywordRecordMapping keyRecMap, KeywordRecordMapping placedRecMap,
                                      DataPageProperties dataPageProps, KeywordControl keyControl, string elementValue,
                                      bool multiSelect, HtmlControlType controlType, bool stripCurrencySymbols)
        {
            // Keyword controls hand off to HTMLUtil, which consults both record maps. Any other
            // control matches when any property-bag value for its name equals elementValue.
            switch (keyControl.ElementType)
            {
                case ElementType.CharacterKeyword:
                case ElementType.NumericKeyword:
                    return HTMLUtil.FindMatchKeywordOrDataset(stripCurrencySymbols, keyControl, docType,
                                                              keyRecMap, placedRecMap, elementValue, multiSelect,
                                                              controlType);

                default:
                    if (shouldSetPropertyOnForm(htmlType, dataPageProps, keyControl))
                    {
                        foreach (string val in dataPageProps[keyControl.ElementName])
                        {
                            if (checkValueOnProperty(controlType, val, elementValue))
                            {
                                return true;
                            }
                        }
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Comparisons ignore case. For checkboxes and radios, a whitespace-only element value also
        /// matches a stored on.
        /// </summary>
        private static bool checkValueOnProperty(HtmlControlType controlType, string propertyValue, string elementValue)
        {
            // System elements
            if (propertyValue.Equals(elementValue, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (controlType == HtmlControlType.CheckBox || controlType == HtmlControlType.Radio)
            {
                // Assume no value attribute must mean it is on.
                if (string.IsNullOrWhiteSpace(elementValue))
                {
                    if (propertyValue.Equals("on", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                else if (propertyValue.Equals(elementValue, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null container means all keyword types of the data source.
        /// </summary>
        private static KeywordTypeList getKeywordTypesForForm(string dataSourceName, IKeywordTypeContainer ktContainer)
        {
            if (ktContainer != null)
            {
                return (KeywordTypeList) ktContainer.KeywordTypes;
            }
            return KeywordType.GetKeywordTypes(dataSourceName);
        }

        /// <summary>
        /// Loads the page's post data from its disk group, using the page's own text encoding, and
        /// stores it on the page properties in place of any post data already there.
        /// </summary>
        private static void getDiskGroupPostData(Session session, IGetPageProperties properties,
                                                 DocumentPage docPage)
        {
            using (
                Stream stream =
                    DiskgroupDataProviderFactory.Create(session).GetDiskgroupData(docPage))
            {
                properties.HtmlProperties.PostData = PostData.FromStreamWithEncoding(
                    stream, docPage.TextEncoding, false);
            }
        }

        /// <summary>
        /// A case-insensitive, multi-valued bag of form properties: posted fields, document facts,
        /// current-user facts, and caller or workflow values, each name holding one or more
        /// strings.
        /// </summary>
        private class DataPageProperties
        {
            #region Vars & Constructors

            /// <summary>
            /// The encoding recorded when the bag was built, exposed through the Encoding property.
            /// </summary>
            private Encoding _encoding;

            // To get around a bug in HttpWebResponse we specify the StringComparer.OrdinalIgnoreCase. The post data
            // from the HttpWebResponse will contain camel cased values but the setelement values are all lower case. This
            // change is subject to regression.
            private NameValueCollection _values = new NameValueCollection(StringComparer.OrdinalIgnoreCase);

            internal DataPageProperties(Encoding encoding)
            {
                _encoding = encoding;
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// A missing name yields a one-element array holding null, so callers reading index 0
            /// get null instead of an exception.
            /// </summary>
            public string[] this[String key]
            {
                get
                {
                    string[] values = _values.GetValues(key);
                    if (values != null)
                    {
                        return values;
                    }
                    return new string[1];
                }
            }

            internal Encoding Encoding
            {
                get { return _encoding; }
            }

            /// <summary>
            /// Add appends another value under a name; Set below replaces all of a name's values
            /// with one.
            /// </summary>
            public void Add(string key, string val)
            {
                _values.Add(key, val);
            }

            public void Set(string key, string val)
            {
                _values.Set(key, val);
            }

            /// <summary>
            /// NameValueCollection.Get joins a name's values with commas and returns null for a
            /// missing name, so a name whose only value is empty counts as absent.
            /// </summary>
            public bool Exists(string key)
            {
                return !String.IsNullOrEmpty(_values.Get(key));
            }

            /// <summary>
            /// Callers check Exists first. The count is the number of values added or set for the
            /// name.
            /// </summary>
            public long Count(string key)
            {
                return (_values.GetValues(key)).LongLength;
            }

            #endregion

            #region Public Static Methods

            /// <summary>
            /// The overloads differ only in which sources they supply; each calls
            /// getDataPageProperties with null for the sources it lacks.
            /// </summary>
            internal static DataPageProperties GetDataPageProperties(Session session, PostData postData,
                                                                     Encoding encoding)
            {
                return getDataPageProperties(session, null, postData, null, null, encoding);
            }

            internal static DataPageProperties GetDataPageProperties(Session session, PostData postData,
                                                                     IDictionary<string, string> properties,
                                                                     Encoding encoding)
            {
                return getDataPageProperties(session, null, postData, properties, null, encoding);
            }

            internal static DataPageProperties GetDataPageProperties(Session session, Rendition rendition,
                                                                     PostData postData, Encoding encoding)
            {
                return getDataPageProperties(session, rendition, postData, null, null, encoding);
            }

            internal static DataPageProperties GetDataPageProperties(Session session, Rendition rendition,
                                                                     PostData postData,
                                                                     IDictionary<string, string> properties,
                                                                     Encoding encoding)
            {
                return getDataPageProperties(session, rendition, postData, properties, null, encoding);
            }

            internal static DataPageProperties GetDataPageProperties(Session session, Rendition rendition,
                                                                     Encoding encoding)
            {
                return getDataPageProperties(session, rendition, null, null, null, encoding);
            }

            internal static DataPageProperties GetDataPageProperties(Session session, Rendition rendition,
                                                                     IDictionary<string, string> properties,
                                                                     Encoding encoding)
            {
                return getDataPageProperties(session, rendition, null, properties, null, encoding);
            }

            internal static DataPageProperties GetDataPagePropertiesForWorkflowUserForm(Session session,
                Rendition rendition,
                IDictionary<string, object
                > wfProperties,
                Encoding encoding)
            {
                // An empty PostData is passed instead of null, which keeps getDataPageProperties
                // from reading post data out of an ExternalHtml page.
                return getDataPageProperties(session, rendition, new PostData(), null, wfProperties, encoding);
            }


            internal static DataPageProperties GetDataPageProperties(Session session,
                                                                     IDictionary<string, string> properties,
                                                                     Encoding encoding)
            {
                return getDataPageProperties(session, null, null, properties, null, encoding);
            }

            #endregion

            #region Internal Static Methods

            /// <summary>
            /// Builds the bag in a fixed order. Posted fields are added first. Document facts and
            /// current-user facts are then set, replacing any posted value with the same name.
            /// Caller and workflow properties are appended last. Example: a caller value for
            /// OBProperty_CurrentUserID becomes a second value, and index 0 still returns the
            /// session user's ID.
            /// </summary>
            private static DataPageProperties getDataPageProperties(Session session, Rendition rendition,
                                                                    PostData postData,
                                                                    IDictionary<string, string> properties,
                                                                    IDictionary<string, object> wfProperties,
                                                                    Encoding encoding)
            {
                var dpProperties = new DataPageProperties(encoding);

                // With no post data given, an ExternalHtml page 0 supplies it from its stored
                // stream, decoded with the rendition's text encoding.
                if (postData == null && rendition != null && rendition.Pages.Count > 0)
                {
                    DocumentPage page = rendition.Pages[0];
                    if (page.DisplayTypeID == DisplayType.ExternalHtml)
                    {
                        using (Stream stream = Factory.GetRetrieval(session).GetDocStream(page))
                        {
                            postData = PostData.FromStreamWithEncoding(stream, rendition.TextEncoding, false);
                        }
                    }
                }

                parsePostDataIntoDataPageProperties(postData, session, false, dpProperties);
                addDocumentInfoToDataPageProperties(session, rendition, dpProperties);
                addCurrentInformationToDataPageProperties(session, rendition, dpProperties);
                addPropertiesToDataPageProperties(properties, dpProperties);
                addWorkflowPropertiesToDataPageProperties(wfProperties, dpProperties);

                return dpProperties;
            }

            /// <summary>
            /// Adds every posted field except names that resolve to valid character or numeric
            /// keyword types, which the form gets from keyword records. Passing includeKeywords as
            /// true would keep them, but this class always passes false.
            /// </summary>
            private static void parsePostDataIntoDataPageProperties(PostData postData, Session session,
                                                                    bool includeKeywords,
                                                                    DataPageProperties dataPageProps)
            {
                if (postData != null)
                {
                    KeywordTypeList keyTypes = KeywordType.GetKeywordTypes(session.DataSourceName);
                    foreach (string key in postData.FieldNames)
                    {
                        bool skipAdd = false;
                        if (!includeKeywords)
                        {
                            KeywordControl keyControl = HTMLUtil.GetKeyControl(keyTypes, key);
                            if (keyControl.IsValid)
                            {
                                if (keyControl.ElementType == ElementType.NumericKeyword ||
                                    keyControl.ElementType == ElementType.CharacterKeyword)
                                {
                                    skipAdd = true;
                                }
                            }
                        }

                        if (!skipAdd)
                        {
                            // A single field name can correspond to multiple values --
                            foreach (string val in postData.GetValues(key))
                            {
                                dataPageProps.Add(key, val);
                            }
                        }
                    }
                }
            }

            private static void addDocumentInfoToDataPageProperties(Session session, Rendition rendition,
                                                                    DataPageProperties dataPageProps)
            {
                // Document facts are added only when there is a rendition. A document owner
                // missing from the cached user info is reported as user 0 named UNKNOWN USER.
                // Dates and times use the current culture's short date and long time patterns.
                if (rendition != null)
                {
                    UserInfo info = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(
                        rendition.Document.UserID);

                    string name, realName, displayName;
                    long userID;

                    if (info != null)
                    {
                        userID = info.ID;
                        name = info.Name;
                        realName = info.RealName;
                        displayName = info.DisplayName;
                    }
                    else
                    {
                        userID = 0;
                        name = "UNKNOWN USER";
                        realName = "UNKNOWN USER";
                        displayName = "UNKNOWN USER";
                    }

                    string shortDateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    string longTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;

                    dataPageProps.Set("OBProperty_UserID", userID.ToString());
                    dataPageProps.Set("OBProperty_UserName", name);
                    dataPageProps.Set("OBProperty_UserRealName", realName);
                    dataPageProps.Set("OBProperty_UserDisplayName", displayName);
                    dataPageProps.Set("OBDocumentType", rendition.Document.DocumentTypeID.ToString());
                    dataPageProps.Set("OBProperty_ItemNum", rendition.Document.ID.ToString());
                    dataPageProps.Set("OBProperty_DateStored", rendition.Document.DateStored.ToString(shortDateFormat));
                    dataPageProps.Set("OBProperty_TimeStored", rendition.Document.DateStored.ToString(longTimeFormat));
                    dataPageProps.Set("OBProperty_DocumentDate",
                                      rendition.Document.DocumentDate.ToString(shortDateFormat));
                    dataPageProps.Set("OBDocumentDate", rendition.Document.DocumentDate.ToString(shortDateFormat));
                    dataPageProps.Set("OBRevisionComment", rendition.Comment);
                }
            }

            /// <summary>
            /// The session ID is added only for electronic-form pages. The current user's locale,
            /// identity, email and group lists are always added, with groups given as comma-joined
            /// IDs and comma-joined names.
            /// </summary>
            private static void addCurrentInformationToDataPageProperties(Session session, Rendition rendition,
                                                                          DataPageProperties dataPageProps)
            {
                // Determine Session Id only on electronic forms.
                if (rendition != null && rendition.Pages.Count > 0 && isEformPage(rendition.Pages[0]))
                {
                    dataPageProps.Set("OBProperty_CurrentSessionID", session.ID);
                }

                dataPageProps.Set("OBProperty_CurrentUserLocale", CultureInfo.CurrentCulture.Name);

                User user = session.User;
                dataPageProps.Set("OBProperty_CurrentUserID", user.ID.ToString());
                dataPageProps.Set("OBProperty_CurrentUserName", user.Name);
                dataPageProps.Set("OBProperty_CurrentUserRealName", user.RealName);
                dataPageProps.Set("OBProperty_CurrentUserDisplayName", user.DisplayName);
                dataPageProps.Set("OBProperty_CurrentUserEmailAddress", user.EmailAddress);
                dataPageProps.Set("OBProperty_CurrentUserGroupIDs",
                                  string.Join(",", (from g in user.GetUserGroups() select g.ID.ToString()).ToArray()));
                dataPageProps.Set("OBProperty_CurrentUserGroupNames",
                                  string.Join(",", (from g in user.GetUserGroups() select g.Name).ToArray()));
            }
            
            /// <summary>
            /// A page counts as an electronic form when its image type is not ReadOnlyHTMLForm and
            /// either its document type ID is 66 or its file type displays as EditableHtml or
            /// ExternalHtml.
            /// </summary>
            private static bool isEformPage(DocumentPage page)
            {
                return (page.ImageType != ImageType.ReadOnlyHTMLForm) && 
                       (page.Document.DocumentTypeID == 66 ||
                        page.FileType.DisplayType == DisplayType.EditableHtml ||
                        page.FileType.DisplayType == DisplayType.ExternalHtml);
            }

            /// <summary>
            /// Caller properties are appended, adding to values from earlier sources rather than
            /// replacing them.
            /// </summary>
            private static void addPropertiesToDataPageProperties(IDictionary<string, string> properties,
                                                                  DataPageProperties dataPageProps)
            {
                if (properties != null)
                {
                    foreach (var kvp in properties)
                    {
                        dataPageProps.Add(kvp.Key, kvp.Value);
                    }
                }
            }

            /// <summary>
            /// Non-array values are added as their ToString text. An object[] adds one value per
            /// element under the same name; reference-type arrays such as string[] also pass the
            /// cast, while value-type arrays such as int[] fail it and add nothing.
            /// </summary>
            private static void addWorkflowPropertiesToDataPageProperties(IDictionary<string, object> wfProperties,
                                                                          DataPageProperties dataPageProps)
            {
                if (wfProperties != null)
                {
                    foreach (var kvp in wfProperties)
                    {
                        if (kvp.Value.GetType().IsArray == false)
                        {
                            dataPageProps.Add(kvp.Key, kvp.Value.ToString());
                        }
                        else
                        {
                            var objArray = kvp.Value as object[];
                            if (objArray != null)
                            {
                                foreach (object obj in objArray)
                                {
                                    dataPageProps.Add(kvp.Key, obj.ToString());
                                }
                            }
                        }
                    }
                }
            }

            #endregion
        }
    }
}
