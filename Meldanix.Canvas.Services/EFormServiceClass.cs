/*
 * Serves the canvas client's electronic form and unity form operations: listing forms, checking
 * whether one can be created, rendering a template or an existing document as HTML, creating and
 * saving form documents, and running keyset auto-fill and duplicate checks. Each operation reads
 * named parameters from SoaRequest and writes named results to SoaResponse, returning HTML as
 * base64 of the page bytes that a DocumentDataProvider renders. Rendering goes through shared
 * helpers: the ReparseForm and ProcessKeysetInternal overload chains each end in one overload that
 * builds GetPageProperties and copies the page stream into a byte array. Opening a document tries
 * to take a form-fill lock and renders read-only HTML without one, while SaveForm refuses to store
 * unless the session already holds that lock. The two serializers are static and shared by all
 * requests, and the per-request Session is passed to them as context.
 */
using System.Web;
using Meldanix.Common.Canvas;
using Meldanix.Types;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Model.Form;
using Meldanix.Common.Forms;
using Meldanix.Core;
using Meldanix.Core.Applications;
using Meldanix.Core.Canvas;
using static Meldanix.Core.DocumentPacket;
using Meldanix.Core.Forms;
using Meldanix.Core.HTML;
using Meldanix.Core.License;
using Meldanix.Data.Legacy;
using Meldanix.Logging.Legacy;
using Meldanix.Services;
using Meldanix.Types.Serialization;
using Core = Meldanix.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections;
using System.Text;
using System.Web.Security;
using Meldanix.Applications.Web.Security;
using Meldanix.Types.Emit;
using DisplayColumn = Meldanix.Common.Canvas.DisplayColumn;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Each private method marked ServiceMethod is an operation the client calls by that name; its
    /// ServiceParameter attributes declare the named IN and OUT parameters, whether each is
    /// required, and any default.
    /// </summary>
    [ServiceClass(typeof(CanvasProvider), "Core\\EForm")]
    public class EFormServiceClass : ServiceClassBase
    {
        #region Serializer

        /// <summary>
        /// Turns a UnityForm into a client element with id, a fixed type of "unity", localized
        /// title, revision number and icon; the icon needs a document type lookup, so the
        /// serializer must be given the Session as its context argument.
        /// </summary>
        private static readonly ElementSerializer<UnityForm> _unityFormSerializer = ElementSerializerFactory.BuildSerializer<UnityForm>()
            .AddValue("id", unityForm => unityForm.ID)
            .AddValue("type", unityForm => "unity")
            .AddValue("name", unityForm => unityForm.TitleLocalized)
            .AddValue("revisionNum", unityForm => unityForm.RevisionNum)
            .AddValue("icon", (unityForm, arg2) =>
            {
                // The context argument is untyped, so it is cast with as; anything other than a
                // Session gives a null session here.
                var session = arg2 as Session;
                var dt = DocumentType.GetDocumentTypes(session).Find(unityForm.ObjectTypeID);
                // If the form's ObjectTypeID is not among the session's document types the icon is
                // reported as -1 instead of failing, e.g. a form pointing at a type that is not in
                // the list serializes with icon -1.
                return dt == null ? -1L : DocumentTypeProperties.GetDocumentTypeProperties(dt).IconID;
            })
            .CreateSerializer();

        #region EForm

        /// <summary>
        /// The attributes tie this serializer to the "forms" output of GetEForms and the "form"
        /// output of GetTemplate. The id written is the form's DocumentTypeID, not its own ID, and
        /// the icon lookup has no fallback when the document type is not found.
        /// </summary>
        [ServiceParameterSerializer("GetEForms", "forms")]
        [ServiceParameterSerializer("GetTemplate", "form")]
        private static readonly ElementSerializer<ElectronicForm> _eformSerializer = ElementSerializerFactory.BuildSerializer<ElectronicForm>()
            .AddValue("id", eform => eform.DocumentTypeID)
            .AddValue("type", eform => "eform")
            .AddValue("name", eform => eform.NameLocalized)
            .AddValue("icon", (eform, arg2) => DocumentTypeProperties.GetDocumentTypeProperties(DocumentType.GetDocumentTypes(arg2 as Session).Find(eform.DocumentTypeID)).IconID)
            .CreateSerializer();

        #endregion // EForm

        #endregion // Serializer

        /// <summary>
        /// Both list operations return these two columns: a 30-wide icon column and a 200-wide name
        /// column, with headers taken from the localized string table.
        /// </summary>
        private static DisplayColumnList GetDisplayColumns()
        {
            return new DisplayColumnList()
                .AddDisplayColumn(new DisplayColumn("icon", Localization.Strings.GetString("STR_RC_ICON"), 30, false, false, true))
                .AddDisplayColumn(new DisplayColumn("name", Localization.Strings.GetString("STR_RC_NAME"), 200));
        }

        /// <summary>
        /// Returns every electronic form GetElectronicForms yields for the session, with no
        /// create-privilege or file-type filtering; GetCreatableEForms is the filtered counterpart.
        /// </summary>
        [ServiceMethod("GetEForms")]
        [ServiceParameter("forms", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("displaycolumns", true, ServiceParameterDirection.OUT)]
        [RequiredLicense(ServerProductCode.MeldanixCanvasAppServicesConcurrent)]
        private void GetEForms()
        {
            var session = Session;
            var eforms = ElectronicForm.GetElectronicForms(session);

            // The session is passed as the serializer context so the icon lambda can resolve each
            // form's document type.
            SoaResponse.AddParameter("forms", _eformSerializer.CreateElementList(eforms, session));
            SoaResponse.AddParameter("displaycolumns", GetDisplayColumns());
        }

        /// <summary>
        /// Builds the list model for an electronic form; unlike the serializer, Id here is the
        /// form's own ID. Both guards throw on null arguments.
        /// </summary>
        private static FormModel EFormToFormModel(Session session, ElectronicForm eForm)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(eForm, "eForm");

            // A document type that cannot be resolved reaches LoadDocumentTypeValues as null and
            // fails its guard there, so the form is never returned half-filled.
            var docType = DocumentType.FromID(session, eForm.DocumentTypeID);
            var formData = new FormModel
            {
                Id = eForm.ID,
                Type = "eform",
                Name = eForm.NameLocalized,
            };

            LoadDocumentTypeValues(session, formData, docType);

            return formData;
        }

        /// <summary>
        /// Builds the list model for a unity form, carrying its revision number as RevisionId,
        /// which the electronic form model does not set.
        /// </summary>
        private static FormModel UnityFormToFormModel(Session session, UnityForm unityForm)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(unityForm, "unityForm");

            var formData = new FormModel
            {
                Id = unityForm.ID,
                Type = "unity",
                Name = unityForm.TitleLocalized,
                RevisionId = unityForm.RevisionNum,
            };

            // Unity forms name their document type through ObjectTypeID instead of DocumentTypeID.
            var docType = DocumentType.FromID(session, unityForm.ObjectTypeID);
            LoadDocumentTypeValues(session, formData, docType);

            return formData;
        }

        /// <summary>
        /// Copies the icon and, when present, the localized document type group name into the
        /// model; the guards make a null document type an error rather than a model with no icon.
        /// </summary>
        private static void LoadDocumentTypeValues(Session session, FormModel formData, DocumentType documentType)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(formData, "formData");
            Guard.VerifyArgumentNotNull(documentType, "documentType");

            formData.IconId = documentType.IconID;

            var dtGroup = documentType.GetDocumentTypeGroup(session);
            // A document type without a group is allowed; DocTypeGroupName is then left unset.
            if (dtGroup != null)
            {
                formData.DocTypeGroupName = dtGroup.NameLocalized;
            }
        }

        /// <summary>
        /// Lists the forms the user may create, merging electronic and unity forms. Rather than one
        /// RequiredLicense attribute it checks each form product's license separately, and when the
        /// user lacks CREATENEW it still answers, with an empty list and the usual display columns.
        /// </summary>
        [ServiceMethod("GetCreatableEForms")]
        [ServiceParameter("forms", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("displaycolumns", true, ServiceParameterDirection.OUT)]
        private void GetCreatableEForms()
        {
            var session = Session;
            var forms = new List<FormModel>();
            if (User.AccessPermissions(session, ClientPrivilege.CREATENEW))
            {
                // The two product checks are independent, so the result can hold only electronic
                // forms, only unity forms, both, or none, depending on which licenses are
                // available.
                LicenseManager lm = LicenseManager.GetLicenseManager(session.DataSourceName);
                if (lm.IsProductLicenseAccessible(session, ProductType.ElectronicForms))
                {
                    forms.AddRange(GetCreatableElectronicForms(session));
                }
                if (lm.IsProductLicenseAccessible(session, ProductType.UnityForms))
                {
                    forms.AddRange(GetCreatableUnityForms(session));
                }
            }

            // Sorting happens after the merge, by name with the current culture's string order, so
            // the two kinds interleave: a unity form "Audit" comes before an electronic form
            // "Budget".
            var sortedForms = new Meldanix.Common.Core.ModelListBase<FormModel>(forms.OrderBy(f => f.Name, StringComparer.CurrentCulture));
            // ModelListBase wraps the sorted models so they can be returned as an element list
            // under the "items" name.
            SoaResponse.AddParameter("forms", sortedForms.GetBackingElementList("items"));
            SoaResponse.AddParameter("displaycolumns", GetDisplayColumns());
        }

        /// <summary>
        /// Keeps an electronic form only if its document type is not flagged
        /// IsNotElectronicFormCreatable and the user holds CREATE on that type, the same rules
        /// IsFormCreatable applies to a single form.
        /// </summary>
        private static IEnumerable<FormModel> GetCreatableElectronicForms(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            var forms = new List<FormModel>();
            foreach (ElectronicForm eForm in ElectronicForm.GetElectronicForms(session))
            {
                var docTypeId = eForm.DocumentTypeID;
                if (!DocumentType.FromID(session, docTypeId).IsNotElectronicFormCreatable
                    && User.GetDocumentTypePrivileges(session, DocumentPrivilege.CREATE, docTypeId))
                {
                    forms.Add(EFormToFormModel(session, eForm));
                }
            }
            return forms;
        }

        private static IEnumerable<FormModel> GetCreatableUnityForms(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            var forms = new List<FormModel>();
            // No per-type privilege check is made here; the set comes from the repository's
            // accessible templates. The Cast throws InvalidCastException for any item that is not
            // a UnityForm, and Select is lazy, so the conversions run inside the AddRange below.
            var unityForms = new FormTemplateRepository(session).GetAccessibleFormTemplates().Cast<UnityForm>().Select(unityForm => UnityFormToFormModel(session, unityForm));
            forms.AddRange(unityForms);
            return forms;
        }

        /// <summary>
        /// Answers cancreate for one template, identified by ID plus a type string of "eform" or
        /// "unity". It resolves the template to a document type ID and then applies the same checks
        /// as the creatable list; any failed step leaves cancreate false.
        /// </summary>
        [ServiceMethod("IsFormCreatable")]
        [ServiceParameter("templateid", true, ServiceParameterDirection.IN)]
        [ServiceParameter("templatetype", true, ServiceParameterDirection.IN)]
        [ServiceParameter("cancreate", true, ServiceParameterDirection.OUT)]
        [RequiredLicense(ServerProductCode.MeldanixCanvasAppServicesConcurrent)]
        private void IsFormCreatable()
        {
            var cancreate = false;
            // Session has the ability to create new documents
            if (User.AccessPermissions(Session, ClientPrivilege.CREATENEW))
            {
                // The template ID is converted to a long before the type is known; the same number
                // is looked up as an electronic form ID or as a unity template ID depending on
                // templatetype.
                var templateId = Convert.ToInt64(SoaRequest["templateid"]);
                var templateType = Convert.ToString(SoaRequest["templatetype"]);

                // get the document type id
                long docTypeId = 0;

                // Matching is case-insensitive, so "EForm" and "UNITY" are accepted; any other
                // type string matches neither branch and leaves docTypeId at 0.
                if (templateType.Equals("eform", StringComparison.InvariantCultureIgnoreCase))
                {
                    var electronicForm = ElectronicForm.GetElectronicForms(Session).Find(templateId);
                    if (electronicForm != null) docTypeId = electronicForm.DocumentTypeID;
                }
                else if (templateType.Equals("unity", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Only templates the repository reports as accessible are searched, so an
                    // inaccessible unity template gives null here and the answer is false.
                    var unityForm = new FormTemplateRepository(Session).GetAccessibleFormTemplates().Where(f => f.ID == templateId).FirstOrDefault();
                    if (unityForm != null) docTypeId = unityForm.ObjectTypeID;
                }
                // 0 serves as the "template not found" marker: an unknown type, an unknown ID or
                // an inaccessible unity template all leave it at 0 and skip the checks.
                if (docTypeId != 0)
                {
                    var ddt = DocumentType.FromID(Session, docTypeId);
                    if (ddt != null
                        && !ddt.IsNotElectronicFormCreatable
                        && User.GetDocumentTypePrivileges(Session, DocumentPrivilege.CREATE, docTypeId))
                    {
                        cancreate = true;
                    }
                }
            }
            SoaResponse.AddParameter("cancreate", cancreate);
        }

        /// <summary>
        /// Renders an electronic form template as HTML in one of three modes, checked in this
        /// order: keyset auto-fill when keysetid is positive, seeded post data when defaultValues
        /// is supplied, otherwise the bare template. A positive keysetid wins even if defaultValues
        /// is also sent.
        /// </summary>
        [ServiceMethod("GetTemplate")]
        [ServiceParameter("templateid", true, ServiceParameterDirection.IN)]
        [ServiceParameter("keysetid", false, ServiceParameterDirection.IN, DefaultValue = "0")]
        [ServiceParameter("keysetPrimaryKey", false, ServiceParameterDirection.IN, DefaultValue = "")]
        [ServiceParameter("defaultValues", false, ServiceParameterDirection.IN)]
        [ServiceParameter("html", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("form", true, ServiceParameterDirection.OUT)]
        [RequiredLicense(ServerProductCode.MeldanixCanvasAppServicesConcurrent)]
        private void GetTemplate()
        {
            var templateid = Convert.ToInt64(SoaRequest["templateId"]);
            var keysetid = Convert.ToInt64(SoaRequest["keysetid"]);
            var keysetPrimaryKey = Convert.ToString(SoaRequest["keysetPrimaryKey"]);

            // The template is looked up among the session's electronic forms by the requested ID.
            var eform = ElectronicForm.GetElectronicForms(Session).Find(templateid);
            var autofillKeyset = false;
            // keysetid defaults to "0"; 0 or a negative value means no keyset. A positive ID
            // without a primary key value is rejected before any rendering.
            if (keysetid > 0)
            {
                if (String.IsNullOrEmpty(keysetPrimaryKey))
                {
                    throw new Exception("Primary key is required when providing keysetid.");
                }
                autofillKeyset = true;
            }

            // When this yields null, and keysetid is not positive, the plain template branch runs.
            var defaultValues = GetRequestElementList("defaultValues");
            var templateRendition = eform.TemplateRendition;
            var docType = DocumentType.GetDocumentTypes(Session).Find(eform.DocumentTypeID);

            if (autofillKeyset)
            {
                // The keyset's primary keyword type supplies the name of the post field that
                // carries the primary key value.
                var keyset = Keyset.GetKeysets(Session.DataSourceName).Find(keysetid);
                var keywordType = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(keyset.PrimaryKeywordTypeID);

                var postdata = new PostData();
                // The field name is "OBKey_", the keyword type name with spaces turned into
                // underscores, then "_1"; for a keyword type "Account Number" and key "1234" the
                // post data holds OBKey_Account_Number_1 = "1234". The render then runs with
                // AutoFillKeywords set, with this value in its post data.
                postdata.Add(String.Format("OBKey_{0}_1", keywordType.Name.Replace(' ', '_')), keysetPrimaryKey);

                byte[] html;
                // Record instance 0 and no data instance ID are passed, so only the keyset ID and
                // the seeded post data steer the expansion.
                ProcessKeysetInternal(templateRendition, docType, keysetid, 0, null, postdata, out html);

                SoaResponse.AddParameter("html", Convert.ToBase64String(html));
                SoaResponse.AddParameter("form", _eformSerializer.CreateElement(eform, Session));
            }
            else if (defaultValues != null)
            {
                var postdata = new PostData();
                // Each element must carry string "key" and "value" properties; the casts throw
                // InvalidCastException for non-string values.
                foreach (Element element in defaultValues)
                {
                    string key = (string)element.GetProperty("key");
                    string val = (string)element.GetProperty("value");
                    postdata.Add(key, val);
                }

                GetPageProperties properties = new GetPageProperties();
                properties.TargetEFormDocumentType = docType;

                // In this branch keysetid is 0 or below, because a positive ID takes the branch
                // above; AutoFillKeywords is still turned on.
                properties.KeysetExpansionProperties.KeysetID = keysetid;
                properties.KeysetExpansionProperties.AutoFillKeywords = true;
                properties.HtmlProperties.PostData = postdata;

                var docProvider = GetDocumentDataProvider();
                byte[] html;
                var overriddenPrivileges = new List<DocumentPrivilege> { DocumentPrivilege.VIEW, DocumentPrivilege.MODIFY_FORM_FILL };
                // Override security here for the users rights, document type rights should not matter, they are viewing the template here
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(overriddenPrivileges))
                {
                    // Rendering happens inside the override scope; once the using blocks end, the
                    // override is disposed and normal checks return.
                    using (PageData pageData = docProvider.GetPage(templateRendition, 0, properties))
                    {
                        using (Stream dataStream = pageData.Stream)
                        {
                            // The buffer is sized from the stream length, and the (int) cast
                            // limits a page to the int range.
                            html = new byte[dataStream.Length];
                            dataStream.Read(html, 0, (int)dataStream.Length);
                        }
                    }
                }

                SoaResponse.AddParameter("html", Convert.ToBase64String(html));
                SoaResponse.AddParameter("form", _eformSerializer.CreateElement(eform, Session));
            }
            else
            {
                // The bare template is rendered with no post data, no keyset and no privilege
                // override, unlike the defaultValues branch.
                GetPageProperties properties = new GetPageProperties();
                properties.TargetEFormDocumentType = docType;
                using (Stream htmlStream = GetDocumentDataProvider().GetPage(templateRendition, 0, properties).Stream)
                {
                    byte[] html = new byte[htmlStream.Length];
                    htmlStream.Read(html, 0, html.Length);
                    SoaResponse.AddParameter("html", Convert.ToBase64String(html));
                    SoaResponse.AddParameter("form", _eformSerializer.CreateElement(eform, Session));
                }
            }
        }

        /// <summary>
        /// True when there is no document type or when its file type is the virtual electronic form
        /// file type.
        /// </summary>
        private bool SkipIfNewFormOrVirtualElectronicForm(DocumentType doctype)
        {
            return doctype == null || doctype.FileTypeID == FileType.VIRTUAL_ELECTRONIC_FORM_FILE_TYPE;
        }

        /// <summary>
        /// Opens an existing document for form filling: it resolves the rendition from the IDs,
        /// tries to take a form-fill lock, and returns the HTML, whether the lock was taken, the
        /// rendition ID actually used and a file extension.
        /// </summary>
        [ServiceMethod("GetDocument")]
        [ServiceParameter("documentid", true, ServiceParameterDirection.IN)]
        [ServiceParameter("revisionId", false, ServiceParameterDirection.IN)]
        [ServiceParameter("renditionId", false, ServiceParameterDirection.IN)]
        [ServiceParameter("forceReadOnly", false, ServiceParameterDirection.IN)]
        [ServiceParameter("html", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("lockAcquired", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("renditionId", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("extension", true, ServiceParameterDirection.OUT)]
        [RequiredLicense(ServerProductCode.MeldanixCanvasAppServicesConcurrent)]
        private void GetDocument()
        {
            // All three IDs default to -1 when absent, and GetRenditionFromIds resolves the
            // rendition from whichever are given.
            var docId = GetRequestProperty("documentId", -1L);
            var revId = GetRequestProperty("revisionId", -1L);
            var rendId = GetRequestProperty("renditionId", -1L);

            // This allows for client shallow copies of the document/revisionNum/rendtionId
            var rendition = DocumentHelper.GetRenditionFromIds(Session, docId, revId, rendId, false, false);

            var ext = rendition.FileExtension;
            // An xml extension is reported to the client as tmp; only the returned extension
            // changes, not the rendition.
            if (String.Equals(ext, Meldanix.Common.Core.ExtensionString.xml, StringComparison.OrdinalIgnoreCase))
            {
                ext = Meldanix.Common.Core.ExtensionString.tmp;
            }
            var forceReadOnly = GetRequestProperty("forceReadOnly", false);
            bool lockAcquired;
            // Whether the HTML is editable depends on the lock: lockAcquired false means the
            // returned HTML is read-only.
            var html = lockAndGetHtmlForDocument(rendition, forceReadOnly, out lockAcquired);
            SoaResponse.AddParameter("html", Convert.ToBase64String(html));
            SoaResponse.AddParameter("lockAcquired", lockAcquired);
            SoaResponse.AddParameter("renditionId", rendition.ID);
            SoaResponse.AddParameter("extension", ext);
        }

        /// <summary>
        /// Stores a new document from filled-in post data for an electronic form template. If any
        /// keyword values are invalid, it returns the template re-rendered with the posted data
        /// plus the invalid list and stores nothing; otherwise it returns the new docid and, if the
        /// document type asks for it, a prompt.
        /// </summary>
        [ServiceMethod("CreateForm")]
        [ServiceParameter("postdata", true, ServiceParameterDirection.IN)]
        [ServiceParameter("templateid", true, ServiceParameterDirection.IN)]
        [ServiceParameter("prompt", false, ServiceParameterDirection.OUT)]
        [ServiceParameter("html", false, ServiceParameterDirection.OUT)]
        [ServiceParameter("invalidkeywords", false, ServiceParameterDirection.OUT)]
        [ServiceParameter("docid", false, ServiceParameterDirection.OUT)]
        [RequiredLicense(ServerProductCode.MeldanixCanvasAppServicesConcurrent)]
        private void CreateForm()
        {
            var templateid = Convert.ToInt64(SoaRequest["templateid"]);
            var postdata = PostData.FromElementList(SoaRequest.Parameters.AccessList("postdata"));
            var eform = ElectronicForm.GetElectronicForms(Session).Find(templateid);
            // The document type comes from the form, and both its file type and its
            // PromptCreateNewElectronicForm option decide how the new document is stored below.
            var dt = DocumentType.GetDocumentTypes(Session).Find(eform.DocumentTypeID);
            var invalidkeywords = PostDataUtility.FindInvalidKeywords(postdata, new FormFillerContext(Session));
            if (invalidkeywords.Count > 0)
            {
                byte[] html = null;
                // The reparse keeps what the user typed, so the client can show the form again
                // with the invalid keywords marked.
                ReparseForm(eform, postdata, out html);
                SoaResponse.AddParameter("html", Convert.ToBase64String(html));
                SoaResponse.AddParameter("invalidkeywords", invalidkeywords);
            }
            else
            {
                StorageProvider sp = new StorageProvider(Session);
                DocumentStorageProperties properties = new DocumentStorageProperties();
                properties.DocumentProperties.DocumentType = dt;
                // The document type's own file type is kept only when it is the new-form or the
                // virtual electronic form file type; any other type is stored as
                // NEW_FORM_FILE_TYPE instead.
                if (dt.FileTypeID == FileType.NEW_FORM_FILE_TYPE || dt.FileTypeID == FileType.VIRTUAL_ELECTRONIC_FORM_FILE_TYPE)
                {
                    properties.SystemProperties.FileType = dt.FileType;
                }
                else
                {
                    properties.SystemProperties.FileType = FileType.FromID(Session.DataSourceName, FileType.NEW_FORM_FILE_TYPE);
                }
                // The page built from the post data is disposed as soon as the store call returns;
                // the new document's ID is the docid output.
                using (PageData pagedata = PostDataExtensions.CreatePageData(postdata, Session.DataSourceName))
                {
                    var document = sp.StoreNewDocument(pagedata, properties);
                    SoaResponse.AddParameter("docid", document.ID);
                }
                // The prompt is only added after a successful store; the text, "Question" image
                // and "YesNo" buttons are handed to the client to display.
                if (dt.Options.PromptCreateNewElectronicForm)
                {
                    Prompt promptservice = new Prompt();
                    promptservice.Text = Localization.Strings.GetString("STR_RC_ASKNEWFORM");
                    promptservice.Image = "Question";
                    promptservice.Buttons = "YesNo";
                    SoaResponse.AddParameter("prompt", promptservice);
                }
            }
        }

        /// <summary>
        /// The overloads differ only in where the document type and rendition come from: a form
        /// supplies both, a bare rendition passes a null document type, and both end in the
        /// three-argument version.
        /// </summary>
        private void ReparseForm(ElectronicForm form, PostData postdata, out byte[] html)
        {
            ReparseForm(DocumentType.GetDocumentTypes(Session).Find(form.DocumentTypeID), form.TemplateRendition, postdata, out html);
        }

        private void ReparseForm(Rendition rend, PostData postdata, out byte[] html)
        {
            ReparseForm(null, rend, postdata, out html);
        }

        /// <summary>
        /// Renders the rendition with the posted data merged in and IsDisplayBadEformParsing set,
        /// returning the page bytes through html.
        /// </summary>
        private void ReparseForm(DocumentType doctype, Rendition rend, PostData postdata, out byte[] html)
        {
            DocumentDataProvider provider = GetDocumentDataProvider();
            GetPageProperties properties = new GetPageProperties();
            properties.TargetEFormDocumentType = doctype;
            properties.HtmlProperties.PostData = postdata;
            properties.HtmlProperties.IsDisplayBadEformParsing = true;
            using (PageData pagedata = provider.GetPage(rend, 0, properties))
            using (Stream htmldatastream = pagedata.Stream)
            {
                html = new byte[htmldatastream.Length];
                htmldatastream.Read(html, 0, (int)htmldatastream.Length);
            }
        }

        /// <summary>
        /// Saves a filled-in form onto an existing document. It checks the session's form-fill
        /// lock, validates the posted keywords, stores a new revision or overwrites the document
        /// depending on whether the document type is revisable, re-renders the saved rendition and
        /// evicts the document from the item cache.
        /// </summary>
        [ServiceMethod("SaveForm")]
        [ServiceParameter("postdata", true, ServiceParameterDirection.IN)]
        [ServiceParameter("documentid", true, ServiceParameterDirection.IN)]
        [ServiceParameter("fileTypeId", true, ServiceParameterDirection.IN)]
        [ServiceParameter("comments", false, ServiceParameterDirection.IN)]
        [ServiceParameter("html", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("invalidkeywords", false, ServiceParameterDirection.OUT)]
        [ServiceParameter("revisionId", false, ServiceParameterDirection.OUT)]
        [RequiredLicense(ServerProductCode.MeldanixCanvasAppServicesConcurrent)]
        private void SaveForm()
        {
            var documentid = Convert.ToInt64(SoaRequest["documentid"]);
            Document document = DocumentHelper.GetDocument(Session, documentid, false, false);
            LockableItem currentLock;
            // Saving requires this session's own form-fill lock, which GetDocument takes. A
            // non-null currentLock with a non-User status means someone else holds it; a null
            // currentLock means there is no lock at all.
            if (!CheckDocumentIsLockedByUser(Session, document, out currentLock))
            {
                if (currentLock != null)
                {
                    throw new NotSupportedException("Cannot save a document locked by another user.");
                }
                throw new NotSupportedException("Your session does not currently have a lock on this document. Please close the document and try again.");
            }
            // fileTypeId sets the file type stored and also picks which rendition of the latest
            // revision is rendered after the save.
            var filetypeid = Convert.ToInt64(SoaRequest["fileTypeId"]);
            var filetype = FileType.FromID(Session.DataSourceName, filetypeid);
            var postdata = PostData.FromElementList(SoaRequest.Parameters.AccessList("postdata"));
            var comment = GetRequestProperty("comments", String.Empty);

            //Validation of metadata
            var invalidkeywords = PostDataUtility.FindInvalidKeywords(postdata, new FormFillerContext(Session));
            // On invalid keywords nothing is stored and no revisionId is returned; the latest
            // revision's default rendition is re-rendered with the posted data instead.
            if (invalidkeywords.Count > 0)
            {
                byte[] html = null;
                ReparseForm(document.DefaultRenditionOfLatestRevision, postdata, out html);
                SoaResponse.AddParameter("html", Convert.ToBase64String(html));
                SoaResponse.AddParameter("invalidkeywords", invalidkeywords);
            }
            else
            {
                // The page data is built against the existing document and is disposed after
                // either store path finishes.
                using (PageData pagedata = PostDataExtensions.CreatePageData(postdata, Session.DataSourceName, document))
                {
                    StorageProvider sp = new StorageProvider(Session);
                    // Revisable document types keep history through a new revision; any other type
                    // is overwritten in place.
                    if (document.DocumentType.Options.Revisable)
                    {
                        DocumentStorageProperties properties = new DocumentStorageProperties();
                        properties.DocumentProperties.Document = document;
                        // An empty or missing comment leaves the revision's Comment unset rather
                        // than storing an empty string.
                        if (!String.IsNullOrEmpty(comment))
                        {
                            properties.DocumentProperties.Comment = comment;
                        }
                        properties.SystemProperties.FileType = filetype;

                        // The override is held in a variable so the finally block can dispose it
                        // even if StoreRevision throws; a user without the privilege gets no
                        // override and the store runs under the normal checks.
                        IDisposable override_ = null;
                        try
                        {
                            // if user has privs on this document type to edit metadata
                            if (User.GetDocumentTypePrivileges(Session, DocumentPrivilege.MODIFY_METADATA, document))
                            {
                                // let them edit metadata on this save form.
                                override_ = Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.MODIFY_METADATA);
                            }
                            var revision = sp.StoreRevision(pagedata, properties);
                            SoaResponse.AddParameter("revisionId", revision.ID);
                        }
                        finally
                        {
                            if (override_ != null) { override_.Dispose(); }
                        }
                    }
                    else
                    {
                        DocumentStorageProperties properties = new DocumentStorageProperties();
                        properties.DocumentProperties.Document = document;
                        properties.DocumentProperties.DocumentType = document.DocumentType;
                        properties.SystemProperties.FileType = filetype;
                        // The overwrite call takes a PageDataList, so the single page is wrapped,
                        // and the list is disposed after the store.
                        using (PageDataList pagedatalist = new PageDataList(pagedata))
                        {
                            // Same pattern as the revision branch, but keyed on MODIFY for this
                            // document.
                            IDisposable override_ = null;
                            try
                            {
                                // if user has privs on this document type to overwrite this document
                                if (User.GetDocumentTypePrivileges(Session, DocumentPrivilege.MODIFY, document))
                                {
                                    // let them edit overwrite on this save form.
                                    override_ = Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.MODIFY);
                                }
                                sp.StoreDocumentOverwrite(pagedatalist, properties);
                            }
                            finally
                            {
                                if (override_ != null) { override_.Dispose(); }
                            }
                        }
                    }
                }
                // The re-render is done with VIEW checks overridden, and readOnly false, so the
                // user gets editable HTML of what was just saved.
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.VIEW))
                {
                    // Renditions is indexed by the requested file type ID, so the rendition of the
                    // saved file type is the one rendered.
                    var html = getHtmlForDocument(document.LatestRevision.Renditions[filetypeid], false);
                    SoaResponse.AddParameter("html", Convert.ToBase64String(html));
                }
                // The document is evicted from the item cache after the save, so later reads in
                // the session load it again.
                ItemCacher.RemoveDocument(Session, document.ID);
            }
        }

        /// <summary>
        /// Builds a FormFill lockable item for the document and asks the lock manager whether it is
        /// locked. It returns true only when it is locked with LockStatus User; the &amp;&amp;
        /// short-circuits, so LockStatus is read only when IsLocked reports a lock.
        /// </summary>
        private static bool CheckDocumentIsLockedByUser(Session session, Core.Document document, out LockableItem currentLock)
        {
            var con = new LockManager(session);
            var lockItem = new LockableItem(session, document);
            lockItem.LockType = Meldanix.Common.Core.LockType.FormFill;
            return con.IsLocked(lockItem, out currentLock) && currentLock.LockStatus == Meldanix.Common.Core.LockStatus.User;
        }

        /// <summary>
        /// The ProcessKeysetInternal overloads only change where the rendition and document type
        /// come from: a form supplies its template rendition and document type, a bare rendition
        /// passes null for the document type and the data instance ID, and both end in the
        /// seven-argument version.
        /// </summary>
        private void ProcessKeysetInternal(ElectronicForm form, long keysetid, long keysetInstanceID, string keysetDataInstanceID, PostData postdata, out byte[] html)
        {
            var doctype = DocumentType.GetDocumentTypes(Session).Find(form.DocumentTypeID);
            ProcessKeysetInternal(form.TemplateRendition, doctype, keysetid, keysetInstanceID, keysetDataInstanceID, postdata, out html);
        }

        private void ProcessKeysetInternal(Rendition rend, long keysetid, long keysetInstanceID, PostData postdata, out byte[] html)
        {
            ProcessKeysetInternal(rend, null, keysetid, keysetInstanceID, null, postdata, out html);
        }

        /// <summary>
        /// Renders the rendition with keyset expansion turned on: AutoFillKeywords set,
        /// RemoveBlanks and RemoveDuplicates off, and the given record instance. The data instance
        /// ID is passed on only when non-empty; the bytes are returned through html.
        /// </summary>
        private void ProcessKeysetInternal(Rendition rend, DocumentType docType, long keysetid, long keysetInstanceID, string keysetDataInstanceID, PostData postdata, out byte[] html)
        {
            DocumentDataProvider provider = GetDocumentDataProvider();
            GetPageProperties properties = new GetPageProperties();
            properties.TargetEFormDocumentType = docType;

            properties.KeysetExpansionProperties.KeysetID = keysetid;
            properties.KeysetExpansionProperties.KeysetRecordInstance = keysetInstanceID;
            properties.KeysetExpansionProperties.AutoFillKeywords = true;
            properties.KeysetExpansionProperties.RemoveBlanks = false;
            properties.KeysetExpansionProperties.RemoveDuplicates = false;
            if (StringUtils.IsNotNullOrEmpty(keysetDataInstanceID))
            {
                properties.KeysetExpansionProperties.KeysetDataInstanceID = keysetDataInstanceID.ToString();
            }
            properties.HtmlProperties.PostData = postdata;
            using (PageData pagedata = provider.GetPage(rend, 0, properties))
            using (Stream htmldatastream = pagedata.Stream)
            {
                html = new byte[htmldatastream.Length];
                htmldatastream.Read(html, 0, (int)htmldatastream.Length);
            }
        }

        /// <summary>
        /// Re-renders an electronic form template with keyset auto-fill applied to the posted data.
        /// Invalid keywords are reported, but unlike CreateForm and SaveForm the HTML is still
        /// rendered and returned.
        /// </summary>
        [ServiceMethod("ProcessKeyset")]
        [ServiceParameter("postdata", true, ServiceParameterDirection.IN)]
        [ServiceParameter("keysetid", true, ServiceParameterDirection.IN)]
        [ServiceParameter("keysetInstanceID", true, ServiceParameterDirection.IN)]
        [ServiceParameter("keysetDataInstanceID", false, ServiceParameterDirection.IN)]
        [ServiceParameter("templateid", true, ServiceParameterDirection.IN)]
        [ServiceParameter("html", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("invalidkeywords", false, ServiceParameterDirection.OUT)]
        [RequiredLicense(ServerProductCode.MeldanixCanvasAppServicesConcurrent)]
        private void ProcessKeyset()
        {
            var postdata = PostData.FromElementList(SoaRequest.Parameters.AccessList("postdata"));
            var templateid = Convert.ToInt64(SoaRequest["templateid"]);
            var keysetid = Convert.ToInt64(SoaRequest["keysetid"]);
            var keysetInstanceID = GetRequestProperty("keysetInstanceID", 0L);
            var keysetDataInstanceID = GetRequestProperty("keysetDataInstanceID", String.Empty);

            // Validation of metadata
            var invalidkeywords = PostDataUtility.FindInvalidKeywords(postdata, new FormFillerContext(Session));
            if (invalidkeywords.Count > 0)
            {
                SoaResponse.AddParameter("invalidkeywords", invalidkeywords);
            }

            var eform = ElectronicForm.GetElectronicForms(Session).Find(templateid);
            // A keysetid of 0 means the document type's AutofillKeysetID is used instead.
            if (keysetid == 0)
            {
                var dt = DocumentType.FromID(Session.DataSourceName, eform.DocumentTypeID);
                keysetid = dt.AutofillKeysetID;
            }
            byte[] html;
            ProcessKeysetInternal(eform, keysetid, keysetInstanceID, keysetDataInstanceID, postdata, out html);
            SoaResponse.AddParameter("html", Convert.ToBase64String(html));
        }

        /// <summary>
        /// Same as ProcessKeyset, except that templateid is read as a document type ID, not a form
        /// ID, and the form is loaded as that type's revision given by doctype.RevisionID.
        /// </summary>
        [ServiceMethod("ProcessKeysetIgnoreDTRights")]
        [ServiceParameter("postdata", true, ServiceParameterDirection.IN)]
        [ServiceParameter("keysetid", true, ServiceParameterDirection.IN)]
        [ServiceParameter("keysetInstanceID", true, ServiceParameterDirection.IN)]
        [ServiceParameter("keysetDataInstanceID", false, ServiceParameterDirection.IN)]
        [ServiceParameter("templateid", true, ServiceParameterDirection.IN)]
        [ServiceParameter("html", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("invalidkeywords", false, ServiceParameterDirection.OUT)]
        [RequiredLicense(ServerProductCode.MeldanixCanvasAppServicesConcurrent)]
        private void ProcessKeysetIgnoreDTRights()
        {
            var postdata = PostData.FromElementList(SoaRequest.Parameters.AccessList("postdata"));
            var templateid = Convert.ToInt64(SoaRequest["templateid"]);
            var keysetid = Convert.ToInt64(SoaRequest["keysetid"]);
            var keysetInstanceID = GetRequestProperty("keysetInstanceID", 0L);
            var keysetDataInstanceID = GetRequestProperty("keysetDataInstanceID", String.Empty);

            // Validation of metadata
            var invalidkeywords = PostDataUtility.FindInvalidKeywords(postdata, new FormFillerContext(Session));
            if (invalidkeywords.Count > 0)
            {
                SoaResponse.AddParameter("invalidkeywords", invalidkeywords);
            }

            var doctype = DocumentType.FromID(Session.DataSourceName, templateid);
            var eform = ElectronicForm.GetElectronicFormRevision(Session, doctype, 0, doctype.RevisionID, 0);
            // As in ProcessKeyset, 0 falls back to the document type's AutofillKeysetID.
            if (keysetid == 0)
            {
                keysetid = doctype.AutofillKeysetID;
            }

            byte[] html;
            ProcessKeysetInternal(eform, keysetid, keysetInstanceID, keysetDataInstanceID.ToString(), postdata, out html);
            SoaResponse.AddParameter("html", Convert.ToBase64String(html));
        }

        /// <summary>
        /// Runs keyset auto-fill against an existing document, rendering the default rendition of
        /// its latest revision with the posted data. Keyword validation gets the document's type in
        /// its context, and invalid keywords are reported without stopping the render.
        /// </summary>
        [ServiceMethod("ProcessKeysetOnDocument")]
        [ServiceParameter("postdata", true, ServiceParameterDirection.IN)]
        [ServiceParameter("keysetid", true, ServiceParameterDirection.IN)]
        [ServiceParameter("keysetInstanceID", true, ServiceParameterDirection.IN)]
        [ServiceParameter("keysetDataInstanceID", false, ServiceParameterDirection.IN)]
        [ServiceParameter("documentid", true, ServiceParameterDirection.IN)]
        [ServiceParameter("html", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("invalidkeywords", false, ServiceParameterDirection.OUT)]
        [RequiredLicense(ServerProductCode.MeldanixCanvasAppServicesConcurrent)]
        private void ProcessKeysetOnDocument()
        {
            var postdata = PostData.FromElementList(SoaRequest.Parameters.AccessList("postdata"));
            var keysetid = Convert.ToInt64(SoaRequest["keysetid"]);
            var keysetInstanceID = GetRequestProperty("keysetInstanceID", 0L);
            var keysetDataInstanceID = GetRequestProperty("keysetDataInstanceID", String.Empty);
            var documentid = GetRequestProperty("documentid", -1L);

            var doc = DocumentHelper.GetDocument(Session, documentid, false, false);
            var rend = doc.DefaultRenditionOfLatestRevision;

            var invalidkeywords = PostDataUtility.FindInvalidKeywords(postdata, new FormFillerContext(Session) { DocumentType = rend.Document.DocumentType });
            if (invalidkeywords.Count > 0)
            {
                SoaResponse.AddParameter("invalidkeywords", invalidkeywords);
            }

            // 0 falls back to the AutofillKeysetID of the document's own type.
            if (keysetid == 0)
            {
                keysetid = rend.Document.DocumentType.AutofillKeysetID;
            }

            byte[] html;
            // The two calls differ only in whether the data instance ID is passed; both pass a
            // null document type.
            if (StringUtils.IsNotNullOrEmpty(keysetDataInstanceID))
            {
                ProcessKeysetInternal(rend, null, keysetid, keysetInstanceID, keysetDataInstanceID.ToString(), postdata, out html);
            }
            else
            {
                ProcessKeysetInternal(rend, keysetid, keysetInstanceID, postdata, out html);
            }
            SoaResponse.AddParameter("html", Convert.ToBase64String(html));
        }

        /// <summary>
        /// Reports the primary keyword value the user entered for one keyset instance and whether
        /// more than one keyset data row matches it. The document type comes from documentID if
        /// given, otherwise from templateID; with neither it throws ArgumentException.
        /// </summary>
        [ServiceMethod("HasCollisionKeysetOnDocument")]
        [ServiceParameter("postdata", true, ServiceParameterDirection.IN)]
        [ServiceParameter("keysetID", true, ServiceParameterDirection.IN)]
        [ServiceParameter("keysetInstanceID", true, ServiceParameterDirection.IN)]
        [ServiceParameter("documentID", false, ServiceParameterDirection.IN)]
        [ServiceParameter("templateID", false, ServiceParameterDirection.IN)]
        [ServiceParameter("primaryKeywordValue", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("hasDuplicates", true, ServiceParameterDirection.OUT)]
        [RequiredLicense(ServerProductCode.MeldanixCanvasAppServicesConcurrent)]
        private void HasCollisionKeysetOnDocument()
        {
            var postdata = PostData.FromElementList(SoaRequest.Parameters.AccessList("postdata"));
            var keysetid = Convert.ToInt64(SoaRequest["keysetID"]);
            var keysetInstanceID = Convert.ToInt64(SoaRequest["keysetInstanceID"]);
            var documentid = GetRequestProperty("documentID", -1L);
            var templateId = GetRequestProperty("templateID", -1L);

            DocumentType doctype = null;
            // documentID takes precedence; templateID is only used when documentID is absent and
            // keeps its default of -1.
            if (documentid != -1)
            {
                doctype = Document.FromID(Session, documentid).DocumentType;
            }
            else if (templateId != -1)
            {
                var eform = ElectronicForm.GetElectronicForms(Session).Find(templateId);
                doctype = DocumentType.FromID(Session, eform.DocumentTypeID);
            }
            else
            {
                throw new ArgumentException("Expected documentID or templateID service parameters.");
            }
            // 0 falls back to the document type's AutofillKeysetID.
            if (keysetid == 0)
            {
                keysetid = doctype.AutofillKeysetID;
            }
            var records = new KeywordRecordList();
            // The posted fields are parsed into keyword records for this document type, and the
            // records list is filled in place.
            HTMLServices.GetKeywordRecordsFromPostData(Session, postdata, doctype, null, records);

            var keyset = Keyset.GetKeysets(Session.DataSourceName).Find(keysetid);
            var keywords = records.Keywords.GetKeywordsOfType(keyset.PrimaryKeywordTypeID);
            //Minus 1 because keysetInstanceID is one-based
            var indexOfPrimaryKeyword = Math.Max(0, (int)(keysetInstanceID - 1));
            // Example: instance 1 reads index 0 and instance 3 reads index 2, while 0 or a
            // negative value is raised to 0 by Math.Max. An instance past the end, say 3 when only
            // two primary keywords were posted, throws InvalidOperationException.
            if (indexOfPrimaryKeyword < keywords.Count)
            {
                string keywordValue = keywords[indexOfPrimaryKeyword].NormalizedString;

                // The normalized value is searched in the keyset's data; one match is normal and
                // only two or more count as duplicates. Count() enumerates every match.
                bool hasDuplicates = keyset.FindData(Session, keywordValue).Count() > 1;
                SoaResponse.AddParameter("hasDuplicates", hasDuplicates);
                SoaResponse.AddParameter("primaryKeywordValue", keywordValue);
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Tries to take a form-fill lock only when the rendition belongs to the latest revision,
        /// the user holds MODIFY on the document and read-only was not forced; in every other case
        /// lockAcquired stays false and read-only HTML is returned.
        /// </summary>
        private byte[] lockAndGetHtmlForDocument(Meldanix.Core.Rendition rendition, bool forceReadOnly, out bool lockAcquired)
        {
            lockAcquired = false;
            if (rendition.RevisionID == rendition.Document.LatestRevisionID
                && User.GetDocumentTypePrivileges(Session, DocumentPrivilege.MODIFY, rendition.Document)
                && !forceReadOnly)
            {
                DocumentLockStatus status;
                // The lock counts as acquired if TryLock succeeds or reports an existing lock.
                lockAcquired = rendition.Document.TryLock(LockTypes.Formfill, out status) || (status.Status == DocumentLock.ExistingLock);
                // A failed attempt still counts when the status shows a persistent lock held by
                // this same user, for example one left from an earlier session of theirs.
                if (!lockAcquired && status.UserWithLock != null && status.PersistentLock != null && status.UserWithLock.ID == Session.User.ID)
                    lockAcquired = true;
            }

            // Editability follows the lock: without it the HTML is rendered read-only.
            return getHtmlForDocument(rendition, !lockAcquired);
        }

        /// <summary>
        /// Renders page 0 of the rendition, carrying the document's institution and the read-only
        /// flag, and copies the whole stream into one byte array.
        /// </summary>
        private byte[] getHtmlForDocument(Meldanix.Core.Rendition rendition, bool readOnlyHtml)
        {
            GetPageProperties properties = new GetPageProperties();
            properties.HtmlProperties.ReadOnlyHTML = readOnlyHtml;
            properties.HtmlProperties.InstitutionID = rendition.Document.Institution;
            using (PageData pdata = GetDocumentDataProvider().GetPage(rendition, 0, properties))
            using (Stream hstream = pdata.Stream)
            {
                var overallhtml = new byte[hstream.Length];
                hstream.Read(overallhtml, 0, overallhtml.Length);
                return overallhtml;
            }
        }

        /// <summary>
        /// A new provider bound to the current Session is created for each render; nothing is
        /// cached between calls.
        /// </summary>
        private DocumentDataProvider GetDocumentDataProvider()
        {
            return new DocumentDataProvider(Session);
        }
    }
}
