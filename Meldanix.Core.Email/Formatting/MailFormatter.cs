/*
 * Builds new in-memory streams from mail: an HTML rendering of the metadata, a plain-text header
 * summary followed by the body, a copy of a message with attachments removed, or an attachment
 * count. Each returned stream is rewound to position zero so callers can read it at once, and the
 * caller owns and disposes it. List fields are joined with the mapping factory's delimiter, so the
 * text matches what email mappings produce.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Aspose.Email.Mapi;
using Meldanix.Common.Core;
using Meldanix.Core.Email.Mapping;
using Meldanix.Core.Email.Metadata;

namespace Meldanix.Core.Email.Formatting
{
	/// <summary>
	/// Provides facility to create different sub-streams from a root stream transparently.
	/// </summary>
	public sealed class MailFormatter : IMailFormatter
	{
		private const string Tabulation = "\t";
		private const string Delimiter = ":";

		/// <summary>
		/// Contructor for the Mail Formatter.
		/// </summary>
		public MailFormatter() { }

		/// <inheritdoc />
		public Stream CreateHtmlStream(IMailMetadata mailMetadata)
		{
			MemoryStream htmlStream = new MemoryStream();
			// Writing leaves the position at the end, so without the following Seek a reader would
			// get no bytes.
			mailMetadata.WriteHtml(htmlStream);
			htmlStream.Seek(0, SeekOrigin.Begin);
			return htmlStream;
		}

		/// <inheritdoc />
		public Stream CreatePlainTextStream(IMailMetadata mailMetadata)
		{
			StringBuilder builder = new StringBuilder();
			// A null, empty or whitespace-only display name falls back to the sender address.
			string fromDisplayName = string.IsNullOrWhiteSpace(mailMetadata.SenderDisplayName) ? mailMetadata.SenderAddress : mailMetadata.SenderDisplayName;
			this.AppendProperty(builder, Localization.Strings.GetString("STR_MAIL_FROM"), fromDisplayName);
			this.AppendProperty(builder, Localization.Strings.GetString("STR_MAIL_DATESENT"), mailMetadata.DateSent);
			this.AppendEnumerableProperty(builder, Localization.Strings.GetString("STR_MAIL_TO"), mailMetadata.ToDisplayNames);
			// The To line is always written, even when empty, but the CC and attachment lines
			// appear only when they have items.
			if (mailMetadata.CCDisplayNames.HasItems())
			{
				this.AppendEnumerableProperty(builder, Localization.Strings.GetString("STR_MAIL_CC"), mailMetadata.CCDisplayNames);
			}

			this.AppendProperty(builder, Localization.Strings.GetString("STR_MAIL_SUBJECT"), mailMetadata.Subject);
			if (mailMetadata.AttachmentDisplayNames.HasItems())
			{
				this.AppendEnumerableProperty(builder, Localization.Strings.GetString("STR_MAIL_ATTACHMENTS"), mailMetadata.AttachmentDisplayNames);
			}

			// A blank line separates the header block from the body.
			builder.AppendLine();
			builder.Append(mailMetadata.Body);

			// The second encoder flag makes unpaired surrogates in the text throw instead of being
			// replaced.
			MemoryStream plainTextStream = new MemoryStream(new UTF8Encoding(true, true).GetBytes(builder.ToString()));
			plainTextStream.Seek(0, SeekOrigin.Begin);
			return plainTextStream;
		}

		/// <inheritdoc />
		public Stream CreateMailStreamNoAttach(Stream mailStream, string extension, bool removeEmbedded)
		{
			MemoryStream newMail = new MemoryStream();
			using (Aspose.Email.MailMessage mailMessage = Aspose.Email.MailMessage.Load(mailStream))
			{
				mailMessage.Attachments.Clear();

				// Linked resources hold embedded content, so they are kept unless removal is
				// requested.
				if (removeEmbedded)
				{
					mailMessage.LinkedResources.Clear();
				}

				Aspose.Email.SaveOptions saveOption;
				// The extension must equal ExtensionString.msg or ExtensionString.eml, ignoring
				// case. Anything else throws before the message is saved.
				if (string.Compare(extension, ExtensionString.msg, true, CultureInfo.InvariantCulture) == 0)
				{
					saveOption = Aspose.Email.SaveOptions.DefaultMsg;
				}
				else if (string.Compare(extension, ExtensionString.eml, true, CultureInfo.InvariantCulture) == 0)
				{
					saveOption = Aspose.Email.SaveOptions.DefaultEml;
				}
				else
				{
					throw new System.InvalidOperationException("Invalid mail stream extension provided to the mail formatter.");
				}

				mailMessage.Save(newMail, saveOption);
				// Only the loaded message is disposed by the using block, and the rewound copy
				// survives for the caller.
				newMail.Seek(0, System.IO.SeekOrigin.Begin);
			}

			return newMail;
		}

		/// <inheritdoc />
		public long GetMailStreamAttachCount(Stream mailStream, bool includeEmbedded)
		{
			long count = 0;
			using (Aspose.Email.MailMessage mailMessage = Aspose.Email.MailMessage.Load(mailStream))
			{
				count = mailMessage.Attachments.Count;
				if (includeEmbedded)
				{
					// For example, 2 attachments and 3 linked resources give 5 here, or 2 without
					// embedded items.
					count += mailMessage.LinkedResources.Count;
				}
			}

			return count;
		}

		/// <summary>
		/// Writes one line of the form "label:&lt;tab&gt;value", for example "Subject:\tHello".
		/// </summary>
		private void AppendProperty(StringBuilder sb, string propertyName, string propertyValue)
		{
			sb.Append(propertyName);
			sb.Append(Delimiter);
			sb.Append(Tabulation);
			sb.Append(propertyValue);
			sb.AppendLine();
		}

		private void AppendEnumerableProperty(StringBuilder sb, string propertyName, IEnumerable<string> propertyValues)
		{
			// For example, the values "a" and "b" become "a;b", and a null entry becomes an empty
			// string.
			AppendProperty(sb, propertyName, string.Join(EmailMappingFactory.Delimiter, propertyValues));
		}
	}
}
