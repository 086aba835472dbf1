namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// Writes mail through a web service.
    /// </summary>
    public interface IWebMail
    {
        /// <summary>A file attachment; <paramref name="contentBytes"/> is the file in base 64.</summary>
        WebMailAttachment CreateAttachment(string contentType, string fileName, string contentBytes);

        WebMailMessage CreateMailMessage(string subject, string body);

        /// <summary>Saves the message with its attachments as a draft in the user's mailbox.</summary>
        WebMailDraft CreateDraft(WebMailMessage mail, WebMailAttachment[] attachments, string accessToken);
    }
}
