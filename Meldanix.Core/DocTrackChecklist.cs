/*
 * Wraps one document-tracking folder-type row as a checklist and builds the lists of required
 * document types for it. Checklist items at institution 0 are the defaults. For a given
 * institution, each default is replaced by that institution's item for the same document type, and
 * institution items with no default are left out. ComputeFolderComplianceStatus uses those lists
 * to rate each child folder under a folder, refreshes per-document statuses, removes statuses and
 * overrides for document types no longer on the checklist, and stores the worst result on the
 * folder's DocTrackDetail. Every lookup goes through a data-access object created from
 * DocTrackDataAccessRegistry for the data source name.
 */
namespace Meldanix.Core
{
    using System;

    using Meldanix.Common.Core;
    using Meldanix.Core.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;

    public class DocTrackChecklist : CoreDataObjectContainerDataSourceBased<doctracfoldertypes>
    {
        /// <summary>
        /// Filled on the first read of ChildChecklists and then reused for the life of this object,
        /// so later changes to child checklists are not seen.
        /// </summary>
        private DocTrackChecklistList m_childChecklists = null;

        public long FolderTypeID { get { return dataObject.foldertypenum; } }

        public long Institution { get { return dataObject.institution; } }

        public DocTrackFolderType DocTrackFolderType { get { return (DocTrackFolderType)dataObject.doctracfolder; } }
        
        public string AutoNameString { get { return dataObject.autonamestring; } }

        public long ParentFolderTypeID { get { return dataObject.parentfoldtypenum; } }
        
        public long Sequence { get { return dataObject.seqnum; } }

        /// <summary>
        /// Only Folder-level checklists store a note type. Other kinds ask the checklist of their
        /// parent folder type, which may itself defer upward until a Folder-level one is reached.
        /// </summary>
        public FolderNoteType FolderNoteType
        {
            get
            {
                if (this.DocTrackFolderType != DocTrackFolderType.Folder)
                {
                    // The search fields are defined at the parent level.
                    FolderType parentFolderType = FolderType.GetFolderTypes(DataSourceName).Find(ParentFolderTypeID);
                    DocTrackChecklist parentChecklist = GetDocTrackChecklist(DataSourceName, parentFolderType);

                    return parentChecklist.FolderNoteType;
                }
                else
                {
                    // A template number of 0 means no note type is set, so null is returned rather
                    // than looking one up.
                    if (dataObject.foldnotetplnum == 0)
                    {
                        return null;
                    }
                    else
                    {
                        return FolderNoteType.GetFolderNoteTypes(DataSourceName).Find(dataObject.foldnotetplnum);
                    }
                }
            }
        }

        public DateTime FiscalYearStart
        {
            get { return dataObject.fiscalyearstart; }
            set { dataObject.fiscalyearstart = value; }
        }

        /// <summary>
        /// Fills this checklist's auto-name template from the folder's values; the type check
        /// ensures the template belongs to the folder's own type.
        /// </summary>
        public string GetAutoName(Folder folder)
        {
            if (folder.FolderTypeID != this.FolderTypeID)
            {
                throw new ArgumentException("Folder isn't of the type that matches this doc tracking checklist");
            }

            return folder.GetCustomAutoName(this.AutoNameString);
        }

        public static DocTrackChecklistList GetAllDocTrackChecklistsOfType(string datasourceName, DocTrackFolderType type)
        {
            return DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetAllDocTrackChecklistsOfType((int)type);
        }

        public static DocTrackChecklist GetDocTrackChecklist(string datasourceName, FolderType ft)
        {
            return DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetDocTrackChecklist(ft);
        }

        public DocTrackChecklistList ChildChecklists
        {
            get
            {
                if (m_childChecklists == null)
                {
                    IDocTrackDataAccess dataAccess = DocTrackDataAccessRegistry.Instance.GetService().Create(DataSourceName);
                    m_childChecklists = dataAccess.GetChildChecklists(this);
                }
                return m_childChecklists;
            }
        }

        public static DocTrackChecklistItem GetDocTrackChecklistItem(string datasourceName, Folder childFolder, long docTypeID)
        {
            // The institution comes from the parent folder, not from the child folder itself.
            long institution = childFolder.ParentFolder.Institution;

            IDocTrackDataAccess dataAccess = DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName);
            // Looked up first so that it can be returned as is when the institution has no item of
            // its own.
            DocTrackChecklistItem defaultItem = dataAccess.GetSpecificChecklistItem(childFolder.FolderTypeID, docTypeID, 0);

            if (institution == 0)
            {
                return defaultItem;
            }
            else
            {
                DocTrackChecklistItem instItem = dataAccess.GetSpecificChecklistItem(childFolder.FolderTypeID, docTypeID, institution);
                if (instItem == null)
                {
                    return defaultItem;
                }
                else
                {
                    return instItem;
                }
            }
        }

        public DocTrackChecklistItemList GetChecklistItems(long institution)
        {
            IDocTrackDataAccess dataAccess = DocTrackDataAccessRegistry.Instance.GetService().Create(DataSourceName);
            
            // With institution 0, only the default items are returned, with no merge.
            if (institution == 0)
            {
                // Done. At the default level, institution only returns the one set
                return dataAccess.GetChecklistItemsForInstitution(this, 0);
            }
            else
            {
                // Merge the Default and Institution information
                DocTrackChecklistItemList checklistItems = new DocTrackChecklistItemList();

                DocTrackChecklistItemList givenChecklistItems = dataAccess.GetChecklistItemsDefaultOrInstitution(this, institution);
                DocTrackChecklistItemList defaultChecklistItems = new DocTrackChecklistItemList();
                foreach (DocTrackChecklistItem ci in givenChecklistItems)
                {
                    if (ci.Institution == 0)
                    {
                        defaultChecklistItems.Add(ci);
                    }
                }

                // Example: defaults for document types 5 and 7 and institution items for 7 and 9
                // give the default 5 and the institution's 7. Type 9 is dropped because the
                // defaults decide which document types appear, and in what order.
                foreach (DocTrackChecklistItem defaultItem in defaultChecklistItems)
                {
                    DocTrackChecklistItem givenItem = givenChecklistItems.Find(delegate(DocTrackChecklistItem ci) { return ci.DocumentTypeID == defaultItem.DocumentTypeID && ci.Institution == institution; });
                    if (givenItem != null)
                    {
                        checklistItems.Add(givenItem);
                    }
                    else
                    {
                        checklistItems.Add(defaultItem);
                    }
                }

                return checklistItems;
            }
        }

        /// <summary>
        /// Same merge as GetChecklistItems, but the default list comes sorted from data access and
        /// that order is kept.
        /// </summary>
        public DocTrackChecklistItemList GetSortedChecklistItems(Folder folder, User user)
        {
            IDocTrackDataAccess dataAccess = DocTrackDataAccessRegistry.Instance.GetService().Create(DataSourceName);
            SystemProperties props = SystemProperties.GetSystemProperties(DataSourceName);

            long institution = 0;

            // Institutions are only used at InstitutionLevel 2 or higher; institutional super
            // users get the folder's institution, other users their own.
            if ((long)(props.InstitutionLevel) >= 2)
            {
                if (user.Settings.InstitutionalSuperUser)
                {
                    institution = folder.Institution;
                }
                else
                {
                    institution = user.InstitutionID;
                }
            }

            DocTrackChecklistItemList defaultChecklistItems = dataAccess.GetSortedChecklistItems(this, 0);

            //No need to do any checking if institutions aren't being used at all.
            if (institution == 0)
            {
                // Done. At a non institutional level, multi institution information doesn't apply
                return defaultChecklistItems;
            }
            else
            {
                // Merge the Default and Institution information
                DocTrackChecklistItemList instChecklistItems = dataAccess.GetChecklistItemsForInstitution(this, institution);

                DocTrackChecklistItemList checklistItems = new DocTrackChecklistItemList();

                foreach (DocTrackChecklistItem defaultItem in defaultChecklistItems)
                {
                    DocTrackChecklistItem instItem = instChecklistItems.Find(delegate(DocTrackChecklistItem instItem_) { return instItem_.DocumentTypeID == defaultItem.DocumentTypeID; });
                    if (instItem != null)
                    {
                        checklistItems.Add(instItem);
                    }
                    else
                    {
                        checklistItems.Add(defaultItem);
                    }
                }

                return checklistItems;
            }
        }

        /// <summary>
        /// Starts at Compliant and only ever moves to a worse status: NonCompliant outranks
        /// Expired, which outranks Delinquent.
        /// </summary>
        public DocTrackStatus ComputeFolderComplianceStatus(Folder folder, Session session)
        {
            //First get the status as of the current issue
            DocTrackStatus curStatus = DocTrackStatus.Compliant;
            DocTrackDetail detail = DocTrackDetail.GetDocTrackDetail(session.DataSourceName, folder);
            // A folder without tracking detail is reported Compliant, and nothing is computed or
            // saved.
            if (detail == null)
            {
                return curStatus;
            }

            foreach (DocTrackChecklist childChecklist in this.ChildChecklists)
            {
                DocTrackChecklistItemList childChecklistItems = childChecklist.GetChecklistItems(folder.Institution);

                // Security checks are suspended inside these scopes so every child folder and
                // document counts, whatever the session user may see.
                using (session.Security.OverrideFolderQuerySecurityChecks())
                {
                    FolderQuery fq = new FolderQuery(session);
                    fq.AddFolderType(childChecklist.FolderTypeID);
                    fq.AddParentFolderID(folder.ID);
                    using (FolderResults childFolders = fq.Execute())
                    {
                        foreach (Folder childFolder in childFolders)
                        {
                            // Documents are copied into a list so the results can be disposed
                            // before the checklist items are evaluated, and one list serves every
                            // item for that child folder.
                            DocumentList docs = new DocumentList();
                            using (session.Security.OverrideKeywordSecurityChecks())
                            {
                                using (session.Security.OverrideDocumentQuerySecurityChecks())
                                {
                                    using (DocumentResults folderDocs = childFolder.GetDocuments())
                                    {
                                        foreach (Document doc in folderDocs)
                                        {
                                            docs.Add(doc);
                                        }
                                    }
                                }
                            }

                            // Compliance is computed first because the status checks below read
                            // the statuses it records.
                            foreach (DocTrackChecklistItem childItem in childChecklistItems)
                            {
                                childItem.ComputeChecklistItemCompliance(childFolder, docs, detail.FiscalYearStart);
                            }

                            // Example: a first child folder with a missing document sets
                            // Delinquent, and a second with an out-of-date one raises it to
                            // Expired. A third that is fine leaves Expired in place. Only
                            // NonCompliant can replace Expired.
                            if (DocTrackStatusInfo.AnyDocumentsNoncompliant(session.DataSourceName, childFolder.ID))
                            {
                                curStatus = DocTrackStatus.NonCompliant;
                            }
                            else if (DocTrackStatusInfo.AnyDocumentsWithStatus(session.DataSourceName, childFolder.ID, DocTrackItemStatus.OutOfDate)
                                && curStatus != DocTrackStatus.NonCompliant)
                            {
                                curStatus = DocTrackStatus.Expired;
                            }
                            else if (DocTrackStatusInfo.AnyDocumentsWithStatus(session.DataSourceName, childFolder.ID, DocTrackItemStatus.Missing)
                                && curStatus == DocTrackStatus.Compliant)
                            {
                                curStatus = DocTrackStatus.Delinquent;
                            }

                            // Statuses and overrides for document types no longer on the child
                            // checklist are deleted.
                            foreach (DocTrackStatusInfo docStatus in DocTrackStatusInfo.GetDocTrackStatusInfoForFolder(session.DataSourceName, childFolder.ID))
                            {
                                if (null == childChecklistItems.Find(delegate(DocTrackChecklistItem ci) { return ci.DocumentTypeID == docStatus.DocumentTypeID; }))
                                {
                                    DocTrackStatusInfo.DeleteDocTrackStatuses(session.DataSourceName, childFolder.ID, docStatus.DocumentTypeID);
                                }
                            }

                            foreach (DocTrackOverride docTrackOverride in DocTrackOverride.GetDocTrackOverridesForFolder(session.DataSourceName, childFolder.ID))
                            {
                                if (null == childChecklistItems.Find(delegate(DocTrackChecklistItem ci) { return ci.DocumentTypeID == docTrackOverride.DocumentTypeID; }))
                                {
                                    docTrackOverride.DeleteDocTrackOverride();
                                }
                            }
                        }
                    }
                }
            }

            // The detail is written only when the status differs from the stored one.
            if (curStatus != detail.ComplianceStatus)
            {
                detail.ComplianceStatus = curStatus;
                detail.SaveDetail(session.DataSourceName);
            }

            return curStatus;
        }
    }
}
