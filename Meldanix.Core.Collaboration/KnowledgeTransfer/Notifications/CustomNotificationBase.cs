/*
 * Notifications whose subject and body can come from a template stored per reading group and
 * notification type. The constructor loads the template and splits it into a subject part and a
 * body part. BuildSubject and BuildBody use each part when it is non-empty and otherwise fall back
 * to the base class defaults. Percent tokens such as %D and %U are replaced for each recipient,
 * HTML-encoded for e-mail recipients and left plain for internal ones.
 */
using Meldanix.Core.Distribution;
using Meldanix.Core.Mail;
using Meldanix.Localization;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;
using System.Web;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications
{
	/// <summary>
	/// DKT notification that uses custom message templates that are configured per reading group
	/// </summary>
	public abstract class CustomNotificationBase : NotificationBase
	{
		private string customMessageSubject;

		private string customMessageBody;

		/// <summary>
		/// Runs after the base constructor has set Document and ReadingGroup, which the lookup
		/// reads. Any failure is logged and leaves both custom parts null, so the defaults are
		/// used.
		/// </summary>
		protected CustomNotificationBase(Document document, CustomNotificationType type)
			: base(document)
		{
			try
			{
				string messageTemplate = getMessageTemplate(ReadingGroup.ID, type);
				if (messageTemplate != null)
				{
					// The separator is a backslash followed by a tilde. For the template Hi
					// %U\~Body the subject is Hi %U and the body is Body. Without a separator
					// neither part is set, and any later separator stays in the body.
					string separatorText = "\\~";
					int separatorIndex = messageTemplate.IndexOf(separatorText);
					if (!StringUtils.IsNullOrEmpty(messageTemplate) && separatorIndex >= 0)
					{
						customMessageSubject = messageTemplate.Substring(0, separatorIndex);
						customMessageBody = messageTemplate.Remove(0, customMessageSubject.Length + separatorText.Length);
					}
				}
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
			}
		}

		/// <summary>
		/// Get the configured message for the supplied notification type.
		/// </summary>
		/// <param name="readingGroupID">ID of the reading group to get the message for.</param>
		/// <param name="type">Type of message to retrieve.</param>
		private string getMessageTemplate(long readingGroupID, CustomNotificationType type)
		{
			// Null means either that no template is stored or that the lookup threw; the exception
			// is only logged.
			string result = null;
			try
			{
				DataAccess dataAccess = new DataAccess(Document.Session);
				CustomMessageTemplate customMessageTemplate = dataAccess.GetCustomMessageTemplate(readingGroupID, (long)type);
				if (customMessageTemplate != null)
				{
					result = customMessageTemplate.MessageTemplate;
				}
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
			}
			return result;
		}

		/// <summary>
		/// With useURL false, %D stays the bare document name and never becomes a link, and nothing
		/// in the subject is HTML-encoded.
		/// </summary>
		protected override string BuildSubject(UserInfo recipient)
		{
			if (StringUtils.IsNullOrEmpty(customMessageSubject))
			{
				return base.BuildSubject(recipient);
			}
			return ReplaceTokensWithValues(recipient, customMessageSubject, useURL: false);
		}

		protected override string BuildBody(UserInfo recipient)
		{
			if (StringUtils.IsNullOrEmpty(customMessageBody))
			{
				return base.BuildBody(recipient);
			}
			StringBuilder stringBuilder = new StringBuilder();
			if (!StringUtils.IsNullOrEmpty(recipient.EmailAddress))
			{
				stringBuilder.Append("<html><body>");
				stringBuilder.Append(ReplaceTokensWithValuesEncoded(recipient, customMessageBody, useURL: true));
				stringBuilder.Append("</body></html>");
				// This runs after substitution, so line breaks inside substituted values also
				// become <br/> tags.
				stringBuilder.Replace(Environment.NewLine, "<br/>");
			}
			else
			{
				stringBuilder.Append(ReplaceTokensWithValues(recipient, customMessageBody, useURL: true));
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Each Replace works on the previous result, so a substituted value that contains a later
		/// token is replaced too. If a step throws, the error is logged and the partly replaced
		/// text is returned.
		/// </summary>
		protected virtual string ReplaceTokensWithValues(UserInfo recipient, string text, bool useURL)
		{
			try
			{
				string value = useURL ? GetDocumentDisplayName(encoded: false) : Document.NameLocalized;
				text = text.Replace("%D", value);
				text = text.Replace("%R", DocumentRevisionText);
				text = text.Replace("%G", ReadingGroup.NameLocalized);
				text = text.Replace("%E", Document.DateActivated.ToShortDateString());
				text = text.Replace("%L", DeadlineDateText);
				text = text.Replace("%P", UsagePolicyText);
				text = text.Replace("%U", recipient.Name);
				text = text.Replace("%N", recipient.RealName);
				text = text.Replace("%C", Document.AdminComment);
				text = text.Replace("%I", MarkedAsReferenceText);
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
			}
			return text;
		}

		/// <summary>
		/// Uses the same tokens as the plain variant, but names, comments and policy text are
		/// HTML-encoded; revision and date values go in unchanged.
		/// </summary>
		protected virtual string ReplaceTokensWithValuesEncoded(UserInfo recipient, string text, bool useURL)
		{
			try
			{
				string value = (useURL ? GetDocumentDisplayName(encoded: true) : HttpUtility.HtmlEncode(Document.NameLocalized));
				text = text.Replace("%D", value);
				text = text.Replace("%R", DocumentRevisionText);
				text = text.Replace("%G", HttpUtility.HtmlEncode(ReadingGroup.NameLocalized));
				text = text.Replace("%E", Document.DateActivated.ToShortDateString());
				text = text.Replace("%L", DeadlineDateText);
				text = text.Replace("%P", HttpUtility.HtmlEncode(UsagePolicyText));
				text = text.Replace("%U", HttpUtility.HtmlEncode(recipient.Name));
				text = text.Replace("%N", HttpUtility.HtmlEncode(recipient.RealName));
				text = text.Replace("%C", HttpUtility.HtmlEncode(Document.AdminComment));
				if (Document.Reference)
				{
					text = text.Replace("%I", Strings.GetString("STR_RC_REFERENCEDOCUMENTADDED", Strings.StringEscapeType.None));
				}
				else
				{
					text = text.Replace("%I", string.Empty);
				}
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
			}
			return text;
		}

		/// <summary>
		/// Adds an anchor only when DocPopURLNum is positive. The encoded flag affects the name and
		/// not the URL: a document named A&amp;B gives &lt;a href='url'&gt;A&amp;amp;B&lt;/a&gt;.
		/// </summary>
		protected string GetDocumentDisplayName(bool encoded)
		{
			string result = encoded ? HttpUtility.HtmlEncode(Document.NameLocalized) : Document.NameLocalized;
			if (ReadingGroup.DocPopURLNum > 0)
			{
				string dKTPopUrlString = ReadingGroup.GetDKTPopUrlString(Document.Session, ReadingGroup.DocPopURLNum, Document.OnbaseDocumentID, Document.ID);
				result = string.Format("<a href='{0}'>{1}</a>", dKTPopUrlString, result);
			}
			return result;
		}
	}
}
