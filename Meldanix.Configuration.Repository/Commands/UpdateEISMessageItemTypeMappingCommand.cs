using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    ///     A repository command that updates an EIS message item type mapping.
    /// </summary>
    public class UpdateEISMessageItemTypeMappingCommand : UpdateCommandBase<EISMessageItemTypeMapping>
    {
        private const string AddBlobBufferPropName = "_newBlobData";
        private const string DeleteBlobBufferPropName = "_deleteBlobData";

        /// <summary>
        ///     Updates an EIS message item type mapping.
        /// </summary>
        /// <param name="mapping">
        ///     The EIS message item type mapping to update. 
        /// </param>
        public UpdateEISMessageItemTypeMappingCommand(EISMessageItemTypeMapping mapping)
            : base(RepositoryCommandType.UpdateEIMsgCommandMapping, mapping, true)
        {
        }

        /// <inheritdoc cref="UpdateCommandBase{T}.SerializeOverrideAsync"/>
        protected override Task SerializeOverrideAsync(RepositoryCommandData command, EISMessageItemTypeMapping mapping, CancellationToken cancellation)
        {
            // The cast can yield null; it is only dereferenced when blob data is present.
            var clientData = command as ClientRepositoryCommandData;

            // No upload text means no blob and no delete flag, so the stored mapping data is kept.
            if (!string.IsNullOrWhiteSpace(mapping.UploadBlobData))
            {
                using (Stream stream = Utility.StreamFromString(mapping.UploadBlobData))
                {
                    clientData.AddBlob(AddBlobBufferPropName, stream);
                    // The delete flag is set together with the new blob, so replacing the mapping
                    // data always goes with removing the old one.
                    command.SetProperty(DeleteBlobBufferPropName, true);
                }
            }

            return Task.CompletedTask;
        }
    }
}
