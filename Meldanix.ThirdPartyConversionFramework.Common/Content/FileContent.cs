/*
 * Describes content stored in a file on disk. The path and deletable flag are fixed at
 * construction, while the extension and file type ID can be set later; each read opens the file
 * fresh from its path.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using System;
using System.IO;

namespace Meldanix.ThirdPartyConversionFramework.Common.Content
{
    [Serializable]
    public class FileContent : IContent
    {
        public FileContent(string fullNameAndPath, bool deletable)
        {
            FullNameAndPath = fullNameAndPath;
            Deletable = deletable;
        }

        public string FullNameAndPath { get; }

        public bool Deletable { get; }

        public string FileExtension { get; set; }

        public long FileTypeID { get; set; }

        public Stream OpenForReading()
        {
            // Opens read-only but lets other handles read, write or delete the file while this
            // stream is open; if the path does not exist, File.Open throws here.
            return File.Open(FullNameAndPath,
                FileMode.Open,
                FileAccess.Read,
                FileShare.Read | FileShare.Write | FileShare.Delete);
        }
    }
}
