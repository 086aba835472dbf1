using System;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using Meldanix.Core;
using Meldanix.Core.Distribution.Data;
using Meldanix.Data.Legacy;
using Meldanix.Workflow;
using Meldanix.Common.Core.Keywords;
using Meldanix.Logging;
using Meldanix.Localization;
using Meldanix.Configuration;
using System.Text.RegularExpressions;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Common.Core;
using System.Data;
using System.IO;
using AsposeEmail = Aspose.Email;
using static Meldanix.Workflow.Shared.ItemEnumerableExtensions;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

namespace Meldanix.Core.Distribution
{
	/// <summary>
	/// EmailRequest is the base class for representing a request to send an email. It handles
	/// everything that an Email Distribution message must do prior to being sent to the 
	/// Distribution Service for processing.  This is used by the QueueNewRequest method of
	/// the DistributionServiceSession object, which provides a streamlined method for the
    /// creating and sending EmailRequests.
	/// </summary>
	public class EmailRequest
	{
		#region Member Variables

		private string _body = string.Empty;
		private string _subject = string.Empty;
		private string _sender = string.Empty;
		private long _archiveDocTypeID = 0;
		private long _flags = 0;
		private EmailRecipientList _recipients = new EmailRecipientList();
		private EmailAttachmentList _attachments = new EmailAttachmentList();
		private List<string> _externalAttachments = new List<string>();
		private System.Net.Mail.MailPriority _priority;
		private bool _isBodyHTML = false;
		private KeywordRecordList _mappedKWValues = null;

		#endregion

		#region Construction

		/// <summary>
		/// Construction of the base email request. No validation of sender or email attachments are performed. Validation of
		/// all three is performed when the ConfigureRequest method is called.
		/// </summary>
		/// <param name="sender">This is the originator of the email being sent. Currently no validation of the
		/// sender is done.  A test option will verify that the email address is valid for actual transmission</param>
		/// <param name="recipients">A StringList of recipient email addresses.  These are not validated at this
		/// time.</param>
		/// <param name="subject">The subject for the email message.  No validation for character length has
		/// been handled yet.</param>
		/// <param name="body">The body of the email message, which no validation for content character length
		/// has been handled yet.</param>
		/// <param name="attachments">A StringList of attachments to send.  No validation is done on the attachments
		/// at this time.  This list can consist of ON BASE document IDs and/or paths to physical file
		/// locations</param>  
		/// <param name="priority">The priority of the email request: MailPriority.Normal, MailPriority.Low, MailPriority.High  </param> 
		public EmailRequest(string sender = "", StringCollection recipients = null, string subject = "", string body = "", ArrayList attachments = null, System.Net.Mail.MailPriority priority = System.Net.Mail.MailPriority.Normal)
		{
			_body = body;
			_subject = subject;
			_priority = priority;
		    if (!string.IsNullOrEmpty(sender))
		    {
		        if (!EmailRecipient.IsValidEmailLength(sender))
		        {
		            DiagnosticsLogger.WriteWarning("The email address provided for the sender is too long");
		        }
		        else
		        {
		            try
		            {
                       MailAddress verifyAddress = new MailAddress(sender);
		                _sender = sender;
		            }
		            catch (System.FormatException)
		            {
		                DiagnosticsLogger.WriteWarning(Strings.GetString("STR_DISTRIBUTIONSERVICE_INVALID_SENDER_EMAIL_FORMAT", sender));
		            }
		        }
		    }

		    if (recipients != null)
			{
				foreach (string recipient in recipients)
				{
					AddRecipient(recipient, EmailRecipientType.To);
				}
			}

			if (attachments != null)
			{
				foreach (object attachment in attachments)
				{
					if (attachment is long)
					{
						AddAttachment(Convert.ToInt64(attachment));
					}
					else
					{
						AddAttachment(attachment.ToString());
					}
				}
			}
		}
		#endregion

        #region Static Methods
        /// <summary>
        /// Adds an email to the queue for the Distribution Service.  There will be one email sent for each recipient.
        /// If there are greater than the max recipients in the DistributionServiceSettings, multiple
        /// emails will be sent (in case the email server does not allow
        /// zero recipients in the "To" field and all recipients in the BCC field).
        /// </summary>
        /// <param name="session">Session that this particular request is being sent under.</param>
        /// <param name="request">EmailRequest object that contains all email information.</param>
        /// <returns>True if the email was successfully enqueued; false otherwise.</returns>
        public static bool Enqueue(Session session, EmailRequest request)
        {
            return EnqueueWithIDs(session, request).Success;
        }

        public static EmailRequestResult EnqueueWithIDs(Session session, EmailRequest request)
        {
            EmailRequestResult result = new EmailRequestResult();
            long blobId = 0;
            long itemNumId = 0;
            result.Success = true;
            if (!request.HasRecipients)
            {
                string strError = Strings.GetString("STR_DISTRIBUTIONSERVICE_NORECIPIENTS");
                DiagnosticsLogger.WriteErrorMessage(strError);
                throw new NoRecipientsException(strError);
            }

            List<long> requestIds = new List<long>();
            List<long> blobIds = new List<long>();

            long recipientCount = 0;
            DistributionServiceSettings settings = DistributionServiceSettings.GetDistributionServiceSettings(session.DataSourceName);
            if (settings == null)
            {
                //not using settings so do some default
                recipientCount = 250;
            }
            else
            {
                recipientCount = settings.MaxRecipients;
            }
            Data.IDistributionDataAccess _distibutionDataAccess = DistributionDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);

            try
            {
                int maxRecipientCount = Convert.ToInt32(recipientCount);
                if(maxRecipientCount == 0)
                {
                    maxRecipientCount = request.Recipients.Count;
                }

                var recipientSlices = EnumerableUtils.Slice2(request.Recipients,maxRecipientCount);

                // now lets check if we have a valid sender in the email request object
                if (string.IsNullOrWhiteSpace(request.Sender))
                {
                    request.Sender = Utility.GetSenderAddress(session, null, session.User.ID, settings).Address;
                }

                EmailDistributionInfo emailRequestInfo = new EmailDistributionInfo(request.Sender, request.Subject, request.Body, request.UseTemporaryCacheTable);
                emailRequestInfo.Flags |= request.Flags;
                emailRequestInfo.Priority = request.Priority;

                foreach (var recipientSlice in recipientSlices)
                {
                    emailRequestInfo.RequestId = 0;

                    _distibutionDataAccess.StoreEmailInfo(emailRequestInfo);
                    requestIds.Add(emailRequestInfo.RequestId);

                    Int64 recipientCounter = 0;
                    foreach (EmailRecipient recipient in recipientSlice)
                    {
                        if (string.IsNullOrEmpty(recipient.UserNamePartOfEmailAddress) ||
                            string.IsNullOrEmpty(recipient.EmailAddressDomain))
                        {
                            DiagnosticsLogger.WriteWarning("Encountered an invalid recipient {0}, skipping",
                                                           recipient.GetEmailAddress());
                            continue;
                        }
                        recipient.RequestId = emailRequestInfo.RequestId;
                        recipient.SequenceID = recipientCounter++;

                        _distibutionDataAccess.StoreEmailRecipient(recipient);
                    }

                    recipientCounter = 0;
                    foreach (var attachment in request.Attachments)
                    {
                        attachment.ID = 0;
                        attachment.RequestId = emailRequestInfo.RequestId;
                        attachment.SequenceID = recipientCounter++;
                        _distibutionDataAccess.StoreEmailAttachment(attachment);
                    }

                    var useTemporaryCacheTable = request.UseTemporaryCacheTable;
                    var archiveNotificationOnSend = request.ArchiveNotificationOnSend;
                    System.Net.Mail.MailMessage mailMessage = null;
                    CreateMailMessage(session, request, recipientSlice, out mailMessage);

                    if (archiveNotificationOnSend && request.ArchiveDocTypeID > 0)
                    {
                        AsposeEmail.MailMessage asposeMessage = null;
                        CreateAsposeMessage(session, request, recipientSlice, out asposeMessage);

                        if (settings != null && settings.UseAuthentication)
                        {
                            asposeMessage.ReplyToList.Add(asposeMessage.From);

                            try
                            {
                                string user = settings.MailAccountUsername;
                                // set the from address to the mail account user so that we can send.
                                asposeMessage.From = new AsposeEmail.MailAddress(user);
                            }
                            catch (Exception)
                            {
                                throw new InvalidConfigurationException(Strings.GetString("STR_DISTRIBUTIONSERVICE_INVALID_SENDER_EMAIL_FORMAT", settings.MailAccountUsername));
                            }
                        }

                        long docTypeID = request.ArchiveDocTypeID;
                        KeywordRecord keyWordBuilder = null;
                        if (docTypeID > 0)
                        {
                            keyWordBuilder = CreateKeywordsForDocument(session, request);
                        }
                        else
                        {
                            DiagnosticsLogger.WriteWarning(
                                Strings.GetString("STR_OS_NOTIFICATIONS_ARCHIVE_DOCTYPE_NOT_CONFIGURED"));
                        }
                        KeywordRecordList docKeywords = new KeywordRecordList();

                        if (keyWordBuilder != null)
                        {
                            KeywordRecord clonedKeywordRecord = (KeywordRecord)keyWordBuilder.Clone();

                            KeywordList recipientKeywords = CreateRecipientKeywordsForDocument(session, request, recipientSlice);

                            clonedKeywordRecord.Keywords.AddRange(recipientKeywords);
                            docKeywords.Add(clonedKeywordRecord);
                        }

                        if (request.MappedKWValues != null && request.MappedKWValues.HasItems())
                        {
                            docKeywords.AddRange(request.MappedKWValues);
                        }
                        itemNumId = ArchiveNotification(session, asposeMessage, docTypeID, docKeywords);
                        if (asposeMessage != null)
                        {
                            asposeMessage.Dispose();
                            asposeMessage = null;
                        }
                    }

                    if (useTemporaryCacheTable)
                    {
                       
                        if (settings != null && settings.UseAuthentication)
                        {
                            mailMessage.ReplyToList.Add(mailMessage.From);

                            try
                            {
                                var user = settings.MailAccountUsername;
                                // set the from address to the mail account user so that we can send.
                                mailMessage.From = new System.Net.Mail.MailAddress(user);
                            }
                            catch (Exception)
                            {
                                throw new InvalidConfigurationException(Strings.GetString("STR_DISTRIBUTIONSERVICE_INVALID_SENDER_EMAIL_FORMAT", settings.MailAccountUsername));
                            }
                        }

                        if (settings != null)
                        {
                            blobId = GenerateBlobID(session, mailMessage, settings.TempCacheNum);
                            if (blobId == 0)
                                {
                                    result.Success = false;
                                    break;
                                }
                            blobIds.Add(blobId);
                        }
                        else
                        {
                            string errMsg = Strings.GetString(
                                "STR_RC_NO_DIST_SVC_SETTINGS_TEMPCACHE_ERROR", session.DataSourceName);
                            DiagnosticsLogger.WriteErrorMessage(errMsg);
                            throw new NoSettingsException(errMsg);
                        }

                    }
                    if (mailMessage != null)
                    {
                        mailMessage.Dispose();
                        mailMessage = null;
                    }

                    DistributionInfo distributionInfo = new DistributionInfo
                    {
                        RequestType = RequestType.EmailV2,
                        RequestId = emailRequestInfo.RequestId,
                        UserId = session.User.ID,
                        RequestDate = DataSource.GetDataSourceTime(session.DataSourceName),
                        BlobID = blobId,
                        ItemNum = itemNumId
                    };

                    _distibutionDataAccess.StoreDistributionInfo(distributionInfo);
                }
            }
            catch (System.Exception ex)
            {
                DiagnosticsLogger.WriteError(ex);
                result.Success = false;
            }
            if (!result.Success)
            {
                DiagnosticsLogger.WriteTraceMessage("Failed to generated distribution service message, removing database entries");
                _distibutionDataAccess.CleanupInvalidRequests(requestIds);
                foreach(var blob in blobIds)
                {
                    TemporaryCache.RemoveFileFromCache(session.DataSourceName, blob);
                }
            }
            else
            {
                result.RequestIDs = requestIds;
            }
            return result;
        }

        // determine recipient keywords which will be added to the document.
        // build an initial set of recipient keywords for To, CC addresses
        private static KeywordList CreateRecipientKeywordsForDocument(Session session, 
            EmailRequest request, IEnumerable<EmailRecipient> recipients)
        {
            KeywordList kwList = new KeywordList();
            KeywordTypeList kwTypeList = DocumentType.FromID(session.DataSourceName, request.ArchiveDocTypeID).KeywordTypes;
            Keyword tempKw = null;
            if (kwTypeList.ContainsID(7) ||
                kwTypeList.ContainsID(25))
            {
                foreach (EmailRecipient emailTo in recipients.Where(p => p.RecipientType == EmailRecipientType.To))
                {
                    if (kwTypeList.ContainsID(7))
                    {
                        // Create a Display Name keyword for this user
                        tempKw =
                            KeywordType.FromID(session.DataSourceName, 7)
                                       .CreateKeyword(session);

                        if (emailTo.DisplayName.IsNotNullOrEmpty())
                        {
                            Utility.FormatKeywordValue(session, tempKw, emailTo.DisplayName);
                        }
                        else
                        {
                            Utility.FormatKeywordValue(session, tempKw, emailTo.GetEmailAddress());
                        }
                        kwList.Add(tempKw);
                    }
                    if (kwTypeList.ContainsID(25))
                    {
                        // Create an Email keyword for this user
                        tempKw =
                            KeywordType.FromID(session.DataSourceName, 25)
                                       .CreateKeyword(session);
                        Utility.FormatKeywordValue(session, tempKw, emailTo.GetEmailAddress());
                        kwList.Add(tempKw);
                    }
                }
            }

            // build an initial set of recipient keywords for CC addresses
            if (kwTypeList.ContainsID(8) ||
                kwTypeList.ContainsID(26))
            {
                foreach (var emailCc in recipients.Where(p => p.RecipientType == EmailRecipientType.CC))
                {
                    // Create a Display Name keyword for this user
                    if (kwTypeList.ContainsID(8))
                    {
                        tempKw =
                            KeywordType.FromID(session.DataSourceName, 8)
                                       .CreateKeyword(session);
                        if (emailCc.DisplayName.IsNotNullOrEmpty())
                        {
                            Utility.FormatKeywordValue(session, tempKw, emailCc.DisplayName);
                        }
                        else
                        {
                            Utility.FormatKeywordValue(session, tempKw, emailCc.GetEmailAddress());
                        }
                        kwList.Add(tempKw);
                    }

                    // Create an Email keyword for this user
                    if (kwTypeList.ContainsID(26))
                    {
                        tempKw =
                            KeywordType.FromID(session.DataSourceName, 26)
                                       .CreateKeyword(session);
                        Utility.FormatKeywordValue(session, tempKw, emailCc.GetEmailAddress());
                        kwList.Add(tempKw);
                    }
                }
            }

            // build an initial set of recipient keywords for BCC addresses
            if (kwTypeList.ContainsID(9))
            {
                foreach (var emailBcc in recipients.Where(p => p.RecipientType == EmailRecipientType.BCC))
                {
                    // Create a Display Name keyword for this user
                    tempKw =
                        KeywordType.FromID(session.DataSourceName, 9)
                                   .CreateKeyword(session);
                    Utility.FormatKeywordValue(session, tempKw, emailBcc.DisplayName);
                    kwList.Add(tempKw);
                }
            }

            return kwList;
        }

        // Create archiving keywords for this email based on the keywords types assigned to
        // the Archived E-Mail document type.
        private static KeywordRecord CreateKeywordsForDocument(Session session, EmailRequest request)
        {
            KeywordTypeList kwTypeList =
                DocumentType.FromID(session.DataSourceName, request.ArchiveDocTypeID).KeywordTypes;

            KeywordRecord kwRec = KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(session);
            Keyword tempKw = null;

            string senderEmailAddress = string.Empty;
            string displayName = string.Empty;

            MailAddress senderAddress = new MailAddress(request.Sender);
            senderEmailAddress = senderAddress.Address;

            displayName = string.IsNullOrEmpty(senderAddress.DisplayName) ? senderAddress.Address : senderAddress.DisplayName;

            // Create a Sender Display Name keyword
            if (kwTypeList.ContainsID(10))
            {
                tempKw = KeywordType.FromID(session.DataSourceName, 10)
                           .CreateKeyword(session);
                Utility.FormatKeywordValue(session, tempKw, displayName);
                kwRec.AddKeyword(tempKw);
            }

            // Create a Sender Email keyword
            if (kwTypeList.ContainsID(27))
            {
                tempKw = KeywordType.FromID(session.DataSourceName, 27)
                           .CreateKeyword(session);
                Utility.FormatKeywordValue(session, tempKw, senderEmailAddress);
                kwRec.AddKeyword(tempKw);
            }

            // Create a Subject Line keyword
            if (kwTypeList.ContainsID(11))
            {
                tempKw = KeywordType.FromID(session.DataSourceName, 11)
                           .CreateKeyword(session);
                Utility.FormatKeywordValue(session, tempKw, request.Subject);
                kwRec.AddKeyword(tempKw);
            }

            // Create an Archived Keyword which identifies that the notification has been archived.
            if (kwTypeList.ContainsID(80))
            {
                tempKw = KeywordType.FromID(session.DataSourceName, 80).CreateKeyword(session);
                Utility.FormatKeywordValue(session, tempKw, Strings.GetString("STR_OS_NOTIFICATIONS_ARCHIVED"));
                kwRec.AddKeyword(tempKw);
            }

            // Attachment Count Keyword
            if (kwTypeList.ContainsID(17))
            {
                tempKw = KeywordType.FromID(session.DataSourceName, 17).CreateKeyword(session);
                Utility.FormatKeywordValue(session, tempKw, (request.Attachments.Count + request._externalAttachments.Count).ToString());
                kwRec.AddKeyword(tempKw);
            }

            if (kwTypeList.ContainsID(76))
            {
                if (request.Attachments.Count > 0)
                {
                    AttachmentMode attachmentMode = AttachmentMode.FileAttachment;
                    if (request.SendAttachmentsAsSecurePackage)
                    {
                        attachmentMode = AttachmentMode.SecurePackage;
                    }
                    else if (request.SendAttachmentsAsUPop)
                    {
                        attachmentMode = AttachmentMode.Upop;
                    }
                    else if (request.SendAttachmentsAsWorkflowUPop)
                    {
                        attachmentMode = AttachmentMode.WorkflowUpop;
                    }

                    // Create an attachment filename keyword(s)
                    // AttachmentInfo - this is just a helper object. It is used to generate attachments and file names in the right format.
                    // Use the values we have, we'll worry about the streams later.
                    foreach (AttachmentInfo attachment in
                            new AttachmentGenerator(session, request.Attachments, request.Subject, attachmentMode))
                    {
                        tempKw = KeywordType.FromID(session.DataSourceName, 76)
                            .CreateKeyword(session);
                        Utility.FormatKeywordValue(session, tempKw, attachment.FileName);
                        kwRec.AddKeyword(tempKw);
                    }
                }
                //add the filename for any external file attachments
                foreach (string attachmentFile in request._externalAttachments)
                {
                    tempKw = KeywordType.FromID(session.DataSourceName, 76)
                            .CreateKeyword(session);
                    Utility.FormatKeywordValue(session, tempKw, Path.GetFileName(attachmentFile));
                    kwRec.AddKeyword(tempKw);
                }
            }

            return kwRec;
        }

        /// <summary>
        /// Add an email to the queue.  This is a simplified version of Enqueue that was moved from Unity.
        /// </summary>
        /// <param name="from">The sender</param>
        /// <param name="to"></param>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <param name="attachments"></param>
        /// <param name="flags"></param>
        /// <returns>Whether or not the email has been successfully queued.</returns>
        /// <exception cref="System.Exception">Thrown when the session parameter is null</exception>
        public static bool Enqueue(Session session, string from, string to, string subject, string body, string attachments = "", long flags = 0)
        {
            if (session == null)
            {
                throw new System.Exception("Session is not set.  Enqueue operation requires a session.");
            }
            string[] recipients = SplitStringByDelimitter(to);
            string[] attachmentIDs = SplitStringByDelimitter(attachments);
            EmailRequest emailRequest = new EmailRequest();
            emailRequest.Sender = from;
            emailRequest.Subject = subject;
            emailRequest.Body = body;
            emailRequest.Flags = flags;

            foreach (string recipient in recipients)
            {
                emailRequest.AddRecipient(recipient, EmailRecipientType.To);
            }

            foreach (string attachment in attachmentIDs)
            {
                emailRequest.AddAttachment(attachment);
            }
            return Enqueue(session, emailRequest);
        }

        /// <summary>
        /// Generates a blob simulater file on the server for the distribution service to process for the request.
        /// </summary>
        /// <param name="mailMessage"></param>
        /// <param name="tempCacheNum"></param>
        /// <returns>the blobid on disk</returns>
        private static long GenerateBlobID(Session session, System.Net.Mail.MailMessage mailMessage, long tempCacheNum)
        {
            long blobID = 0;

            using (MemoryStream stream = new SerializableMailMessage(mailMessage).GetStream())
            {
                try
                {
                    TemporaryCacheItem item = TemporaryCache.AddFileToCache(session, stream, "SerializableMailMessage.bin", tempCacheNum, TemporaryCacheFlags.None);
                    if (item != null)
                    {
                        blobID = item.ID;
                    }
                }
                catch (System.Exception ex)
                {
                    DiagnosticsLogger.WriteErrorMessage(Strings.GetString("STR_RC_DIST_SVC_TEMPCACHE_ERROR", ex.Message.Trim()));
                }
            }
            return blobID;
        }

        /// <summary>
        /// Handling method for archiving a notification that is being sent via Email.  This method also handles
        /// adding the proper document type and keyword types to the message.
        /// </summary>
        /// <param name="session">Session used to store the document.</param>
        /// <param name="asposeMessage">MailMessage being archived.</param>
        /// <param name="docTypeID">The document type the message is archived under.</param>
        /// <param name="documentKeywords">The keywords stored with the document.</param>
        /// <returns>ItemNum of the document stored.</returns>
        private static long ArchiveNotification(Session session, AsposeEmail.MailMessage asposeMessage, long docTypeID, KeywordRecordList documentKeywords)
        {
            long itemNumId = 0;
            asposeMessage.IsDraft = false;

            using (MemoryStream stream = new MemoryStream())
            {
                asposeMessage.Save(stream, AsposeEmail.SaveOptions.DefaultEml);
                if (stream.Position > 0)
                {
                    stream.Seek(0, SeekOrigin.Begin);
                }

                using (PageData pages = new PageData(stream, Path.GetExtension(NOTIFICATION_UPLOAD_NAME)))
                {
                    StorageProvider storageProvider = new StorageProvider(session);
                    using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View))
                    {
                        DocumentStorageProperties documentProperties = new DocumentStorageProperties();
                        DocumentType documentType = DocumentType.FromID(session.DataSourceName, docTypeID);
                        documentProperties.DocumentProperties.DocumentType = documentType;

                        // as the user, we should control which file type the document gets, 
                        // this also avoids a database lookup for the default file type when storing the
                        // document on the server.
                        documentProperties.SystemProperties.FileType = FileType.FromID(session.DataSourceName, FileTypes.EML);

                        documentProperties.KeywordProperties.ApplyDefaultKeywords = true;
                        if (documentProperties.KeywordProperties.KeywordRecords == null)
                        {
                            documentProperties.KeywordProperties.KeywordRecords = new KeywordRecordList();
                        }
                        documentProperties.KeywordProperties.KeywordRecords.AddRange(documentKeywords);

                        itemNumId = storageProvider.StoreNewDocument(pages, documentProperties).ID;
                    }
                }
            }

            return itemNumId;
        }
        
        /// <summary>
        /// Creates a MailMessage.
        /// </summary>
        /// <param name="session">Session to be used in password generation and PDF encryption.</param>
        /// <param name="request"></param>
        /// <param name="recipients"></param>
        /// <param name="asposeMessage">MailMessage generated.</param>
        private static void CreateAsposeMessage(Session session, EmailRequest request,
            IEnumerable<EmailRecipient> recipients,
            out AsposeEmail.MailMessage asposeMessage)
        {
            asposeMessage = new AsposeEmail.MailMessage();
            try
            {
                string bodyToSend = string.Empty;
                string onBaseHeader = string.Empty;

                HeaderGenerator headerGenerator = new Meldanix.Core.Distribution.HeaderGenerator();
                if (headerGenerator.TryGenerateOnBaseHeader(request.Body, out onBaseHeader, out bodyToSend))
                {
                    asposeMessage.Headers.Add("Onbase-Header", onBaseHeader);
                }

                asposeMessage.Subject = request.Subject;

                if (request.IsBodyHTML)
                {
                    asposeMessage.HtmlBody = bodyToSend;
                    asposeMessage.IsBodyHtml = true;
                }
                else
                {
                    asposeMessage.Body = bodyToSend;
                }

                switch (request.Priority)
                {
                    case System.Net.Mail.MailPriority.Low:
                        asposeMessage.Priority = AsposeEmail.MailPriority.Low;
                        break;
                    case System.Net.Mail.MailPriority.High:
                        asposeMessage.Priority = AsposeEmail.MailPriority.High;
                        break;
                    default:
                        asposeMessage.Priority = AsposeEmail.MailPriority.Normal;
                        break;
                }

                // Check which settings and sender email is specified to recipient. If neither settings nor sender is specified, 
                // the address will be from the current logged in user's email address.
                if (request.Sender.IsNotNullOrEmpty())
                {
                    asposeMessage.From = new AsposeEmail.MailAddress(request.Sender);
                }

                // Build the recipient list.  Chop it into chunks of settings.MaxRecipients size,
                // and fire each chunk off in different messages. This is done to compensate for 
                // email servers which do not allow zero recipients in the "To" field and all
                // recipients in the BCC field; and sendmail servers which don't deal with huge
                // lists of recipients very well.
                foreach (EmailRecipient emailRecip in recipients)
                {
                    if (string.IsNullOrEmpty(emailRecip.UserNamePartOfEmailAddress) ||
                        string.IsNullOrEmpty(emailRecip.EmailAddressDomain))
                    {
                        DiagnosticsLogger.WriteWarning("Encountered an invalid recipient {0}, skipping",
                                                       emailRecip.GetEmailAddress());
                        continue;
                    }
                    string assembledEmailAddress = emailRecip.GetAssembledEmailAddress();
                    switch (emailRecip.RecipientType)
                    {
                        case EmailRecipientType.To:
                            asposeMessage.To.Add(assembledEmailAddress);
                            break;
                        case EmailRecipientType.CC:
                            asposeMessage.CC.Add(assembledEmailAddress);
                            break;
                        case EmailRecipientType.BCC:
                            asposeMessage.Bcc.Add(assembledEmailAddress);
                            break;
                        case EmailRecipientType.Sender:
                        default:
                            DiagnosticsLogger.WriteWarning("Invalid recipient type encountered, skipping!");
                            break;
                    }
                }

                // Build the attachment list
                if (request.ArchiveAttachmentsOnSend)
                {
                    AttachmentMode attachmentMode = AttachmentMode.FileAttachment;
                    if (request.SendAttachmentsAsSecurePackage)
                    {
                        attachmentMode = AttachmentMode.SecurePackage;
                    }
                    else if (request.SendAttachmentsAsUPop)
                    {
                        attachmentMode = AttachmentMode.Upop;
                    }
                    else if (request.SendAttachmentsAsWorkflowUPop)
                    {
                        attachmentMode = AttachmentMode.WorkflowUpop;
                    }
                    foreach (AttachmentInfo attachment in new AttachmentGenerator(session, request.Attachments, request.Subject, attachmentMode))
                    {
                        if (attachment.Stream != null)
                        {
                            AsposeEmail.Attachment curAttachment = new AsposeEmail.Attachment(attachment.Stream, attachment.FileName, attachment.MimeType);
                            asposeMessage.Attachments.Add(curAttachment);
                        }
                        else
                        {
                            string errorMessage = Strings.GetString("STR_DISTRIBUTIONSERVICE_INVALID_ATTACHMENT_STREAM", attachment.FileName);
                            DiagnosticsLogger.WriteErrorMessage(errorMessage);
                            throw new InvalidAttachmentException(errorMessage);
                        }
                    }
                    //now lets add any additional regular files
                    foreach (string attachmentFile in request._externalAttachments)
                    {
                        asposeMessage.Attachments.Add(new AsposeEmail.Attachment(attachmentFile));
                    }
                }

                if (request.UseLinkedResourcesForImages)
                {
                    ConvertImagesToLinkedResourcesAspose(asposeMessage);
                }
            }
            catch (System.Exception ex)
            {
                DiagnosticsLogger.WriteError(ex);
                throw;
            }
        }
        /// <summary>
        /// Creates a MailMessage.
        /// </summary>
        /// <param name="session">Session to be used in password generation and PDF encryption.</param>
        /// <param name="request"></param>
        /// <param name="recipients"></param>
        /// <param name="mailMessage">MailMessage generated.</param>
        private static void CreateMailMessage(Session session, EmailRequest request, IEnumerable<EmailRecipient> recipients,
            out System.Net.Mail.MailMessage mailMessage)
        {
            mailMessage = new System.Net.Mail.MailMessage();
            try
            {
                string bodyToSend = string.Empty;
                string onBaseHeader = string.Empty;

                HeaderGenerator headerGenerator = new Meldanix.Core.Distribution.HeaderGenerator();
                if (headerGenerator.TryGenerateOnBaseHeader(request.Body, out onBaseHeader, out bodyToSend))
                {
                    mailMessage.Headers.Add("Onbase-Header", onBaseHeader);
                }

                mailMessage.Subject = request.Subject;
                if (request.IsBodyHTML)
                {
                    mailMessage.IsBodyHtml = true;
                }
                mailMessage.Body = bodyToSend;

                mailMessage.Priority = request.Priority;

                // Check which settings and sender email is specified to recipient. If neither settings nor sender is specified, 
                // the address will be from the current logged in user's email address.
                if (request.Sender.IsNotNullOrEmpty())
                {
                    mailMessage.From = new System.Net.Mail.MailAddress(request.Sender);
                }

                // Build the recipient list.  Chop it into chunks of settings.MaxRecipients size,
                // and fire each chunk off in different messages. This is done to compensate for 
                // email servers which do not allow zero recipients in the "To" field and all
                // recipients in the BCC field; and sendmail servers which don't deal with huge
                // lists of recipients very well.
                foreach (EmailRecipient emailRecip in recipients)
                {
                    if (string.IsNullOrEmpty(emailRecip.UserNamePartOfEmailAddress) ||
                        string.IsNullOrEmpty(emailRecip.EmailAddressDomain))
                    {
                        DiagnosticsLogger.WriteWarning("Encountered an invalid recipient {0}, skipping",
                                                       emailRecip.GetEmailAddress());
                        continue;
                    }
                    string assembledEmailAddress = emailRecip.GetAssembledEmailAddress();
                    switch (emailRecip.RecipientType)
                    {
                        case EmailRecipientType.To:
                            mailMessage.To.Add(assembledEmailAddress);
                            break;
                        case EmailRecipientType.CC:
                            mailMessage.CC.Add(assembledEmailAddress);
                            break;
                        case EmailRecipientType.BCC:
                            mailMessage.Bcc.Add(assembledEmailAddress);
                            break;
                        case EmailRecipientType.Sender:
                        default:
                            DiagnosticsLogger.WriteWarning("Invalid recipient type encountered, skipping!");
                            break;
                    }
                }

                // Build the attachment list
                AttachmentMode attachmentMode = AttachmentMode.FileAttachment;
                if (request.SendAttachmentsAsSecurePackage)
                {
                    attachmentMode = AttachmentMode.SecurePackage;
                }
                else if (request.SendAttachmentsAsUPop)
                {
                    attachmentMode = AttachmentMode.Upop;
                }
                else if (request.SendAttachmentsAsWorkflowUPop)
                {
                    attachmentMode = AttachmentMode.WorkflowUpop;
                }
                foreach (AttachmentInfo attachment in new AttachmentGenerator(session, request.Attachments, request.Subject, attachmentMode))
                {
                    if (attachment.Stream != null)
                    {
                        System.Net.Mail.Attachment curAttachment = new System.Net.Mail.Attachment(attachment.Stream, attachment.FileName, attachment.MimeType);
                        mailMessage.Attachments.Add(curAttachment);
                    }
                    else
                    {
                        string errorMessage = Strings.GetString("STR_DISTRIBUTIONSERVICE_INVALID_ATTACHMENT_STREAM", attachment.FileName);
                        DiagnosticsLogger.WriteErrorMessage(errorMessage);
                        throw new InvalidAttachmentException(errorMessage);
                    }
                }
                //now lets add any additional regular files
                foreach (string attachmentFile in request._externalAttachments)
                {
                    mailMessage.Attachments.Add(new System.Net.Mail.Attachment(attachmentFile));
                }

                if (request.UseLinkedResourcesForImages)
                {
                    ConvertImagesToLinkedResources(mailMessage);
                }
            }
            catch (System.Exception ex)
            {
                DiagnosticsLogger.WriteError(ex);
                throw;
            }
        }

        static Regex _base64ImagePattern = new Regex("<img src=\"data:image/(png|bmp|jpg|jpeg|gif|tiff);base64,(.+?)>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static Regex _imageHeightPattern = new Regex(" height=\"(\\d+?)\"", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static Regex _imageWidthPattern = new Regex(" width=\"(\\d+?)\"", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        static void ConvertImagesToLinkedResourcesAspose(AsposeEmail.MailMessage asposeMessage)
        {
            string html = asposeMessage.HtmlBody;
            Match imageMatch = _base64ImagePattern.Match(html);

            if (imageMatch.Success)
            {
                int imageCounter = 0;   //cannot use enumerable method oh well
                while (imageMatch.Success)
                {
                    imageCounter++;

                    string imageData = imageMatch.Groups[2].Value;
                    Match heightMatch = _imageHeightPattern.Match(imageData);
                    long height = 0;
                    if (heightMatch.Success)
                    {
                        height = Convert.ToInt64(heightMatch.Groups[1].Value);
                    }
                    Match widthMatch = _imageWidthPattern.Match(imageData);
                    long width = 0;
                    if (widthMatch.Success)
                    {
                        width = Convert.ToInt64(widthMatch.Groups[1].Value);
                    }

                    MemoryStream stream = new MemoryStream(Convert.FromBase64String(WebUtility.HtmlDecode(imageData.Split('"')[0])));

                    string mediaType = "image/" + imageMatch.Groups[1].Value;

                    AsposeEmail.LinkedResource imageResource = new AsposeEmail.LinkedResource(stream, mediaType);
                    string contentID = "Img" + imageCounter.ToString();
                    imageResource.ContentId = contentID;

                    asposeMessage.LinkedResources.Add(imageResource);

                    //relink images -- Remove existing img start <img 'image encoding data is discarded' ">
                    html = html.Remove(imageMatch.Index, imageMatch.Length);
                    // Construct new 'img' tag
                    var tagString = "<img src=\"cid:" + contentID + "\"" + (width > 0 ? " width=\"" + width + "\"" : string.Empty) + (height > 0 ? " height=\"" + height + "\"" : string.Empty) + ">";
                    // insert new tag starting at the original <img match location
                    html = html.Insert(imageMatch.Index, tagString);

                    //continue scanning the modified html for more images.
                    imageMatch = _base64ImagePattern.Match(html);
                }

                //update our message with the converted version
                asposeMessage.HtmlBody = html;
            }
        }

        /// <summary>
        /// Looks for base64 encoded images as html source and changes them to
        /// Linked Resources which are collected on the mailMessage.
        /// </summary>
        /// <param name="mailMessage">The Mail Message</param>
        static void ConvertImagesToLinkedResources(System.Net.Mail.MailMessage mailMessage)
        {
            string html = mailMessage.Body;
            Match imageMatch = _base64ImagePattern.Match(html);

            if (imageMatch.Success)
            {
                List<System.Net.Mail.LinkedResource> linkedResources = new List<System.Net.Mail.LinkedResource>();
                int imageCounter = 0;   //cannot use enumerable method oh well
                while (imageMatch.Success)
                {
                    imageCounter++;

                    string imageData = imageMatch.Groups[2].Value;
                    Match heightMatch = _imageHeightPattern.Match(imageData);
                    long height = 0;
                    if (heightMatch.Success)
                    {
                        height = Convert.ToInt64(heightMatch.Groups[1].Value);
                    }
                    Match widthMatch = _imageWidthPattern.Match(imageData);
                    long width = 0;
                    if (widthMatch.Success)
                    {
                        width = Convert.ToInt64(widthMatch.Groups[1].Value);
                    }

                    MemoryStream stream = new MemoryStream(Convert.FromBase64String(WebUtility.HtmlDecode(imageData.Split('"')[0])));

                    string mediaType = "image/" + imageMatch.Groups[1].Value;

                    System.Net.Mail.LinkedResource imageResource = new System.Net.Mail.LinkedResource(stream, mediaType);
                    imageResource.TransferEncoding = System.Net.Mime.TransferEncoding.Base64;
                    string contentID = "Img" + imageCounter.ToString();
                    imageResource.ContentId = contentID;

                    linkedResources.Add(imageResource);

                    //relink images -- Remove existing img start <img 'image encoding data is discarded' ">
                    html = html.Remove(imageMatch.Index, imageMatch.Length);
                    // Construct new 'img' tag
                    var tagString = "<img src=\"cid:" + imageResource.ContentId + "\"" + (width > 0 ? " width=\"" + width + "\"" : string.Empty) + (height > 0 ? " height=\"" + height + "\"" : string.Empty) + ">";
                    // insert new tag starting at the original <img match location
                    html = html.Insert(imageMatch.Index, tagString);

                    //continue scanning the modified html for more images.
                    imageMatch = _base64ImagePattern.Match(html);
                }

                //create alternative view on message
                AlternateView htmlView = AlternateView.CreateAlternateViewFromString(html, null, "text/html");

                //add the linked resources (if any) to the alternative view
                linkedResources.Action(p => { htmlView.LinkedResources.Add(p); });

                //update our message with the converted version
                mailMessage.AlternateViews.Add(htmlView);
            }
        }

        private static string NOTIFICATION_UPLOAD_NAME = "notification.eml";

        /// <summary>
        /// Helper function to split a source string based off of either a , or a ;.
        /// </summary>
        /// <param name="source">The source string</param>
        /// <returns>A string collection</returns>
        public static String[] SplitStringByDelimitter(string source)
        {
            // Get rid of any leading or trailing spaces and delimitters on each entry
            source = source.Trim();
            if (source.IsNullOrEmpty())
            {
                return new string[0];
            }
            //should we split string on semi-colon (if it exists) else use the default of split by commas
            char delimitter = ';';
            if (source.IndexOf(delimitter) == -1)
            {
                delimitter = ',';
            }
            string[] results = source.Split(delimitter);
            for (int i = 0; i < results.Length; i++)
            {
                results[i] = results[i].Trim();
            }
            return results;

        }

        /// <summary>
        /// If you have been using GetDistributionServiceStatusForRequest
        /// and expecting a boolean response, you should be using IsRequestComplete
        /// to determine if any email status was adquately processed.  This method
        /// does not act as a summary for failed or sent requests, but instead as a
        /// confirmation for what value the Distribution Service has derermined the state
        /// of the request to be.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="requestID">ID of the particular email request to check for</param>
        /// <returns>True if the request is complete.  Does not indicate sucess or failure.</returns>
        public static RequestCompletionResult IsRequestComplete(Session session, long requestID)
        {
            return Data.DistributionDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).AreRequestsComplete(requestID.AsEnumerable()).First();
        }

        /// <summary>
        /// If you have been using GetDistributionServiceStatusForRequest
        /// and expecting a boolean response, you should be using IsRequestComplete
        /// to determine if any email status was adquately processed.  This method
        /// does not act as a summary for failed or sent requests, but instead as a
        /// confirmation for what value the Distribution Service has derermined the state
        /// of the request to be.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="requestIDs">IDs of the particular email request to check for</param>
        /// <returns>True if the request is complete.  Does not indicate sucess or failure.</returns>
        public static IEnumerable<RequestCompletionResult> AreRequestsComplete(Session session, IEnumerable<long> requestIDs)
        {
           return Data.DistributionDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).AreRequestsComplete(requestIDs);
        }
        #endregion

        #region Instance Methods

        /// <summary>
        /// Used by Mobility/Unity to retrieve information about status of emails sent.
        /// Returns a list of EmailRecipients that were sent to successfully.
        /// </summary>
        /// <param name="session">Session that this email distribution request is being sent under.</param>
        /// <param name="requestID">The request ID associated with this email list.  Can be
        /// obtained from the ID property of the EmailRequest that was sent.</param>
        /// <returns></returns>
        public static IEnumerable<EmailRecipientStatusInformation> GetSuccessfulRecipients(Session session, long requestID)
        {
            List<EmailRecipientStatusInformation> recipList = new List<EmailRecipientStatusInformation>();
            EmailRecipientList emailList =
                DistributionDataAccessRegistry.Instance.GetService().
                    Create(session.DataSourceName).GetRecipientsByStatus(requestID, RecipientStatus.Sent);
            foreach(EmailRecipient recipient in emailList)
            {
                recipList.Add(new EmailRecipientStatusInformation(recipient.GetEmailAddress(), recipient.Status));
            }
            return recipList;
        }

        /// <summary>
        /// Used by Mobility/Unity to retrieve information about status of emails sent.
        /// Returns a list of EmailRecipients that were not sent to successfully.
        /// </summary>
        /// <param name="session">Session that this email distribution request is being sent under.</param>
        /// <param name="requestID">The request ID associated with this email list.  Can be
        /// obtained from the ID property of the EmailRequest that was sent.</param>
        /// <returns></returns>
        public static IEnumerable<EmailRecipientStatusInformation> GetUnsuccessfulRecipients(Session session, long requestID)
        {
            List<EmailRecipientStatusInformation> recipList = new List<EmailRecipientStatusInformation>();
            EmailRecipientList emailList =
                DistributionDataAccessRegistry.Instance.GetService().
                    Create(session.DataSourceName).GetRecipientsByStatus(requestID, RecipientStatus.FailedToSend);
            foreach (EmailRecipient recipient in emailList)
            {
                recipList.Add(new EmailRecipientStatusInformation(recipient.GetEmailAddress(), recipient.Status));
            }
            return recipList;
        }
        /// <summary>
        /// All recipients if you don't need to determine by status. This is the public accessor for what was
        /// the Email Client method "GetDistributionRecipientListByRequestID".
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="requestID">The request ID</param>
        /// <returns>A list of recipients objects who either have been sent or not</returns>
        public static IEnumerable<EmailRecipientStatusInformation> GetRecipients(Session session, long requestID)
        {
            var recipList = new List<EmailRecipientStatusInformation>();
            var emailList =
                DistributionDataAccessRegistry.Instance.GetService().
                    Create(session.DataSourceName).GetRecipientsForEmailRequest(requestID);
            foreach (EmailRecipient recipient in emailList)
            {
                recipList.Add(new EmailRecipientStatusInformation(recipient.GetEmailAddress(), recipient.Status));
            }
            return recipList;
        }
        
        #endregion

        #region Properties

        public string Body
        {
            get { return _body; }
            set { _body = value; }
        }

        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        public string Sender
        {
            get { return _sender; }
            set 
            { 
                if (!EmailRecipient.IsValidEmailLength(value))
                {
                    DiagnosticsLogger.WriteWarning("The email address provided for the sender is too long");
                    return;
                }

                try
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        var test = new MailAddress(value);
                        _sender = value;
                    }
                }
                catch (System.FormatException)
                {
                    DiagnosticsLogger.WriteWarning(Strings.GetString("STR_DISTRIBUTIONSERVICE_INVALID_SENDER_EMAIL_FORMAT", value));
                }
            }
        }

        public long Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }

        public EmailRecipientList Recipients
        {
            get { return _recipients; }
        }

        public EmailAttachmentList Attachments
        {
            get { return _attachments; }
        }

        /// <summary>
        /// A workflow status field that indicates whether or not ON BASE should archive a 
        /// notification being sent. Sets the bit flag specifying whether or not a notification
        /// will be archived after sending. Multiple OR'd flag values may be supplied.
        /// </summary>
        public bool ArchiveNotificationOnSend
        {
            get { return FlagUtility.IsFlagSet(Flags, EmailRequestFlags.ArchiveNotification); }
            set { Flags = FlagUtility.SetFlag(Flags, EmailRequestFlags.ArchiveNotification, value); }
        }

        /// <summary>
        /// A workflow status field that indicates whether or not ON BASE should archive the
        /// attachments of a notification being sent. Sets the bit flag specifying whether or not any 
        /// notification attachments will be archived. Multiple OR'd flag values may be supplied.
        /// </summary>
        public bool ArchiveAttachmentsOnSend
        {
            get { return FlagUtility.IsFlagSet(Flags, EmailRequestFlags.ArchiveAttachments); }
            set { Flags = FlagUtility.SetFlag(Flags, EmailRequestFlags.ArchiveAttachments, value); }
        }

        /// <summary>
        /// A workflow status field that indicates to ON BASE what workflow document type to use when
        /// archiving a notification being sent. 
        /// </summary>
        public long ArchiveDocTypeID
        {
            get { return _archiveDocTypeID; }
            set { _archiveDocTypeID = value; }
        }

        /// <summary>
        /// A workflow status field that indicates whether or not any attachments being sent with a 
        /// notification should be sent as UPop documents. Sets the bit flag specifying whether or not
        /// to send notification attachments as UPop documents. Multiple OR'd flag values may be supplied.
        /// </summary>
        public bool SendAttachmentsAsUPop
        {
            get { return FlagUtility.IsFlagSet(Flags, EmailRequestFlags.UPopAttachments); }
            set { Flags = FlagUtility.SetFlag(Flags, EmailRequestFlags.UPopAttachments, value); }
        }

        /// <summary>
        /// A workflow status field that indicates whether or not to store the notification message into the 
        /// temporary cache table. Sets the bit flag specifying whether or not the temporary cache table will be 
        /// used to store the notification message.  Multiple OR'd flag values may be supplied.
        /// </summary>
        public bool UseTemporaryCacheTable
        {
            get { return FlagUtility.IsFlagSet(Flags, EmailRequestFlags.UseTemporaryCacheTable); }
            set { Flags = FlagUtility.SetFlag(Flags, EmailRequestFlags.UseTemporaryCacheTable, value); }
        }

        public bool UseLinkedResourcesForImages { get; set; }

        public bool SendAttachmentsAsWorkflowUPop
        {
            get { return FlagUtility.IsFlagSet(Flags, EmailRequestFlags.WorkflowUPopAttachments); }
            set { Flags = FlagUtility.SetFlag(Flags, EmailRequestFlags.WorkflowUPopAttachments, value); }
        }

        /// <summary>
        /// A workflow status field that indicates whether or not employ password encrypted zip 
        /// packages. Sets the bit flag specifying whether Password Protected Zip Packages will bw used. 
        /// Multiple OR'd flag values may be supplied.
        /// </summary>
        public bool SendAttachmentsAsSecurePackage
        {
            get { return FlagUtility.IsFlagSet(Flags, EmailRequestFlags.SecurePackage); }
            set { Flags = FlagUtility.SetFlag(Flags, EmailRequestFlags.SecurePackage, value); }
        }

        /// <summary>
        /// Sets the MIME e-mail header flag specifying that this is a test configuration email.  
        /// </summary>
        public bool TestConfigEmailMessage
        {
            get { return FlagUtility.IsFlagSet(Flags, EmailRequestFlags.TestConfigEmailMessage); }
            set { Flags = FlagUtility.SetFlag(Flags, EmailRequestFlags.TestConfigEmailMessage, value); }
        }

        public bool HasRecipients
        {
            get { return _recipients.HasItems(); }
        }

        public System.Net.Mail.MailPriority Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        public bool IsBodyHTML
        {
            get { return _isBodyHTML; }
            set { _isBodyHTML = value; }
        }

        public KeywordRecordList MappedKWValues
        {
            get { return _mappedKWValues; }
            set { _mappedKWValues = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Add a recipient to the email request. 
        /// </summary>
        /// <param name="recipient"></param>
        public void AddRecipient(EmailRecipient recipient)
        {
            _recipients.Add(recipient);
        }

        /// <summary>
        /// Add a recipient with the given type.
        /// </summary>
        /// <param name="emailAddress">Email address for the recipient</param>
        /// <param name="type">Recipient type (To, Cc, Bcc, Sender)</param>
        public void AddRecipient(string emailAddress, EmailRecipientType type = EmailRecipientType.To)
        {
            EmailRecipient emailRecip = null;

            try
            {
                emailRecip = new EmailRecipient(emailAddress, type);
            }
            catch (InvalidRecipientException ex)
            {
                DiagnosticsLogger.WriteWarning(ex.Message);
            }
            if (emailRecip != null)
			    _recipients.Add(emailRecip);
        }

        public void AddRecipients(EmailRecipientList recipientList)
        {
            _recipients.AddRange(recipientList);
        }

        public void AddWorkflowUpopAttachment(long ID, long classID, long lifecycleID)
        {
            _attachments.Add(new EmailAttachment(ID, classID, lifecycleID));
        }

        public void AddAttachment(EmailAttachment attachment)
        {
            _attachments.Add(attachment);
        }

        public void AddAttachment(long itemnum)
        {
            _attachments.Add(new EmailAttachment(itemnum));
        }

        public void AddAttachment(string attachment)
        {
            if (attachment.IndexOf('|') != -1)
            {
                string[] idAndClass = attachment.Split('|');
                AddWorkflowUpopAttachment(Convert.ToInt64(idAndClass[0]), Convert.ToInt64(idAndClass[1]), Convert.ToInt64(idAndClass[2]));
            }
            else
            {
                long itemnum;
                if (long.TryParse(attachment, out itemnum))
                {
                    AddAttachment(itemnum);
                }
                else
                {
                    //it is an external attachment that will be added seperately in the CreateMailMessage method.
                    _attachments.Add(new EmailAttachment { AttachmentType = EmailAttachmentType.NonOnBaseDocument });
                    _externalAttachments.Add(attachment);
                    //we need to switch to simulate the blob file to hold the external attachment.
                    this.UseTemporaryCacheTable = true;
                }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Helper method use to create an email, primarily used to send a test email.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="sender"></param>
        /// <param name="recipients"></param>
        /// <param name="attachments"></param>
        /// <param name="priority"></param>
        /// <returns></returns>
        public static EmailRequest GenerateTestEmail(Session session = null, string sender = "",
            EmailRecipientList recipients = null,
            EmailAttachmentList attachments = null,
            System.Net.Mail.MailPriority priority = System.Net.Mail.MailPriority.Normal)
        {
            EmailRequest emailRequest = TestMessage();
            emailRequest._priority = priority;
            if (sender.IsNullOrEmpty())
            {
                if (session != null)
                {
                    emailRequest._sender = session.User.EmailAddress;
                }
                else
                {
                    emailRequest._sender = "Admin@domain.com";
                }
            }
            else
            {
                emailRequest._sender = sender;
            }
            if (recipients == null)
            {
                // Use the emailaddress of the session's user as the default recipient.
                if (session != null)
                {
                    emailRequest.AddRecipient(session.User.EmailAddress, EmailRecipientType.To);
                }
            }
            else
            {
                emailRequest.AddRecipients(recipients);
            }
            if (!emailRequest.HasRecipients)
            {
                string strError = Strings.GetString("STR_DISTRIBUTIONSERVICE_NORECIPIENTS");
                DiagnosticsLogger.WriteErrorMessage(strError);
                throw new NoRecipientsException(strError);
            }
            if(attachments != null)
            {
                foreach (EmailAttachment attachment in attachments)
                {
                    emailRequest.AddAttachment(attachment);
                }
            }
            return emailRequest;
        }

        /// <summary>
        /// Create a Test Message for email testing purposes 
        /// </summary>
        /// <returns>The email request</returns>
        private static EmailRequest TestMessage()
        {
            EmailRequest emailRequest = new EmailRequest();
            emailRequest._subject = "Distribution Service Test Message";
            emailRequest._body = "This email was sent as a test of the Distribution Service.";
            emailRequest._flags = (long)(EmailRequestFlags.ArchiveNotification | EmailRequestFlags.TestConfigEmailMessage);
            return emailRequest;
        }

        #endregion
    }
}
