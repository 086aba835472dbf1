using Aspose.Email;
using Aspose.Email.Mapi;
using Meldanix.Common.Core;
using Meldanix.Core.PlatterManagement;
using System;

namespace Meldanix.Core.Email.Metadata
{
    /// <summary>
    /// The static class for converting rendition to mail metadata.
    /// </summary>
    public static class MailMetadataHelper
    {
        /// <summary>
        /// Create an IMailMetadata from a rendition.
        /// </summary>
        public static IMailMetadata FromRendition(Rendition rendition, Session session)
        {
            IMailMetadata mailMetaData = null;
            // Only the first page of the rendition is read, so the message is expected to be
            // stored as a single page.
            using(System.IO.Stream stream = Factory.GetRetrieval(session).GetDocStream(rendition.Pages[0]))
            {
                // Extension comparison ignores case, so "MSG" and "msg" both take this branch.
                if(string.Compare(rendition.FileExtension, ExtensionString.msg, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    try
                    {
                        // Only EndOfStreamException triggers the EML retry; other parse errors
                        // propagate to the caller.
                        mailMetaData = MapiMessage.FromStream(stream).ToMailMetadata();
                    }
                    catch(System.IO.EndOfStreamException)
                    {
                        // Loading as MSG failed; attempt EML instead
                        stream.Seek(0, System.IO.SeekOrigin.Begin);
                        mailMetaData = MailMessage.Load(stream).ToMailMetadata();
                    }
                }
                else if(string.Compare(rendition.FileExtension, ExtensionString.eml, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    mailMetaData = MailMessage.Load(stream).ToMailMetadata();
                }
                else
                {
                    // Any extension other than MSG or EML is rejected before any parsing.
                    throw new InvalidOperationException("Invalid rendition file supplied to the mail metadata helper.");
                }
            }

            // The stream is closed when the using block ends, so the returned metadata must not
            // need to read from it later.
            return mailMetaData;
        }
        /// <summary>
        /// Create an IMailMetadata from an MapiMessage.
        /// </summary>
        public static IMailMetadata FromMapiMessage(MapiMessage mapiMessage)
        {
            return new MsgMetadata(mapiMessage);
        }

        /// <summary>
        /// Create an IMailMetadata from a MailMessage.
        /// </summary>
        public static IMailMetadata FromMailMessage(MailMessage mailMessage)
        {
            return new EmlMetadata(mailMessage);
        }

        /// <summary>
        /// Convert a rendition file to an IMailMetadata. Only messages with file extension "EML" and "MSG" are supported.
        /// </summary>
        public static IMailMetadata ToMailMetadata(this Rendition rendition, Session session)
        {
            return FromRendition(rendition, session);
        }

        /// <summary>
        /// Convert a mapi message to an IMailMetadata.
        /// </summary>
        public static IMailMetadata ToMailMetadata(this MapiMessage mapiMessage)
        {
            return FromMapiMessage(mapiMessage);
        }

        /// <summary>
        /// Convert a mail message to an IMailMetadata.
        /// </summary>
        public static IMailMetadata ToMailMetadata(this MailMessage mailMessage)
        {
            return FromMailMessage(mailMessage);
        }
    }
}
