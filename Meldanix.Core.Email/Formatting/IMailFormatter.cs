/*
 * Declares formatting of mail metadata into HTML and plain text streams, copying a mail stream
 * without its attachments, and counting attachments with or without embedded items.
 */
using System.IO;
using Meldanix.Core.Email.Metadata;

namespace Meldanix.Core.Email.Formatting
{
    public interface IMailFormatter
    {
        Stream CreateHtmlStream(IMailMetadata mailMetadata);
        Stream CreatePlainTextStream(IMailMetadata mailMetadata);
        Stream CreateMailStreamNoAttach(Stream mailStream, string extension, bool removeEmbedded);
        long GetMailStreamAttachCount(Stream mailStream, bool includeEmbedded);
    }
}
