/*
 * Declares disposable attachment metadata: display and file names, extension, MIME type, size and
 * an embedded flag, plus saving the content to a given stream.
 */
using System;
using System.IO;

namespace Meldanix.Core.Email.Metadata
{
    public interface IAttachmentMetadata : IDisposable
    {
        string DisplayName { get; }
        string FileExtension { get; }
        string FileName { get; }
        string MimeType { get; }
        long FileSize { get; }
        bool IsEmbbeded { get; }

        void Save(Stream stream);
    }
}
