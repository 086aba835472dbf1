using Meldanix.Core.Distribution;
using Meldanix.Core.Mail;
using Meldanix.Localization;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Mail;
using System.Text;
using System.Web;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications
{
	/// <summary>
	/// Base class for all DKT notifications.
	/// </summary>
	public abstract class NotificationBase
	{
		protected Document Document;

		protected ReadingGroup ReadingGroup;

		protected string UsagePolicyText
		{
			get
			{
				if (!StringUtils.IsNullOrEmpty(ReadingGroup.UsagePolicy))
				{
					return ReadingGroup.UsagePolicy;
				}
				return Strings.GetString("STR_RC_NOUSAGEPOLICYCONFIGURED");
			}
		}

		/// <summary>
		/// Get the DeadlineDateText
		/// </summary>
		protected string DeadlineDateText
		{
			get
			{
				// The stored empty date means "no deadline", shown as an empty string.
				if (!BelviZaEmptyTime.IsBelviZaNull(Document.DeadlineDate))
				{
					return Document.DeadlineDate.ToShortDateString();
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Get the DocumentRevisionText
		/// </summary>
		protected string DocumentRevisionText => (Document.DocumentRevision + 1).ToString();

		/// <summary>
		/// get the MarkedAsReferenceText if isReference is true for the document
		/// </summary>
		protected string MarkedAsReferenceText
		{
			get
			{
				if (Document.Reference)
				{
					return Strings.GetString("STR_RC_REFERENCEDOCUMENTADDED");
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// If the reading group lookup throws, the error is logged and ReadingGroup stays null, so
		/// later use of it will fail.
		/// </summary>
		protected NotificationBase(Document document)
		{
			try
			{
				Document = document;
				ReadingGroup = document.GetReadingGroup();
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
			}
		}

		/// <summary>
		/// Generic Send method.
		/// Get the recipients from the BuildRecipients method.
		/// Send the message to all internal users as a notification
		/// Send emails to all external users.
		/// Consumers may override this to change the sending behavior.
		/// </summary>
		public virtual void Send()
		{
			// The choice between an internal message and e-mail depends only on whether the user
			// has an e-mail address. A failure for one recipient is logged and the rest are still
			// sent.
			try
			{
				List<UserInfo> list = BuildRecipients();
				Session session = Document.Session;
				foreach (UserInfo item in list)
				{
					try
					{
						if (StringUtils.IsNullOrEmpty(item.EmailAddress))
						{
							ISendInternalMailMessage sendInternalMailMessage = InternalMailMessage.NewMessage(session);
							sendInternalMailMessage.AddRecipient(RecipientType.User, item.ID);
							sendInternalMailMessage.Subject = BuildSubject(item);
							sendInternalMailMessage.Body = BuildBody(item);
							sendInternalMailMessage.Send();
						}
						else
						{
							StringCollection stringCollection = new StringCollection();
							stringCollection.Add(item.EmailAddress);
							EmailRequest request = new EmailRequest(string.Empty, stringCollection, BuildSubject(item), BuildBody(item), null, MailPriority.Normal);
							// E-mail is queued here, not sent in this call.
							EmailRequest.Enqueue(session, request);
						}
					}
					catch (Exception ex)
					{
						ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
					}
				}
			}
			catch (Exception ex2)
			{
				ErrorViewerWriter.Write(ex2, null, Microsoft.Extensions.Logging.LogLevel.Error);
			}
		}

		/// <summary>
		/// Build the message subject.
		/// Consumers may override this to change the behavior
		/// </summary>
		/// <param name="recipient">The recipient of the notification</param>
		protected virtual string BuildSubject(UserInfo recipient)
		{
			if (StringUtils.IsNullOrEmpty(recipient.EmailAddress))
			{
				return BuildDefaultInternalSubject(recipient);
			}
			return BuildDefaultExternalSubject(recipient);
		}

		/// <summary>
		/// Build the message body.
		/// Consumers may override this to change the behavior
		/// </summary>
		/// <param name="recipient">The recipient of the notification</param>
		protected virtual string BuildBody(UserInfo recipient)
		{
			if (StringUtils.IsNullOrEmpty(recipient.EmailAddress))
			{
				return BuildDefaultInternalBody(recipient);
			}
			return BuildDefaultExternalBody(recipient);
		}

		/// <summary>
		/// build the recipient list for the notification
		/// </summary>
		protected abstract List<UserInfo> BuildRecipients();

		/// <summary>
		/// build the invariant subject of the notification if notification is for an onbase user
		/// </summary>
		/// <param name="recipient">the user receiving the notification</param>
		protected abstract string BuildDefaultInternalSubject(UserInfo recipient);

		/// <summary>
		/// build the default body of the notification if notification is for an onbase user
		/// </summary>
		/// <param name="recipient">the user receiving the notification</param>
		protected abstract string BuildDefaultInternalBody(UserInfo recipient);

		/// <summary>
		/// build the invariant subject of the notification if notification is for an e-mail only user
		/// </summary>
		/// <param name="recipient">the user receiving the notification</param>
		protected abstract string BuildDefaultExternalSubject(UserInfo recipient);

		/// <summary>
		/// build the default body of the notification if notification is for an e-mail only user
		/// </summary>
		/// <param name="recipient">the user receiving the notification</param>
		protected abstract string BuildDefaultExternalBody(UserInfo recipient);
	}
}
