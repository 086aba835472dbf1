using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Repository command implementation that adds a new project to the server.
    /// </summary>
    public class AddEISMessagingProjectCommand : AddCommandBase<EISMessagingProject>
    {
        private EISMessagingProject _eisGWWebProject;
        private string _projectName;
        private string _projectNamespace;
        /// <summary>
        /// Adds a new eis message gateway project by name and namespace.
        /// </summary>
        /// <param name="projectName">
        /// The name of the new EIS message gateway project.
        /// </param>
        /// /// <param name="projectNamespace">
        /// Namespace of the new EIS message gateway project.
        /// </param>
        public AddEISMessagingProjectCommand(string projectName, string projectNamespace)
            : base(RepositoryCommandType.AddEIProject, true)
        {
            // The name and namespace are stored unchecked; validation, if any, happens at
            // creation.
            _projectName = projectName;
            _projectNamespace = projectNamespace;
        }

        /// <summary>
        /// The EISGWWebProject that will be added to the server.
        /// </summary>
        public EISMessagingProject EISGWWebProject { get { return _eisGWWebProject; } }
        /// <summary>
        /// The name of the new EIS message gateway project.
        /// </summary>
        public string ProjectName { get { return _projectName; } }

        /// <inheritdoc cref="AddObjectCommandBase{Repository, EISGWWebProject}.ExecuteOverrideAsync"/>
        protected override async Task<EISMessagingProject> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Creates the project with the fixed true flag and keeps it for serialization and the
            // EISGWWebProject property.
            _eisGWWebProject = await EISMessagingProject.CreateAsync(repository, _projectName, _projectNamespace, true, cancellation);
            return _eisGWWebProject;
        }

        /// <inheritdoc cref="AddObjectCommandBase{Repository, EISGWWebProject}.SerializeAsync"/>
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);

            await command.AddDataObjectsAsync(_eisGWWebProject);
            return command;
        }
    }
}
