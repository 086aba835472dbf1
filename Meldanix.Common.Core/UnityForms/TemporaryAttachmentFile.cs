using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Meldanix.Common.Core.UnityForms
{
    /// <summary>
    /// A file uploaded to a form instance's attachment field that is not stored yet: it waits in
    /// the session's attachment cache until the form is submitted.
    /// </summary>
    public class TemporaryAttachmentFile
    {
        /// <summary>The key the form's attached file names the upload by.</summary>
        public string ID { get; set; }

        /// <summary>The file name extension of the upload.</summary>
        public string Extension { get; set; }

        /// <summary>The temporary files the upload is held in, one a page, in page order.</summary>
        public List<string> FilePaths { get; } = new List<string>();

        /// <summary>The upload's pages, each opened for reading, in page order.</summary>
        public IEnumerable<Stream> GetStreams()
        {
            return FilePaths.Select(path => (Stream)File.OpenRead(path)).ToList();
        }
    }
}
