/*
 * Builds OfficeDocument descriptions for Office clients from stored documents or from templates,
 * using the session that Initialize stores. Each description gets the rendition's extension and
 * file type (read under a temporary ViewRendition override), composite parent and child info, a
 * generated storage path, and a lock and read-only state. For the latest revision of a writable
 * document type, that state comes from a check-out attempt. The addOfficeDocument methods
 * serialize the result to XML with DataContractSerializer and append it to a caller's ElementList.
 * IsOBALicensed separately reports whether the session's data source licenses any of three Office
 * product codes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Office.Services.Office
{
    public class OfficeModule : Module
    {
        /// <summary>
        /// Set only by Initialize, which the constructor calls. Every instance method reads
        /// security overrides and document and type lookups from this session.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Returns the Core Session associated with a integration session.
        /// </summary>
        /// <remarks>
        /// Session does not contain the License Manager.
        /// </remarks>
        public Session NetSession
        {
            get { return _session; }
        }

        /// <summary>
        /// Initializes the Office module.
        /// </summary>
        /// <param name="session">The OnBase session.</param>
        public OfficeModule(Session session)
        {
            Initialize(session);
        }

        /// <summary>
        /// Initializes the Office module.
        /// </summary>
        /// <param name="session">The OnBase session.</param>
        public override void Initialize(Session session)
        {
            // Calling Initialize again replaces the session that later calls use. This field is
            // the module's only instance state, so nothing else needs resetting.
            _session = session;
        }

        /// <summary>
        /// Checked in this order by IsOBALicensed. Any one licensed code is enough.
        /// </summary>
        private static List<ClientProductCode> ObaClientLicenses = new List<ClientProductCode>()
        {
            ClientProductCode.OfficeIntegration,
            ClientProductCode.OfficeLite,
            ClientProductCode.OfficeLite2012
        };

        /// <summary>
        /// Returns true as soon as one code in ObaClientLicenses is licensed for the session, and
        /// false if none is. For example, with only OfficeLite licensed, the first check fails, the
        /// second succeeds, and the loop stops.
        /// </summary>
        public static bool IsOBALicensed(Session session)
        {
            bool IsLicensed = false;

            // The license manager is looked up by the session's data source name, so the answer is
            // per data source.
            LicenseManager manager = LicenseManager.GetLicenseManager(session.DataSourceName);

            foreach (ClientProductCode productCode in ObaClientLicenses)
            {
                if (manager.IsProductLicensed(session, productCode))
                {
                    IsLicensed = true;
                    // Stops at the first licensed code; the remaining codes are not queried.
                    break;
                }
            }

            return IsLicensed;
        }

        /// <summary>
        /// Loads the document by ID and describes its latest revision and that revision's default
        /// rendition. It passes false for doNotLockDocument, so a check-out is attempted unless the
        /// document type is read-only.
        /// </summary>
        internal void addOfficeDocument(long docID, ref ElementList elementList)
        {
            Document doc = Document.FromID(_session, docID);
            ISecurityOverride security = _session.Security;
            OfficeDocument officedoc;

            // View is overridden so that building the description does not fail on a view
            // privilege the user may lack; the check-out attempt still uses the user's own rights.
            using (security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> 
                { 
                    DocumentPrivilege.View
                }))
            {
                officedoc = OfficeDocumentFromDocument(doc, doc.LatestRevisionID, doc.DefaultRenditionOfLatestRevision.ID, false);
            }

            // The serialized XML becomes one new element in the caller's list.
            SerializeAndAddToElementList(officedoc, ref elementList);
        }

        /// <summary>
        /// Same flow as the ID overload, but Update is overridden as well as View. The composite is
        /// passed through so retrieveCompositeDocumentInfo does not reload it by ID.
        /// </summary>
        internal void addOfficeDocument(OfficeCompositeDocument officeCompositeDocument, ref ElementList elementList)
        {
            Document doc = officeCompositeDocument.Document;
            ISecurityOverride security = _session.Security;
            OfficeDocument officedoc;

            using (security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                {
                    DocumentPrivilege.View,
                    DocumentPrivilege.Update
                }))
            {
                officedoc = OfficeDocumentFromDocument(doc, doc.LatestRevisionID, doc.DefaultRenditionOfLatestRevision.ID, officeCompositeDocument, false);
            }

            SerializeAndAddToElementList(officedoc, ref elementList);
        }

        /// <summary>
        /// Passes a null composite, which makes retrieveCompositeDocumentInfo look the composite up
        /// by the document ID.
        /// </summary>
        internal OfficeDocument OfficeDocumentFromDocument(Document document,
            long revisionID,
            long renditionID,
            bool doNotLockDocument = false)
        {
            return OfficeDocumentFromDocument(document, revisionID, renditionID, null, doNotLockDocument);
        }

        internal OfficeDocument OfficeDocumentFromDocument(Document document,
            long revisionID,
            long renditionID, 
            OfficeCompositeDocument officeCompositeDocument, 
            bool doNotLockDocument = false)
        {
            // A null document yields this empty instance with its default values rather than an
            // exception.
            OfficeDocument officedocument = new OfficeDocument();

            if (document != null)
            {
                officedocument.DecoratedName = document.DecoratedName;
                officedocument.DocID = document.ID;
                officedocument.Name = document.Name;

                // The ViewRendition override lasts only while the extension and file type are
                // read; disposing it ends the override.
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewRendition))
                { 
                    officedocument.Extension = document.Revisions[revisionID].Renditions[renditionID].FileExtension;
                    officedocument.FileTypeID = document.Revisions[revisionID].Renditions[renditionID].FileType.ID;
                }

                officedocument.DocTypeID = document.DocumentTypeID;
                officedocument.RevisionId = revisionID;
                officedocument.RenditionId = renditionID;
                officedocument.LatestRevisionId = document.LatestRevisionID;
                // Loaded for its Options.ReadOnly flag, which chooses the locking branch below.
                DocumentType doctype = DocumentType.FromID(_session, document.DocumentTypeID);
                officedocument.CompositeDocument = retrieveCompositeDocumentInfo(officeCompositeDocument, officedocument.DocID);

                // generatePath reads DocID, RevisionId, the revision fields and CompositeDocument,
                // so it must run after all of them are assigned.
                officedocument.StoragePath = generatePath(officedocument);

                bool isCheckedOut = false;
                bool showCheckoutMessage = false;
                string checkedOutUsername = string.Empty;

                // A check-out is attempted only for the latest revision, when locking is allowed
                // and the type is writable. For example, an older revision with doNotLockDocument
                // false and a writable type skips the first three branches and lands in the last
                // one, becoming read-only.
                if (revisionID == document.LatestRevisionID &&
                    !doNotLockDocument &&
                    !doctype.Options.ReadOnly)
                {
                    // Utility.DocumentCheckOut fills the three ref values. The document is
                    // editable only when isCheckedOut comes back true; otherwise LockUserName
                    // carries whatever user name the call returned.
                    Utility.DocumentCheckOut(_session, document, ref isCheckedOut, ref showCheckoutMessage, ref checkedOutUsername);

                    officedocument.ReadOnly = (isCheckedOut) ? false : true;
                    officedocument.Locked = isCheckedOut;
                    officedocument.LockUserName = checkedOutUsername;
                }
                else if (doNotLockDocument)
                {
                    // With doNotLockDocument true, this branch wins even for a read-only type, so
                    // DocTypeReadOnly is not set in that case.
                    officedocument.Locked = false;
                    officedocument.ReadOnly = false;
                    officedocument.LockUserName = string.Empty;
                }
                else if (doctype.Options.ReadOnly)
                {
                    // A read-only type is reported through Optional.DocTypeReadOnly, while
                    // ReadOnly itself stays false.
                    officedocument.Optional.DocTypeReadOnly = true;
                    officedocument.ReadOnly = false;
                    officedocument.Locked = false;
                    officedocument.LockUserName = string.Empty;
                }
                else
                {
                    // Reached for a non-latest revision: it is shown read-only and is never
                    // checked out.
                    officedocument.ReadOnly = true;
                    officedocument.Locked = false;
                    officedocument.LockUserName = string.Empty;
                }
            }

            return officedocument;
        }

        /// <summary>
        /// Describes a new, unsaved document based on template metadata. No check-out is attempted,
        /// and the result is always unlocked and editable.
        /// </summary>
        public OfficeDocument OfficeDocumentFromTemplate(DocumentTemplate template,
            Document document,
            long revisionID,
            long renditionID)
        {
            OfficeDocument officedocument = new OfficeDocument();

            if (document != null)
            {
                officedocument.SavedToOnBase = false;
                officedocument.DecoratedName = document.DecoratedName;
                // A DocID of -1 (not greater than zero) makes generatePath take its Template
                // branch, keyed by Template.DocumentId.
                officedocument.DocID = -1;
                officedocument.Name = document.Name;

                using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewRendition))
                {
                    officedocument.Extension = document.Revisions[revisionID].Renditions[renditionID].FileExtension;
                    officedocument.FileTypeID = document.Revisions[revisionID].Renditions[renditionID].FileType.ID;
                }

                officedocument.DocTypeID = document.DocumentTypeID;
                officedocument.RevisionId = revisionID;
                officedocument.RenditionId = renditionID;
                officedocument.LatestRevisionId = document.LatestRevisionID;
                
                officedocument.Optional.Template.ID = template.ID;
                officedocument.Optional.Template.Name = template.Name;
                officedocument.Optional.Template.DefaultDocTypeId = template.DefaultDocumentTypeId;
                officedocument.Optional.Template.DocumentId = template.TemplateDocumentId;
                officedocument.Optional.Template.OnlyDefaultDocType = template.OnlyDefaultDocType;

                officedocument.StoragePath = generatePath(officedocument);
                
                officedocument.Locked = false;
                officedocument.ReadOnly = false;
                officedocument.LockUserName = string.Empty;
            }

            return officedocument;
        }

        /// <summary>
        /// Variant with no DocumentTemplate: the given document serves as the template document
        /// itself. Template.ID and Template.Name are left unset.
        /// </summary>
        public OfficeDocument OfficeDocumentFromTemplate(Document document,
            long revisionID,
            long renditionID,
            long templateDocTypeID,
            bool onlyDefaultDocType)
        {
            OfficeDocument officedocument = new OfficeDocument();

            if (document != null)
            {
                officedocument.SavedToOnBase = false;
                officedocument.DecoratedName = document.DecoratedName;
                officedocument.DocID = -1;
                officedocument.Name = document.Name;

                using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewRendition))
                {
                    officedocument.Extension = document.Revisions[revisionID].Renditions[renditionID].FileExtension;
                    officedocument.FileTypeID = document.Revisions[revisionID].Renditions[renditionID].FileType.ID;
                }

                officedocument.DocTypeID = document.DocumentTypeID;
                officedocument.RevisionId = revisionID;
                officedocument.RenditionId = renditionID;
                officedocument.LatestRevisionId = document.LatestRevisionID;
                
                officedocument.Optional.Template.DefaultDocTypeId = templateDocTypeID;
                officedocument.Optional.Template.DocumentId = document.ID;
                officedocument.Optional.Template.OnlyDefaultDocType = onlyDefaultDocType;

                officedocument.StoragePath = generatePath(officedocument);

                officedocument.Locked = false;
                officedocument.ReadOnly = false;
                officedocument.LockUserName = string.Empty;
            }

            return officedocument;
        }

        /// <summary>
        /// Returns null when no composite is passed and none is found for docID. Children and
        /// parents are listed one level deep only.
        /// </summary>
        internal OfficeCompositeDocumentInfo retrieveCompositeDocumentInfo(OfficeCompositeDocument officeCompositeDocument, long docID)
        {
            if (officeCompositeDocument == null)
            {
                officeCompositeDocument = OfficeCompositeDocument.FromID(_session, docID);
            }

            OfficeCompositeDocumentInfo info = null;

            if (officeCompositeDocument != null)
	        {
                info = new OfficeCompositeDocumentInfo();
                info.ID = docID;
                info.FileName = officeCompositeDocument.FileName;
                info.Children = getChildren(officeCompositeDocument.Children);
                info.Parents = getParents(officeCompositeDocument.DirectParents);
	        }

            return info;
        }

        /// <summary>
        /// Serializes using the declared type T. The initial capacity of 32 is only the builder's
        /// starting size.
        /// </summary>
        internal StringBuilder SerializeObject<T>(T objectToSerialize)
        {
            StringBuilder object2Xml = new StringBuilder(32);

            // Disposing the writer flushes its output into the builder before the builder is
            // returned.
            using (XmlWriter xmlwriter = XmlWriter.Create(object2Xml))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                serializer.WriteObject(xmlwriter, objectToSerialize);
            }

            return object2Xml;
        }

        #region Utility Methods

        /// <summary>
        /// Builds a relative path that starts with a backslash. For example, DocID 123 at its
        /// latest revision with no composite gives "\123\" plus CreateName(20). An unsaved template
        /// document gives "\Template\&lt;template doc id&gt;\&lt;8 chars&gt;\" instead. A
        /// non-latest revision inserts "&lt;revision id&gt;\" before the file name.
        /// </summary>
        private String generatePath(OfficeDocument doc)
        {
            StringBuilder sb = new StringBuilder(@"\");

            if (doc.DocID > 0)
            {
                sb.AppendFormat("{0}{1}", doc.DocID, @"\");
            }
            else
            {
                //'trim' the guid
                string uniqueFolder = Guid.NewGuid().ToString().Substring(0, 8);

                // Each call takes a fresh GUID prefix, so repeated template opens get different
                // folders.
                sb.AppendFormat("{0}{1}{2}{3}{4}{5}", "Template", @"\", doc.Optional.Template.DocumentId, @"\", uniqueFolder, @"\");
            }

            if (!doc.IsLatestRevision)
            {
                sb.AppendFormat("{0}{1}", doc.RevisionId, @"\");
            }

            //if we appended to filename, we should use that here
            if (doc.CompositeDocument != null)
            {
                // A composite document keeps its stored file name instead of a generated one.
                sb.Append(doc.CompositeDocument.FileName);
            }
            else
            {
                sb.Append(doc.CreateName(20));
            }

            return sb.ToString();
        }

        /// <summary>
        /// The element key is the type's short name; for an OfficeDocument, the key is
        /// "OfficeDocument".
        /// </summary>
        private void SerializeAndAddToElementList<T>(T objectToSerialize, ref ElementList elementList)
        {
            StringBuilder xml = SerializeObject(objectToSerialize);

            Element serializedDoc = new Element();
            serializedDoc[typeof(T).Name] = xml.ToString();
            elementList.Add(serializedDoc);
        }

        /// <summary>
        /// Each child entry carries only its ID and file name. Children and Parents are set to
        /// null, so the info does not nest further.
        /// </summary>
        private OfficeCompositeDocumentInfoList getChildren(OfficeCompositeDocumentCollection officeCompositeDocumentCollection)
        {
            OfficeCompositeDocumentInfoList infoList = new OfficeCompositeDocumentInfoList();

            foreach (OfficeCompositeDocument docItem in officeCompositeDocumentCollection)
            {
                OfficeCompositeDocumentInfo info = new OfficeCompositeDocumentInfo();
                info.ID = docItem.ID;
                info.FileName = docItem.FileName;
                info.Children = null;
                info.Parents = null;

                infoList.Add(info);
            }

            return infoList;
        }

        /// <summary>
        /// Builds parent entries the same way getChildren builds child entries, from the
        /// composite's direct parents.
        /// </summary>
        private OfficeCompositeDocumentInfoList getParents(OfficeCompositeDocumentCollection officeCompositeDocumentCollection)
        {
            OfficeCompositeDocumentInfoList infoList = new OfficeCompositeDocumentInfoList();

            foreach (OfficeCompositeDocument docItem in officeCompositeDocumentCollection)
            {
                OfficeCompositeDocumentInfo info = new OfficeCompositeDocumentInfo();
                info.ID = docItem.ID;
                info.FileName = docItem.FileName;
                info.Children = null;
                info.Parents = null;

                infoList.Add(info);
            }

            return infoList;
        }

        #endregion
    }
}
