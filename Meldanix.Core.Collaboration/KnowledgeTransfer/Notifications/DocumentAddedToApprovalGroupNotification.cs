/*
 * Notifies the members of an approval group that a document in their reading group needs approval,
 * but only when the reading group has NotifyByMail set. The recipients are the approval group's
 * users that are found in the user cache. With a custom template, the overrides here replace its
 * tokens and add %A for the approval group name and %T for the approval type text. Without one,
 * the default builders produce a plain-text body for internal users and an HTML body for e-mail
 * users.
 */
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications
{
	/// <summary>
	/// DKT notification that is sent when a document is added to an approval group
	/// </summary>
	public class DocumentAddedToApprovalGroupNotification : CustomNotificationBase
	{
		/// <summary>
		/// Assigned only after the base constructor, including the template lookup, has finished;
		/// the builders called from Send read it.
		/// </summary>
		private ApprovalGroup approvalGroup;

		/// <summary>
		/// Chooses the %T value by AllowOne: false gives STR_RC_ALLTOAPPROVEDOCUMENT and true gives
		/// STR_RC_ANYTOAPPROVEDOCUMENT.
		/// </summary>
		private string ApprovalTypeText
		{
			get
			{
				if (!approvalGroup.AllowOne)
				{
					return Strings.GetString("STR_RC_ALLTOAPPROVEDOCUMENT");
				}
				return Strings.GetString("STR_RC_ANYTOAPPROVEDOCUMENT");
			}
		}

		public DocumentAddedToApprovalGroupNotification(ApprovalGroup approvalGroup, Document document)
			: base(document, CustomNotificationType.DocumentAddedToApprovalGroup)
		{
			this.approvalGroup = approvalGroup;
		}

		/// <summary>
		/// No message of any kind, internal or e-mail, goes out when NotifyByMail is false.
		/// </summary>
		public override void Send()
		{
			if (ReadingGroup.NotifyByMail)
			{
				base.Send();
			}
		}

		/// <summary>
		/// Replaces the base token handling rather than extending it. %A and %T are replaced first,
		/// and %D is always the plain name whatever useURL says. An exception here reaches the
		/// per-recipient handler in Send, which logs it and moves on to the next recipient.
		/// </summary>
		protected override string ReplaceTokensWithValues(UserInfo recipient, string text, bool useURL)
		{
			text = text.Replace("%A", approvalGroup.NameLocalized);
			text = text.Replace("%T", ApprovalTypeText);
			text = text.Replace("%D", Document.NameLocalized);
			text = text.Replace("%R", DocumentRevisionText);
			text = text.Replace("%G", ReadingGroup.NameLocalized);
			text = text.Replace("%E", Document.DateActivated.ToShortDateString());
			text = text.Replace("%L", DeadlineDateText);
			text = text.Replace("%P", UsagePolicyText);
			text = text.Replace("%U", recipient.Name);
			text = text.Replace("%N", recipient.RealName);
			text = text.Replace("%C", Document.AdminComment);
			text = text.Replace("%I", MarkedAsReferenceText);
			return text;
		}

		protected override string ReplaceTokensWithValuesEncoded(UserInfo recipient, string text, bool useURL)
		{
			text = text.Replace("%A", HttpUtility.HtmlEncode(approvalGroup.NameLocalized));
			text = text.Replace("%T", HttpUtility.HtmlEncode(ApprovalTypeText));
			text = text.Replace("%D", HttpUtility.HtmlEncode(Document.NameLocalized));
			text = text.Replace("%R", DocumentRevisionText);
			text = text.Replace("%G", HttpUtility.HtmlEncode(ReadingGroup.NameLocalized));
			text = text.Replace("%E", Document.DateActivated.ToShortDateString());
			text = text.Replace("%L", DeadlineDateText);
			text = text.Replace("%P", HttpUtility.HtmlEncode(UsagePolicyText));
			text = text.Replace("%U", HttpUtility.HtmlEncode(recipient.Name));
			text = text.Replace("%N", HttpUtility.HtmlEncode(recipient.RealName));
			text = text.Replace("%C", HttpUtility.HtmlEncode(Document.AdminComment));
			text = text.Replace("%I", HttpUtility.HtmlEncode(MarkedAsReferenceText));
			return text;
		}

		/// <summary>
		/// Internal and external recipients get the same localized subject, which names the
		/// document and the reading group.
		/// </summary>
		protected override string BuildDefaultInternalSubject(UserInfo recipient)
		{
			return Strings.GetString("STR_RC_HAS_ADDED_TO", Document.NameLocalized, ReadingGroup.NameLocalized);
		}

		protected override string BuildDefaultExternalSubject(UserInfo recipient)
		{
			return BuildDefaultInternalSubject(recipient);
		}

		/// <summary>
		/// Plain-text default: an intro line, then the document name, the activation date and the
		/// reading group, one per line.
		/// </summary>
		protected override string BuildDefaultInternalBody(UserInfo recipient)
		{
			StringBuilder stringBuilder = new StringBuilder(64);
			stringBuilder.AppendLine(Strings.GetString("STR_RC_DOCUMENTAPPROVALBODY"));
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Strings.GetString("STR_RC_DOCNAME", Document.NameLocalized));
			stringBuilder.AppendLine(Strings.GetString("STR_RC_DATEADDED_FORMAT", Document.DateActivated.ToShortDateString()));
			stringBuilder.AppendLine(Strings.GetString("STR_RC_READINGGROUP_FORMAT", ReadingGroup.NameLocalized));
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Unlike the internal body, this one also lists the revision, the reference marker, the
		/// approval group, the approval type, the usage policy and a no-reply line.
		/// </summary>
		protected override string BuildDefaultExternalBody(UserInfo recipient)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("<html><body>");
			stringBuilder.AppendLine(Strings.GetString("STR_RC_DOCUMENTAPPROVALBODY"));
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Strings.GetString("STR_RC_DOCNAME", HttpUtility.HtmlEncode(Document.NameLocalized)));
			stringBuilder.AppendLine(Strings.GetString("STR_RC_DOCUMENTREVISION_FORMAT", DocumentRevisionText));
			stringBuilder.AppendLine(Strings.GetString("STR_RC_DATEADDED_FORMAT", Document.DateActivated.ToShortDateString()));
			stringBuilder.AppendLine(Strings.GetString("STR_RC_READINGGROUP_FORMAT", HttpUtility.HtmlEncode(ReadingGroup.NameLocalized)));
			if (Document.Reference)
			{
				stringBuilder.AppendLine(Strings.GetString("STR_RC_REFERENCEDOCUMENTADDED", Strings.StringEscapeType.None));
			}
			stringBuilder.AppendLine(Strings.GetString("STR_RC_APPROVALGROUP_FORMAT", HttpUtility.HtmlEncode(approvalGroup.NameLocalized)));
			stringBuilder.AppendLine();
			// Makes the same AllowOne choice as ApprovalTypeText, but fetches the text with
			// StringEscapeType.None.
			stringBuilder.AppendLine(Strings.GetString("STR_RC_KTG_APPROVAL_TYPE", approvalGroup.AllowOne ? Strings.GetString("STR_RC_ANYTOAPPROVEDOCUMENT", Strings.StringEscapeType.None) : Strings.GetString("STR_RC_ALLTOAPPROVEDOCUMENT", Strings.StringEscapeType.None)));
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Strings.GetString("STR_RC_USAGEPOLICY_FORMAT", HttpUtility.HtmlEncode(UsagePolicyText)));
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Strings.GetString("STR_RC_NOREPLY", Strings.StringEscapeType.None));
			stringBuilder.Append("</body></html>");
			// Every Environment.NewLine in the finished text, including those inside localized
			// strings, becomes <br/>.
			return stringBuilder.ToString().Replace(Environment.NewLine, "<br/>");
		}

		/// <summary>
		/// Group members that are missing from the cached user list are skipped without error. No
		/// de-duplication is done, so a user listed twice is added twice.
		/// </summary>
		protected override List<UserInfo> BuildRecipients()
		{
			List<UserInfo> list = new List<UserInfo>();
			CachedUserInfoProvider cachedUserInfo = UserInfoList.GetCachedUserInfo(Document.Session.DataSourceName);
			foreach (ApprovalGroupUser groupUser in approvalGroup.GetGroupUsers())
			{
				UserInfo userInfo = cachedUserInfo.Find(groupUser.UserID);
				if (userInfo != null)
				{
					list.Add(userInfo);
				}
			}
			return list;
		}
	}
}
