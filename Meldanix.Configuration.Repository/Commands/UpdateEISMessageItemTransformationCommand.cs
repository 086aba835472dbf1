using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    ///     A repository command that updates an EIS message item type transformation.
    /// </summary>
    public class UpdateEISMessageItemTransformationCommand : UpdateCommandBase<EISMsgItemTransformation>
    {
        private EISMsgItemTransformation _xFormation;
        private string _xFormationName = string.Empty;
        private const string EditBlobBufferPropName = "_editTransformationBlobData";

        /// <summary>
        ///     Updates an EIS message item type transformation.
        /// </summary>
        /// <param name="xFormation">
        ///     The EIS message item type transformation to update. 
        /// </param>
        public UpdateEISMessageItemTransformationCommand(EISMsgItemTransformation xFormation)
            : base(RepositoryCommandType.UpdateEIMsgCommandOperationXformation, xFormation, true)
        {
            _xFormation = xFormation;
        }


        /// <inheritdoc cref="UpdateCommandBase{T}.SerializeAsync"/>
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);

            // The XSLT blob is attached only when pending text is present; null, empty or
            // whitespace-only text sends none, leaving the stored transformation text unchanged.
            if (!string.IsNullOrWhiteSpace(_xFormation.PendingXsltData))
            {
                // The stream is disposed right after AddBlob returns, so AddBlob must consume or
                // copy it before then.
                using (Stream stream = Utility.StreamFromString(_xFormation.PendingXsltData))
                {
                    command.AddBlob(EditBlobBufferPropName, stream);
                }
            }

            // Data objects are added after any blob, whether or not a blob was attached.
            await command.AddDataObjectsAsync(_xFormation);
            return command;
        }
    }
}
