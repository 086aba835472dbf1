/*
 * Tells the user who submitted a document that an approval group approved it, provided the reading
 * group's NotifyIfApproved is set. A custom template is used when one is configured. Otherwise
 * internal and e-mail recipients get the same subject and the same plain localized body.
 */
using Meldanix.Localization;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications
{
	/// <summary>
	/// DKT notification sent when a document has been approved by an approval group.
	/// </summary>
	public class DocumentApprovedByApprovalGroupNotification : CustomNotificationBase
	{
		public DocumentApprovedByApprovalGroupNotification(Document document)
			: base(document, CustomNotificationType.DocumentApprovedByApprovalGroup)
		{
		}

		public override void Send()
		{
			if (ReadingGroup.NotifyIfApproved)
			{
				base.Send();
			}
		}

		protected override string BuildDefaultInternalSubject(UserInfo recipient)
		{
			return Strings.GetString("STR_RC_NOTIFY_APPROVED_SUBJECT", Document.NameLocalized);
		}

		protected override string BuildDefaultExternalSubject(UserInfo recipient)
		{
			return BuildDefaultInternalSubject(recipient);
		}

		protected override string BuildDefaultInternalBody(UserInfo recipient)
		{
			return Strings.GetString("STR_RC_NOTIFY_APPROVED_BODY", Document.NameLocalized, ReadingGroup.NameLocalized, Document.DateActivated.ToShortDateString());
		}

		protected override string BuildDefaultExternalBody(UserInfo recipient)
		{
			// E-mail recipients get the internal body unchanged, with no HTML wrapping.
			return BuildDefaultInternalBody(recipient);
		}

		protected override List<UserInfo> BuildRecipients()
		{
			List<UserInfo> list = new List<UserInfo>();
			// Only the submitter is notified; if that ID is not in the cached user list, the list
			// is empty and nothing is sent.
			UserInfo userInfo = UserInfoList.GetCachedUserInfo(Document.Session.DataSourceName).Find(Document.SubmitUserID);
			if (userInfo != null)
			{
				list.Add(userInfo);
			}
			return list;
		}
	}
}
