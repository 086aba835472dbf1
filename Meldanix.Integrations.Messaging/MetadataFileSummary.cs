/*
 * Adds to a metadata summary the file it was read from, exposing the file's bare name, its full
 * path and a display name that is simply the bare name.
 */
using System.IO;

namespace Meldanix.Integrations.Messaging
{
    public class MetadataFileSummary : MetadataSummary
    {
        #region Constructor

        /// <summary>
        /// The FileInfo is kept as given, and each name property reads from it on every access.
        /// </summary>
        public MetadataFileSummary(FileInfo fileInfo)
        {
            _fileInfo = fileInfo;
        }

        #endregion

        #region Properties

        public string FileName
        {
            get
            {
                return _fileInfo.Name;
            }
        }

        public string FilePath
        {
            get
            {
                return _fileInfo.FullName;
            }
        }

        public string DisplayName
        {
            get
            {
                return FileName;
            }
        }

        #endregion

        #region Fields

        private FileInfo _fileInfo;

        #endregion
    }
}
