/*
 * Carries one stored document's bytes and naming data into the upload calls.
 * CreateFileNameWithExtension builds the upload file name, capping the name part, and
 * FullNameEncoded turns that name into a token that can sit in a URL path.
 */
using Meldanix.Logging;
using System;
using System.Text;
using System.Web;

namespace Meldanix.Core.SignatureIntegrations.Models
{
    public class DocumentGeneric
    {
        public const string ONBASEDOCID = "OnBaseDocID";

        public long ID { get; set; }
        public string OnBaseDocHandle { get; set; }
        public string Name { get; set; }
        public byte[] DocumentBytes { get; set; }
        public string FileExtension { get; set; }
        public bool TransformPdfFields { get; set; }

        public string CreateFileNameWithExtension()
        {
            string filename;
            // Only the name part is capped, so a 300-character name with extension pdf becomes 240
            // characters plus ".pdf", 244 in all; an empty extension leaves a trailing dot.
            if (Name.Length > Constants.ADOBE_FILENAME_MAX_LENGTH)
            {
                Meldanix.Logging.Logger.ILogger.LogMessage(new MessageObject(Microsoft.Extensions.Logging.LogLevel.Warning, Constants.LOGGINGPROFILE_HESIS, "Truncating document name to comply with file name length restrictions."), null);
                filename = Name.Substring(0, Meldanix.Core.SignatureIntegrations.Constants.ADOBE_FILENAME_MAX_LENGTH) + "." + FileExtension;
            }
            else
            {
                filename = Name + "." + FileExtension;
            }
            return filename;
        }

        public string FullNameEncoded
        {
            // The file name is UTF-8 encoded, then Base64 encoded, then URL-encoded; for example
            // "a.pdf" becomes YS5wZGY= and then YS5wZGY%3d.
            get => (HttpUtility.UrlEncode(Convert.ToBase64String(Encoding.UTF8.GetBytes(CreateFileNameWithExtension()))));
        }
        /// <summary>
        /// Name, handle and extension start as empty strings, so CreateFileNameWithExtension can
        /// read Name.Length without a null check.
        /// </summary>
        public DocumentGeneric(long id)
        {
            ID = id;
            TransformPdfFields = false;
            Name = string.Empty;
            OnBaseDocHandle = string.Empty;
            FileExtension = string.Empty;
        }
    }
}
