using System;
using System.Data;
using System.Net.Mail;

using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.Distribution.Data;
using Meldanix.Common;
using System.IO;
using System.Linq;



namespace Meldanix.Core.Distribution
{
    /// <summary>
    /// Container containing information needed to distribute an email
    /// </summary>
    public class EmailDistributionInfo : DataObjectContainer<emailqueue>
    {
        #region Privates
        private EmailAttachmentList _attachments;
        private EmailRecipientList _recipients;
        private EmailRecipientList _pendingToSendRecipients;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public EmailDistributionInfo()
            : base()
        {
        }

        /// <summary>
        /// Constructor to be used when creating an email distribution object from other modules.
        /// </summary>
        /// <param name="sender">the sender email addresss</param>
        /// <param name="subject">the email subject</param>
        /// <param name="body">the email body</param>
        /// <param name="useTempCache">whether the email is to be deposited in the temporary message cache</param>
        public EmailDistributionInfo(string sender, string subject, string body, bool useTempCache)
        {
            dataObject.sender = sender;
            dataObject.body = useTempCache ? string.Empty : body;
            dataObject.distsubject = subject;
            // Sets the flags outright to 8, replacing any earlier bits. The body is left empty
            // when the temporary cache is used.
            dataObject.flags = 8L;
        }

        /// <summary>
        /// Gets or sets the flags used for the email.
        /// </summary>
        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// Gets or sets whether or not to send the attachments as a universal pop package.
        /// </summary>
        public bool SendAttachmentsAsUPop
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, EmailRequestFlags.UPopAttachments); }
            set { dataObject.flags = FlagUtility.SetFlag(dataObject.flags, EmailRequestFlags.UPopAttachments, value); }
        }

        /// <summary>
        /// Gets or sets whether or not to send the attachments as workflow packages
        /// </summary>
        public bool SendAttachmentsAsWorkflowUPop
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, EmailRequestFlags.WorkflowUPopAttachments); }
            set { dataObject.flags = FlagUtility.SetFlag(dataObject.flags, EmailRequestFlags.WorkflowUPopAttachments, value); }
        }

        /// <summary>
        /// Gets or sets whether or not send the attachments as a secure package.
        /// </summary>
        public bool SendAttachmentsAsSecurePackage
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, EmailRequestFlags.SecurePackage); }
            set { dataObject.flags = FlagUtility.SetFlag(dataObject.flags, EmailRequestFlags.SecurePackage, value); }
        }

        /// <summary>
        /// Gets or sets whether or not to use the temporary cache table to distribute the email.
        /// </summary>
        public bool UseTemporaryCacheTable
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, EmailRequestFlags.UseTemporaryCacheTable); }
            set { dataObject.flags = FlagUtility.SetFlag(dataObject.flags, EmailRequestFlags.UseTemporaryCacheTable, value); }
        }

        /// <summary>
        /// Gets if recipients and attachments exist separately.
        /// </summary>
        public bool RecipientsAndAttachmentsExistSeparately
        {
            // When this flag is set, recipients and attachments are loaded from their own tables
            // by RequestId. Otherwise they are parsed from delimited text on the queue row.
            get { return FlagUtility.IsFlagSet(dataObject.flags, EmailRequestFlags.UsesOB14DatabaseTables); }
        }

        /// <summary>
        /// Gets the email attachments.
        /// </summary>
        public EmailAttachmentList Attachments
        {
            get
            {
                if (_attachments == null)
                {
                    if (RecipientsAndAttachmentsExistSeparately)
                    {
                        // dataSourceName is set only by the GetEmailDistributionInfo factories. An
                        // instance built any other way throws here when the flag is set.
                        if (StringUtils.IsNullOrEmpty(dataSourceName))
                        {
                            throw new Exception("No datasourcename on emaildistibutioninfo - can't get associated attachments");
                        }

                        // The list is loaded once and cached. A null result becomes an empty list,
                        // so callers never get null from this property.
                        _attachments = EmailAttachment.GetAttachments(dataSourceName, RequestId);

                        if (_attachments == null)
                        {
                            _attachments = new EmailAttachmentList();
                        }
                    }
                    else
                    {
                        _attachments = new EmailAttachmentList(dataObject.attachments);
                    }
                }

                return _attachments;
            }
        }

        /// <summary>
        /// Gets the email recipients.
        /// </summary>
        public EmailRecipientList Recipients
        {
            get
            {
                if (_recipients == null)
                {

                    if (RecipientsAndAttachmentsExistSeparately)
                    {

                        if (StringUtils.IsNullOrEmpty(dataSourceName))
                        {
                            throw new Exception("No datasourcename on emaildistibutioninfo - can't get associated recipients");
                        }

                        _recipients = EmailRecipient.GetRecipients(dataSourceName, RequestId);

                        if (_recipients == null)
                        {
                            _recipients = new EmailRecipientList();
                        }
                    }
                    else
                    {
                        // The legacy list treats every entry as a To recipient. Invalid addresses
                        // are logged and dropped, not thrown.
                        _recipients = new EmailRecipientList(oldStyleRecipientList, EmailRecipientType.To);
                    }
                }

                return _recipients;
            }
        }

        /// <summary>
        /// Gets the email recipients pending send.
        /// </summary>
        public EmailRecipientList PendingToSendRecipients
        {
            get
            {
                if (_pendingToSendRecipients == null)
                {

                    if (RecipientsAndAttachmentsExistSeparately)
                    {
                        // If the full recipient list has already been loaded, pending recipients
                        // are filtered from it in memory. Otherwise a separate query returns only
                        // the pending ones. Each result is cached on its own.
                        if (_recipients == null)
                        {
                            if (StringUtils.IsNullOrEmpty(dataSourceName))
                            {
                                throw new Exception("No datasourcename on emaildistibutioninfo - can't get associated recipients");
                            }

                            _pendingToSendRecipients = EmailRecipient.GetPendingToSendRecipients(dataSourceName, RequestId);

                            if (_pendingToSendRecipients == null)
                            {
                                _pendingToSendRecipients = new EmailRecipientList();
                            }
                        }
                        else
                        {
                            _pendingToSendRecipients = new EmailRecipientList();
                            _pendingToSendRecipients.AddRange(_recipients.Where(p => (p.Status == RecipientStatus.PendingSend)));
                        }
                    }
                    else
                    {
                        // In legacy mode there is no per-recipient status, so every parsed
                        // recipient counts as pending.
                        _pendingToSendRecipients = new EmailRecipientList(oldStyleRecipientList, EmailRecipientType.To);
                    }
                }

                return _pendingToSendRecipients;
            }
        }

        /// <summary>
        /// Gets or sets the existing id of the email request in the email queue.
        /// </summary>
        public Int64 RequestId
        {
            get { return dataObject.distrequestnum; }
            set { dataObject.distrequestnum = value; }
        }

        /// <summary>
        /// Gets or sets the priority of the email.
        /// </summary>
        public MailPriority Priority
        {
            get { return (MailPriority)dataObject.priority; }
            set { dataObject.priority = (long)value; }
        }

        /// <summary>
        /// Gets the email message body.
        /// </summary>
        public string MessageText
        {
            get { return dataObject.body; }
        }

        private string oldStyleRecipientList
        {
            // The legacy recipient text is split across three columns. They are joined with no
            // separator, so a delimiter must sit at the column boundaries themselves.
            get { return dataObject.recipients1 + dataObject.recipients2 + dataObject.recipients3; }
        }

        /// <summary>
        /// Gets the email sender.
        /// </summary>
        public string Sender
        {
            get { return dataObject.sender; }
        }

        /// <summary>
        /// Gets the email subject.
        /// </summary>
        public string Subject
        {
            get { return dataObject.distsubject; }
        }

        private string dataSourceName { get; set; }

        /// <summary>
        /// Gets an email distribution request.
        /// </summary>
        public static EmailDistributionInfo GetEmailDistributionInfo(DistributionInfo info)
        {
            EmailDistributionInfo emailInfo = DistributionDataAccessRegistry.Instance.GetService().Create(info.DatasourceName).GetEmailDistributionInfo(info);
            if (emailInfo != null)
            {
                emailInfo.dataSourceName = info.DatasourceName;
            }

            return emailInfo;
        }

        /// <summary>
        /// Gets an email distribution request.
        /// </summary>
        public static EmailDistributionInfo GetEmailDistributionInfo(string dataSourceName, long requestId)
        {
            EmailDistributionInfo emailInfo = DistributionDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetEmailDistributionInfo(requestId);
            if (emailInfo != null)
            {
                emailInfo.dataSourceName = dataSourceName;
            }

            return emailInfo;
        }

        /// <summary>
        /// Store email information.
        /// </summary>
        /// <param name="dataSourceName">the datasourcename</param>
        /// <param name="info">email info</param>
        public static void StoreEmailInfo(string dataSourceName, EmailDistributionInfo info)
        {
            DistributionDataAccessRegistry.Instance.GetService().Create(dataSourceName).StoreEmailInfo(info);
        }
    }
}
