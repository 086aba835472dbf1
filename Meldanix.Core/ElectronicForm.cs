using System;
using Meldanix.Types;
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Stream = System.IO.Stream;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents an electronic form revision, used when building an electronic form.
    /// </summary>
    /// <remarks>
    /// To use this class, either open the revision <see cref="Document"/> or refer to the
    /// underlying <see cref="ElectronicFormRevision"/> item.  Create an electronic form
    /// <see cref="Document"/> by calling {Document.Create(Session, DocType)).</remarks>
    public class ElectronicForm : IDataIndexedByName, ICoreObjectIndexedByName, IDataIndexedById, ICoreObjectIndexedById, INameLocalized
    {
        private Session _session;
        private Rendition _formRendition;
        private ElectronicFormRevision _revision;

        /// <summary>
        /// One static loader serves all sessions. GetElectronicForms keys the cached result per
        /// session under CacheKey.ElectronicFormList, so one session's filtered list is not shared
        /// with another's.
        /// </summary>
        private static SessionLoader<ElectronicFormList> _eformLoader = new SessionLoader<ElectronicFormList>(loadElectronicForms);

        internal ElectronicForm(Session session, ElectronicFormRevision revision)
        {
            this._session = session;
            this._revision = revision;
        }

        /// <summary>
        /// Do not use, internal testing only
        /// </summary>
        [Obsolete("Do not use", true)]
        public ElectronicForm()
        {
        }

        /// <summary>
        /// Gets the ID of the document.
        /// </summary>
        /// <returns>The ID of the document.</returns>
        /// <remarks>This is the ID of the revision document.</remarks>
        public long DocumentID
        {
            get
            {
                return _revision.DocumentID;
            }
        }

        /// <summary>
        /// Gets the ID of the revision.
        /// </summary>
        /// <returns>The ID of the revision.</returns>
        public long RevisionID
        {
            get
            {
                return _revision.RevisionID;
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <returns>The name.</returns>
        /// <remarks>The actual name will reflect any custom translations.</remarks>
        public string Name
        {
            get
            {
                return _revision.Name;
            }
        }

        /// <summary>
        /// Gets the localized name.
        /// </summary>
        /// <returns>The localized name.</returns>
        /// <remarks>
        /// This will return the <see cref="LocalizedConfigItem">localized name</see>
        /// if it exists; otherwise, it returns the <see cref="Name"/> property.
        /// <para /><b>Note</b> - The <see cref="LocalizedConfigItem">localized config items</see> are
        /// cached for the duration specified by the
        /// <see cref="SystemTimerIntervalGroup.CacheRefreshInterval">Cache Refresh Interval</see>
        /// system configuration value.  Pending updates to a name, as performed through
        /// <see cref="LocalizedDocumentTypes.AddCustomizedNameAndFlush">LocalizedDocumentTypes.AddCustomizedNameAndFlush</see>,
        /// will not be reflected until that interval expires, and this will return the (stale) 
        /// the original value until that happens.
        /// </remarks>
        public string NameLocalized
        {
            get
            {
                // Looked up by document type, not by revision. Every revision of the same type
                // shares one localized name.
                LocalizedConfigItem customName = LocalizedConfigItem.GetLocalizedName(_session.DataSourceName,
                                                                                      ConfigurationItemType.DocumentTypeBase,
                                                                                      this.DocumentTypeID);

                // If no custom name exists, then return the default name
                if(customName == null)
                    return this.Name;

                // Return the name
                return customName.TranslatedValue;
            }
        }

        /// <summary>
        /// Gets the template rendition which includes the filename.
        /// </summary>
        /// <returns>The rendition of the template.</returns>
        /// <remarks>The actual revision rendition can be accessed from the <see cref="ElectronicFormRevision.GetDocument">revision document</see>.</remarks>
        public Rendition TemplateRendition
        {
            get
            {
                // Loaded once per instance and then reused. A newer latest revision of the
                // template document will not show on this instance.
                if (_formRendition == null)
                {
                    // Both overrides are disposed when the using blocks end. They only let the
                    // template be read even when the session user lacks query or export rights on
                    // it.
                    using (_session.Security.OverrideDocumentQuerySecurityChecks())
                    using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Export))
                    {
                        _formRendition = Document.FromID(_session, this.DocumentID).LatestRevision.DefaultRendition;
                    }
                }

                return _formRendition;

            }
        }

        /// <summary>
        /// Gets the template stream.
        /// </summary>
        /// <returns>The template stream.</returns>
        public Stream TemplateStream
        {
            get
            {
                // Only the first page of the rendition is streamed. This throws if the rendition
                // has no pages.
                return PlatterManagement.Factory.GetRetrieval(this._session).GetDocStream(this.TemplateRendition.Pages[0]);
            }
        }

        /// <summary>
        /// Gets the document type ID.
        /// </summary>
        /// <returns>The document type ID.</returns>
        public long DocumentTypeID
        {
            get
            {
                return _revision.DocumentTypeID;
            }
        }

        /// <summary>
        /// Gets the institution ID.
        /// </summary>
        /// <returns>The institution ID.</returns>
        public long InstitutionID
        {
            get
            {
                return _revision.InstitutionID;
            }
        }

        /// <summary>
        /// Gets the Electronic Form revision.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="doc">The doc.</param>
        /// <param name="institutionID">The institution ID.</param>
        /// <returns>The eform.</returns>
        public static ElectronicForm GetElectronicFormRevision(Session session, Document doc, long institutionID)
        {
            return GetElectronicFormRevision(session, doc.DocumentType, institutionID, doc.DocumentTypeRevisionID, doc.ID);
        }

        /// <summary>
        /// Picks the best eform revision based on the specified parameter values.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="docType">The doc type.</param>
        /// <param name="institutionID">The institution ID.</param>
        /// <param name="documentTypeRevision">The document type revision.</param>
        /// <param name="docID">The document ID.</param>
        /// <returns></returns>
        public static ElectronicForm GetElectronicFormRevision(Session session, DocumentType docType, long institutionID, long documentTypeRevision, long docID)
        {
            // The first match in list order wins. A match is either the document type plus its
            // revision, or the exact document ID.
            ElectronicFormRevisionList eFormRevisions = ElectronicFormRevision.GetElectronicFormRevisions(session.DataSourceName);

            bool reviseableByInstit = docType.Options.RevisableByInstitution;

            foreach (ElectronicFormRevision eFormRevision in eFormRevisions)
            {
                if ((eFormRevision.DocumentTypeID == docType.ID && documentTypeRevision == eFormRevision.RevisionID)
                    || eFormRevision.DocumentID == docID)
                {
                    // For types revisable by institution, the revision's institution must equal
                    // institutionID. Otherwise any institution's revision matches.
                    if (!reviseableByInstit || (reviseableByInstit && eFormRevision.InstitutionID == institutionID))
                    {
                        return new ElectronicForm(session, eFormRevision);
                    }
                }
            }

            // Null when no revision matches. Callers must check for it.
            return null;
        }

        internal void SetRevisionItem(ElectronicFormRevision eFormRevision)
        {
            _revision = eFormRevision;
        }

        /// <summary>
        /// Gets the available electronic forms.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <remarks>
        /// This method will honor the institution of the specified session.
        /// <para />If the session user is institutional superuser, all forms (all institutions) are returned.
        /// </remarks>
        /// <returns>The eform list.</returns>
        public static ElectronicFormList GetElectronicForms(Session session)
        {
            return CoreUtility.GetSessionCollection(session, _eformLoader, CacheKey.ElectronicFormList);
        }

        /// <summary>
        /// Builds the session's form list. It keeps one revision per document type and institution,
        /// the one with the highest RevisionID.
        /// </summary>
        private static ElectronicFormList loadElectronicForms(Session session)
        {
            ElectronicFormRevisionList eFormRevisions = ElectronicFormRevision.GetElectronicFormRevisions(session.DataSourceName);

            User user = session.User;
            bool isISU = user.Settings.InstitutionalSuperUser;

            // use dictionary to determine latest revision of eform
            // Key is docType & institution as concat string
            // "{DocumentTypeID}:{InstitutionID}"
            Dictionary<string, ElectronicFormRevision> revisionSelection = new Dictionary<string,ElectronicFormRevision>();

            foreach (ElectronicFormRevision eFormRevision in eFormRevisions)
            {
                // For example, type 12 and institution 3 give the key "12:3". Revisions for other
                // institutions get separate keys and separate list entries.
                string docTypeKey = eFormRevision.DocumentTypeID.ToString() + ":" + eFormRevision.InstitutionID.ToString();
                DocumentType docType = DocumentType.GetDocumentTypes(session).Find(eFormRevision.DocumentTypeID);
                // Revisions whose document type is not visible through
                // DocumentType.GetDocumentTypes(session) are dropped.
                if (docType != null)
                {
                    bool reviseableByInstit = docType.Options.RevisableByInstitution;
                    if (!docType.IsNotElectronicFormCreatable)
                    {
                        // True when the user has institution 0 or the revision belongs to the
                        // user's institution.
                        bool sameInstit = !((user.InstitutionID != 0) && !(eFormRevision.InstitutionID == user.InstitutionID));
                        // A revision is kept if it is from the same institution, if its type is
                        // not revisable by institution, or if the user is an institutional
                        // superuser.
                        if (sameInstit || !reviseableByInstit || isISU)
                        {
                            ElectronicFormRevision current;
                            if (revisionSelection.TryGetValue(docTypeKey, out current))
                            {
                                // Among equal keys, only a strictly higher RevisionID replaces the
                                // current one. On a tie the first revision seen stays.
                                if (eFormRevision.RevisionID > current.RevisionID)
                                    revisionSelection[docTypeKey] = eFormRevision; // newer revision
                            }
                            else
                            {
                                revisionSelection.Add(docTypeKey, eFormRevision);
                            }
                        }
                    }
                }
            }

            // return list of eforms per revision
            ElectronicFormList eFormList = new ElectronicFormList();
            foreach (var eFormPair in revisionSelection)
            {
                ElectronicForm currEForm = new ElectronicForm(session, eFormPair.Value);
                eFormList.Add(currEForm);
            }

            // Sorted by localized name, so the order depends on the translations cached at load
            // time.
            eFormList.SortByNameLocalized();
            return eFormList;
        }

        /// <summary>
        /// Finds the DocType document ID for the eform DocType.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="templateID">The template ID.</param>
        /// <param name="docID">The doc ID.</param>
        public static void FindDocTypeForEForm_IgnoreSecurity(Session session, long templateID, out long docID)
        {
            // Stays 0 when no revision of the type passes the filters.
            docID = 0;
            User user = session.User;
            bool isISU = user.Settings.InstitutionalSuperUser;
            ElectronicFormRevisionList eFormRevisions = ElectronicFormRevision.GetElectronicFormRevisions(session.DataSourceName);
            long recentRevisionID = 0;

            foreach (ElectronicFormRevision eFormRevision in eFormRevisions)
            {
                // Tracks the highest RevisionID that also passes the institution filter. A lower
                // one seen later cannot replace it.
                if (eFormRevision.DocumentTypeID == templateID && eFormRevision.RevisionID > recentRevisionID)
                {
                    DocumentType docType;
                    // The type is looked up by data source, not through the session's type list,
                    // so no session rights apply to this lookup.
                    docType = DocumentType.FromID(session.DataSourceName, templateID);
                    if (docType != null)
                    {
                        bool reviseableByInstit = docType.Options.RevisableByInstitution;
                        // Same institution rule as in loadElectronicForms: a user with institution
                        // 0 matches every institution.
                        bool sameInstit = !((user.InstitutionID != 0) && !(eFormRevision.InstitutionID == user.InstitutionID));
                        if (sameInstit || !reviseableByInstit || isISU)
                        {
                            docID = eFormRevision.DocumentID;
                            recentRevisionID = eFormRevision.RevisionID;
                        }
                    }
                }
            }
        }

        #region IDataIndexedByName Members

        private ElectronicFormRevisionList _revisions;

        /// <summary>
        /// Gets the revisions (for all institutions).
        /// </summary>
        /// <returns>The revision list for all institutions.</returns>
        public ElectronicFormRevisionList Revisions
        {
            get
            {
                // Filled once per instance with every institution's revisions of this document
                // type. It is not refreshed afterwards.
                if (_revisions == null)
                {
                    _revisions = new ElectronicFormRevisionList();

                    foreach (ElectronicFormRevision revision in ElectronicFormRevision.GetElectronicFormRevisions(this._session.DataSourceName))
                    {
                        if (revision.DocumentTypeID == this.DocumentTypeID)
                        {
                            _revisions.Add(revision);
                        }
                    }
                }

                return _revisions;
            }
        }

        #endregion

        /// <summary>
        /// Gets the name as a string value.
        /// </summary>
        /// <returns>The name as string value.</returns>
        public override string ToString()
        {
            return this.Name;
        }



        /// <summary>
        /// Gets the ID, which is the document type ID.
        /// </summary>
        public long ID
        {
            // Returns the document type ID, not the document or revision ID. Lookups by ID
            // therefore match on document type.
            get
            {
                return this.DocumentTypeID;
            }
        }

    }
}
