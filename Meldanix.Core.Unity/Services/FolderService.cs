/*
 * Exposes folder and folder-type operations as named service methods under the "Folders" service
 * class; each reads request parameters, resolves objects through the caller's Session and writes
 * results to SoaResponse. Every service method calls ServiceUtility.RequireSession before any
 * lookup. Folder and folder-type data goes out either through the local CreateElement and
 * CreateElementList builders or through UnitySerializer. Writes run only after the target folder
 * or folder type has been resolved and, where the method checks them, the user's folder-type
 * privileges confirmed. These writes are creating and deleting folders, adding and removing
 * documents, and keyword changes.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.Unity.Utilities;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Core.Unity.Services
{
    [ServiceClass(typeof(UnityProvider), "Folders")]
    class FolderService : ServiceClassBase
    {
        /// <summary>
        /// Builds a flat "Folder" element for one folder: date fields are converted to epoch values
        /// by Public.Utility.DateTimeToEpoch, the folder type is sent only as its ID, and CreatedBy
        /// carries the folder's UserID.
        /// </summary>
        internal static Element CreateElement(Folder folder)
        {
            return new Element("Folder")
            {
                ["ID"] = folder.ID,
                ["Name"] = folder.Name,
                ["CreateDate"] = Public.Utility.DateTimeToEpoch(folder.FolderCreateDate),
                ["ModifiedDate"] = Public.Utility.DateTimeToEpoch(folder.FolderCreateDate),
                ["FolderType"] = folder.FolderType.ID,
                ["CreatedBy"] = folder.UserID,
                ["ParentFolderID"] = folder.ParentFolderID
            };
        }

        /// <summary>
        /// Builds a "FolderType" element with its keyword layout, made of three parts.
        /// KeywordRecordTypes has one entry per record type, carrying only its ID.
        /// LooseKeywordTypes lists the keyword types under record type ID 0.
        /// KeywordTypesRequiredForArchival is gathered across all record types. Example: record
        /// type 0 holds keyword types 5 and 7, record type 12 holds 9, and 7 and 9 are required for
        /// archival. That gives KeywordRecordTypes [0, 12], LooseKeywordTypes [5, 7] and
        /// KeywordTypesRequiredForArchival [7, 9].
        /// </summary>
        internal static Element CreateElement(FolderType folderType)
        {
            Element xml = new Element("FolderType");
            xml["ID"] = folderType.ID;
            xml["Name"] = folderType.Name;
            xml["IconID"] = folderType.IconID;
            xml["BitmapID"] = folderType.SmallIconID;
            // The content type is emitted as its numeric value; elsewhere in this class it is
            // tested as bit flags (see the Static check in addDocument).
            xml["ContentType"] = (long)folderType.FolderContentType;

            ElementList recordKeywordTypes = new ElementList("KeywordRecordType");
            ElementList archivalKeywordTypes = new ElementList("KeywordType");
            foreach (Common.Core.Keywords.KeywordRecordType krt in folderType.KeywordRecordTypes)
            {
                Element item = new Element();
                item.Properties.Add("ID", krt.ID);

                // Created lazily so that LooseKeywordTypes is added only when a record type with
                // ID 0 actually has keyword types.
                ElementList looseKeywords = null;
                foreach (Common.Core.Keywords.KeywordType kt in krt.KeywordTypes)
                {
                    if (krt.ID == 0)
                    {
                        if (looseKeywords == null)
                        {
                            looseKeywords = new ElementList("KeywordType");
                        }

                        Element keywordTypeItem = new Element();
                        keywordTypeItem.Properties.Add("ID", kt.ID);
                        looseKeywords.Add(keywordTypeItem);
                    }

                    // Archival requirement is asked per folder type, so the same keyword type can
                    // be required here and not for another type; this check runs for every record
                    // type, not only ID 0.
                    if (kt.RequiredForArchival(folderType.ID))
                    {
                        Element archivalKeywordTypeItem = new Element();
                        archivalKeywordTypeItem.Properties.Add("ID", kt.ID);
                        archivalKeywordTypes.Add(archivalKeywordTypeItem);
                    }
                }

                if (looseKeywords != null)
                {
                    xml.Properties.Add("LooseKeywordTypes", looseKeywords);
                }

                recordKeywordTypes.Add(item);
            }
            // Both lists are attached even when empty, so callers always find these two
            // properties.
            xml.Properties.Add("KeywordRecordTypes", recordKeywordTypes);
            xml.Properties.Add("KeywordTypesRequiredForArchival", archivalKeywordTypes);

            return xml;
        }

        /// <summary>
        /// Wraps each folder's CreateElement output in a "Folder" list in enumeration order.
        /// </summary>
        private static ElementList CreateElementList(FolderList folders)
        {
            ElementList xml = new ElementList("Folder");
            foreach (Folder folder in folders)
            {
                Element folderXml = CreateElement(folder);
                xml.Add(folderXml);
            }
            return xml;
        }

        /// <summary>
        /// Same pattern for folder types; each entry carries the keyword layout built by
        /// CreateElement(FolderType).
        /// </summary>
        private static ElementList CreateElementList(FolderTypeList folderTypeList)
        {
            ElementList xml = new ElementList("FolderType");
            foreach (FolderType folderType in folderTypeList)
            {
                Element folderTypeXml = CreateElement(folderType);
                xml.Add(folderTypeXml);
            }
            return xml;
        }

        [ServiceMethod("GetFolderTypesByIdsOrNames")]
        [ServiceParameter("ids", false, ServiceParameterDirection.In)]
        [ServiceParameter("names", false, ServiceParameterDirection.In)]
        [ServiceParameter("items", false, ServiceParameterDirection.Out)]
        private void GetFolderTypesByIdsOrNames()
        {
            ServiceUtility.RequireSession(Session);

            // Both filters are optional and default to an empty string before conversion to lists;
            // the matching is delegated to ListUtility.GetMatchingList against the list
            // FolderType.GetFolderTypes returns for this session.
            List<long> idsValue = GetRequestProperty("ids", string.Empty).ToLongList();
            List<string> namesValue = GetRequestProperty("names", string.Empty).ToStringList();

            var results = ListUtility.GetMatchingList<FolderType, FolderTypeList>(idsValue, namesValue, FolderType.GetFolderTypes(Session));
            SoaResponse.AddParameter("items", CreateElementList(results));
        }

        [ServiceMethod("GetFolderTypes")]
        [ServiceParameter("list", true, ServiceParameterDirection.Out)]
        private void GetFolderTypes()
        {
            ServiceUtility.RequireSession(Session);

            // Returns the full session list, unfiltered, in the same element shape as
            // GetFolderTypesByIdsOrNames.
            FolderTypeList folderTypes = FolderType.GetFolderTypes(Session);

            SoaResponse.AddParameter("list", CreateElementList(folderTypes));
        }

        [ServiceMethod("GetFileCabinets")]
        [ServiceParameter("FileCabinets", true, ServiceParameterDirection.Out)]
        private void GetFileCabinets()
        {
            ServiceUtility.RequireSession(Session);

            // File cabinets come from the session's FolderManager and are serialized with the
            // local CreateElement, not UnitySerializer.
            FolderList folders = FolderManager.GetFolderManager(Session).FileCabinets;

            SoaResponse.AddParameter("FileCabinets", CreateElementList(folders));
        }

        [ServiceMethod("GetDocuments")]
        [ServiceParameter("folderID", true, ServiceParameterDirection.In)]
        [ServiceParameter("Documents", true, ServiceParameterDirection.Out)]
        private void GetDocuments()
        {
            ServiceUtility.RequireSession(Session);

            // A missing folderID falls back to 0, which is looked up like any other ID; only a
            // null result from Folder.FromID is reported, as an ArgumentException.
            long folderID = GetRequestProperty("folderID", 0L);
            var folder = Folder.FromID(Session, folderID);
            if (folder == null) throw new ArgumentException("Can't find folder: " + folderID);

            // The document collection is disposed by the using block, so serialization has to
            // finish inside it.
            using (var documents = folder.GetDocuments())
            {
                SoaResponse.AddParameter("Documents", UnitySerializer.Serialize(documents, Session));
            }
        }

        [ServiceMethod("GetChildFolders")]
        [ServiceParameter("folderID", true, ServiceParameterDirection.In)]
        [ServiceParameter("Folders", true, ServiceParameterDirection.Out)]
        private void GetChildFolders()
        {
            ServiceUtility.RequireSession(Session);

            long folderID = GetRequestProperty("folderID", 0L);
            var folder = Folder.FromID(Session, folderID);
            if (folder == null) throw new ArgumentException("Can't find folder: " + folderID);

            // Only the direct SubFolders of the resolved folder are serialized, with false passed
            // as the serializer's second argument.
            SoaResponse.AddParameter("Folders", UnitySerializer.Serialize(folder.SubFolders, false));
        }

        [ServiceMethod("ExecuteFolderQuery")]
        [ServiceParameter("query", true, ServiceParameterDirection.In)]
        [ServiceParameter("maxFolders", true, ServiceParameterDirection.In)]
        [ServiceParameter("retrieveKeywords", true, ServiceParameterDirection.In)]
        [ServiceParameter("results", true, ServiceParameterDirection.Out)]
        private void executeFolderQuery()
        {
            ServiceUtility.RequireSession(Session);

            bool retrieveKeywords = GetRequestProperty("retrieveKeywords", false);
            long maxFolders = GetRequestProperty("maxFolders", 0L);
            // The query is rebuilt from the request's "query" element against the current session;
            // maxFolders and retrieveKeywords, defaulting to 0 and false, go only to the
            // serializer, not to the query.
            FolderQuery query = UnitySerializer.DeserializeFolderQuery(GetRequestElement("query"), Session);

            // Results are disposed once serialized, so nothing from them may outlive this block.
            using (var results = query.Execute())
            {
                SoaResponse.AddParameter("results", UnitySerializer.Serialize(results, maxFolders, retrieveKeywords));
            }
        }

        [ServiceMethod("GetFoldersForDocument")]
        [ServiceParameter("DocumentID", true, ServiceParameterDirection.In)]
        [ServiceParameter("folders", true, ServiceParameterDirection.Out)]
        private void GetFoldersForDocument()
        {
            ServiceUtility.RequireSession(Session);

            // A missing DocumentID defaults to -1; if ItemCacher returns no document, the method
            // answers with an empty folder list instead of failing.
            long docID = GetRequestProperty("DocumentID", -1L);
            Document doc = ItemCacher.GetDocument(Session, docID);

            var fullFolderList = new FolderList();
            if (doc != null)
            {
                FolderQuery query = new FolderQuery(Session);
                // The GetStaticFoldersForDocument list replaces the empty default, the
                // GetDynamicFoldersForDocument results are appended to it, and the combined list
                // is sorted by name.
                fullFolderList = query.GetStaticFoldersForDocument(doc.ID);
                fullFolderList.AddRange(query.GetDynamicFoldersForDocument(doc));
                fullFolderList.SortByName();
            }

            SoaResponse.AddParameter("folders", UnitySerializer.Serialize(fullFolderList, false));
        }

        [ServiceMethod("CreateFolder")]
        [ServiceParameter("typeID", true, ServiceParameterDirection.In)]
        [ServiceParameter("parentID", true, ServiceParameterDirection.In)]
        [ServiceParameter("ModPackage", false, ServiceParameterDirection.In)]
        [ServiceParameter("folder", true, ServiceParameterDirection.Out)]
        private void createFolder()
        {
            ServiceUtility.RequireSession(Session);

            long parentID = GetRequestProperty("parentID", 0L);
            long typeID = GetRequestProperty("typeID", 0L);

            // Non-positive IDs skip the lookup and fail the same way as IDs that are not found, so
            // both typeID and parentID must be positive.
            FolderType folderType = typeID > 0 ? FolderType.GetFolderTypes(Session).Find(typeID) : null;
            if (folderType == null)
            {
                throw new InvalidOperationException(string.Format("Could not find Folder Type with ID {0}.", typeID));
            }

            var parentFolder = parentID > 0 ? Folder.FromID(Session, parentID) : null;
            if (parentFolder == null)
            {
                throw new InvalidOperationException(string.Format("Could not create folder. Parent folder {0} could not be found.", parentID));
            }

            // Type and parent are resolved before the AddFolder privilege check, so an unknown
            // type or parent reports that error even for a user without create rights.
            if (User.GetFolderTypePrivileges(Session, Meldanix.Foldering.FolderPrivilege.AddFolder, typeID))
            {
                var folder = folderType.CreateFolder(Session);
                // The parent is set and AutoName runs before StoreFolder, so the stored folder
                // already has its parent and generated name.
                folder.ParentFolder = parentFolder;
                folder.AutoName();
                folder.StoreFolder();

                // ModPackage is optional and is applied only after StoreFolder, so the folder is
                // already stored when its keyword changes are saved.
                var modPackage = GetRequestElement("ModPackage");
                if (modPackage != null)
                {
                    ServiceUtility.SaveFolderKeywordChanges(Session, folder, modPackage);
                }

                SoaResponse.AddParameter("folder", UnitySerializer.Serialize(folder));
            }
            else
            {
                throw new InvalidOperationException("User does not have Create Folder rights.");
            }
        }

        [ServiceMethod("DeleteFolder")]
        [ServiceParameter("folderID", true, ServiceParameterDirection.In)]
        private void deleteFolder()
        {
            ServiceUtility.RequireSession(Session);

            long folderID = GetRequestProperty("folderID", 0L);
            Folder folder = Folder.FromID(Session, folderID);

            // A null lookup result becomes an ArgumentException; otherwise DeleteFolder is called
            // on the resolved folder.
            if (folder == null)
                throw new ArgumentException("Can't find folder: " + folderID);

            folder.DeleteFolder();
        }

        [ServiceMethod("AddDocument")]
        [ServiceParameter("folderID", true, ServiceParameterDirection.In)]
        [ServiceParameter("documentID", true, ServiceParameterDirection.In)]
        private void addDocument()
        {
            ServiceUtility.RequireSession(Session);

            long folderID = GetRequestProperty("folderID", 0L);
            long documentID = GetRequestProperty("documentID", 0L);

            Folder folder = Folder.FromID(Session, folderID);
            if (folder == null)
                throw new ArgumentException("Can't find folder: " + folderID);
            // Only folders whose type content flags include the Static bit accept direct document
            // membership changes; a type lacking that bit is rejected before the document is
            // resolved.
            if ((folder.FolderType.FolderContentType & FolderTypeContentType.Static) == 0)
                throw new ArgumentException("Folder isn't static: " + folderID);

            // The document is resolved through ServiceUtility.GetDocument only after both folder
            // checks pass.
            folder.AddDocument(ServiceUtility.GetDocument(Session, documentID), true);
        }

        [ServiceMethod("RemoveDocument")]
        [ServiceParameter("folderID", true, ServiceParameterDirection.In)]
        [ServiceParameter("documentID", true, ServiceParameterDirection.In)]
        private void removeDocument()
        {
            ServiceUtility.RequireSession(Session);

            long folderID = GetRequestProperty("folderID", 0L);
            long documentID = GetRequestProperty("documentID", 0L);

            Folder folder = Folder.FromID(Session, folderID);
            if (folder == null)
                throw new ArgumentException("Can't find folder: " + folderID);
            // Same Static-flag rule as addDocument, so documents are removed only from folders
            // that can receive them directly.
            if ((folder.FolderType.FolderContentType & FolderTypeContentType.Static) == 0)
                throw new ArgumentException("Folder isn't static: " + folderID);

            folder.RemoveDocument(ServiceUtility.GetDocument(Session, documentID), true);
        }

        [ServiceMethod("CheckFolderTypePermission")]
        [ServiceParameter("FolderTypeID", true, ServiceParameterDirection.In)]
        [ServiceParameter("PrivilegeFlags", true, ServiceParameterDirection.In)]
        [ServiceParameter("IsAllowed", true, ServiceParameterDirection.Out)]
        private void checkFolderTypePermission()
        {
            ServiceUtility.RequireSession(Session);

            // These parameters are read straight from SoaRequest with Convert rather than through
            // GetRequestProperty, so no default values are supplied here.
            long folderTypeID = Convert.ToInt64(SoaRequest["FolderTypeID"]);
            // PrivilegeFlags is parsed as an unsigned 64-bit value and cast to long in a checked
            // context. Any value above long.MaxValue, for example 9223372036854775808, therefore
            // throws OverflowException instead of wrapping to a negative flag set.
            Meldanix.Foldering.FolderPrivilege privilege = (Meldanix.Foldering.FolderPrivilege)checked((long)Convert.ToUInt64(SoaRequest["PrivilegeFlags"]));

            FolderType folderType = null;
            // When GetOverrideSecurity is set, the type list is fetched by data source name
            // instead of by session; either way, a type missing from the list is rejected before
            // privileges are evaluated.
            FolderTypeList folderTypes = ServiceUtility.GetOverrideSecurity(Session)
                ? FolderType.GetFolderTypes(Session.DataSourceName)
                : FolderType.GetFolderTypes(Session);
            if (folderTypes != null)
            {
                folderType = folderTypes.Find(folderTypeID);
            }

            if (folderType == null)
            {
                throw new InvalidOperationException("Unable to find folder type for the given folder type ID: " +
                                                    folderTypeID);
            }

            // The answer comes solely from User.GetFolderTypePrivileges for the requested flags;
            // the type lookup above only rejects unknown IDs.
            SoaResponse.AddParameter("IsAllowed", User.GetFolderTypePrivileges(Session, privilege, folderTypeID));
        }

        [ServiceMethod("ApplyKeywordChanges")]
        [ServiceParameter("FolderID", true, ServiceParameterDirection.In)]
        [ServiceParameter("ModPackage", true, ServiceParameterDirection.In)]
        [ServiceParameter("Folder", true, ServiceParameterDirection.Out)]
        private void applyKeywordChanges()
        {
            ServiceUtility.RequireSession(Session);

            // Everything in this block, including the KeywordChange privilege check, runs while
            // the object returned by MaybeOverrideFolderTypePrivilege is alive; it is disposed
            // when the block exits, even on an exception.
            using (WorkflowOverrides.MaybeOverrideFolderTypePrivilege(Session,
                Meldanix.Foldering.FolderPrivilege.KeywordChange))
            {
                long folderID = GetRequestProperty("FolderID", 0L);
                Folder folder = Folder.FromID(Session, folderID);
                if (folder == null)
                {
                    throw new InvalidOperationException(string.Format("Could not find folder with ID {0}.", folderID));
                }

                // The privilege is checked against the type ID of the resolved folder, not against
                // anything in the request.
                if (!User.GetFolderTypePrivileges(Session, Meldanix.Foldering.FolderPrivilege.KeywordChange, folder.FolderTypeID))
                {
                    throw new InvalidOperationException("User does not have rights to modify Folder Keywords.");
                }

                var modPackage = GetRequestElement("ModPackage");
                // Here ModPackage is required and is passed unchanged to the same helper
                // createFolder uses.
                ServiceUtility.SaveFolderKeywordChanges(Session, folder, modPackage);

                // Returns the folder serialized to reflect changes to comments, for Mods to record in the audit
                SoaResponse.AddParameter("Folder", UnitySerializer.Serialize(folder, false));
            }
        }
    }
}
