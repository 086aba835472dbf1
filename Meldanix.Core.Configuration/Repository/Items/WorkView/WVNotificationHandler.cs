/*
 * Moves WorkView notification rows between the repository and the database, and keeps each
 * notification's message template file in step with its row. Serialize reads every template once
 * into a dictionary keyed by notification id. It then attaches the To, Cc, Bcc, From, Subject and
 * Message fields to each loaded notification as properties. ExecuteCommand remaps the
 * notification's own id and the ids it refers to, then writes or deletes the row. On add or modify
 * it also rebuilds the template text from the command's properties and stores it as TMPL{id}.txt.
 * PopulateMessageTemplate reads back the layout that AddNotificationMessageTemplate writes: tagged
 * header lines followed by the message body.
 */
using static Meldanix.Scanning.Extensions;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.Validation;
using Meldanix.WorkView.Enumerations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;



namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{

    /// <summary>
    /// Repository item handler for rmnotification rows; each serialized item is keyed by the row's
    /// notificationid.
    /// </summary>
    class WVNotificationHandler : WVRepositoryItemBase
    {
        public WVNotificationHandler(RepositoryItemAttribute attrib) : base(attrib)
        {
        }

        public override Meldanix.Configuration.Repository.RepositoryItemDataList Serialize(Session session, Meldanix.Core.Configuration.Repository.Data.RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var rimdl = new Meldanix.Configuration.Repository.RepositoryItemDataList(ItemType);
            var wvCtx = context.GetDataAccess<WVRepositoryDataAccess>();
            // Templates are read once up front, so the loop below does one dictionary lookup per
            // notification instead of reading a file each time. If reading fails part way, the
            // dictionary holds whatever was parsed before the failure.
            Dictionary<long, MessageTemplateFileInfo> messageTemplates = MessageTemplatesByNotificationIds(dataAccess.DataSourceName);
            // Only rows matching the context's initial where clause are loaded, from the data
            // access's own data source.
            var query = BuildInitialSerializeWhereClause<rmnotification>(context);
            var classSecondaryElements = dataAccess.LoadAll2<rmnotification>(query, dataAccess.DataSourceName);
            foreach (var classSecondaryElement in classSecondaryElements)
            {
                try
                {
                    var data = new Meldanix.Core.Configuration.Repository.ServerRepositoryItemData(classSecondaryElement.notificationid);
                    data.AddDataObject(classSecondaryElement);
                    MessageTemplateFileInfo messageTemplate = null;
                    //Assign properties from file into the respective datastores for each attribute
                    if (messageTemplates.TryGetValue(classSecondaryElement.notificationid, out messageTemplate))
                    {
                        // A notification with no matching TMPL file gets none of these six
                        // properties, not empty ones. These names must match the ones
                        // AddNotificationMessageTemplate reads back on save.
                        data.SetProperty("To", messageTemplate.To);
                        data.SetProperty("Cc", messageTemplate.Cc);
                        data.SetProperty("Bcc", messageTemplate.Bcc);
                        data.SetProperty("From", messageTemplate.From);
                        data.SetProperty("Subject", messageTemplate.Subject);
                        data.SetProperty("Message", messageTemplate.Message);
                    }

                    rimdl.AddItem(data);
                }
                catch (Exception ex)
                {
                    // The id is logged before rethrowing to identify the failing row; the rethrow
                    // aborts the whole serialization, so no partial list is returned.
                    ConfigurationLog.Write($"An error occured while serializing {ItemType} with ID: {classSecondaryElement.notificationid}");
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }
            return rimdl;
        }

        public override ExecuteCommandResults ExecuteCommand(Meldanix.Common.Core.Repository.RepositoryItemType commandItemType, Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType command, SaveContext context, Meldanix.Configuration.Repository.ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<Meldanix.Common.Core.Repository.RepositoryProgressInfo> progress)
        {
            var executeResults = ExecuteCommandResults.None;
            var wvCtx = context.GetDataAccess<WVRepositoryDataAccess>();
            var dataObject = commandData.GetDataObject<rmnotification>();
            if (dataObject != null)
            {
                // The value returned by AllocateIDIfRequired replaces the incoming id before any
                // write, so the row and the TMPL{id}.txt file name below both use the returned id.
                dataObject.notificationid = context.AllocateIDIfRequired(Meldanix.Common.Core.Repository.RepositoryItemType.Notification, 0L, dataObject.notificationid);

                // The owner id is remapped as a class id only when the owner is a class; for other
                // owner types it is stored as received.
                if (dataObject.ownerobjecttype == (long)Meldanix.WorkView.ObjectType.Class)
                {
                    dataObject.ownerobjectid = context.AllocateIDIfRequired(Meldanix.Common.Core.Repository.RepositoryItemType.Class, 0L, dataObject.ownerobjectid);
                }

                // The test type is masked with a fixed bit mask before being read as a condition
                // type, so bits outside the mask don't affect the choice. The condition decides
                // which id space testid is remapped in: classes, filters for both folder kinds, or
                // Ddobjects for tables, Ddobjects and single-access classes. A masked value
                // matching none of these cases leaves testid unchanged.
                switch ((NotificationConditionType)(dataObject.testtype & 2040L))
                {
                    case NotificationConditionType.Class:
                        dataObject.testid = context.AllocateIDIfRequired(Meldanix.Common.Core.Repository.RepositoryItemType.Class, 0, dataObject.testid);
                        break;
                    case NotificationConditionType.Folder:
                    case NotificationConditionType.SingleAccessFolder:
                        dataObject.testid = context.AllocateIDIfRequired(Meldanix.Common.Core.Repository.RepositoryItemType.Filter, 0, dataObject.testid);
                        break;
                    case NotificationConditionType.Table:
                    case NotificationConditionType.Ddobject:
                    case NotificationConditionType.SingleAccessClass:
                        dataObject.testid = context.AllocateIDIfRequired(Meldanix.Common.Core.Repository.RepositoryItemType.Ddobject, 0, dataObject.testid);
                        break;
                }
            }

            // Add and Modify both write the template after the row, and the template's file name
            // uses the already remapped notificationid.
            switch (command)
            {
                case RepositoryCommandType.WV_Add:
                    wvCtx.CreateWVConfigurationObject(dataObject);
                    AddNotificationMessageTemplate(dataObject.notificationid, commandData, wvCtx);
                    break;
                case RepositoryCommandType.WV_Modify:
                    wvCtx.UpdateWVConfigurationObject(dataObject, null);
                    AddNotificationMessageTemplate(dataObject.notificationid, commandData, wvCtx);
                    break;
                case RepositoryCommandType.WV_Delete:
                    // Delete takes the id from the ID property (0 when absent) rather than from a
                    // data object, and passes it through the same remapping before deleting by
                    // NOTIFICATIONID.
                    long notificationId = context.AllocateIDIfRequired(Meldanix.Common.Core.Repository.RepositoryItemType.Notification, 0L, commandData.GetProperty("ID", 0L));
                    wvCtx.DeleteWVConfigurationObjectByIDList<rmnotification>(rmnotification.Columns.NOTIFICATIONID, notificationId.AsEnumerable());
                    break;
            }
            // The result is None on every command path.
            return executeResults;
        }

        /// <summary>
        /// Only class-owned notifications are checked, by asking ApplicationLockValidation about
        /// the owning class. A missing data object or any other owner type returns null with no
        /// check made.
        /// </summary>
        public override Meldanix.Configuration.Repository.CommandValidationError Validate(Meldanix.Common.Core.Repository.RepositoryItemType commandItemType, Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType command, SaveContext context, Meldanix.Configuration.Repository.RepositoryCommandData commandData)
        {
            var wvctx = context.GetDataAccess<WVRepositoryDataAccess>();
            var dataObject = commandData.GetDataObject<rmnotification>();
            //if owner type is class then get the class id
            if (dataObject != null && dataObject.ownerobjecttype == (long)(Meldanix.WorkView.ObjectType.Class))
            {
                long classID = dataObject.ownerobjectid;

                //Check to see if class is insert locked and ready in the context of the validation server
                return ApplicationLockValidation.ValidateClass(wvctx, classID);
            }
            return null;
        }

        private void AddNotificationMessageTemplate(long notificationId, Meldanix.Configuration.Repository.RepositoryCommandData commandData, Meldanix.Core.Configuration.Repository.Data.WVRepositoryDataAccess dataAccess)
        {
            var messageTemplateFileInfo = new MessageTemplateFileInfo();
            messageTemplateFileInfo.To = commandData.GetProperty("To", string.Empty);
            messageTemplateFileInfo.Cc = commandData.GetProperty("Cc", string.Empty);
            messageTemplateFileInfo.Bcc = commandData.GetProperty("Bcc", string.Empty);
            messageTemplateFileInfo.From = commandData.GetProperty("From", string.Empty);
            messageTemplateFileInfo.Subject = commandData.GetProperty("Subject", string.Empty);
            messageTemplateFileInfo.Message = commandData.GetProperty("Message", string.Empty);
            //generate message template file string builder
            StringBuilder sb = new StringBuilder();
            sb.Append("@To:");
            sb.Append(messageTemplateFileInfo.To);
            sb.AppendLine();
            sb.Append("@Cc:");
            sb.Append(messageTemplateFileInfo.Cc);
            sb.AppendLine();
            sb.Append("@Bcc:");
            sb.Append(messageTemplateFileInfo.Bcc);
            sb.AppendLine();
            sb.Append("@From:");
            sb.Append(messageTemplateFileInfo.From);
            sb.AppendLine();
            sb.Append("@Subject:");
            sb.Append(messageTemplateFileInfo.Subject);
            sb.AppendLine();
            sb.Append(messageTemplateFileInfo.Message);
            //make file name
            string sFileName = string.Format("TMPL{0}.txt", notificationId);
            // The template store is chosen by the same factory call as in
            // MessageTemplatesByNotificationIds, so files written here are among those that method
            // lists.
            var templateManager = WVTemplateResourceFactory.GetTemplateResourceDataAccess(WVTemplateMigrationValidator.CheckIfTemplateSyncInFileDB(dataAccess.DataSourceName));
            templateManager.SetWorkViewMessageTemplateContents(dataAccess.DataSourceName, sFileName, sb.ToString(), TemplateEnum.Message, dataAccess.GetDatabaseContext(dataAccess.DataSourceName));
        }

        /// <summary>
        /// Builds a map from notification id to parsed template. It lists the store's message
        /// template files and keeps names that start with TMPL (case-insensitive) and match the
        /// .txt pattern. The first run of digits in each kept name is taken as its id. Any
        /// exception while reading or parsing is caught and ends the loop, and the map built so far
        /// is returned.
        /// </summary>
        private Dictionary<long, MessageTemplateFileInfo> MessageTemplatesByNotificationIds(string DataSourceName)
        {
            Dictionary<long, MessageTemplateFileInfo> dictionaryFileInfo = new Dictionary<long, MessageTemplateFileInfo>();
            var templateManager = WVTemplateResourceFactory.GetTemplateResourceDataAccess(WVTemplateMigrationValidator.CheckIfTemplateSyncInFileDB(DataSourceName));
            var allFiles = templateManager.GetMessageTemplateFileNames(DataSourceName).ToList();
            string pattern = @"^TMPL.*.txt";
            //All Notification files begin with TMPL and end wtih .txt so will only extract those
            allFiles = allFiles.FindAll(x => System.Text.RegularExpressions.Regex.IsMatch(x, pattern, RegexOptions.IgnoreCase));
            try
            {
                foreach (var file in allFiles)
                {
                    //Get the notification ID for each file
                    pattern = @"[0-9]+";
                    // The first digit run in the name is the id, so TMPL42.txt gives 42; a name
                    // with no digits is skipped.
                    var match = System.Text.RegularExpressions.Regex.Match(file, pattern, RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        // A digit run too long for a long throws OverflowException, which the
                        // catch below turns into an early return of the map built so far.
                        long notificationId = Convert.ToInt64(match.Groups[0].Value);
                        //Parse each file to get the data we want and then add a new notification file info item to the dictionary
                        string[] lines = templateManager.GetWorkViewMessageTemplateContents(DataSourceName, file, TemplateEnum.Message).Split(new string[] { "\r\n" }, StringSplitOptions.None);
                        // The contents above are split on \r\n only, so a file using bare \n stays
                        // one element, and all of its text goes to Message unless it starts with a
                        // tag.
                        MessageTemplateFileInfo notificationFileInfo = PopulateMessageTemplate(lines);
                        //Avoid duplicate notificiations between Files and DataItemFiles
                        if (!dictionaryFileInfo.ContainsKey(notificationId))
                        {
                            // When two files yield the same id, the first one listed wins and
                            // later ones are ignored.
                            dictionaryFileInfo.Add(notificationId, notificationFileInfo);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
            return dictionaryFileInfo;
        }

        private MessageTemplateFileInfo PopulateMessageTemplate(string[] lines)
        {
            var messageTemplateFileInfo = new MessageTemplateFileInfo();
            var msg = new StringBuilder();
            //Parse out each of the different tags so we can save in DB.
            foreach (string line in lines)
            {
                string[] eachLine;
                if (line.StartsWith("@To:"))
                {
                    // The tag sits at position 0, so splitting on it gives an empty first element.
                    // Element 1 is the text after the tag, cut off at any second occurrence of the
                    // tag in the same line; a line of just @To: gives an empty To.
                    eachLine = Regex.Split(line, "@To:");
                    if (eachLine.Length > 1)
                    {
                        messageTemplateFileInfo.To = eachLine[1];
                    }
                }
                else if (line.StartsWith("@Cc:"))
                {
                    eachLine = Regex.Split(line, "@Cc:");
                    if (eachLine.Length > 1)
                    {
                        messageTemplateFileInfo.Cc = eachLine[1];
                    }
                }
                else if (line.StartsWith("@Bcc:"))
                {
                    eachLine = Regex.Split(line, "@Bcc:");
                    if (eachLine.Length > 1)
                    {
                        messageTemplateFileInfo.Bcc = eachLine[1];
                    }
                }
                else if (line.StartsWith("@From:"))
                {
                    eachLine = Regex.Split(line, "@From:");
                    if (eachLine.Length > 1)
                    {
                        messageTemplateFileInfo.From = eachLine[1];
                    }
                }
                else if (line.StartsWith("@Subject:"))
                {
                    eachLine = Regex.Split(line, "@Subject:");
                    if (eachLine.Length > 1)
                    {
                        messageTemplateFileInfo.Subject = eachLine[1];
                    }
                }
                else
                {
                    // Untagged lines, blank ones included, form the message body in file order.
                    msg.Append(line);
                    msg.Append("\n");
                }
            }
            messageTemplateFileInfo.Message = msg.ToString();
            return messageTemplateFileInfo;
        }
    }
}
