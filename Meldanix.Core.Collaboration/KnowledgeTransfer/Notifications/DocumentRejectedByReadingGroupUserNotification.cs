/*
 * Tells a document's submitter that a reading group user rejected it, provided the reading group's
 * NotifyIfRejected is set. It derives from NotificationBase directly, so no custom template
 * applies. The same plain text goes to internal and e-mail recipients.
 */
using Meldanix.Localization;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications
{
	/// <summary>
	/// DKT notification sent when a document has been rejected by a user in the reading group.
	/// </summary>
	public class DocumentRejectedByReadingGroupUserNotification : NotificationBase
	{
		private string rejectReason;

		/// <summary>
		/// Stays null when the rejecting user's ID is not in the cached user list; the body reads
		/// its Name.
		/// </summary>
		private UserInfo userThatRejected;

		public DocumentRejectedByReadingGroupUserNotification(long userThatRejectedID, Document document, string rejectReason)
			: base(document)
		{
			this.rejectReason = rejectReason;
			UserInfo userInfo = UserInfoList.GetCachedUserInfo(Document.Session.DataSourceName).Find(userThatRejectedID);
			if (userInfo != null)
			{
				userThatRejected = userInfo;
			}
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
			return Strings.GetString("STR_RC_DOCUMENTREJECTED");
		}

		protected override string BuildDefaultExternalSubject(UserInfo recipient)
		{
			return BuildDefaultInternalSubject(recipient);
		}

		protected override string BuildDefaultInternalBody(UserInfo recipient)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(Strings.GetString("STR_RC_DOCUMENTREJECTEDBYUSER", Document.NameLocalized, userThatRejected.Name));
			// The reason is appended after a blank line only when it is non-empty, so a null or
			// empty reason leaves just the rejection sentence.
			if (!StringUtils.IsNullOrEmpty(rejectReason))
			{
				stringBuilder.AppendLine();
				stringBuilder.AppendLine();
				stringBuilder.Append(Strings.GetString("STR_RC_DKT_REASON_GIVEN", rejectReason));
			}
			return stringBuilder.ToString();
		}

		protected override string BuildDefaultExternalBody(UserInfo recipient)
		{
			return BuildDefaultInternalBody(recipient);
		}

		protected override List<UserInfo> BuildRecipients()
		{
			List<UserInfo> list = new List<UserInfo>();
			// The only recipient is the submitter, looked up in the same user cache.
			UserInfo userInfo = UserInfoList.GetCachedUserInfo(Document.Session.DataSourceName).Find(Document.SubmitUserID);
			if (userInfo != null)
			{
				list.Add(userInfo);
			}
			return list;
		}
	}
}
