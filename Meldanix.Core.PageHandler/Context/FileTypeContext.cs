/*
 * Wraps a settable FileType and exposes its DisplayType and FileTypeID, read fresh on each access
 * from the current FileType.
 */
using Meldanix.Core.PageHandler.Context.Interfaces;

namespace Meldanix.Core.PageHandler.Context
{
    class FileTypeContext : IFileTypeContext
    {
        public FileType FileType { get; set; }

        public DisplayType DisplayType
        {
            get { return FileType.DisplayType; }
        }

        public FileTypes FileTypeID
        {
            get { return FileType.FileTypeID; }
        }
    }
}
