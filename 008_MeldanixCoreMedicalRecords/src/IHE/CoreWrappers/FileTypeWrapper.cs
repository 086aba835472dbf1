using Meldanix.Common;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers
{
    /// <summary>
    /// Thin read-only view of a file type so callers see only its ID and name.
    /// </summary>
    internal sealed class FileTypeWrapper : IFileTypeWrapper
    {
        private readonly FileType _fileType;

        /// <inheritdoc />
        public FileTypeWrapper(
            FileType fileType)
        {
            Guard.VerifyArgumentNotNull(fileType, nameof(fileType));
            _fileType = fileType;
        }

        /// <inheritdoc />
        public long ID => _fileType.ID;

        /// <inheritdoc />
        public string Name => _fileType.Name;
    }
}
