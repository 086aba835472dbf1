/*
 * Tells the user who submitted a document that an approval group rejected it, but only when the
 * reading group's NotifyIfRejected is set. A custom template takes precedence. Otherwise every
 * recipient gets one localized subject and a body naming the document, the reading group and the
 * activation date.
 */
using Meldanix.Localization;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications
{
	/// <summary>
	/// DKT notification sent when a document has been rejected by an approval group.
	/// </summary>
	public class DocumentRejectedByApprovalGroupNotification : CustomNotificationBase
	{
		public DocumentRejectedByApprovalGroupNotification(Document document)
			: base(document, CustomNotificationType.DocumentRejectedByApprovalGroup)
		{
		}

		public override void Send()
		{
			if (ReadingGroup.NotifyIfRejected)
			{
				base.Send();
			}
		}

		protected override string BuildDefaultInternalSubject(UserInfo recipient)
		{
			return Strings.GetString("STR_RC_NOTIFY_REJECTED_SUBJECT", Document.NameLocalized);
		}

		protected override string BuildDefaultExternalSubject(UserInfo recipient)
		{
			return BuildDefaultInternalSubject(recipient);
		}

		protected override string BuildDefaultInternalBody(UserInfo recipient)
		{
			return Strings.GetString("STR_RC_DOCUMENTREJECTEDBODY", Document.NameLocalized, ReadingGroup.NameLocalized, Document.DateActivated.ToShortDateString());
		}

		protected override string BuildDefaultExternalBody(UserInfo recipient)
		{
			// E-mail recipients get the same plain body, with no HTML wrapping.
			return BuildDefaultInternalBody(recipient);
		}

		protected override List<UserInfo> BuildRecipients()
		{
			List<UserInfo> list = new List<UserInfo>();
			// The submitter is the only recipient; a submitter missing from the user cache means
			// nothing is sent.
			UserInfo userInfo = UserInfoList.GetCachedUserInfo(Document.Session.DataSourceName).Find(Document.SubmitUserID);
			if (userInfo != null)
			{
				list.Add(userInfo);
			}
			return list;
		}
	}
}
