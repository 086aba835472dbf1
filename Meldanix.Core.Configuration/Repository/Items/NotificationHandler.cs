/*
 * Exports notification lists and applies add, update and delete commands to them. Serialize works
 * out which process scopes are licensed and loads only notificationlist rows in those scopes. It
 * attaches recipients to each row, keyword mappings to workflow rows and the tracking record to
 * document tracking rows. For commands, Validate checks name uniqueness or duplicates, and
 * ValidateLicensesAndPrivileges checks the row's scope against its license. PreTransaction uploads
 * a template stream for FTP-type rows and stores the returned ID in a docID element.
 * ExecuteCommand reads that element, so it sees the uploaded ID only if PreTransaction ran first
 * on the same command data.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Notifications;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.Notifications;
using Meldanix.Core.Configuration.Repository.ServerMethods;
using Meldanix.Core.License;
using Meldanix.Core.Notifications;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;

using RC = Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType; // Short alias to RepositoryCommandType
using RT = Meldanix.Common.Core.Repository.RepositoryItemType; // Short alias to RepositoryItemType
using NotificationTypeEnum = Meldanix.Common.Core.Notifications.NotificationProcessScope;

namespace Meldanix.Core.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemTypeGroup.Core, RepositoryItemType.Notification, typeof(notificationlist), "notilistnum", "notilistname")]
    [RepositoryCommand(RC.AddNotification)]
    [RepositoryCommand(RC.UpdateNotification)]
    [RepositoryCommand(RC.DeleteNotification)]
    internal class NotificationHandler : RepositoryItemBase
    {
        public NotificationHandler(RepositoryItemAttribute attrib) : base(attrib)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList itemList = new RepositoryItemDataList(ItemType);

            // Each licensed product adds one process scope to the list. For example, an
            // installation with only workflow licensed ends up with [Workflow], and only workflow
            // notifications are exported.
            LicenseManager licenseManager = LicenseManager.GetLicenseManager(session.DataSourceName);
            List<long> allLicensedScopes = new List<long>();
            if (WorkflowServerUtils.IsWorkflowLicensed(session.DataSourceName))
                allLicensedScopes.Add((long)NotificationTypeEnum.Workflow);

            if (licenseManager.IsProductLicensePresent(ProductType.DocumentTracking))
                allLicensedScopes.Add((long)NotificationTypeEnum.DocumentTrackingResult);

            if (licenseManager.IsProductLicensed(ProductType.DeltekDocuments))
                allLicensedScopes.Add((long)NotificationTypeEnum.ClientOnly);

            // With no licensed scope, the method returns an empty list without querying
            // notificationlist.
            if (allLicensedScopes.HasItems())
            {
                // These lookups are read once for all rows. Recipients and keyword mappings are
                // keyed by notilistnum, while tracking records are searched one by one on their
                // notilistum field.
                var allNotificationRecipients = dataAccess.GetNotificationRecipients();
                var allDocTrackingNotifications = dataAccess.GetDocTrackingNotifications();
                var allKeywordMappings = dataAccess.GetKeywordMappings();

                WhereClause whereClause = CreateWhereClause(context, allLicensedScopes);
                // Computed once for all rows; a value of 0 turns off the institution filter below.
                long institutionID = GetInstitutionID(session);
                foreach (notificationlist dbObject in dataAccess.LoadAll2<notificationlist>(whereClause))
                {
                    try
                    {
                        doctracknotification docTrackingNotification = null;
                        // A tracking row is skipped only when the user has a nonzero institution
                        // and the matching record names a different one. For example, institution
                        // 5 against a record with 7 is left out. A row with no tracking record at
                        // all is still exported.
                        if (dbObject.processscope == (long)NotificationTypeEnum.DocumentTrackingResult)
                        {
                            docTrackingNotification =
                                allDocTrackingNotifications.FirstOrDefault(p => p.notilistum == dbObject.notilistnum);
                            //exclude notifications from other school instance
                            if (institutionID > 0 && docTrackingNotification != null &&
                                docTrackingNotification.institution != institutionID)
                                continue;
                        }

                        List<notificationkw> notificationkeywords = null;
                        if (dbObject.processscope == (long)NotificationTypeEnum.Workflow)
                        {
                            // Only workflow rows look up keyword mappings. For other rows, and for
                            // a lookup that misses, notificationkeywords stays null and no keyword
                            // objects are added.
                            allKeywordMappings.TryGetValue(dbObject.notilistnum, out notificationkeywords);
                        }

                        ServerRepositoryItemData itemData = new ServerRepositoryItemData(dbObject.notilistnum);
                        itemData.AddDataObject(dbObject, "");
                        // Recipients are optional; a list with none exports with just its own row.
                        if (allNotificationRecipients.TryGetValue(dbObject.notilistnum, out var notificationrecipients))
                        {
                            itemData.AddDataObjects(notificationrecipients);
                        }
                        if (docTrackingNotification != null)
                            itemData.AddDataObject(docTrackingNotification);
                        if (notificationkeywords != null)
                            itemData.AddDataObjects(notificationkeywords);

                        itemList.AddItem(itemData);
                    }
                    catch (Exception ex)
                    {
                        // The list's ID is logged and the exception rethrown, which ends the whole
                        // export.
                        ConfigurationLog.Write($"An error occurred while serializing {this.ItemType} with ID: {dbObject.notilistnum}");
                        ConfigurationLog.Write(ex);
                        // allow the caller to decide what to do
                        throw;
                    }
                }
            }
            return itemList;
        }

        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            //Unique Name
            if (command == RC.AddNotification || command == RC.UpdateNotification)
            {
                CommandValidationError validationError;
                var dbObject = commandData.GetDataObject<notificationlist>();
                // Workflow lists go through IsUniqueNameViolation with the workflow lifecycle type
                // and the wfform SCOPE column, and a violation is returned at once. Tracking lists
                // are checked for duplicates only on add. An update of a tracking list, a delete,
                // and lists in other scopes all fall through to the final null.
                if (dbObject.processscope == (long)NotificationTypeEnum.Workflow && IsUniqueNameViolation<notificationlist>(context, commandData, RT.WorkflowLifecycle, wfform.Columns.SCOPE, null, out validationError))
                {
                    return validationError;
                }
                else if (dbObject.processscope == (long)NotificationTypeEnum.DocumentTrackingResult && command == RC.AddNotification)
                {
                    //Doc Tracking notifications can only be configured by selecting an existing document type
                    return Notifications.NotiDataValidation.DocTrackingNotiValidation.ValidateForDuplication(context, commandData);
                }
            }
            // At this time, Scope cannot be validated because keyword only notifications will generally not have scope set

            return null;
        }

        public override void PreTransaction(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            // Only add and update of FTP-type lists that carry a stream under noti_blob do
            // anything here. If any of these tests fails, no docID element is added and
            // ExecuteCommand later passes 0.
            if (command == RC.AddNotification || command == RC.UpdateNotification)
            {
                var dbObject = commandData.GetDataObject<notificationlist>();
                if (dbObject.notitype == (int)NotificationTypeEnum.FTP)
                {
                    var serverCommandData = commandData as ServerRepositoryCommandData;
                    if (serverCommandData != null)
                    {
                        var ftpDocumentStream = serverCommandData.GetBlobStream("noti_blob");
                        if (ftpDocumentStream != null)
                        {
                            //Upload the document to OnBase
                            var notificationservice = new NotificationsServerMethodsImpl(context.Session, null);
                            // The stream is uploaded here. The returned ID travels to
                            // ExecuteCommand as the docID property of an element that is also
                            // named docID.
                            var docid = notificationservice.UploadNotificationTemplate(ftpDocumentStream);

                            //Add the docid as an element in the item data. This is to be used in the execute command.
                            var element = new Element("docID");
                            element.SetProperty("docID", docid);
                            commandData.AddElement("docID", element);
                        }
                    }
                }
            }
        }

        public override bool ValidateLicensesAndPrivileges(Session session, Common.Core.Configuration.Repository.RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
        {
            // isValid starts false, so a scope other than the three below returns false without
            // throwing, whatever throwException says.
            bool isValid = false;
            var commandDbObject = commandData.GetDataObject<notificationlist>();
            if (commandDbObject.processscope == (long)NotificationTypeEnum.Workflow)
            {
                // Workflow needs both the CanConfigureWorkflow permission and a workflow license;
                // failing either gives false.
                isValid = ServiceProvider.GetRequiredService<IPermissionService>().CanConfigureWorkflow(session) &&
                    WorkflowServerUtils.IsWorkflowLicensed(session.DataSourceName);
                if (!isValid && throwException)
                    throw new Exception("Workflow license is missing, or the user does not have the privilege to configure Workflow");
            }
            else if (commandDbObject.processscope == (long)NotificationTypeEnum.DocumentTrackingResult)
            {
                // Document tracking uses IsProductLicenseAccessible with the session. The
                // client-only scope below uses IsProductLicensed, which takes no session.
                isValid = LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, ProductType.DocumentTracking);
                if (!isValid && throwException)
                    throw new Exception("Document Tracking license is missing");
            }
            else if (commandDbObject.processscope == (long)NotificationTypeEnum.ClientOnly)
            {
                isValid = LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.DeltekDocuments);
                if (!isValid && throwException)
                    throw new Exception("Documents for Deltek license is missing");
            }

            return isValid;
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            NotificationDataAccess notificationDAC = new NotificationDataAccess(context.Session);

            notificationlist dbObject = commandData.GetDataObject<notificationlist>();
            if (dbObject != null)
            {
                // IDs are mapped through the save context before any write. This way the create,
                // copy and update calls and the tracking record link below all see the allocated
                // notilistnum and scope.
                dbObject.notilistnum = context.AllocateIDIfRequired(RT.Notification, 0, dbObject.notilistnum);
                dbObject.scope = context.AllocateIDIfRequired(RT.WorkflowLifecycle, 0, dbObject.scope);
            }
            else
                throw new Exception(string.Format("dbObject cannot be null in NotificationHandler.ExecuteCommand()"));

            if (command == RC.AddNotification || command == RC.UpdateNotification)
            {
                var recipients = commandData.GetDataObjects<notification>();
                // Non-workflow lists pass an empty sequence rather than null, so the data access
                // calls in this method always receive a keyword collection.
                IEnumerable<notificationkw> keywords = Enumerable.Empty<notificationkw>();
                if (dbObject.processscope == (long)NotificationTypeEnum.Workflow)
                    keywords = commandData.GetDataObjects<notificationkw>();

                //Getting the uploaded document ID from the passed in element
                long institutinID = 0;
                // This reads the uploaded document ID left by PreTransaction; without the element
                // or its property the value stays 0. It is passed as the last argument of the
                // create, copy and update calls.
                if (dbObject.notitype == (int)NotificationTypeEnum.FTP)
                {
                    var dataElement = commandData.GetElement("docID");
                    if (dataElement != null)
                    {
                        var value = dataElement.GetProperty("docID");
                        if (value != null)
                            institutinID = Convert.ToInt64(value);
                    }
                }

                // Only recipients flagged ToUserGroup get their usergroupnum mapped to an
                // allocated ID; other recipients keep their values.
                foreach (var recipient in recipients)
                {
                    //Assign a new ID depending on recipient type
                    if (Meldanix.Common.FlagUtility.IsFlagSet<NotificationFlags>(recipient.flags, NotificationFlags.ToUserGroup))
                        recipient.usergroupnum = context.AllocateIDIfRequired(RT.UserGroup, 0, recipient.usergroupnum);
                }

                if (command == RC.AddNotification)
                {
                    Meldanix.Core.Notifications.Notification.LockStatus lockStatus;
                    // Because of the short-circuit, the lock is attempted only for FTP-type lists.
                    // Failing to get it throws RepositoryItemLockException before anything is
                    // written.
                    if (dbObject.notitype == (int)NotificationTypeEnum.FTP && !Meldanix.Core.Notifications.Notification.TryLock(context.Session, dbObject.notilistnum, out lockStatus))
                        throw new RepositoryItemLockException(RT.Notification, dbObject.notilistnum);

                    // The presence of a noticopy element alone selects the copy branch. When both
                    // fromID and maxversion are set, the list is copied; otherwise neither copy
                    // nor create runs. The copy branch writes no tracking record.
                    var element = commandData.GetElement("noticopy");
                    if (element != null)
                    {
                        var fromID = element.GetProperty("fromID");
                        var maxversion = element.GetProperty("maxversion");
                        if (fromID != null && maxversion != null)
                        {
                            var from = Convert.ToInt64(fromID);
                            var max = Convert.ToInt64(maxversion);
                            notificationDAC.CopyNotification(from, max, dbObject, recipients, keywords, institutinID);
                        }
                    }
                    else
                    {
                        notificationDAC.CreateNotification(dbObject, recipients, keywords, institutinID);
                        if (dbObject.processscope == (long)NotificationTypeEnum.DocumentTrackingResult)
                        {
                            //create doctracking record
                            var docTrackingRecord = commandData.GetDataObject<doctracknotification>();
                            if (docTrackingRecord != null)
                            {
                                // The record is pointed at the list's final notilistnum before it
                                // is written, which may be an ID allocated above.
                                docTrackingRecord.notilistum = dbObject.notilistnum;
                                notificationDAC.CreateDocTrackRecord(docTrackingRecord);
                            }
                        }
                    }
                }
                else
                {
                    notificationDAC.UpdateNotification(dbObject, recipients, keywords, institutinID);
                    // Updates mirror creation: if the command carries a tracking record, it is
                    // relinked to notilistnum and then updated.
                    if (dbObject.processscope == (long)NotificationTypeEnum.DocumentTrackingResult)
                    {
                        var docTrackingRecord = commandData.GetDataObject<doctracknotification>();
                        if (docTrackingRecord != null)
                        {
                            docTrackingRecord.notilistum = dbObject.notilistnum;
                            notificationDAC.UpdateDocTrackRecord(docTrackingRecord);
                        }
                    }
                }
            }
            else if (command == RC.DeleteNotification)
            {
                // The list is deleted first, then the scope-specific rows: keyword mappings for
                // workflow and the tracking record for tracking lists. Other scopes need no extra
                // step.
                notificationDAC.DeleteNotification(dbObject.notilistnum);

                switch ((NotificationTypeEnum)dbObject.processscope)
                {
                    case NotificationTypeEnum.Workflow:
                        notificationDAC.DeleteKeywordMapping(dbObject.notilistnum);
                        break;
                    case NotificationTypeEnum.DocumentTrackingResult:
                        notificationDAC.DeleteDocTrackRecord(dbObject.notilistnum);
                        break;
                }
            }

            return ExecuteCommandResults.None;
        }

        /// <summary>
        /// Gets the institution ID of the current user.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <returns>The insitution ID of the user, or 0 if the installation is not multi-institution, or the user is administrative.</returns>
        private long GetInstitutionID(Session session)
        {
            // The result stays 0 unless the institution level is above Level1 and the user's
            // InstitutionID is not 99. For example, a higher level with a user whose InstitutionID
            // is 12 returns 12.
            long institutionID = 0;
            //if has institution level system property (department level)
            if (SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel > InstitutionLevel.Level1)
            {
                //don't do this if this user is administrative
                User user = session.User;
                if (user.InstitutionID != 99)
                    institutionID = user.InstitutionID;
            }

            return institutionID;
        }

        /// <summary>
        /// Builds a WhereClause to be used to serialize <see cref="notificationlist"/>.
        /// </summary>
        /// <param name="context">The repository serialization context.</param>
        /// <param name="licensedProcessScopes">List of licensed process scopes that is to be included in the query.</param>
        private WhereClause CreateWhereClause(SerializationContext context, IEnumerable<long> licensedProcessScopes)
        {
            // The first scope is joined to the initial clause with And, and each later one with
            // Or. For scopes [Workflow, DocumentTrackingResult] that gives: initial And scope =
            // Workflow Or scope = DocumentTrackingResult. An empty list would add no scope
            // condition, which Serialize avoids by checking HasItems first.
            string processScope = notificationlist.Columns.PROCESSSCOPE;
            WhereClause whereClause = BuildInitialSerializeWhereClause(context);
            Connector connector = Connector.And;

            //Add a where statement for each process scope
            foreach (long processScopeValue in licensedProcessScopes)
            {
                whereClause.Add(processScope, processScopeValue, Operator.Equals, connector);
                connector = Connector.Or;
            }

            return whereClause;
        }
    }
}
