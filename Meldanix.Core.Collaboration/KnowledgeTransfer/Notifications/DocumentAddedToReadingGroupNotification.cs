/*
 * Notifies reading group users that a document was added, either the whole group or one chosen
 * user. Send runs only when NotifyByMail is set, and users who have already acknowledged the
 * document's current revision are left out. Without a custom template, internal users get a
 * plain-text body and e-mail users get an HTML body with revision, deadline and usage policy.
 */
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications
{
	/// <summary>
	/// DKT notification that is sent when a document document is added to a reading group
	/// </summary>
	public class DocumentAddedToReadingGroupNotification : CustomNotificationBase
	{
		/// <summary>
		/// Id of the user to notify.  If not set, send notification to all users in the reading group.
		/// </summary>
		public long singleUserID { get; set; }

		public DocumentAddedToReadingGroupNotification(Document document)
			: base(document, CustomNotificationType.DocumentAddedToReadingGroup)
		{
			// Any value of -1 or below selects the whole reading group; zero or more targets that
			// single user.
			singleUserID = -1L;
		}

		public override void Send()
		{
			if (ReadingGroup.NotifyByMail)
			{
				base.Send();
			}
		}

		protected override string BuildDefaultInternalSubject(UserInfo recipient)
		{
			return Strings.GetString("STR_RC_HAS_ADDED_TO", Document.NameLocalized, ReadingGroup.NameLocalized);
		}

		protected override string BuildDefaultExternalSubject(UserInfo recipient)
		{
			return BuildDefaultInternalSubject(recipient);
		}

		protected override string BuildDefaultInternalBody(UserInfo recipient)
		{
			StringBuilder stringBuilder = new StringBuilder(64);
			stringBuilder.AppendLine(Strings.GetString("STR_RC_DOCUMENTADDBODY"));
			stringBuilder.AppendLine();
			// The unencoded display name becomes an anchor tag when DocPopURLNum is positive, even
			// in this plain-text body.
			stringBuilder.AppendLine(Strings.GetString("STR_RC_DOCNAME", GetDocumentDisplayName(encoded: false)));
			stringBuilder.AppendLine(Strings.GetString("STR_RC_DATEADDED_FORMAT", Document.DateActivated.ToShortDateString()));
			stringBuilder.AppendLine(Strings.GetString("STR_RC_READINGGROUP_FORMAT", ReadingGroup.NameLocalized));
			return stringBuilder.ToString();
		}

		protected override string BuildDefaultExternalBody(UserInfo recipient)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("<html><body>");
			stringBuilder.AppendLine(Strings.GetString("STR_RC_DOCUMENTADDBODY"));
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Strings.GetString("STR_RC_DOCNAME", GetDocumentDisplayName(encoded: true)));
			stringBuilder.AppendLine(Strings.GetString("STR_RC_DOCUMENTREVISION_FORMAT", DocumentRevisionText));
			stringBuilder.AppendLine(Strings.GetString("STR_RC_DATEADDED_FORMAT", Document.DateActivated.ToShortDateString()));
			stringBuilder.AppendLine(Strings.GetString("STR_RC_READINGGROUP_FORMAT", HttpUtility.HtmlEncode(ReadingGroup.NameLocalized)));
			if (Document.Reference)
			{
				stringBuilder.AppendLine(Strings.GetString("STR_RC_REFERENCEDOCUMENTADDED", Strings.StringEscapeType.None));
			}
			// DeadlineDateText is empty when the deadline holds the empty-time value, but this
			// line is still written.
			stringBuilder.AppendLine(Strings.GetString("STR_RC_DOCUMENTDEADLINEDATE_FORMAT", DeadlineDateText));
			stringBuilder.AppendLine(Strings.GetString("STR_RC_USAGEPOLICY_FORMAT", HttpUtility.HtmlEncode(UsagePolicyText)));
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Strings.GetString("STR_RC_NOREPLY", Strings.StringEscapeType.None));
			stringBuilder.Append("</body></html>");
			return stringBuilder.ToString().Replace(Environment.NewLine, "<br/>");
		}

		/// <summary>
		/// Returns an empty list, so that Send sends nothing, when the single user is not cached or
		/// has already acknowledged the document.
		/// </summary>
		protected override List<UserInfo> BuildRecipients()
		{
			List<UserInfo> list = new List<UserInfo>();
			Session session = Document.Session;
			CachedUserInfoProvider cachedUserInfo = UserInfoList.GetCachedUserInfo(session.DataSourceName);
			if (singleUserID > -1)
			{
				UserInfo userInfo = cachedUserInfo.Find(singleUserID);
				if (userInfo != null && !HasUserAcknowledgedDoc(singleUserID))
				{
					list.Add(userInfo);
				}
			}
			else
			{
				// Group users missing from the cache are skipped, and the acknowledgement check
				// uses the cache entry's ID.
				foreach (User user in ReadingGroup.GetUsers(session))
				{
					UserInfo userInfo2 = cachedUserInfo.Find(user.UserID);
					if (userInfo2 != null && !HasUserAcknowledgedDoc(userInfo2.ID))
					{
						list.Add(userInfo2);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Creates a services module on every call, so the whole-group path does this once per
		/// cached member. The check is keyed by document ID, revision and user.
		/// </summary>
		private bool HasUserAcknowledgedDoc(long userID)
		{
			Module obj = Document.Session.CreateServicesModule("Meldanix.Core", "Meldanix.Core.Collaboration.Module") as Module;
			return obj.GetKnowledgeTransfer().HasUserAcknowledgedDocument(Document.OnbaseDocumentID, Document.DocumentRevision, userID);
		}
	}
}
