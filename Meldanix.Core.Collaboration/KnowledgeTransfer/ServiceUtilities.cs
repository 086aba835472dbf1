/*
 * Static helpers for the knowledge-transfer screens. They look up reading groups and approval
 * groups for the session user, add documents to a reading group, turn status enums into localized
 * strings, and build user lists for user administration. Nearly every helper creates a new Module
 * on the given session and asks it for the KnowledgeTransfer object, which answers the query. The
 * user-administration path runs from GetUserAdministrationUsers to one of two private builders.
 * Those builders reuse the privilege filtering in GetUserMgmtReadingGroupsforCurrentUser.
 */
namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    using Meldanix.Localization;
    using Meldanix.Types;
    using System;

    public class ServiceUtilities
    {
        /// <summary>
        /// No KnowledgeTransfer instance is kept in this class, so each call resolves a fresh one
        /// from the session.
        /// </summary>
        public static DocumentUserAssociationList GetAllDocumentUserAssociations(Session session)
        {
            Module binObject = new Module(session);
            KnowledgeTransfer knowledgeTransfer = binObject.GetKnowledgeTransfer();
            return knowledgeTransfer.GetAllDocumentUserAssociations();
        }

        public static ReadingGroupList GetReadingGroupsForComplianceAdminMembers(Session session)
        {
            Module binObject = new Module(session);
            KnowledgeTransfer knowledgeTransfer = binObject.GetKnowledgeTransfer();
            // The result is scoped to the session's current user ID.
            return knowledgeTransfer.GetReadingGroupsForComplianceAdminMembers(session.User.ID);
        }

        public static ReadingGroupList GetReadingGroupsForReportingDashboards(Session session)
        {
            Module binObject = new Module(session);
            KnowledgeTransfer knowledgeTransfer = binObject.GetKnowledgeTransfer();
            // Returns the ReadingGroups property as is. Unlike the compliance-admin lookup above,
            // it applies no filter by the current user.
            return knowledgeTransfer.ReadingGroups;
        }
        public static ApprovalGroupList GetApprovalGroupsForApprovalAdminMembers(Session session, Boolean mustBeApprovalGroupUser)
        {
            Module binObject = new Module(session);
            KnowledgeTransfer knowledgeTransfer = binObject.GetKnowledgeTransfer();
            // mustBeApprovalGroupUser is passed through unchanged to the KnowledgeTransfer query.
            return knowledgeTransfer.GetApprovalGroupAdminMembers(session.User.ID, mustBeApprovalGroupUser);
        }

        public static ApprovalGroupList GetApprovalGroupsForReportingDashboards(Session session)
        {
            Module binObject = new Module(session);
            KnowledgeTransfer knowledgeTransfer = binObject.GetKnowledgeTransfer();
            return knowledgeTransfer.GetApprovalGroupsForReportingDashboards();
        }

        public static ApprovalGroup GetApprovalGroupByName(Session session, ReadingGroup readingGroup, string approvalGroupName)
        {
            // The name is searched only among the approval groups of the given reading group.
            return readingGroup.GetApprovalGroups(session).Find(approvalGroupName);
        }

        /// <summary>
        /// Adds each document in documentList to the reading group through administrationUser and
        /// reports the result through the ref parameters. A document that already exists counts
        /// toward existsCount instead of failing the call. Example: with three documents where one
        /// already exists, existsCount is 1 and allSuccessful and noneSuccessful are both false.
        /// With an empty list, existsCount is 0 and both flags are true.
        /// </summary>
        public static void AddDocuments(Session administrationSession, AdminUser administrationUser, long readingGroupID, DateTime availableDate, DateTime deadlineDate, ElementList documentList, ElementList approvalGroupElementList, bool isPriority, bool isReference, bool waitForTest, string adminComment, ref bool allSuccessful, ref bool noneSuccessful, ref long existsCount, ref string errorMessage)
        {
            ApprovalGroupList pList = new ApprovalGroupList();
            Module binObject = new Module(administrationSession);
            KnowledgeTransfer knowledgeTransfer = binObject.GetKnowledgeTransfer();
            // The approval groups are resolved by ID once, before the document loop, and the same
            // list is passed for every document.
            foreach (Element ag in approvalGroupElementList)
            {
                long agID = Convert.ToInt64(ag.Properties["ID"]);
                pList.Add(knowledgeTransfer.GetApprovalGroupByID(agID));
            }

            // Reset here because the caller's value comes in by ref.
            existsCount = 0;

            // Loop documents
            foreach (Element doc in documentList)
            {
                // Get the revision if supplied, otherwise latest
                long revisionID = 0;
                // A supplied "Revision" property wins. Otherwise the document is loaded by ID and
                // its latest revision is used.
                if (doc.ContainsProperty("Revision"))
                    revisionID = Convert.ToInt64(doc.Properties["Revision"]);
                else
                    revisionID = Meldanix.Core.Document.FromID(administrationSession, Convert.ToInt64(doc.Properties["ID"])).LatestRevisionID;

                // Only the duplicate case is caught. The revision lookup above sits outside this
                // try, and any other exception from AddDocument propagates. Either one ends the
                // loop with earlier documents already added and the success flags not set.
                try
                {
                    // Add doc to test
                    administrationUser.AddDocument(administrationSession, Convert.ToInt64(doc.Properties["ID"]), revisionID, false,
                        isPriority, isReference, waitForTest, availableDate, deadlineDate, adminComment, pList);
                }
                catch (KTDocumentExistsException)
                {
                    existsCount++;
                }
            }

            // Both flags are derived only from the duplicate count.
            allSuccessful = existsCount == 0;
            noneSuccessful = existsCount == documentList.Count;
        }

        /// <summary>
        /// Maps a viewed status to its localized string. Any value not listed throws
        /// KTUnknownException, so a new enum member needs a case here.
        /// </summary>
        public static string GetTranslatedViewedStatus(Document.DocumentViewedStatus docViewedStatus)
        {
            switch (docViewedStatus)
            {
                case Document.DocumentViewedStatus.Viewed:
                    return Strings.GetString("STR_RC_VIEWEDTITLE");

                case Document.DocumentViewedStatus.NotViewed:
                    return Strings.GetString("STR_RC_NOTVIEWED");

                case Document.DocumentViewedStatus.PartiallyViewed:
                    return Strings.GetString("STR_RC_PARTIALLY_VIEWED");

                case Document.DocumentViewedStatus.Overdue:
                    return Strings.GetString("STR_RC_DELINQUENT");

                case Document.DocumentViewedStatus.Rejected:
                    return Strings.GetString("STR_RC_REJECTED");

                default:
                    throw new KTUnknownException("Invalid document viewed status");
            }
        }
        /// <summary>
        /// Maps a document decision status to its localized string. Unlisted values throw.
        /// </summary>
        public static string GetTranslatedDocumentStatus(Document.DecisionStatusType status)
        {
            switch (status)
            {
                case Document.DecisionStatusType.ApprovalNotRequired:
                    return Strings.GetString("STR_RC_APPROVALNOTREQUIRED");
                case Document.DecisionStatusType.Approved:
                    return Strings.GetString("STR_RC_APPROVED");
                case Document.DecisionStatusType.ApprovalPending:
                    return Strings.GetString("STR_RC_APPROVALPENDING");
                case Document.DecisionStatusType.Rejected:
                    return Strings.GetString("STR_RC_REJECTED");
                case Document.DecisionStatusType.ApprovingInProgress:
                    return Strings.GetString("STR_RC_APPROVALINPROGRESS");
                default:
                    throw new KTUnknownException("Invalid document decision status");
            }
        }

        /// <summary>
        /// Maps a per-approver decision status to its localized string. ApprovalNotRequired has no
        /// counterpart here, and unlisted values throw.
        /// </summary>
        public static string GetTranslatedApprovalUserStatus(DocumentApproval.DecisionStatusType status)
        {
            switch (status)
            {
                case DocumentApproval.DecisionStatusType.Pending:
                    return Strings.GetString("STR_RC_APPROVALPENDING");
                case DocumentApproval.DecisionStatusType.Approved:
                    return Strings.GetString("STR_RC_APPROVED");
                case DocumentApproval.DecisionStatusType.Rejected:
                    return Strings.GetString("STR_RC_REJECTED");
                case DocumentApproval.DecisionStatusType.GroupApproved:
                    return Strings.GetString("STR_RC_GROUPAPPROVED");
                case DocumentApproval.DecisionStatusType.GroupRejected:
                    return Strings.GetString("STR_RC_GROUPREJECTED");
                case DocumentApproval.DecisionStatusType.InProgress:
                    return Strings.GetString("STR_RC_APPROVALINPROGRESS");
                default:
                    throw new KTUnknownException("Invalid document approval decision status");
            }
        }

        /// <summary>
        /// Works out one status for a user, checked in order: delinquent, rejected, acknowledged,
        /// partially viewed, not viewed. Overdue counts as delinquent only when the document is
        /// Approved or needs no approval. Otherwise the check falls through. Example: an overdue
        /// document that is ApprovalPending and unviewed returns the not-viewed string.
        /// </summary>
        public static string GetTranslatedDocAdministrationUserStatus(Document doc, long userID)
        {
            // Calculated document status
            if (doc.IsOverdueForUser(userID))
                if ((doc.DecisionStatus == Document.DecisionStatusType.Approved) ||
                    (doc.DecisionStatus == Document.DecisionStatusType.ApprovalNotRequired))
                        return Strings.GetString("STR_RC_DELINQUENT");

            // Rejection is checked before viewing, so a user who both viewed and rejected is shown
            // as rejected.
            if (doc.IsRejectedByUser(userID))
                return Strings.GetString("STR_RC_REJECTED_BY_USER");

            if (doc.IsViewedByUser(userID))
                return Strings.GetString("STR_RC_ACKNOWLEDGED");

            if (doc.IsPartiallyViewedByUser(userID))
                return Strings.GetString("STR_RC_PARTIALLY_VIEWED");

            return Strings.GetString("STR_RC_NOTVIEWED");
        }

        /// <summary>
        /// Same order of checks as the overload above, but the rejected, viewed and partially
        /// viewed flags are read from the supplied association instead of being queried by user ID.
        /// </summary>
        public static string GetTranslatedDocAdministrationUserStatus(Document doc, DocumentUserAssociation documentAssociation)
        {
            // Calculated document status
            if (doc.IsOverdueForUser(documentAssociation))
                if ((doc.DecisionStatus == Document.DecisionStatusType.Approved) ||
                    (doc.DecisionStatus == Document.DecisionStatusType.ApprovalNotRequired))
                    return Strings.GetString("STR_RC_DELINQUENT");

            if (documentAssociation.Rejected)
                return Strings.GetString("STR_RC_REJECTED_BY_USER");

            if (documentAssociation.Viewed)
                return Strings.GetString("STR_RC_ACKNOWLEDGED");

            if (documentAssociation.PartiallyViewed)
                return Strings.GetString("STR_RC_PARTIALLY_VIEWED");

            return Strings.GetString("STR_RC_NOTVIEWED");
        }

        /// <summary>
        /// Collects the distinct non-empty usage policies of the current user's reading groups, in
        /// the order first seen. Repeats are found with a linear scan of the result list.
        /// </summary>
        public static System.Collections.Generic.List<string> GetUniqueUsagePoliciesForAllReadingGroups(Session administrationSession)
        {
            Module binObject = new Module(administrationSession);
            KnowledgeTransfer knowledgeTransfer = binObject.GetKnowledgeTransfer();
            System.Collections.Generic.List<string> includedUsagePolicies = new System.Collections.Generic.List<string>();

            foreach (ReadingGroup readingGroup in knowledgeTransfer.GetReadingGroupsForOBUser(administrationSession.User.ID))
            {
                if (!string.IsNullOrEmpty(readingGroup.UsagePolicy))
                {
                    bool isUsagePolicyIncluded = false;
                    for (int usagePolicyIndex = 0; usagePolicyIndex < includedUsagePolicies.Count; ++usagePolicyIndex)
                    {
                        // String.CompareTo uses the current culture, so two policies count as
                        // equal by culture rules, not by ordinal comparison.
                        if (includedUsagePolicies[usagePolicyIndex].CompareTo(readingGroup.UsagePolicy) == 0)
                        {
                            isUsagePolicyIncluded = true;
                            break;
                        }
                    }
                    if(!isUsagePolicyIncluded)
                    {
                        includedUsagePolicies.Add(readingGroup.UsagePolicy);
                    }
                }
            }

            return includedUsagePolicies;
        }

        /// <summary>
        /// Collects distinct help texts in the order first seen. A readingGroupFilter of 0 takes
        /// all of the current user's reading groups, and any other value takes only the group with
        /// that ID.
        /// </summary>
        public static System.Collections.Generic.List<string> GetUniqueHelpTextsForReadingGroups(Session administrationSession, long readingGroupFilter)
        {
            Module binObject = new Module(administrationSession);
            KnowledgeTransfer knowledgeTransfer = binObject.GetKnowledgeTransfer();
            System.Collections.Generic.List<string> includedHelpTexts = new System.Collections.Generic.List<string>();

            foreach (ReadingGroup readingGroup in knowledgeTransfer.GetReadingGroupsForOBUser(administrationSession.User.ID))
            {
                if (readingGroupFilter == 0 || readingGroupFilter == readingGroup.ID)
                {
                    // A group contributes its help text only when its UsagePolicy is non-empty.
                    if (!string.IsNullOrEmpty(readingGroup.UsagePolicy))
                    {
                        bool isHelpTextIncluded = false;
                        for (int helpTextIndex = 0; helpTextIndex < includedHelpTexts.Count; ++helpTextIndex)
                        {
                            if (string.Compare(includedHelpTexts[helpTextIndex], readingGroup.HelpText) == 0)
                            {
                                isHelpTextIncluded = true;
                                break;
                            }
                        }
                        if (!isHelpTextIncluded)
                        {
                            includedHelpTexts.Add(readingGroup.HelpText);
                        }
                    }
                }
            }

            return includedHelpTexts;
        }

        //Gets a list of reading groups authorized to Member Mgmt. or  Compliance Mgmt.
        public static ReadingGroupList GetUserMgmtReadingGroupsforCurrentUser(Session session)
        {
            Module binObject = new Module(session);
            KnowledgeTransfer knowledgeTransfer = binObject.GetKnowledgeTransfer();
            // Returns the current user's admin records. Each record is tied to one reading group
            // through GetReadingGroup.
            AdminUserList administrationUserList = knowledgeTransfer.AdminUsers.Find(session.User.ID);

            ReadingGroupList readingGroups = new ReadingGroupList();

            // loop through each reading group that the loggedin user is authorized to help
            foreach (AdminUser adminUser in administrationUserList)
            {
                //if the loggedin user is authrorized do Compliance or Member Management function in reading group then add the reading group in reading groups colleocion
                if (adminUser.MemberMgmtPrivilege || adminUser.ComplianceMgmtPrivilege)
                {
                    readingGroups.Add(adminUser.GetReadingGroup(session));
                }
            }
            return readingGroups;
        }

        //Gets a list of reading groups authorized to Compliance Mgmt.
        public static ReadingGroupList GetComplianceMgmtReadingGroupsforCurrentUser(Session session)
        {
            Module binObject = new Module(session);
            KnowledgeTransfer knowledgeTransfer = binObject.GetKnowledgeTransfer();
            AdminUserList administrationUserList = knowledgeTransfer.AdminUsers.Find(session.User.ID);

            ReadingGroupList readingGroups = new ReadingGroupList();

            // loop through each reading group that the loggedin user is authorized to help
            foreach (AdminUser adminUser in administrationUserList)
            {
                //if the loggedin user is authrorized do Authorized Document and Compliance Management function in reading group then add the reading group in reading groups colleocion
                if (adminUser.DocumentMgmtPrivilege && adminUser.ComplianceMgmtPrivilege)
                {
                    readingGroups.Add(adminUser.GetReadingGroup(session));
                }
            }
            return readingGroups;
        }

        //Gets a list of users associated to authorized reading groups
        public static UserList GetUserAdministrationUsers(Session session, long readingGroupID, bool showInactive)
        {
            Module binObject = new Module(session);
            KnowledgeTransfer knowledgeTransfer = binObject.GetKnowledgeTransfer();
            ReadingGroupList readingGroups = new ReadingGroupList();
            UserList users;

            if (readingGroupID == 0)
            {
                //If -ALL- is selected, get a list of readings groups authorized to Member Mgmt. or  Compliance Mgmt.
                readingGroups = GetUserMgmtReadingGroupsforCurrentUser(session);
            }
            else
            {
                // The first Find narrows to the current user's admin records, and the second picks
                // the record for this reading group. A null result means no access.
                AdminUser adminUser = knowledgeTransfer.AdminUsers.Find(session.User.ID).Find(session.User.ID, readingGroupID);
        
                if ((adminUser != null) && (adminUser.ComplianceMgmtPrivilege || adminUser.MemberMgmtPrivilege))
                    readingGroups.Add(knowledgeTransfer.GetReadingGroupByID(readingGroupID));
            }

            users = new UserList();
            
            //if show inactive users show all the users associated to reeading groups
            if(showInactive)
            {
                // The inactive view comes from document assignments, so it can include users who
                // are no longer assigned to the group.
                users = GetAllUsers(session, readingGroups);
            }
            else //else show active users
            {
                // The active view comes from each group's current user list.
                users = GetActiveUsers(session, readingGroups);
            }

                return users;
        }

        /// <summary>
        /// Merges the users of every given reading group, keeping only the first record per UserID.
        /// A user in two groups therefore keeps the User object from the earlier group.
        /// </summary>
        private static UserList GetActiveUsers(Session session, ReadingGroupList readingGroups)
        {
            UserList users = new UserList();

            foreach (ReadingGroup readingGroup in readingGroups)
            {
                UserList readingGroupUserList = readingGroup.GetUsers(session);
                foreach (User readingGroupUser in readingGroupUserList)
                {
                    /* if more than one reading is selected then a user may belong to more than one reading group. Remove the duplicates from the users collection */
                    if (users.Find(u => u.UserID == readingGroupUser.UserID) == null)
                    {
                        users.Add(readingGroupUser);
                    }
                }
            }
            return users;
        }

        /// <summary>
        /// Builds User objects that exist only in memory, one per distinct user found in any
        /// document association of the given groups. None of them is loaded from or saved to the
        /// database here.
        /// </summary>
        private static UserList GetAllUsers(Session session, ReadingGroupList readingGroups)
        {
            UserList users = new UserList();

            foreach (ReadingGroup readingGroup in readingGroups)
            {
                DocumentList readingGroupDocumentList = readingGroup.GetDocuments(session);
                foreach (Document readingGroupDocument in readingGroupDocumentList)
                {
                    DocumentUserAssociationList readingGroupDocumentUserList = readingGroupDocument.GetUserAssociations();
                    foreach (DocumentUserAssociation readingGroupDocumentUser in readingGroupDocumentUserList)
                    {
                        // Associations whose user ID does not resolve to a UserInfo are skipped.
                        UserInfo userInfo = UserInfo.FromID(session, readingGroupDocumentUser.UserID);
                        if (userInfo != null)
                        {
                            // Only the first sighting of a user creates an entry, so later groups
                            // do not add the same user again.
                            if (users.Find(u => u.UserID == userInfo.ID) == null)
                            {
                                User user = new User();
                                user.UserID = userInfo.ID;
                                // The group recorded is the first one whose documents mention the
                                // user.
                                user.ReadingGroupID = readingGroup.ID;

                                // Status is set to NotActive only when the user is no longer
                                // assigned to that group. Otherwise the status stays at the new
                                // object's default.
                                if (!readingGroup.IsUserAssigned(session, userInfo.ID))
                                {
                                    user.Status = User.UserStatusType.NotActive;
                                }

                                users.Add(user);
                            }
                        }
                    }
                }
            }
            return users;
        }
    }
}
