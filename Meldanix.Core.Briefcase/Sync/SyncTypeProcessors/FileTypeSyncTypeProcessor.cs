using Meldanix.Core.Briefcase.Sync.Wrapper;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using FileTypeDataObject = Meldanix.Disconnected.Core.FileTypeDataObject;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    /// <summary>
    /// A Synchronization Type Processor for the <see cref="FileType"/> type.
    /// </summary>
    internal class FileTypeSyncTypeProcessor : AbstractSyncTypeProcessor<FileType, FileTypeDataObject>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="FileTypeSyncTypeProcessor"/> class.
        /// </summary>
        public FileTypeSyncTypeProcessor() : 
            base(WrappedObjectType.FileType)
        {
        }

        /// <inheritdoc />
        public override bool ShouldBeCached => true;


        /// <summary>
        /// Converts a <see cref="FileType"/> object to its disconnected wrapped object.
        /// </summary>
        /// <param name="query">The literal synchronization configuration for this object.</param>
        /// <param name="item">The <see cref="FileType"/> object.</param>
        /// <returns>The disconnected wrapped version of a <see cref="FileType"/> object.</returns>
        protected override FileTypeDataObject InnerBuildDisconnectedObject(SyncQuery query, FileType item)
        {
            // The display type is sent both as a string for unity display and as its numeric ID.
            FileTypeDataObject disconnectedFileType = new FileTypeDataObject
            {
                LocalID = item.ID,
                Name = item.Name,
                DisplayTypeStringForUnityDisplay = Utility.GetDisplayTypeString(item.DisplayType, item.Extension, item),
                DisplayTypeID = (long)item.DisplayType,
                Commandline = item.CommandLine,
                MimeType = item.MIMETypeOrDefault,
                Extension = item.Extension
            };
            return disconnectedFileType;
        }
    }
}
