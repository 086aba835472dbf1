using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using FenteLor;
using Guard = Meldanix.Common.Guard;

#region core data classes

namespace Meldanix.Core
{
    /// <summary>
    /// A folder template provides a pattern for how documents of certain types
    /// will be displayed in the Unity client, and how folder data will be
    /// secured.
    /// </summary>
    public class FolderTemplate : CoreDataObjectContainerDataSourceBased<dynfoldtemplate>, IDataIndexed, IFolderTemplate
    {
        #region static methods

        public static FolderTemplateList GetFolderTemplates(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection<FolderTemplateList>(datasourceName,
                folderTemplateLoader, CacheKey.FolderTemplateList);
        }

        static DatasourceLoader<FolderTemplateList> folderTemplateLoader =
            new DatasourceLoader<FolderTemplateList>(loadFolderTemplates);

        static FolderTemplateList loadFolderTemplates(string datasourceName)
        {
            Meldanix.Core.Data.FolderDataAccess da = new Meldanix.Core.Data.FolderDataAccess(datasourceName);
            return da.GetAllFolderTemplates();
        }

        public static FolderTemplateList GetFolderTemplates(Session session)
        {
            return CoreUtility.GetSessionCollection<FolderTemplateList>(session,
                folderTemplateSessionLoader, CacheKey.FolderTemplateList);
        }

        static SessionLoader<FolderTemplateList> folderTemplateSessionLoader =
            new SessionLoader<FolderTemplateList>(loadSessionFolderTemplates);

        /// <summary>
        /// Returns a list of all the folder templates available for the specified folder.
        /// The list is not secured by the users permitted templates.
        /// </summary>
        public static FolderTemplateList GetFolderTemplates(Session session, FolderType folderType)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(folderType, nameof(folderType));

            FolderTemplateList templates = GetFolderTemplates(session);
            return filterFolderTemplatesByFolderType(session.DataSourceName, templates, folderType);
        }

        /// <summary>
        /// Returns a list of folder templates that match the given folder.  This includes
        /// templates matched by pattern when the folder type uses template patterns.
        /// </summary>
        public static FolderTemplateList GetFolderTemplates(Session session, Folder folder)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(folder, nameof(folder));

            var folderTypeTemplates = GetFolderTemplates(session, folder.FolderType);

            FolderTemplateList patternTemplates;
            // Pattern matching only applies when the folder type sets UseTemplatePatterns.
            // Otherwise only folder-type templates are returned.
            if ((folder.FolderType.FolderTypeFlags2 & FolderType.TypeFlags2.UseTemplatePatterns) == FolderType.TypeFlags2.UseTemplatePatterns)
            {
                patternTemplates = GetFolderTemplatesMatchingPattern(session, folder.GetTemplateNamesFromPatterns());
            }
            else
            {
                patternTemplates = null;
            }

            return combineFolderTypeAndPatternTemplates(folderTypeTemplates, patternTemplates);
        }

        /// <summary>
        /// Returns a FolderTemplateList that contains the specified names.
        /// </summary>
        public static FolderTemplateList GetFolderTemplatesMatchingPattern(Session session, IEnumerable<string> templateNames)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            FolderTemplateList templates = GetFolderTemplates(session);
            // Null template names are treated as empty, which yields an empty list.
            return filterFolderTemplatesByName(session.DataSourceName, templates, templateNames ?? Enumerable.Empty<string>());
        }

        /// <summary>
        /// Returns a list of all the folder templates available for the specified folder.
        /// The list is not secured by the users permitted templates.
        /// </summary>
        public static FolderTemplateList GetFolderTemplates(string dataSourceName, FolderType folderType)
        {
            Guard.VerifyArgumentNotNull(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(folderType, nameof(folderType));

            FolderTemplateList templates = GetFolderTemplates(dataSourceName);
            return filterFolderTemplatesByFolderType(dataSourceName, templates, folderType);
        }

        /// <summary>
        /// Returns a list of folder templates that match the given folder.  This includes
        /// templates matched by pattern when the folder type uses template patterns.
        /// </summary>
        public static FolderTemplateList GetFolderTemplates(string dataSourceName, Folder folder)
        {
            Guard.VerifyArgumentNotNull(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(folder, nameof(folder));

            var folderTypeTemplates = GetFolderTemplates(dataSourceName, folder.FolderType);

            FolderTemplateList patternTemplates;
            if ((folder.FolderType.FolderTypeFlags2 & FolderType.TypeFlags2.UseTemplatePatterns) == FolderType.TypeFlags2.UseTemplatePatterns)
            {
                patternTemplates = GetFolderTemplatesMatchingPattern(dataSourceName, folder.GetTemplateNamesFromPatterns());
            }
            else
            {
                patternTemplates = null;
            }

            return combineFolderTypeAndPatternTemplates(folderTypeTemplates, patternTemplates);
        }

        /// <summary>
        /// Returns a FolderTemplateList that contains the specified names.
        /// </summary>
        public static FolderTemplateList GetFolderTemplatesMatchingPattern(string dataSourceName, IEnumerable<string> templateNames)
        {
            Guard.VerifyArgumentNotNull(dataSourceName, nameof(dataSourceName));

            FolderTemplateList templates = GetFolderTemplates(dataSourceName);
            return filterFolderTemplatesByName(dataSourceName, templates, templateNames ?? Enumerable.Empty<string>());
        }

        private static FolderTemplateList filterFolderTemplatesByFolderType(string dataSourceName, FolderTemplateList templateList, FolderType folderType)
        {
            // A folder type that doesn't restrict templates returns the input list itself, not a
            // copy.
            if (!folderType.RestrictFolderTemplates)
                return templateList;

            Meldanix.Core.Data.FolderDataAccess da = new Meldanix.Core.Data.FolderDataAccess(dataSourceName);
            List<long> availableList = da.GetAvailableFolderTemplates(folderType);

            FolderTemplateList templates = new FolderTemplateList();
            foreach (FolderTemplate ft in templateList)
            {
                if (availableList.Contains(ft.ID))
                    templates.Add(ft);
            }
            return templates;
        }

        private static FolderTemplateList filterFolderTemplatesByName(string dataSourceName, FolderTemplateList templateList, IEnumerable<string> templateNames)
        {
            FolderTemplateList templates = new FolderTemplateList();
            foreach (FolderTemplate ft in templateList)
            {
                string name = ft.Name;
                // Names are compared without case and without culture, so "Claims" matches
                // "CLAIMS".
                if (templateNames.Contains(name, StringComparer.InvariantCultureIgnoreCase))
                {
                    templates.Add(ft);
                }
            }

            return templates;
        }

        /// <summary>
        /// Session-scoped template cache: templates open to all users plus those the user is
        /// permitted. The list is sorted by localized name for display.
        /// </summary>
        private static FolderTemplateList loadSessionFolderTemplates(Session session)
        {
            FolderTemplateList templateList = new FolderTemplateList();
            Meldanix.Core.Data.FolderDataAccess da = new Meldanix.Core.Data.FolderDataAccess(session.DataSourceName);
            List<long> permittedList = da.GetPermittedFolderTemplates(session.User);

            foreach (FolderTemplate ft in da.GetAllFolderTemplates())
            {
                if (ft.AvailableToAllUsers || permittedList.Contains(ft.ID))
                    templateList.Add(ft);
            }

            templateList.SortByNameLocalized();
            return templateList;
        }

        /// <summary>
        /// The folder-type list is changed in place and returned. Pattern templates whose ID is
        /// already present are not added again. The list is re-sorted only when something was
        /// added, which keeps the name order given by the session loader.
        /// </summary>
        private static FolderTemplateList combineFolderTypeAndPatternTemplates(FolderTemplateList folderTypeTemplates, FolderTemplateList patternTemplates)
        {
            if (folderTypeTemplates == null && patternTemplates == null)
            {
                return new FolderTemplateList();
            }
            else if (folderTypeTemplates == null)
            {
                return patternTemplates;
            }
            else if (patternTemplates == null)
            {
                return folderTypeTemplates;
            }

            var sortRequired = false;
            foreach (FolderTemplate ft in patternTemplates)
            {
                if (!folderTypeTemplates.ContainsID(ft.ID))
                {
                    folderTypeTemplates.Add(ft);
                    sortRequired = true;
                }
            }

            if (sortRequired)
            {
                folderTypeTemplates.SortByNameLocalized();
            }

            return folderTypeTemplates;
        }

        /// <summary>
        /// Returns 0 for custom display when no single default applies.
        /// </summary>
        public static long GetDefaultFolderTemplateID(Folder f, Session session)
        {
            Guard.VerifyArgumentNotNull(f, nameof(f));
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // Under patterns, a default is chosen only when exactly one template matches. Zero or
            // several matches give 0, and the folder type's DefaultTemplateID is not consulted.
            if ((f.FolderType.FolderTypeFlags2 & FolderType.TypeFlags2.UseTemplatePatterns) == FolderType.TypeFlags2.UseTemplatePatterns)
            {
                var patternTemplates = FolderTemplate.GetFolderTemplatesMatchingPattern(session, f.GetTemplateNamesFromPatterns());
                if (patternTemplates.Count == 1)
                {
                    return patternTemplates[0].ID;
                }
            }
            else if (f.FolderType.DefaultTemplateID != 0)
            {
                // The default is looked up in the session list, so a default the user isn't
                // permitted gives 0.
                var defaultTemplate = GetFolderTemplates(session).Find(f.FolderType.DefaultTemplateID);
                if (defaultTemplate != null)
                {
                    return defaultTemplate.ID;
                }
                // If folder type doesn't have a default template or the
                // default template isn't available, set templateID to 0
                // (custom display)
            }

            return 0;
        }

        #endregion static methods

        #region private

        object _lock = new object();
        DynamicFolderTemplateList _docTypeRelations = null;

        #endregion private

        public FolderTemplate() : base() { }

        public long ID { get { return dataObject.templatenum; } }

        public string Name { get { return dataObject.templatename; } }

        /// <summary>
        /// Indicates whether the folder contents should be filtered against the
        /// normal documents when deciding what documents to use in the folder display.
        /// If True, all documents in the folder will be shown, regardless of the template.
        /// </summary>
        public bool ShowAllDocuments { get { return FlagUtility.IsFlagSet<FolderTemplateFlags>(dataObject.flags, FolderTemplateFlags.ShowAllDocuments); } }
        /// <summary>
        /// Indicates whether this folder template is available to all users.
        /// </summary>
        public bool AvailableToAllUsers { get { return !FlagUtility.IsFlagSet<FolderTemplateFlags>(dataObject.flags, FolderTemplateFlags.RestrictedToSpecifiedUserGroups); } }

        public string NameLocalized
        {
            get
            {
                // Falls back to the raw Name when there is no translation.
                LocalizedConfigItem localizedItem = LocalizedConfigItem.GetLocalizedName(DataSourceName, ConfigurationItemType.FolderTemplate, ID);
                if (localizedItem == null)
                    return Name;
                return localizedItem.TranslatedValue;
            }
        }

        /// <summary>
        /// Internal retrieval of the dynamic relations between this folder template and various
        /// document types.
        /// </summary>
        internal DynamicFolderTemplateList DocumentTypeRelations
        {
            get
            {
                // Double-checked lazy load so relations are read from the data source once per
                // instance, even under concurrent access. _docTypeRelations is only assigned
                // inside the lock.
                if (_docTypeRelations == null)
                {
                    lock (_lock)
                    {
                        if (_docTypeRelations == null)
                        {
                            Meldanix.Core.Data.FolderDataAccess da = new Meldanix.Core.Data.FolderDataAccess(DataSourceName);
                            _docTypeRelations = da.GetDynamicFolderTemplates(this.ID);
                        }
                    }
                }
                return _docTypeRelations;
            }
        }

        /// <summary>
        /// Gets a list of documents in the folder that are on this folder template.
        ///
        /// This list is composed of all documents that are filed:
        ///     1. with a dynamic folder template document type AND that match the dynamic
        ///        folder template keywords
        /// and
        /// 	2. that have a document type contained within the list of document types the
        ///	       specified user can view
        ///
        /// </summary>
        public DocumentList GetDocuments(Session session, Folder folder)
        {
            DocumentList folderDocs = new DocumentList();
            // The results are disposed after being read fully into memory.
            using (DocumentResults folderResults = folder.GetDocuments())
            {
                folderDocs = folderResults.ReadToEnd();
            }
            // This overload always applies the user's document-type permissions.
            return this.GetDocuments(session, folderDocs, true);
        }

        /// <summary>
        /// Returns a list of folder documents that match the current template.
        ///
        /// If there are no actual folder documents for a dynamic folder doc type, the
        /// document will not match the template.
        ///
        /// If there are extra documents, they will not match the template.
        ///
        /// This will use the provided document list.  The provided FolderDocs list must consist of
        /// actual up-to-date documents.
        /// </summary>
        public DocumentList GetDocuments(Session session, DocumentList folderDocs, bool secure)
        {
            DynamicFolderTemplateList dftList = this.DocumentTypeRelations;
            DocumentTypeList permittedDocTypes = DocumentType.GetDocumentTypes(session);

            DocumentList matchingDocList = new DocumentList();
            List<long> foundDocIndexes = new List<long>();
            //for each doc type that can be on this template
            foreach (DynamicFolderTemplate dft in dftList)
            {
                // With secure set, relations whose document type the user may not view are skipped
                // entirely, and no placeholder is added for them.
                if (!secure || permittedDocTypes.Find(dft.DocumentTypeID) != null)
                {
                    bool foundDocType = false;
                    // Each folder document can match at most one template relation: indexes
                    // already claimed by an earlier relation are skipped, so relation order
                    // decides which one gets a shared document. A relation can still claim several
                    // documents of its type.
                    for (int i = 0; i < folderDocs.Count; i++)
                    {
                        // skip documents already added to matching list
                        if (foundDocIndexes.Contains(i))
                        {
                            continue;
                        }
                        Document fd = folderDocs[i];
                        //if the folder document is on the same doc type
                        if (fd.DocumentTypeID == dft.DocumentTypeID)
                        {
                            //Get the dynamic folder template info for the actual folder template
                            DynamicFolderTemplateInfo result = dft.GetKeywords(session);
                            KeywordList normalKeywords = result.normalKeywords;
                            //here we store all of the keyword types that the
                            //static folder document has keywords for.
                            KeywordTypeList fdKeywordTypes = new KeywordTypeList();
                            //for every keyword in normal keywords
                            foreach (Keyword kw in normalKeywords)
                            {
                                //add keytype
                                if (!fdKeywordTypes.Contains(kw.KeywordType))
                                {
                                    fdKeywordTypes.Add(kw.KeywordType);
                                }
                            }

                            bool keywordsMatch = true;
                            bool requiredNullsMatch = true;

                            // Every keyword of the dynamic template must be found among the
                            // document's keywords of the same types. Extra document keywords do
                            // not block a match, so the template keywords are a subset check.
                            foreach (Keyword dftKV in normalKeywords)
                            {
                                bool foundKw = false;
                                //loop through all keywords in folder doc
                                //that are of the types that the dynamic folder template
                                //knows about we are just checking to see if the fd is a
                                //subset of the ft
                                foreach (Keyword fdKV in fd.GetKeywordsOfType(fdKeywordTypes))
                                {
                                    //if they match stop the loop
                                    if (dftKV.CompareTo(fdKV) == 0)
                                    {
                                        foundKw = true;
                                        break;
                                    }
                                }
                                //if the dynamic template keyword was not found
                                //in the folder doc, set matches to false
                                //and break the loop.
                                if (!foundKw)
                                {
                                    keywordsMatch = false;
                                    break;
                                }
                            }

                            //if keywordsMatch is still true then
                            //we need to check the required null values
                            if (keywordsMatch)
                            {
                                //for each required null in the required null list
                                foreach (KeywordType dftReqNullKey in result.requiredNullKeywordTypes)
                                {
                                    // A required-null keyword type fails the match in two ways. A
                                    // single-instance or standard record holding a non-blank value
                                    // of that type fails it at once. A multivalue record
                                    // containing the type fails it when none of its values of that
                                    // type is blank.
                                    bool keywordTypeFound = false;
                                    bool anyKeywordIsBlank = false;
                                    //loop through the fd keyword records
                                    foreach (KeywordRecord fdKeyRec in fd.KeywordRecords)
                                    {
                                        //if any of these checks as true then we need to check the keywords
                                        if (fdKeyRec.KeywordRecordType.Type != KeywordStorageType.Multivalue
                                            && fdKeyRec.KeywordRecordType.Type != KeywordStorageType.SingleInstance
                                            || fdKeyRec.KeywordRecordType.KeywordTypes.Find(dftReqNullKey.ID) != null)
                                        {
                                            if (fdKeyRec.KeywordRecordType.Type == KeywordStorageType.Multivalue)
                                            {
                                                //if the keyword is found in the fd kr then set type found to true
                                                keywordTypeFound = true;
                                                foreach (Keyword fdKey in fdKeyRec.Keywords)
                                                {
                                                    if (fdKey.KeywordType.ID == dftReqNullKey.ID && fdKey.IsBlank == true)
                                                    {
                                                        anyKeywordIsBlank = true;
                                                    }
                                                }
                                            }
                                            //if the found keyword value is not blank then set the requirednull to false.
                                            else
                                            {
                                                foreach (Keyword fdKey in fdKeyRec.Keywords)
                                                {
                                                    if (fdKey.KeywordType.ID == dftReqNullKey.ID && !fdKey.IsBlank)
                                                    {
                                                        requiredNullsMatch = false;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (!requiredNullsMatch)
                                                break;
                                        }
                                    }
                                    // If the type never appears in a multivalue record, the
                                    // document still passes. A missing value counts as null.
                                    if (keywordTypeFound && !anyKeywordIsBlank)
                                    {
                                        requiredNullsMatch = false;
                                        break;
                                    }
                                }
                            }

                            if (keywordsMatch && requiredNullsMatch)
                            {
                                foundDocType = true;
                                foundDocIndexes.Add(i);
                                //add the folder doc to the matching folder document list
                                matchingDocList.Add(fd);
                            }
                        }
                    }

                    // if no folder documents for this dynamic folder template were found,
                    // add a document "for viewing".  i.e. add the missing document text
                    // as the document name.
                    if (!foundDocType)
                    {
                        Document viewingDoc = DocumentType.GetUnindexedDocumentType(session).CreateDocument(session);
                        // With secure set, the type is resolved through the session. Without it,
                        // it is resolved from the whole data source, so types the user can't view
                        // still show.
                        viewingDoc.SetDocumentType(secure
                            ? DocumentType.FromID(session, dft.DocumentTypeID)
                            : DocumentType.FromID(session.DataSourceName, dft.DocumentTypeID));
                        viewingDoc.ID = -1;
                        viewingDoc.Name = expandNamePlaceholders(dft, session.DataSourceName);
                        matchingDocList.Add(viewingDoc);
                    }
                }
            }

            // if ShowAllDocuments, add the doc types that are available to the user list
            // that don't match any template.
            if (ShowAllDocuments)
            {
                for (int i = 0; i < folderDocs.Count; i++)
                {
                    Document fd = folderDocs[i];

                    // skip documents not permitted
                    if (secure && permittedDocTypes.Find(fd.DocumentTypeID) == null)
                    {
                        continue;
                    }
                    // skip documents already added to matching list
                    if (foundDocIndexes.Contains(i))
                    {
                        continue;
                    }

                    matchingDocList.Add(fd);
                }
            }

            return matchingDocList;
        }

        private string expandNamePlaceholders(DynamicFolderTemplate relation, string dataSourceName)
        {
            // %N is replaced by the document type's localized name, for example "Missing %N"
            // becomes "Missing Invoice".
            if (relation.MissingDocumentText.Contains("%N"))
            {
                DocumentType dt = DocumentType.GetDocumentTypes(dataSourceName).Find(relation.DocumentTypeID);
                return relation.MissingDocumentText.Replace("%N", dt.NameLocalized);
            }
            else
            {
                return relation.MissingDocumentText;
            }
        }
    }

    public class FolderTemplateList : DataObjectList<FolderTemplate>
    {
    }
}

#endregion core data classes

namespace Meldanix.Core
{
    /// <summary>
    /// Record of a deleted folder: its identity, type, the deleting user, when it was deleted, and
    /// the batch.
    /// </summary>
    internal class FolderTrashCan : DataObjectContainer<foldertrashcan>
    {

        internal Int64 FolderID { get { return dataObject.foldernum; } set { dataObject.foldernum = value; } }
        internal string FolderName { get { return dataObject.foldername; } set { dataObject.foldername = value; } }
        internal Int64 UserID { get { return dataObject.usernum; } set { dataObject.usernum = value; } }
        internal string UserName { get { return dataObject.username; } set { dataObject.username = value; } }
        internal Int64 FolderTypeID { get { return dataObject.foldertypenum; } set { dataObject.foldertypenum = value; } }
        internal string FolderTypeName { get { return dataObject.foldertypename; } set { dataObject.foldertypename = value; } }
        internal DateTime DateDeleted { get { return dataObject.datedeleted; } set { dataObject.datedeleted = value; } }
        internal Int64 BatchID { get { return dataObject.batchnum; } set { dataObject.batchnum = value; } }
    }
}
