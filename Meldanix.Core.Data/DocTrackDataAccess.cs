using System;
using System.Linq;
using System.Collections.Generic;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Notifications;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Common.Core;

namespace Meldanix.Core.Data
{
    internal class DocTrackDataAccess : DataAccessBase, IDocTrackDataAccess
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataSourceName"></param>
        public DocTrackDataAccess(string dataSourceName) : base(dataSourceName)
        {
        }

        /// <summary>
        /// Returns a list of all the checklists of a particular type.
        /// </summary>
        /// <param name="type">The checklist type, such as Maximum Institution Setting.</param>
        /// <returns>A list of checklists.</returns>
        public DocTrackChecklistList GetAllDocTrackChecklistsOfType(long type)
        {
            DocTrackChecklistList list = _docTrackChecklistQueryAllOfType.ExecuteListAs<DocTrackChecklistList>(NewDataOperation(), type);

            // Each checklist gets this instance's data source name, so later work on it runs
            // against the same source.
            foreach (DocTrackChecklist dtc in list)
            {
                dtc.DataSourceName = DataSourceName;
            }

            return list;
        }

        /// <summary>
        /// Retrieves the checklist for the given folder type, if any exists.
        /// </summary>
        /// <param name="ft">The folder type to find the checklist for.</param>
        /// <returns>The DocTrackChecklist for the given folder type, if it exists.</returns>
        public DocTrackChecklist GetDocTrackChecklist(FolderType ft)
        {
            DocTrackChecklist list = _docTrackChecklistQuery.ExecuteAs<DocTrackChecklist>(NewDataOperation(), ft.ID);

            // The query returns null when the folder type has no checklist, so the data source
            // name is set only when a row was found.
            if (list != null)
            {
                list.DataSourceName = DataSourceName;
            }

            return list;
        }

        public DocTrackChecklistItemList GetChecklistItemsForInstitution(DocTrackChecklist list, long institution)
        {
            return _docTrackChecklistItemQueryForInstitution.ExecuteListAs<DocTrackChecklistItemList>(NewDataOperation(), new object[] { list.FolderTypeID, institution });
        }

        /// <summary>
        /// Retrieves the checklist item(s) for the checklist and given institution.
        /// If the institution-specific checklist item does not exist, the function
        /// returns the default for the checklist.
        /// </summary>
        /// <param name="list">The checklist to examine.</param>
        /// <param name="institution">The institution to find the checklist item for.</param>
        /// <returns>The DocTrackChecklistItem for the given institution if it exists. Otherwise the default doctype.</returns>
        public DocTrackChecklistItemList GetChecklistItemsDefaultOrInstitution(DocTrackChecklist list, long institution)
        {
            return _docTrackChecklistItemDefaultOrInstitutionQuery.ExecuteListAs<DocTrackChecklistItemList>(NewDataOperation(), new object[] { list.FolderTypeID, institution });
        }

        /// <summary>
        /// Retrieves the checklist item(s) for the checklist and given institution,
        /// sorted by their sequence number.
        /// </summary>
        /// <param name="list">The checklist to examine.</param>
        /// <param name="institution">The institution to find the checklist items for.</param>
        /// <returns>The sorted DocTrackChecklistItemList for the given institution.</returns>
        public DocTrackChecklistItemList GetSortedChecklistItems(DocTrackChecklist list, long institution)
        {
            DocTrackChecklistItemList checklistItemList = new DocTrackChecklistItemList();
            // Only rows for the exact institution are returned. The institution-0 defaults are not
            // included, unlike GetChecklistItemsDefaultOrInstitution.
            IEnumerable<AggregateDataObject> itemList = _docTrackChecklistSortedItemQuery.ExecuteList(NewDataOperation(), new object[] { list.FolderTypeID, institution });
            checklistItemList.AddRange(itemList.As<doctracdocs, DocTrackChecklistItem>(delegate (DocTrackChecklistItem c)
            {
                c.DataSourceName = DataSourceName;
            }));
            return checklistItemList;
        }

        /// <summary>
        /// Retrieves the specific checklist item, if any exists.
        /// </summary>
        /// <param name="folderTypeID">The unique ID of the folder type. </param>
        /// <param name="docTypeID">The unique ID of the document type.</param>
        /// <param name="institution">The unqiue ID of the institution. </param>
        /// <returns>The DocTrackChecklistItem for the specific checklist item, if it exists.</returns>
        public DocTrackChecklistItem GetSpecificChecklistItem(long folderTypeID, long docTypeID, long institution)
        {
            return _docTrackChecklistItemQuery.ExecuteAs<DocTrackChecklistItem>(NewDataOperation(), new object[] { folderTypeID, docTypeID, institution });
        }

        /// <summary>
        /// Retrieves any child checklists for the given checklist, if they exist. Sorted by
        /// the value of their SEQNUM column in the DocTrackFolderTypes table.
        /// </summary>
        /// <param name="list">The DocTrackChecklist to retrieve the child checklists of.</param>
        /// <returns>A (possibly empty) DocTrackChecklistList of the child checklists.</returns>
        public DocTrackChecklistList GetChildChecklists(DocTrackChecklist list)
        {
            return _childChecklistQuery.ExecuteListAs<DocTrackChecklistList>(NewDataOperation(), new object[] { list.FolderTypeID });
        }

        /// <summary>
        /// Returns messages of the given type.
        /// </summary>
        /// <param name="type">The message type to retrieve.</param>
        /// <returns>A list of doctracmessages objects.</returns>
        public DocTrackMessageList GetMessageList(long type, Session session, Folder folder)
        {
            // Service accounts read messages straight from the table by type and skip the
            // user-group join. Every other user sees only messages linked to one of their user
            // groups and stored under the institution that getInstitution picks.
            if (session.User.IsServiceAccount)
            {
                return _docTrackMessageListBypassSecurityQuery.ExecuteListAs<DocTrackMessageList>(NewDataOperation(), type);
            }
            else
            {
                DocTrackMessageList messageList = new DocTrackMessageList();
                IEnumerable<AggregateDataObject> aggregate = _docTrackMessageListForUserQuery.ExecuteList(NewDataOperation(),
                                                                      new object[] { session.User.ID, type, getInstitution(session, folder) });
                messageList.AddRange(aggregate.As<doctracmessages, DocTrackMessage>());
                return messageList;
            }
        }

        /// <summary>
        /// Returns a message from the database, if it exist.
        /// </summary>
        /// <param name="messageID">The unique ID of the message.</param>
        /// <returns>The doctracmessage of the given ID, if it exists. Otherwise null.</returns>
        public DocTrackMessage GetMessage(long messageID, Session session)
        {
            if (session.User.IsServiceAccount)
            {
                return _docTrackMessageBypassSecurityQuery.ExecuteAs<DocTrackMessage>(NewDataOperation(), new object[] { messageID });
            }
            else
            {
                AggregateDataObject aggregate = _docTrackMessageForUserQuery.Execute(NewDataOperation(),
                                                                  new object[] { session.User.ID, messageID });

                // A null aggregate means either the message does not exist or the user's groups do
                // not grant it; both yield null.
                if (aggregate != null)
                {
                    return aggregate.As<doctracmessages, DocTrackMessage>(delegate(DocTrackMessage m)
                    {
                    });
                }
                else
                {
                    return null;
                }
            }

        }

        /// <summary>
        /// Returns the keytype for a particular concept type.
        /// </summary>
        /// <param name="concept">The concept type.</param>
        /// <returns>The DocTrackKeyType with the specified concept.</returns>
        public DocTrackKeyType GetKeyTypeForKeyConcept(long concept)
        {
            return _docTrackKeyTypeQuery.ExecuteAs<DocTrackKeyType>(NewDataOperation(), concept);
        }

        /// <summary>
        /// Gets the exceptions for a particular document or folder.
        /// </summary>
        /// <param name="docID">The ID of the document to retrieve exceptions for.</param>
        /// <param name="folderID">The ID of the folder to retrieve exceptions for.</param>
        /// <returns>A list of DocTrackDocExceptions.</returns>
        public DocTrackDocExceptionList GetExceptions(long docID, long folderID)
        {
            IEnumerable<AggregateDataObject> aggregate = _docTrackDocExceptionQuery.ExecuteList(NewDataOperation(),
                                                                           new object[] { docID, folderID });
            DocTrackDocExceptionList list = new DocTrackDocExceptionList();
            list.AddRange(aggregate.As<doctracdocexception, DocTrackDocException>(delegate(AggregateDataObject a, DocTrackDocException d)
                    {
                        d.MessageTitle = a.GetDataObject<doctracmessages>().doctracmessagetitle;
                        // The message's severity column is cast directly to MessageSeverity, so it
                        // must hold values the enum defines.
                        d.Severity = (MessageSeverity)a.GetDataObject<doctracmessages>().severity;
                        d.DataSourceName = DataSourceName;
                    }));
            return list;
        }

        /// <summary>
        /// Gets the exceptions for a particular document or folder.
        /// </summary>
        /// <param name="docID">The ID of the document to retrieve exceptions for.</param>
        /// <param name="folderID">The ID of the folder to retrieve exceptions for.</param>
        /// <param name="severityLevel">The severity level of the message.</param>
        /// <returns>A list of DocTrackDocExceptions.</returns>
        public DocTrackDocExceptionList GetExceptionsOfSeverity(long docID, long folderID, MessageSeverity severityLevel)
        {
            IEnumerable<AggregateDataObject> aggregate = _docTrackDocExceptionSeverityQuery.ExecuteList(NewDataOperation(),
                                                                           new object[] { docID, folderID, severityLevel });
            DocTrackDocExceptionList list = new DocTrackDocExceptionList();
            list.AddRange(aggregate.As<doctracdocexception, DocTrackDocException>(delegate(AggregateDataObject a, DocTrackDocException d)
                    {
                        d.MessageTitle = a.GetDataObject<doctracmessages>().doctracmessagetitle;
                        // The filter guarantees the message severity equals the requested level,
                        // so the parameter is used instead of reading the column.
                        d.Severity = severityLevel;
                        d.DataSourceName = DataSourceName;
                    }));
            return list;
        }

        /// <summary>
        /// Gets the exceptions for a particular institution.
        /// </summary>
        /// <param name="institution">The Institution to retrieve the exceptions for.</param>
        /// <returns>A list of DocTrackDocExceptions.</returns>
        public DocTrackDocExceptionList GetExceptionsForInstitution(long institution)
        {
            IEnumerable<AggregateDataObject> aggregateGlobal = _docTrackExceptionsGlobal.ExecuteList(NewDataOperation(),
                                                                           new object[] { institution });
            IEnumerable<AggregateDataObject> aggregateFolder = _docTrackExceptionsFolder.ExecuteList(NewDataOperation(),
                                                                           new object[] { institution });
            DocTrackDocExceptionList list = new DocTrackDocExceptionList();
            // Global exceptions are added first, then folder exceptions, and the two lists are not
            // merged or deduplicated.
            list.AddRange(aggregateGlobal.As<doctracdocexception, DocTrackDocException>(delegate(AggregateDataObject a, DocTrackDocException d)
                    {
                        d.MessageTitle = a.GetDataObject<doctracmessages>().doctracmessagetitle;
                        d.Severity = (MessageSeverity)a.GetDataObject<doctracmessages>().severity;
                        d.DataSourceName = DataSourceName;
                    }));
            list.AddRange(aggregateFolder.As<doctracdocexception, DocTrackDocException>(delegate(AggregateDataObject a, DocTrackDocException d)
                    {
                        d.MessageTitle = a.GetDataObject<doctracmessages>().doctracmessagetitle;
                        d.Severity = (MessageSeverity)a.GetDataObject<doctracmessages>().severity;
                        d.DataSourceName = DataSourceName;
                    }));
            return list;
        }

        /// <summary>
        /// Gets a list of exclusions for the provided document.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>A DocTrackDocExceptionList containing the exclusions.</returns>
        public DocTrackDocExceptionList GetExclusions(Document document)
        {
            DocTrackDocExceptionList excList = _docTrackDocExclusionQuery.ExecuteListAs<DocTrackDocExceptionList>(NewDataOperation(), new object[] { document.ID });

            foreach (DocTrackDocException dtde in excList)
            {
                dtde.DataSourceName = DataSourceName;
            }

            return excList;
        }

        /// <summary>
        /// Returns a list of keyword types which should be displayed for a given folder type.
        /// </summary>
        /// <param name="ft">The folder type.</param>
        /// <returns>A list of keyword types to display.</returns>
        public KeywordTypeList GetDisplayKeywordTypesForFolderType(FolderType ft)
        {
            DocTrackDisplayKeysList dl = _docTrackDisplayKeysQuery.ExecuteListAs<DocTrackDisplayKeysList>(NewDataOperation(), new object[] { ft.ID });
            KeywordTypeList keyList = new KeywordTypeList();
            foreach (DocTrackDisplayKeys d in dl)
            {
                // Keyword types are resolved against the folder type's own data source, while
                // GetAllDisplayKeywordTypes uses this instance's data source.
                keyList.Add(KeywordType.FromID(ft.DataSourceName, d.KeywordTypeID));
            }
            return keyList;
        }

        /// <summary>
        /// Returns a list of all keyword types which should be displayed for all folders.
        /// </summary>
        /// <returns>A list of keyword types to display.</returns>
        public KeywordTypeList GetAllDisplayKeywordTypes()
        {
            // Rows from every folder type are listed by SEQNUM with no deduplication, so a keyword
            // type shown for several folder types appears several times.
            DocTrackDisplayKeysList dl = _docTrackAllDisplayKeysQuery.ExecuteListAs<DocTrackDisplayKeysList>(NewDataOperation(), Array.Empty<object>());
            KeywordTypeList keyList = new KeywordTypeList();
            foreach (DocTrackDisplayKeys d in dl)
            {
                keyList.Add(KeywordType.FromID(DataSourceName, d.KeywordTypeID));
            }
            return keyList;
        }

        /// <summary>
        /// Deletes an exception for a particular document.
        /// </summary>
        /// <param name="docID">The document ID number.</param>
        /// <param name="folderID">The folder ID number.</param>
        /// <param name="exceptionCode">The exception ID number.</param>
        public void DeleteException(long docID, long folderID, long exceptionCode)
        {
            _deleteExceptionQuery.Execute(NewDataOperation(), new object[] { docID, folderID, exceptionCode });
        }

        public void AddException(DocTrackDocException dtde)
        {
            // Only new exceptions are inserted. An existing exception passed here is neither
            // updated nor reported.
            if (dtde.IsNew)
            {
                Insert<DocTrackDocException>(dtde);
            }
        }

        /// <summary>
        /// Retrieves the proper institution for DocTrack messages based on the current session and folder.
        /// </summary>
        /// <param name="session">The current session in use.</param>
        /// <param name="folder">The current folder in use.</param>
        /// <returns>0 if the system property for using institutions is off, the institution to pay attention to if the system property is on.</returns>
        private long getInstitution(Session session, Folder folder)
        {
            // Below institution level 2 this returns 0, so the institution filter in the message
            // query matches only messages stored with institution 0. At level 2 or higher, an
            // institutional super user is scoped to the folder's institution and anyone else to
            // their own. For example, a super user opening a folder of institution 7 gets 7, while
            // an ordinary user of institution 3 gets 3 for any folder.
            SystemProperties systemProperties = SystemProperties.GetSystemProperties(session.DataSourceName);
            long showProperty = 0;

            if ((long)systemProperties.InstitutionLevel >= 2)
            {
                showProperty = (session.User.Settings.InstitutionalSuperUser) ? folder.Institution : session.User.InstitutionID;
            }
            return showProperty;
        }

        /// <summary>
        /// Saves the given DocTrackDetail to the database.
        /// </summary>
        /// <param name="docTrackDetail">The DocTrackDetail object to save.</param>
        public void SaveDocTrackDetail(DocTrackDetail docTrackDetail)
        {
            // New objects are inserted. Existing objects are written only when dirty, so unchanged
            // objects cause no database call.
            if (docTrackDetail.IsNew)
            {
                Insert<DocTrackDetail>(docTrackDetail);
            }
            else if (docTrackDetail.IsDirty)
            {
                // The update is keyed on the folder alone, so the code expects at most one detail
                // row per folder.
                base.NewDataOperation().Update<DocTrackDetail>(docTrackDetail, getDocTrackDetailsWhereClause(docTrackDetail));
            }
        }

        /// <summary>
        /// Retrieves the Where clause used for saving a DocTrackDetail object.
        /// </summary>
        /// <param name="docTrackDetail">The DocTrackDetail object to retrieve the where clause for.</param>
        /// <returns>The WhereClause object that should be used in saving the given DocTrackDetail.</returns>
        private static WhereClause getDocTrackDetailsWhereClause(DocTrackDetail docTrackDetail)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(doctrackdetails.Columns.FOLDERNUM, docTrackDetail.FolderID);
            return whereClause;
        }

        /// <summary>
        /// Retrieves the given folder's DocTrackDetail from the database, if any exists.
        /// </summary>
        /// <param name="f">The folder to retrieve the details of.</param>
        /// <returns>The DocTrackDetail object for the given folder, if it exists.</returns>
        public DocTrackDetail GetDocTrackDetail(Folder f)
        {
            return _docTrackDetailQuery.ExecuteAs<DocTrackDetail>(NewDataOperation(), f.ID);
        }

        /// <summary>
        /// Retrieves any folders from the requested institution with a folder-level DocTrack non-compliant status.
        /// </summary>
        /// <param name="session">The session from which this request came.</param>
        /// <param name="institution">The institution associated with the requested folders, if any exist.</param>
        /// <returns>A FolderList containing any non-compliant folders, if any exist.</returns>
        public FolderList GetNoncompliantFolders(Session session, long institution)
        {
            FolderList fList = new FolderList();
            foreach (AggregateDataObject aggregate in _docTrackNoncompliantFoldersQuery.ExecuteList(NewDataOperation(), institution))
            {
                fList.Add(new Folder(session, aggregate.GetDataObject<folder>()));
            }

            return fList;
        }

        /// <summary>
        /// Retrieves DocTrack notifications based on a given folder type, message type, and institution, if it exists.
        /// </summary>
        /// <param name="ft">The folder type to search by.</param>
        /// <param name="type">The message type used to search: either DocTrack compliance, cease, or reject.</param>
        /// <param name="institution">The institution to search by.</param>
        /// <returns>The DocTrackNotification that matched the given conditions if it exists.</returns>
        public DocTrackNotification GetDocTrackNotification(FolderType ft, long type, long institution)
        {
            return _docTrackNotificationQuery.ExecuteAs<DocTrackNotification>(NewDataOperation(), new object[] { ft.ID, type, institution });
        }

        /// <summary>
        /// Retrieves the list of notifications associated with a given DocTrackNotification.
        /// </summary>
        /// <param name="dtn">The DocTrackNotification to get a NotificationList from.</param>
        /// <returns>The list of notifications associated with the given DocTrackNotification.</returns>
        public NotificationList GetNotificationsFromDocTrackNotification(DocTrackNotification dtn)
        {
            NotificationList list = new NotificationList();

            // Get the "primary" notification first.
            list.Add(_notificationFromDocTrackNotificationQuery.ExecuteAs<Notification>(NewDataOperation(), new object[] { dtn.NotificationID }));

            // Iterate through any of the fragment notifications.
            foreach (DocTrackNotification fragmentDTN in dtn.FragmentNotifications)
            {
                Notification frag = _notificationFromDocTrackNotificationQuery.ExecuteAs<Notification>(NewDataOperation(), new object[] { fragmentDTN.NotificationID });
                if (frag != null)
                {
                    list.Add(frag);
                }
            }

            return list;
        }

        /// <summary>
        /// Retrieves all DocTrack notifications from the database.
        /// </summary>
        /// <returns>All DocTrack notifications from the database.</returns>
        public DocTrackNotificationList GetAllDocTrackNotifications()
        {
            return _docTrackNotificationQueryAll.ExecuteListAs<DocTrackNotificationList>(NewDataOperation(), Array.Empty<object>());
        }

        /// <summary>
        /// Retrieves notification fragment notifications based on a given folder type and institution.
        /// </summary>
        /// <param name="ft">The folder type to search by.</param>
        /// <param name="institution">The institution to search by.</param>
        /// <returns>All matching fragment notifications.</returns>
        public DocTrackNotificationList GetFragmentNotifications(FolderType ft, long institution)
        {
            return _docTrackNotificationFragmentQuery.ExecuteListAs<DocTrackNotificationList>(NewDataOperation(), new object[] { ft.ID, institution });
        }

        /// <summary>
        /// Retrieves any DocTrackStatusInfo objects for a given folder and document type, if any exist.
        /// </summary>
        /// <param name="folderID">The ID of the folder to find the DocTrackStatusInfos in.</param>
        /// <param name="documentTypeID">The ID of the document type to find the DocTrackStatusInfos for.</param>
        /// <returns>The list of all DocTrackStatusInfos on the specific folder for the specific document type, if any exist.</returns>
        public DocTrackStatusInfoList GetDocTrackStatuses(long folderID, long documentTypeID)
        {
            return _docTrackStatusesQuery.ExecuteListAs<DocTrackStatusInfoList>(NewDataOperation(), new object[] { folderID, documentTypeID });
        }

        /// <summary>
        /// Retrieves any DocTrackStatusInfo objects for a given folder, if any exist.
        /// </summary>
        /// <param name="folderID">The ID of the folder to find the DocTrackStatusInfos in.</param>
        /// <returns>The list of all DocTrackStatusInfos on the specific folder, if any exist.</returns>
        public DocTrackStatusInfoList GetDocTrackStatusesForFolder(long folderID)
        {
            return _docTrackStatusesForFolderQuery.ExecuteListAs<DocTrackStatusInfoList>(NewDataOperation(), new object[] { folderID });
        }

        /// <summary>
        /// Retrieves any DocTrackStatusInfo objects for a given folder and folder status, if any exist.
        /// This returns all child objects of the given folder and their status regardless of doctype.
        /// </summary>
        /// <param name="folder">The parent folder to find the DocTrackStatusInfos in.</param>
        /// <param name="docStatus">The status to check for.</param>
        /// <returns>The list of all matching DocTrackStatusInfos, if any exist.</returns>
        public DocTrackStatusInfoList GetDocTrackStatusesForFolderAndStatus(Folder folder, DocTrackItemStatus docStatus)
        {
            // Runs one status query for the folder and then one more per descendant, so the query
            // count grows with the size of the folder tree. The given folder's rows come first.
            FolderList fl = new FolderList();
            folder.GetAllChildFoldersForFolder(fl, folder.ID, true);

            // start with passed folder
            DocTrackStatusInfoList dtsil = _docTrackStatusesByFolderAndStatusQuery.ExecuteListAs<DocTrackStatusInfoList>(NewDataOperation(), new object[] { folder.ID, docStatus });

            // loop children
            foreach (Folder f in fl)
            {
                dtsil.AddRange(_docTrackStatusesByFolderAndStatusQuery.ExecuteListAs<DocTrackStatusInfoList>(NewDataOperation(), new object[] { f.ID, docStatus }));
            }
            return dtsil;
        }

        /// <summary>
        /// Determine if any DocTrackStatus entries are non-compliant for the given folder
        /// </summary>
        /// <param name="folderID">The ID of the folder to find the DocTrackStatusInfos in.</param>
        /// <returns>True if any DocTrackStatus info items are non-compliant for the given folder, else false.</returns>
        public bool AnyDocumentsNonCompliant(long folderID)
        {
            // The count is read from the ITEMTYPENUM count column, and any value above zero means
            // true.
            return _anyDocumentsNoncompliantQuery.Execute(NewDataOperation(), new object[] { folderID }).GetSqlCount(doctrackstatus.Columns.ITEMTYPENUM).Value > 0;
        }

        /// <summary>
        /// Determine if there are any DocTrackStatus entries with the specified name for the given folder
        /// </summary>
        /// <param name="folderID">The ID of the folder to find the DocTrackStatusInfos in.</param>
        /// <param name="docStatus">The DocTrackItemStatus to search documents for.</param>
        /// <returns>True if any DocTrackStatus info items have the specified DocTrackItemStatus for the given folder, else false.</returns>
        public bool AnyDocumentsWithStatus(long folderID, DocTrackItemStatus docStatus)
        {
            return _anyDocumentsWithStatusQuery.Execute(NewDataOperation(), new object[] { folderID, docStatus }).GetSqlCount(doctrackstatus.Columns.ITEMTYPENUM).Value > 0;
        }

        /// <summary>
        /// Determine if any DocTrackStatus entries have the given document type for the given folder
        /// </summary>
        /// <param name="folderID">The ID of the folder to find the DocTrackStatusInfos in.</param>
        /// <param name="documentTypeID">The ID of the Document Type to search for.</param>
        /// <returns>True if any documents of the given type have been imported into the given folder, else false.</returns>
        public bool AnyDocumentsImported(long folderID, long documentTypeID)
        {
            return _anyDocumentsOfTypeForFolderQuery.Execute(NewDataOperation(), new object[] { folderID, documentTypeID }).GetSqlCount(doctrackstatus.Columns.ITEMTYPENUM).Value > 0;
        }

        /// <summary>
        /// Find all of the distinct institution idnums in the Doctrack status list
        /// </summary>
        /// <returns>A list of institution idnums</returns>
        public List<long> GetDocTrackStatusInstitutions()
        {
            // Distinct institution values come back in ascending order.
            List<long> institises = new List<long>();
            DocTrackStatusInfoList dtsil = _docTrackStatusInstitutions.ExecuteListAs<DocTrackStatusInfoList>(NewDataOperation());

            foreach (DocTrackStatusInfo dtsi in dtsil)
            {
                institises.Add(dtsi.Institution);
            }
            return institises;
        }

        /// <summary>
        /// Gets a distinct list of statuses for the given folder/document combination
        /// </summary>
        /// <param name="folderID">The folder to find doc statuses for</param>
        /// <param name="documentTypeID">The type of doc to be found</param>
        /// <returns>A list of DocTrackItemStatus objects</returns>
        public List<DocTrackItemStatus> GetDocTrackStatusStatuses(long folderID, long documentTypeID)
        {
            List<DocTrackItemStatus> dtisl = new List<DocTrackItemStatus>();
            DocTrackStatusInfoList dtsl = _docTrackStatusStatuses.ExecuteListAs<DocTrackStatusInfoList>(NewDataOperation(), folderID, documentTypeID);

            foreach (DocTrackStatusInfo dtsi in dtsl)
            {
                dtisl.Add(dtsi.DocumentStatus);
            }

            return dtisl;
        }

        /// <summary>
        /// Saves a DocTrackStatusInfo object to the database.
        /// </summary>
        /// <param name="docTrackStatus">The DocTrackStatusInfo object to save.</param>
        public void SaveDocTrackStatus(DocTrackStatusInfo docTrackStatus)
        {
            if (docTrackStatus.IsNew)
            {
                Insert<DocTrackStatusInfo>(docTrackStatus);
            }
            else if (docTrackStatus.IsDirty)
            {
                // The update is keyed on folder, doctype and document, so changing any of those on
                // a loaded object makes the update target a different row.
                base.NewDataOperation().Update<DocTrackStatusInfo>(docTrackStatus, getDocTrackStatusWhereClause(docTrackStatus));
            }
        }

        /// <summary>
        /// Retrieves the where clause to be used with a DocTrackStatusInfo during a save call.
        /// </summary>
        /// <param name="docTrackStatus">The object to retrieve the where clause for.</param>
        /// <returns>The where clause for the update statement for the given object.</returns>
        private static WhereClause getDocTrackStatusWhereClause(DocTrackStatusInfo docTrackStatus)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(doctrackstatus.Columns.FOLDERNUM, docTrackStatus.FolderID);
            whereClause.Add(doctrackstatus.Columns.ITEMTYPENUM, docTrackStatus.DocumentTypeID);
            whereClause.Add(doctrackstatus.Columns.ITEMNUM, docTrackStatus.DocumentID);
            return whereClause;
        }

        /// <summary>
        /// Deletes DocTrackStatus objects given folder/document type information.
        /// </summary>
        /// <param name="folderID">The ID of the folder from which to delete DocTrackStatus objects.</param>
        /// <param name="documentTypeID">The ID of the document type for which to delete DocTrackStatus objects.</param>
        public void DeleteDocTrackStatuses(long folderID, long documentTypeID)
        {
            _deleteDocTrackStatusForFolderAndDoctypeQuery.Execute(NewDataOperation(), new object[] { folderID, documentTypeID });
        }

        /// <summary>
        /// Deletes a DocTrackStatus object, given the DocTrackStatus object.
        /// </summary>
        /// <param name="docTrackStatus">The DocTrackStatus object to delete.</param>
        public void DeleteDocTrackStatus(DocTrackStatusInfo docTrackStatus)
        {            
            // Removes exactly one status row, the one matching the object's folder, doctype and
            // document.
            _deleteDocTrackStatusQuery.Execute(NewDataOperation(), new object[] { docTrackStatus.FolderID, docTrackStatus.DocumentTypeID, docTrackStatus.DocumentID });
        }

        /// <summary>
        /// Deletes all DocTrackStatusInfo objects for a given folder.
        /// </summary>
        /// <param name="folderID">The ID of the folder to delete all the DocTrackStatusInfos from.</param>
        public void DeleteDocTrackStatusForFolder(long folderID)
        {
            _deleteDocTrackStatusForFolderQuery.Execute(NewDataOperation(), new object[] { folderID });
        }

        /// <summary>
        /// Retrieves any DocTrackOverride objects for a given folder and document type, if any exist.
        /// </summary>
        /// <param name="folderID">The ID of the folder to find the DocTrackOverrides in.</param>
        /// <param name="documentTypeID">The ID of the document type to find the DocTrackOverrides for.</param>
        /// <returns>The DocTrackOverride corresponding to the provided folder and document information, if it exists.</returns>
        public DocTrackOverride GetDocTrackOverride(long folderID, long documentTypeID)
        {
            return _docTrackOverrideQuery.ExecuteAs<DocTrackOverride>(NewDataOperation(), new object[] { folderID, documentTypeID });
        }

        /// <summary>
        /// Retrieves any DocTrackOverride objects for a given folder, if any exist.
        /// </summary>
        /// <param name="folderID">The ID of the folder to find the DocTrackOverrides in.</param>
        /// <returns>The list of all DocTrackOverrides in the specified folder, if any exist.</returns>
        public DocTrackOverrideList GetDocTrackOverridesForFolder(long folderID)
        {
            return _docTrackOverridesForFolderQuery.ExecuteListAs<DocTrackOverrideList>(NewDataOperation(), folderID);
        }

        /// <summary>
        /// Saves a DocTrackOverride object to the database.
        /// </summary>
        /// <param name="docTrackOverride">The DocTrackOverride object to save.</param>
        public void SaveDocTrackOverride(DocTrackOverride docTrackOverride)
        {
            if (docTrackOverride.IsNew)
            {
                Insert<DocTrackOverride>(docTrackOverride);
            }
            else if (docTrackOverride.IsDirty)
            {
                // The update is keyed on folder and doctype, which matches GetDocTrackOverride
                // returning a single override for that pair.
                base.NewDataOperation().Update<DocTrackOverride>(docTrackOverride, getDocTrackOverrideWhereClause(docTrackOverride));
            }
        }

        /// <summary>
        /// Retrieves the where clause to be used with a DocTrackOverride during a save call.
        /// </summary>
        /// <param name="docTrackOverride">The object to retrieve the where clause for.</param>
        /// <returns>The where clause for the update statement for the given object.</returns>
        private static WhereClause getDocTrackOverrideWhereClause(DocTrackOverride docTrackOverride)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(doctrackoverride.Columns.FOLDERNUM, docTrackOverride.FolderID);
            whereClause.Add(doctrackoverride.Columns.ITEMTYPENUM, docTrackOverride.DocumentTypeID);
            return whereClause;
        }

        /// <summary>
        /// Deletes a DocTrackOverride from the database, if it exists.
        /// </summary>
        /// <param name="dto">The DocTrackOverride to delete from the database.</param>
        public void DeleteDocTrackOverride(DocTrackOverride dto)
        {
            // Deletes by folder and doctype, the same key the save uses for updates.
            _deleteDocTrackOverrideQuery.Execute(NewDataOperation(), new object[] { dto.FolderID, dto.DocumentTypeID });
        }

        private static readonly IQuery _docTrackChecklistQuery =
            Select.From<doctracfoldertypes>().
            Where.Column(doctracfoldertypes.Columns.FOLDERTYPENUM).Equals.Value.
            EndQuery;

        private static readonly IQuery _docTrackChecklistQueryAllOfType =
            Select.From<doctracfoldertypes>().
            Where.Column(doctracfoldertypes.Columns.DOCTRACFOLDER).Equals.Value.
            EndQuery;

        /// <summary>
        /// Children are those whose parent folder type equals this checklist's folder type, ordered
        /// by SEQNUM.
        /// </summary>
        private static readonly IQuery _childChecklistQuery =
            Select.From<doctracfoldertypes>().
            Where.Column(doctracfoldertypes.Columns.PARENTFOLDTYPENUM).Equals.Value.
            OrderAscendingBy.Column(doctracfoldertypes.Columns.SEQNUM).
            EndQuery;

        private static readonly IQuery _docTrackChecklistItemQueryForInstitution =
            Select.From<doctracdocs>().
            Where.Column(doctracdocs.Columns.FOLDERTYPENUM).Equals.Value.And.
            Column(doctracdocs.Columns.INSTITUTION).Equals.Value.
            EndQuery;

        /// <summary>
        /// Institution 0 marks the default rows. This returns the default rows and the
        /// institution's rows together, not one in place of the other, so callers that want only
        /// one set must filter the result.
        /// </summary>
        private static readonly IQuery _docTrackChecklistItemDefaultOrInstitutionQuery =
            Select.From<doctracdocs>().
            Where
                .Column(doctracdocs.Columns.FOLDERTYPENUM).Equals.Value.And.BeginScope
                    .Column(doctracdocs.Columns.INSTITUTION).Equals.Value
                    .Or.Column(doctracdocs.Columns.INSTITUTION).Equals.ConstantValue(0)
                .EndScope.
            EndQuery;

        /// <summary>
        /// The inner join drops checklist items that have no dynfoldinfoseq row for their folder
        /// type and doctype, so those items never appear in the sorted list.
        /// </summary>
        private static readonly IQuery _docTrackChecklistSortedItemQuery =
            Select.From<doctracdocs>()
            .InnerJoin<dynfoldinfoseq>().On
            .Column(doctracdocs.Columns.FOLDERTYPENUM)
                .Equals.Column(dynfoldinfoseq.Columns.FOLDERTYPENUM).And
            .Column(doctracdocs.Columns.ITEMTYPENUM)
                .Equals.Column(dynfoldinfoseq.Columns.ITEMTYPENUM)
            .Where.Column(doctracdocs.Columns.FOLDERTYPENUM).Equals.Value
            .And.Column(doctracdocs.Columns.INSTITUTION).Equals.Value
            .OrderAscendingBy.Column(dynfoldinfoseq.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// MAXROWCOUNT(1) keeps only one row even when duplicate rows exist for the same folder
        /// type, doctype and institution.
        /// </summary>
        private static readonly IQuery _docTrackChecklistItemQuery =
            Select.From<doctracdocs>().
            Where.Column(doctracdocs.Columns.FOLDERTYPENUM).Equals.Value.And.
            Column(doctracdocs.Columns.ITEMTYPENUM).Equals.Value.And.
            Column(doctracdocs.Columns.INSTITUTION).Equals.Value.And.
            MAXROWCOUNT(1).
            EndQuery;

        private static readonly IQuery _docTrackMessageListBypassSecurityQuery =
            Select.From<doctracmessages>().
            Where.Column(doctracmessages.Columns.DOCTRACMESSAGETYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Distinct is needed because a user in two groups that are both linked to the same message
        /// would otherwise get that message twice.
        /// </summary>
        private static readonly IQuery _docTrackMessageListForUserQuery =
            Select.Distinct.From<doctracmessages>().
            InnerJoin<usergxdoctrackmessage>().On.
            Column(doctracmessages.Columns.DOCTRACMESSAGENUM).Equals.Column(usergxdoctrackmessage.Columns.DOCTRACMESSAGENUM).
            InnerJoin<userxusergroup>().On.
            Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergxdoctrackmessage.Columns.USERGROUPNUM).
            Where.Column(userxusergroup.Columns.USERNUM).Equals.Value.
            And.Column(doctracmessages.Columns.DOCTRACMESSAGETYPE).Equals.Value.
            And.Column(doctracmessages.Columns.INSTITUTION).Equals.Value.
            EndQuery;

        private static readonly IQuery _docTrackMessageBypassSecurityQuery =
            Select.From<doctracmessages>().
            Where.Column(doctracmessages.Columns.DOCTRACMESSAGENUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// Returns no row when none of the user's groups is linked to the message, so GetMessage
        /// gives null for a message that exists but is not granted.
        /// </summary>
        private static readonly IQuery _docTrackMessageForUserQuery =
            Select.Distinct.From<doctracmessages>().
            InnerJoin<usergxdoctrackmessage>().On.
            Column(doctracmessages.Columns.DOCTRACMESSAGENUM).Equals.Column(usergxdoctrackmessage.Columns.DOCTRACMESSAGENUM).
            InnerJoin<userxusergroup>().On.
            Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergxdoctrackmessage.Columns.USERGROUPNUM).
            Where.Column(userxusergroup.Columns.USERNUM).Equals.Value.
            And.Column(doctracmessages.Columns.DOCTRACMESSAGENUM).Equals.Value.
            EndQuery;

        private static readonly IQuery _docTrackKeyTypeQuery =
            Select.From<doctrackeytypes>().
            Where.Column(doctrackeytypes.Columns.DOCTRACKEY).Equals.Value.
            EndQuery;

        /// <summary>
        /// A FOLDERNUM of 0 makes an exception apply to the document in every folder, so both
        /// folder-specific and folder-0 rows come back. EXCLUSIONCODE 0 separates exceptions from
        /// exclusions, which are read by the exclusion query. The most severe come first, then rows
        /// sort by title.
        /// </summary>
        private static readonly IQuery _docTrackDocExceptionQuery =
           Select.Columns(doctracmessages.Columns.All, doctracdocexception.Columns.All).
           From<doctracdocexception>().
           InnerJoin<doctracmessages>().
           On.Column(doctracdocexception.Columns.EXCEPTIONCODE).Equals.Column(doctracmessages.Columns.DOCTRACMESSAGENUM).
           Where.Column(doctracdocexception.Columns.ITEMNUM).Equals.Value.And.
           BeginScope.Column(doctracdocexception.Columns.FOLDERNUM).Equals.Value.
           Or.Column(doctracdocexception.Columns.FOLDERNUM).Equals.ConstantValue(0).
           EndScope.And.
            Column(doctracdocexception.Columns.EXCLUSIONCODE).Equals.ConstantValue(0).
           OrderDescendingBy.Column(doctracmessages.Columns.SEVERITY).
           OrderAscendingBy.Column(doctracmessages.Columns.DOCTRACMESSAGETITLE).
           EndQuery;

        /// <summary>
        /// Same filter as the plain exception query plus an exact severity match, but the rows are
        /// not ordered.
        /// </summary>
        private static readonly IQuery _docTrackDocExceptionSeverityQuery =
          Select.Columns(doctracmessages.Columns.All, doctracdocexception.Columns.All).
          From<doctracdocexception>().
          InnerJoin<doctracmessages>().
          On.Column(doctracdocexception.Columns.EXCEPTIONCODE).Equals.Column(doctracmessages.Columns.DOCTRACMESSAGENUM).
          Where.Column(doctracdocexception.Columns.ITEMNUM).Equals.Value.And.
          BeginScope.Column(doctracdocexception.Columns.FOLDERNUM).Equals.Value.
          Or.Column(doctracdocexception.Columns.FOLDERNUM).Equals.ConstantValue(0).
          EndScope.And.
           Column(doctracmessages.Columns.SEVERITY).Equals.Value.And.
            Column(doctracdocexception.Columns.EXCLUSIONCODE).Equals.ConstantValue(0).
          EndQuery;

        /// <summary>
        /// The join to doctrackstatus on ITEMNUM repeats an exception once per status row of that
        /// document. Distinct collapses those repeats. Only folder-0 exceptions are returned, and
        /// the institution is taken from the exception row.
        /// </summary>
        private static readonly IQuery _docTrackExceptionsGlobal =
            Select.Distinct.Columns(doctracdocexception.Columns.All, doctracmessages.Columns.All).
            From<doctracdocexception>().
            InnerJoin<doctracmessages>().
            On.Column(doctracdocexception.Columns.EXCEPTIONCODE).Equals.Column(doctracmessages.Columns.DOCTRACMESSAGENUM).
            InnerJoin<doctrackstatus>().
            On.Column(doctracdocexception.Columns.ITEMNUM).Equals.Column(doctrackstatus.Columns.ITEMNUM).
            Where.Column(doctracdocexception.Columns.FOLDERNUM).Equals.ConstantValue(0).And.
            Column(doctracdocexception.Columns.INSTITUTION).Equals.Value.And.
            Column(doctracdocexception.Columns.EXCLUSIONCODE).Equals.ConstantValue(0).
            EndQuery;

        /// <summary>
        /// Folder-specific exceptions count only when the parent of the exception's folder has a
        /// doctrackdetails row with ACTIVE not 0. Exceptions in a folder whose parent has no
        /// details row are left out. There is no Distinct here, unlike the global query.
        /// </summary>
        private static readonly IQuery _docTrackExceptionsFolder =
            Select.Columns(doctracmessages.Columns.All, doctracdocexception.Columns.All).
            From<doctracdocexception>().
            InnerJoin<doctracmessages>().
            On.Column(doctracdocexception.Columns.EXCEPTIONCODE).Equals.Column(doctracmessages.Columns.DOCTRACMESSAGENUM).
            InnerJoin<folder>("childf").
            On.Column(doctracdocexception.Columns.FOLDERNUM).Equals.Column("childf", folder.Columns.FOLDERNUM).
            InnerJoin<folder>("parentf").
            On.Column("parentf", folder.Columns.FOLDERNUM).Equals.Column("childf", folder.Columns.PARENTFOLDERNUM).
            InnerJoin<doctrackdetails>().
            On.Column("parentf", folder.Columns.FOLDERNUM).Equals.Column(doctrackdetails.Columns.FOLDERNUM).
            Where.Column(doctracdocexception.Columns.FOLDERNUM).NotEquals.ConstantValue(0).And.
            Column(doctracdocexception.Columns.INSTITUTION).Equals.Value.And.
            Column(doctracdocexception.Columns.EXCLUSIONCODE).Equals.ConstantValue(0).And.
            Column(doctrackdetails.Columns.ACTIVE).NotEquals.ConstantValue(0).
            EndQuery;

        /// <summary>
        /// Any nonzero EXCLUSIONCODE marks an exclusion. It matches on the document across every
        /// folder, and folder 0 gets no special handling.
        /// </summary>
        private static readonly IQuery _docTrackDocExclusionQuery =
            Select.From<doctracdocexception>().
            Where.Column(doctracdocexception.Columns.ITEMNUM).Equals.Value.
            And.Column(doctracdocexception.Columns.EXCLUSIONCODE).NotEquals.ConstantValue(0)
            .EndQuery;

        /// <summary>
        /// Besides the row for the given folder, this also deletes the document's folder-0 row with
        /// the same exception code. Deleting a folder exception can therefore remove the matching
        /// global one.
        /// </summary>
        private static readonly IModifierQuery<doctracdocexception> _deleteExceptionQuery =
            Meldanix.Data.Delete<doctracdocexception>.Where.            
            Column(doctracdocexception.Columns.ITEMNUM).Equals.Value.And.BeginScope
            .Column(doctracdocexception.Columns.FOLDERNUM).Equals.Value
            .Or.Column(doctracdocexception.Columns.FOLDERNUM).Equals.ConstantValue(0)
            .EndScope
            .And.
            Column(doctracdocexception.Columns.EXCEPTIONCODE).Equals.Value.
            EndQuery;

        private static readonly IQuery _docTrackStatusesQuery =
            Select.From<doctrackstatus>().
            Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.
            Column(doctrackstatus.Columns.ITEMTYPENUM).Equals.Value.
            EndQuery;

        private static readonly IQuery _docTrackStatusesForFolderQuery =
            Select.From<doctrackstatus>().
            Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.
            EndQuery;

        private static readonly IQuery _docTrackStatusesByFolderAndStatusQuery =
           Select.From<doctrackstatus>().
           Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.
           Column(doctrackstatus.Columns.DOCUMENTSTATUS).Equals.Value.
           EndQuery;

        /// <summary>
        /// FalsePositive counts as non-compliant alongside Noncompliant and Rejected, so a folder
        /// holding only false positives still reports true.
        /// </summary>
        private static readonly IQuery _anyDocumentsNoncompliantQuery =
            Select.Columns(doctrackstatus.Columns.ITEMTYPENUM.SQLCountOf()).
            From<doctrackstatus>().
            Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.BeginScope
            .Column(doctrackstatus.Columns.DOCUMENTSTATUS).Equals.ConstantValue(DocTrackItemStatus.DocTrackFalsePositive)
            .Or.Column(doctrackstatus.Columns.DOCUMENTSTATUS).Equals.ConstantValue(DocTrackItemStatus.DocTrackNoncompliant)
            .Or.Column(doctrackstatus.Columns.DOCUMENTSTATUS).Equals.ConstantValue(DocTrackItemStatus.DocTrackRejected)
            .EndScope.
            EndQuery;

        private static readonly IQuery _anyDocumentsWithStatusQuery =
            Select.Columns(doctrackstatus.Columns.ITEMTYPENUM.SQLCountOf()).
            From<doctrackstatus>().
            Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.
            Column(doctrackstatus.Columns.DOCUMENTSTATUS).Equals.Value.
            EndQuery;

        /// <summary>
        /// Rows with ITEMNUM 0 are not counted, so a doctype counts as imported only when a status
        /// row points at an actual document.
        /// </summary>
        private static readonly IQuery _anyDocumentsOfTypeForFolderQuery =
            Select.Columns(doctrackstatus.Columns.ITEMTYPENUM.SQLCountOf()).
            From<doctrackstatus>().
            Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.
            Column(doctrackstatus.Columns.ITEMTYPENUM).Equals.Value.And.
            Column(doctrackstatus.Columns.ITEMNUM).NotEquals.ConstantValue(0).
            EndQuery;

        private static readonly IQuery _docTrackStatusInstitutions =
            Select.Distinct.Columns(doctrackstatus.Columns.INSTITUTION).
            From<doctrackstatus>().
            OrderAscendingBy.Column(doctrackstatus.Columns.INSTITUTION).
            EndQuery;

        /// <summary>
        /// Distinct on the status column, so each status appears at most once per folder and
        /// doctype.
        /// </summary>
        private static readonly IQuery _docTrackStatusStatuses =
            Select.Distinct.Columns(doctrackstatus.Columns.DOCUMENTSTATUS).
            From<doctrackstatus>().
            Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.
            Column(doctrackstatus.Columns.ITEMTYPENUM).Equals.Value.
            EndQuery;

        private static readonly IModifierQuery<doctrackstatus> _deleteDocTrackStatusForFolderAndDoctypeQuery =
            Meldanix.Data.Delete<doctrackstatus>.Where.            
            Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.
            Column(doctrackstatus.Columns.ITEMTYPENUM).Equals.Value.
            EndQuery;

        private static readonly IModifierQuery<doctrackstatus> _deleteDocTrackStatusQuery =
            Meldanix.Data.Delete<doctrackstatus>.Where.            
            Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.
            Column(doctrackstatus.Columns.ITEMTYPENUM).Equals.Value.And.
            Column(doctrackstatus.Columns.ITEMNUM).Equals.Value.
            EndQuery;

        private static readonly IModifierQuery<doctrackstatus> _deleteDocTrackStatusForFolderQuery =
            Meldanix.Data.Delete<doctrackstatus>.Where.            
            Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.
            EndQuery;

        private static readonly IQuery _docTrackOverrideQuery =
            Select.From<doctrackoverride>().
            Where.Column(doctrackoverride.Columns.FOLDERNUM).Equals.Value.And.
            Column(doctrackoverride.Columns.ITEMTYPENUM).Equals.Value.
            EndQuery;

        private static readonly IQuery _docTrackOverridesForFolderQuery =
            Select.From<doctrackoverride>().
            Where.Column(doctrackoverride.Columns.FOLDERNUM).Equals.Value.
            EndQuery;

        private static readonly IModifierQuery _deleteDocTrackOverrideQuery =
            Meldanix.Data.Delete<doctrackoverride>.Where.
            Column(doctrackoverride.Columns.FOLDERNUM).Equals.Value.And.
            Column(doctrackoverride.Columns.ITEMTYPENUM).Equals.Value.
            EndQuery;

        private static readonly IQuery _docTrackDisplayKeysQuery =
            Select.From<doctracdisplaykeys>().
            Where.Column(doctracdisplaykeys.Columns.FOLDERTYPENUM).Equals.Value.
            OrderAscendingBy.Column(doctracdisplaykeys.Columns.SEQNUM).
            EndQuery;

        private static readonly IQuery _docTrackAllDisplayKeysQuery =
            Select.From<doctracdisplaykeys>().
            OrderAscendingBy.Column(doctracdisplaykeys.Columns.SEQNUM).
            EndQuery;

        private static readonly IQuery _docTrackDetailQuery =
            Select.From<doctrackdetails>().
            Where.Column(doctrackdetails.Columns.FOLDERNUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// A folder is listed only when its details row is Enabled, belongs to the institution, and
        /// has a Noncompliant or Rejected compliance status. Folders without a details row never
        /// appear.
        /// </summary>
        private static readonly IQuery _docTrackNoncompliantFoldersQuery =
            Select.From<folder>().
            InnerJoin<doctrackdetails>().
            On.Column(folder.Columns.FOLDERNUM).Equals.Column(doctrackdetails.Columns.FOLDERNUM).
            Where.Column(doctrackdetails.Columns.ACTIVE).Equals.ConstantValue(DocTrackActiveStatus.Enabled).
            And.Column(doctrackdetails.Columns.INSTITUTION).Equals.Value.
            And.BeginScope.Column(doctrackdetails.Columns.COMPLIANCESTATUS).Equals.ConstantValue(DocTrackStatus.DocTrackNoncompliant)
            .Or.Column(doctrackdetails.Columns.COMPLIANCESTATUS).Equals.ConstantValue(DocTrackStatus.DocTrackRejected).
            EndScope
            .EndQuery;

        private static readonly IQuery _notificationFromDocTrackNotificationQuery =
            Select.From<notificationlist>().
            Where.Column(notificationlist.Columns.NOTILISTNUM).Equals.Value.
            EndQuery;

        private static readonly IQuery _docTrackNotificationQuery =
            Select.From<doctracknotification>().
            Where.Column(doctracknotification.Columns.FOLDERTYPENUM).Equals.Value.And
                 .Column(doctracknotification.Columns.MESSAGETYPE).Equals.Value.And
                 .Column(doctracknotification.Columns.INSTITUTION).Equals.Value.
            EndQuery;

        /// <summary>
        /// Fragment rows are those with a nonzero message type. Rows with message type 0 for the
        /// same folder type and institution are not returned.
        /// </summary>
        private static readonly IQuery _docTrackNotificationFragmentQuery =
            Select.From<doctracknotification>().
            Where.Column(doctracknotification.Columns.FOLDERTYPENUM).Equals.Value.And
                 .Column(doctracknotification.Columns.INSTITUTION).Equals.Value.And
                 .Column(doctracknotification.Columns.MESSAGETYPE).NotEquals.ConstantValue(0L).
            EndQuery;

        private static readonly IQuery _docTrackNotificationQueryAll =
            Select.From<doctracknotification>().
            EndQuery;
    }
}
