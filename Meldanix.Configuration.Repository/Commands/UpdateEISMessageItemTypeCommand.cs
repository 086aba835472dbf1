/*
 * Serializes an update of an EIS message item type, adding its pending XSD text as a blob only
 * when there is some. The rest of the update serialization is left to UpdateCommandBase.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Commands;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Update an EIS message item type.
    /// </summary>
    internal class UpdateEISMessageItemTypeCommand : UpdateCommandBase<EISMessageItemType>
    {
        private EISMessageItemType _eisMessageItemType;
        private const string XsdBufferPropName = "_newXsdData";

        /// <summary>
        /// Update a EISMessageItemType.
        /// </summary>
        /// <param name="eisMessageItemType">
        /// The EISMessageItemType to update.
        /// </param>
        public UpdateEISMessageItemTypeCommand(EISMessageItemType eisMessageItemType)
            : base(RepositoryCommandType.UpdateEIMsgCommandType, eisMessageItemType, true)
        {
           _eisMessageItemType = eisMessageItemType;
        }

        /// <inheritdoc cref="UpdateCommandBase{T}.SerializeOverrideAsync"/>
        protected override Task SerializeOverrideAsync(RepositoryCommandData command, EISMessageItemType repositoryItem, CancellationToken cancelation)
        {
            var clientData = command as ClientRepositoryCommandData;
            // Null, empty or whitespace-only PendingXsdData sends no blob, so the command then
            // carries no XSD data at all.
            if (!string.IsNullOrWhiteSpace(repositoryItem.PendingXsdData))
            {
                using (Stream stream = Utility.StreamFromString(repositoryItem.PendingXsdData))
                {
                    // The stream is disposed right after AddBlob returns, so the blob has to be
                    // taken from it within this call.
                    clientData.AddBlob(XsdBufferPropName, stream);
                }
            }

            // Nothing is awaited, so an already completed task is returned.
            return Task.CompletedTask;
        }

       
    }
}
