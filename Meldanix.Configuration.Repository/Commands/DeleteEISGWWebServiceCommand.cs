using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Defines a repository command that deletes an EIS Web Service.
    /// </summary>
    public class DeleteEISGWWebServiceCommand : DeleteCommandBase<EISGWWebService>
    {
        private EISGWWebService _eisGWWebService;
        private EISGWWebProject _parentWebProject;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteEISGWWebServiceCommand" /> class.
        /// </summary>
        public DeleteEISGWWebServiceCommand(EISGWWebService webService)
            : base(RepositoryCommandType.DeleteEISGWWebServiceCommand, string.Empty, webService)
        {
            _eisGWWebService = webService;
            // The parent project is captured now, while the service still refers to it, so it
            // remains reachable for the dirty-item list after deletion.
            _parentWebProject = webService.EISGWWebProject;
        }

        /// <summary>
        /// Gets the web service.
        /// </summary>
        /// <value>
        /// The web service.
        /// </value>
        public EISGWWebService WebService
        {
            get { return _eisGWWebService; }
        }

        /// <summary>
        /// Gets the ID of the Web Service.
        /// </summary>
        /// <value>
        /// The ID of the Web Service.
        /// </value>
        public ItemID WebServiceID
        {
            get { return _eisGWWebService.ID; }
        }

        /// <summary>
        /// Gets the deleted items for this command.
        /// </summary>
        public override IEnumerable<ItemID> GetDeletedItems()
        {
            // Only the service's own ID is reported as deleted.
            yield return _eisGWWebService.ID;
        }

        /// <summary>
        /// Gets the dirty items for this command.
        /// </summary>
        public async override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The parent project and its ancestors are marked dirty because removing a service
            // changes the project's contents.
            return await ReturnItemAndParentsAsync(_parentWebProject, cancellation);
        }

        /// <summary>
        /// Processes the delete command when executed by the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="webService">The web service.</param>
        /// <param name="cancellation">The cancellation token.</param>
        protected override Task ExecuteOverrideAsync(Repository repository, EISGWWebService webService, CancellationToken cancellation)
        {
            // Deletion uses the item passed in by the base class rather than the stored field.
            return EISGWWebService.DeleteAsync(webService);
        }

        /// <summary>
        /// Serializes the command to a <see cref="ClientRepositoryCommandData" /> object.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="webService">The web service.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>
        /// A <see cref="Task" /> object representing the Task.
        /// </returns>
        protected async override Task SerializeOverrideAsync(RepositoryCommandData command, EISGWWebService webService, CancellationToken cancellation)
        {
            await command.AddDataObjectsAsync(webService);
        }
    }
}
