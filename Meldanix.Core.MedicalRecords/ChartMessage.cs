using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Core;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.WorkflowWrapper;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Types;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Localization;
using Meldanix.Workflow.Providers;

namespace Meldanix.Core.MedicalRecords
{

    /// <summary>
    /// Represents a message about a chart document.
    /// </summary>
    public class ChartMessage : CoreDataObjectContainerSessionBased<chtmessage>, IDataIndexed, IDataIndexedById, IDataIndexedByName, ICloneable
    {
        private chart _chart;

        /// <summary>
        /// Constructs the object.
        /// </summary>
        public ChartMessage()
            : base()
        {
        }

        /// <summary>
        /// Constructs the object.
        /// </summary>
        /// <param name="session">The Session object to access the data source.</param>
        public ChartMessage(Session session): this()
        {
            this.Session = session;
        }

        /// <summary>
        /// Wraps an existing row; the chart row backs ChartIDNumber.
        /// </summary>
        internal ChartMessage(Session session, chtmessage cm, chart cht)
            : this(session)
        {
            this.dataObject  = cm;
            _chart = cht;
        }

        /// <summary>
        /// Copies the same data row and drops the chart, so ChartIDNumber cannot be read on the
        /// copy.
        /// </summary>
        internal ChartMessage(ChartMessage cm)
            : this(cm.Session, cm.dataObject, null)
        {
        }

        /// <summary>
        /// Gets the unique ID of the chart the document is on.
        /// </summary>
        public long ChartID
        {
            get { return this.dataObject.chtnum; }
            set { this.dataObject.chtnum = value; }
        }

        /// <summary>
        /// Gets or sets the DateTime when the message was sent.
        /// </summary>
        public DateTime DateSent
        {
            get { return this.dataObject.datesent; }
            set { this.dataObject.datesent = value; }
        }

        /// <summary>
        /// Gets the unique ID of the document in question.
        /// </summary>
        public long DocumentID
        {
            get { return this.dataObject.itemnum; }
            set { this.dataObject.itemnum = value; }
        }

        /// <summary>
        /// Gets the ID of the Coding Queue the message is associated with (if any).
        /// </summary>
        public long CodingQueueID
        {
            get { return this.dataObject.codingqueuenum; }
            set { this.dataObject.codingqueuenum = value; }
        }

        /// <summary>
        /// Gets the ID of the Workflow Queue the message is associated with (if any).
        /// </summary>
        public long WorkflowQueueID
        {
            get { return this.dataObject.statenum; }
            set { this.dataObject.statenum = value; }
        }

        /// <summary>
        /// Gets the Page Number associated with the message (if any).
        /// </summary>  
        public long PageNumber
        {
            get { return this.dataObject.pagenum; }
            set { this.dataObject.pagenum = value; }
        }

        /// <summary>
        /// Gets or sets the specific flags for the message.
        /// </summary>
        public long Flags
        {
            get { return this.dataObject.flags; }
            set { this.dataObject.flags = value; }
        }

        /// <summary>
        /// Gets the UserInfo object of the user who sent the message.
        /// </summary>
        public UserInfo FromUserInfo
        {
            get { return CachedUserInfoProvider.GetCachedUserInfo(this.Session.DataSourceName).Find(this.FromUserID); }
        }

        /// <summary>
        /// Gets or sets the ID of the user who sent the message.
        /// </summary>
        public long FromUserID
        {
            get { return this.dataObject.usernumfrom; }
            set { this.dataObject.usernumfrom = value; }
        }

        /// <summary>
        /// Gets the unique ID of the message.
        /// </summary>
        public long ID
        {
            get { return this.dataObject.chtmessagenum; }
            set { this.dataObject.chtmessagenum = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the message is an external messages (true) or not (false).
        /// </summary>
        public bool IsExternal
        {
            get { return this.Flags.IsFlagSet(ChartMessageFlags.ExternalMessage); }
            set 
            {
                this.Flags = this.Flags.SetFlag(ChartMessageFlags.ExternalMessage, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the message is an internal message (true) or not (false).
        /// </summary>
        public bool IsInternal
        {
            get { return this.Flags.IsFlagSet(ChartMessageFlags.InternalMessage); }
            set
            {
                this.Flags = this.Flags.SetFlag(ChartMessageFlags.InternalMessage, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the message is a Route Analysis message (true) or not (false).
        /// </summary>
        public bool IsRouteAnalysisMessage
        {
            get { return this.Flags.IsFlagSet(ChartMessageFlags.RouteAnalysis); }
            set
            {
                this.Flags = this.Flags.SetFlag(ChartMessageFlags.RouteAnalysis, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the message is a Route chart message (true) or not (false).
        /// </summary>
        public bool IsRouteChartMessage
        {
            // True if any of the four routing flags is set.
            get { return this.IsRouteAnalysisMessage || this.IsRouteCodingMessage || this.IsRouteReanalysisMessage || this.IsRouteReanalysisDeficiencyMessage; }
        }

        /// <summary>
        /// Gets a value indicating whether the message is a Route Coding message (true) or not (false).
        /// </summary>
        public bool IsRouteCodingMessage
        {
            get { return this.Flags.IsFlagSet(ChartMessageFlags.RouteChart); }
            set
            {
                this.Flags = this.Flags.SetFlag(ChartMessageFlags.RouteChart, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the message is a Route Reanalysis message (true) or not (false).
        /// </summary>
        public bool IsRouteReanalysisMessage
        {
            get { return this.Flags.IsFlagSet(ChartMessageFlags.RouteReanalysis); }
            set
            {
                this.Flags = this.Flags.SetFlag(ChartMessageFlags.RouteReanalysis, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the message is a reanalysis deficiency message (true) or not (false).
        /// </summary>
        public bool IsRouteReanalysisDeficiencyMessage
        {
            get { return this.Flags.IsFlagSet(ChartMessageFlags.RouteReanalysisDeficiency); }
            set
            {
                this.Flags = this.Flags.SetFlag(ChartMessageFlags.RouteReanalysisDeficiency, value);
            }
        }

        /// <summary>
        /// Override of the property method; this is not set or retrieved here.
        /// </summary>
        public string Name
        {
            // Messages have no name; this always returns an empty string.
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets or sets the current status of the message.
        /// </summary>
        public ChartMessageStatus Status
        {
            get { return (ChartMessageStatus)this.dataObject.messagestatus; }
            set { this.dataObject.messagestatus = Convert.ToInt64(value); }
        }

        /// <summary>
        /// Gets the text associated with the message.
        /// </summary>
        public string Text
        {
            get
            {
                return this.dataObject.chtmessagethread;
            }
            set
            {
                // Null is stored as an empty string, so the getter does not return null after a
                // null set.
                if (value is not null)
                {
                    this.dataObject.chtmessagethread = value;
                }
                else
                {
                    this.dataObject.chtmessagethread = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the UserInfo object of the user the message is sent to.
        /// </summary>
        public UserInfo ToUserInfo
        {
            get { return CachedUserInfoProvider.GetCachedUserInfo(this.Session.DataSourceName).Find(this.ToUserID); }
        }

        /// <summary>
        /// Gets or sets the ID of the user the message is sent to.
        /// </summary>
        public long ToUserID
        {
            get { return this.dataObject.usernumto; }
            set { this.dataObject.usernumto = value; }
        }

        /// <summary>
        /// For coding routes, the coding queue is used on non-workflow systems and the workflow
        /// queue otherwise. Non-workflow analysis routes return -4, and every other message type
        /// returns -1.
        /// </summary>
        public long QueueID
        {
            get
            {
                if (this.IsRouteCodingMessage)
                {
                    if (!WorkflowUtility.IsWorkflowCodingSystem(this.Session))
                    {
                        return this.CodingQueueID;
                    }

                    return this.WorkflowQueueID;
                }

                if (this.IsRouteAnalysisMessage)
                {
                    if (!WorkflowUtility.IsWorkflowAnalysisSystem(this.Session))
                    {
                        return -4;
                    }

                    return this.WorkflowQueueID;
                }

                return -1;
            }
        }

        //keeping for backwards compatibility
        public string ChartIDNumber
        {
            // Throws when the message was built without a chart row, such as through the copy
            // constructor.
            get { return _chart.chtidnumber; }
        }

        public long DeficiencyID
        {
            get { return this.dataObject.dfcynum; }
            set { this.dataObject.dfcynum = value; }
        }

        /// <summary>
        /// (Static wrapper method) Deletes the given message from the database.
        /// </summary>
        /// <param name="session">The Session object to access the data source.</param>
        /// <param name="messageID">ID of the message to delete.</param>
        public static void Delete(Session session, long messageID)
        {
            ChartMessageDataAccess messageDa = new ChartMessageDataAccess(session);
            messageDa.Delete(messageID);
        }

        /// <summary>
        /// Gets the message with the specified ID from the database.
        /// </summary>
        /// <param name="session">The Session object to access the data source.</param>
        /// <param name="messageID">ID for the message you want.</param>
        /// <returns>A new ChartMessage object, or null if not found.</returns>
        public static ChartMessage GetMessage(Session session, long messageID)
        {
            ChartMessageDataAccess messageDa = new ChartMessageDataAccess(session);
            ChartMessage chartMessage = messageDa.GetChartMessage(messageID);

            // The reanalysis-deficiency check must come before the general route check, because
            // IsRouteChartMessage includes that flag too. A message with no routing, internal or
            // external flag returns null, as does a missing ID.
            if (chartMessage is not null)
            {
                if (chartMessage.IsRouteReanalysisDeficiencyMessage)
                {
                    return new RouteDeficiencyChartMessage(chartMessage);
                }
                else if (chartMessage.IsRouteChartMessage)
                {
                    return new RouteChartMessage(chartMessage);
                }
                if (chartMessage.IsInternal)
                {
                    return new InternalChartMessage(chartMessage);
                }
                else if (chartMessage.IsExternal)
                {
                    return new ExternalChartMessage(chartMessage);
                }                
            }

            return null;
        }

        public static ChartMessageList GetMessagesForCurrentUser(Session session)
        {
            ChartMessageDataAccess messageDa = new ChartMessageDataAccess(session);
            return messageDa.GetChartMessagesToUser(session.User.ID);
        }

        /// <summary>
        /// Gets all the messages for the given document ID.
        /// </summary>
        /// <param name="session">The Session object to access the data source.</param>
        /// <param name="documentID">ID for the document in question.</param>
        /// <returns>A ChartMessageList object with the list of messages for the document ID given.</returns>
        public static ChartMessageList GetAllMessagesForDocument(Session session, long documentID)
        {
            ChartMessageDataAccess messageDa = new ChartMessageDataAccess(session);
            return messageDa.GetAllMessagesForDocument(documentID);
        }

        /// <summary>
        /// Gets a ChartMessageList of internal and routed messages for the current User.
        /// </summary>
        /// <param name="session">The Session object to access the data source.</param>
        /// <returns>A ChartMessageList of internal and routed messages for the current User.</returns>
        public static ChartMessageList GetRoutedAndInternalMessagesForCurrentUser(Session session)
        {
            ChartMessageDataAccess messageDa = new ChartMessageDataAccess(session);
            var allMessages = messageDa.GetChartMessagesToUser(session.User.ID);
            var chartMessages = new ChartMessageList();
            // Internal and routed messages are kept by removing external ones; messages with no
            // flags stay as well.
            chartMessages.AddRange(allMessages.Where(cm => !cm.IsExternal));
            return chartMessages;
        }

        /// <summary>
        /// Gets a ChartMessageList of unread ChartMessages for the current user.  If you provide the messageTypes, the list will be filtered by those types
        /// </summary>
        /// <param name="session">The Session object to access the data source.</param>
        /// <param name="messageTypes">List of types to limit the returned ChartMessageList to.  Leave empty if you don't want to filter by type</param>
        /// <returns>A ChartMessageList of unread messages, possibly filtered by ChartMessageFlags, for the current User.</returns>
        public static ChartMessageList GetUnreadMessagesToCurrentUser(Session session, params ChartMessageFlags[] messageTypes)
        {
            ChartMessageDataAccess messageDa = new ChartMessageDataAccess(session);
            var results = messageDa.GetUnreadMessagesForCurrentUser(session.User.ID);
            ChartMessageList filteredMessages;
            // An empty type list means the results are not filtered; a message matches if any one
            // of the given flags is set.
            if (messageTypes.Length > 0)
            {
                filteredMessages = new ChartMessageList();
                filteredMessages.AddRange(results.Where(chartMessage => MessageIsOneOfTypes(chartMessage, messageTypes)));
            }
            else
            {
                filteredMessages = results;
            }

            return filteredMessages;
        }

        /// <summary>
        /// A catchall to determine if the given message is of a type listed in the array.  Used to filter messages returned by GetUnreadMessages.
        /// </summary>
        /// <param name="message">The ChartMessage in question</param>
        /// <param name="messageTypes">The requested message types for filtering</param>
        /// <returns></returns>
        public static bool MessageIsOneOfTypes(ChartMessage message, params ChartMessageFlags[] messageTypes)
        {
            // A null message or null type array never matches.
            if (message is null || messageTypes is null)
            {
                return false;
            }

            foreach (ChartMessageFlags filter in messageTypes)
            {
                if (message.Flags.IsFlagSet(filter))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes all messages for the given document ISA number.
        /// </summary>
        /// <param name="session">The Session object to access the data source.</param>
        /// <param name="documentID">ISA number of the document.</param>
        internal static void DeleteAllMessagesForDocument(Session session, long documentID)
        {
            ChartMessageDataAccess messageDa = new ChartMessageDataAccess(session);
            messageDa.DeleteAllMessagesForDocument(documentID);
        }

        /// <summary>
        /// Updates the chart ID for messages to a given document ISA number.
        /// </summary>
        /// <param name="session">The Session object to access the data source.</param>
        /// <param name="documentID">ISA number of the document.</param>
        /// <param name="chartID">New ISA number for the chart.</param>
        internal static void UpdateChartForDocument(Session session, long documentID, long chartID)
        {
            ChartMessageDataAccess messageDa = new ChartMessageDataAccess(session);
            messageDa.UpdateChartForDocument(documentID, chartID);
        }

        /// <summary>
        /// Returns a value indicating whether or not the message can be replied to.
        /// </summary>
        public virtual bool CanReply()
        {
            return true;
        }
        
        /// <summary>
        /// Replies to a ChartMessage by creating another ChartMessage object.
        /// </summary>
        /// <param name="text">Text for the message.</param>
        public virtual void Reply(string text)
        {
            // Create the reply message.
            var replyMessage = this.CreateReply(text);

            // Set the original message's status to Replied.
            this.Status = ChartMessageStatus.Replied;
            this.Update();

            // Send the reply.
            replyMessage.Send();
        }

        /// <summary>
        /// Subclasses override this to give the reply their own message type.
        /// </summary>
        protected virtual ChartMessage CreateReply()
        {
            return new ChartMessage(this.Session);
        }

        /// <summary>
        /// The reply keeps the chart, document, page, queues and deficiency. It goes back to the
        /// original sender, and Send sets the current user as its sender.
        /// </summary>
        protected ChartMessage CreateReply(string text)
        {
            ChartMessage replyMessage = this.CreateReply();
            replyMessage.ChartID = this.ChartID;
            replyMessage.DocumentID = this.DocumentID;
            replyMessage.PageNumber = this.PageNumber;
            replyMessage.CodingQueueID = this.CodingQueueID;
            replyMessage.WorkflowQueueID = this.WorkflowQueueID;
            replyMessage.DeficiencyID = this.DeficiencyID;

            // Swap to and from user.
            replyMessage.ToUserID = this.FromUserID;
            StringBuilder sbText = new StringBuilder(text);
            sbText.Append(this.GetOriginalMessageReplyText());
            string strReply = sbText.ToString();
            replyMessage.Text = strReply;

            return replyMessage;
        }

        /// <summary>
        /// Sends a message to an affiliated physician to inform of an issue that needs to be resolved.
        /// </summary>
        public virtual void Send()
        {
            // The sender is always the session user, whatever was set before.
            this.FromUserID = this.Session.User.ID;
            this.Insert();
        }

        /// <summary>
        /// Deletes the ChartMessage from the database.
        /// </summary>
        public void Delete()
        {
            ChartMessageDataAccess messageDa = new ChartMessageDataAccess(this.Session);
            messageDa.Delete(this);
        }

        /// <summary>
        /// Sets the new ChartMessageStatus and updates the ChartMessage in the database.
        /// </summary>
        /// <param name="newStatus">The new ChartMessageStatus.</param>
        public void UpdateStatus(ChartMessageStatus newStatus)
        {
            this.Status = newStatus;
            this.Update();
        }

        internal string GetFromUserName()
        {
            // Used when the sender can't be found in the cached user info.
            string fromUserName = "N/A";
            UserInfo fromUserInfo = this.FromUserInfo;
            if (fromUserInfo is not null)
            {
                fromUserName = fromUserInfo.DisplayName;
            }

            return fromUserName;
        }

        internal string GetOriginalMessageReplyText()
        {
            string userName = GetFromUserName();
            StringBuilder messageBuilder = new StringBuilder(32);
            messageBuilder.AppendLine(Environment.NewLine);
            // Header and original text are placed below the reply text.
            messageBuilder.AppendFormat(Strings.GetString("STR_RC_ORIGINAL_MESSAGE_HEADER", userName, this.DateSent));
            messageBuilder.AppendLine(Environment.NewLine);
            messageBuilder.Append(this.Text);
            return messageBuilder.ToString();
        }

        internal MedicalRecordsPrivilegeType GetPrivilegeType()
        {
            MedicalRecordsPrivilegeType type = MedicalRecordsPrivilegeType.Unknown;

            if (this.IsRouteAnalysisMessage)
            {
                type = MedicalRecordsPrivilegeType.Analysis;
            }
            else if (this.IsRouteReanalysisMessage || this.IsRouteReanalysisDeficiencyMessage)
            {                
                type = MedicalRecordsPrivilegeType.Reanalysis;
            }
            else if (this.IsRouteCodingMessage)
            {
                type = MedicalRecordsPrivilegeType.Coding;
            }

            return type;
        }

        /// <summary>
        /// Checks run in a fixed order, so with several flags set the first match wins;
        /// reanalysis-deficiency is checked last.
        /// </summary>
        internal RoutingType GetRoutingType()
        {
            RoutingType type = RoutingType.None;

            if (this.IsRouteAnalysisMessage)
            {
                type = RoutingType.Analysis;
            }
            else if (this.IsRouteReanalysisMessage)
            {
                type = RoutingType.Reanalysis;
            }
            else if (this.IsRouteCodingMessage)
            {
                type = RoutingType.Coding;
            }
            else if (this.IsInternal)
            {
                type = RoutingType.Internal;
            }
            else if (this.IsExternal)
            {
                type = RoutingType.External;
            }
            else if (this.IsRouteReanalysisDeficiencyMessage)
            {
                type = RoutingType.ReanalysisDeficiency;
            }

            return type;
        }

        internal void Insert()
        {
            ChartMessageDataAccess messageDa = new ChartMessageDataAccess(this.Session);
            messageDa.Insert(this);
        }

        /// <summary>
        /// Only sets the flag for the given type; flags already set are not cleared. None changes
        /// nothing.
        /// </summary>
        internal void SetRoutingType(RoutingType type)
        {
            switch (type)
            {
                case RoutingType.Analysis:
                    this.IsRouteAnalysisMessage = true;
                    break;
                case RoutingType.Reanalysis:
                    this.IsRouteReanalysisMessage = true;
                    break;
                case RoutingType.Coding:
                    this.IsRouteCodingMessage = true;
                    break;
                case RoutingType.Internal:
                    this.IsInternal = true;
                    break;
                case RoutingType.External:
                    this.IsExternal = true;
                    break;
                case RoutingType.ReanalysisDeficiency:
                    this.IsRouteReanalysisDeficiencyMessage = true;
                    break;
                case RoutingType.None:
                default:
                    break;
            }
        }

        public void Update()
        {
            ChartMessageDataAccess messageDa = new ChartMessageDataAccess(this.Session);
            messageDa.Update(this);
        }

        public string QueueName
        {
            get
            {
                string queueName = string.Empty;
                IQueueProvider queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
                if (this.IsRouteAnalysisMessage)
                {
                    if (WorkflowUtility.IsWorkflowAnalysisSystem(this.Session))
                    {
                        // With no stored workflow queue, the chart's Analysis queue is looked up.
                        // If there is none, the virtual eform child is tried, since the parent has
                        // no queue. If neither exists, the name stays empty.
                        if (this.WorkflowQueueID == 0)
                        {
                            //try to find the analysis queue first
                            var analysisQueue = queueProvider.GetQueuesForItem(this.Session.DataSourceName, new ChartWorkItem(this.ChartID)).OfType<Meldanix.Workflow.MedicalRecords.IMRMQueue>().FirstOrDefault(q => q.MRMQueueType == Meldanix.Workflow.MRMQueueType.Analysis);
                            if (analysisQueue is not null)
                            {
                                queueName = analysisQueue.NameLocalized;
                            }
                            //try to find the reanalysis queue second
                            if (analysisQueue is null)
                            {
                                // This lookup's result is not checked for null.
                                var chart = Chart.FromId(this.Session, this.ChartID);
                                //chart virtual eforms don't have a queue associated with it at the parent level, so get it from the child
                                if (chart.VirtualEFormDocumentID > 0)
                                {
                                    var virtualEFormObjWorkItem = chart.GetVirtualEForm();
                                    var reAnalysisQueue = queueProvider.GetQueuesForItem(this.Session.DataSourceName, virtualEFormObjWorkItem).OfType<Meldanix.Workflow.MedicalRecords.IMRMQueue>().FirstOrDefault(q => q.MRMQueueType == Meldanix.Workflow.MRMQueueType.Analysis);
                                    if (reAnalysisQueue is not null)
                                    {
                                        queueName = reAnalysisQueue.NameLocalized;
                                    }
                                }

                                
                            }
                        }
                        else
                        {
                            queueName = queueProvider.GetQueue(Session.DataSourceName, WorkflowQueueID).NameLocalized;
                        }
                    }
                }
                else if (this.IsRouteCodingMessage)
                {
                    if (WorkflowUtility.IsWorkflowCodingSystem(this.Session))
                    {
                        queueName = queueProvider.GetQueue(Session.DataSourceName, WorkflowQueueID).NameLocalized;
                    }
                    else
                    {
                        queueName = CodingQueue.GetQueue(this.Session, CodingQueueID).Name;
                    }
                }
                
                return queueName;
            }
        }

        protected void LogSend(DeficiencyTransactionLogAction action)
        {
            DeficiencyTransactionLog dtl = new DeficiencyTransactionLog(this.Session, this.ChartID, action);
            dtl.DocumentID = this.DocumentID;
            dtl.ExtraInfo1 = this.FromUserID;
            dtl.ExtraInfo2 = this.ToUserID;
            dtl.Save();
        }

        public object Clone()
        {
            // A shallow copy that shares the same data row with the original.
            return this.MemberwiseClone() as ChartMessage;
        }
    }
}
