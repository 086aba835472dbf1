using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Defines a repository command to create a new EIS Gateway Web Project.
    /// </summary>
    public class AddEISGWWebProjectCommand : AddCommandBase<EISGWWebProject>
    {
        /// <summary>
        /// Null until ExecuteOverrideAsync completes; the other fields hold the constructor
        /// arguments unchanged.
        /// </summary>
        private EISGWWebProject _eisGWWebProject;
        private string _projectName;
        private string _projectNamespace;
        private string _virtualDirectoryName;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddEISGWWebProjectCommand" /> class.
        /// </summary>
        public AddEISGWWebProjectCommand(string projectName, string projectNamespace, string virtualDirectoryName)
            : base(RepositoryCommandType.AddEISGWWebProjectCommand, true)
        {   
            _projectName = projectName;
            _projectNamespace = projectNamespace;
            _virtualDirectoryName = virtualDirectoryName;
        }

        /// <summary>
        /// Gets the EIS web project.
        /// </summary>
        /// <value>
        /// The EIS web project.
        /// </value>
        public EISGWWebProject EISGWWebProject
        {
            get { return _eisGWWebProject; }
        }

        /// <summary>
        /// Returns the name given to the constructor, so it is available before the command
        /// executes, unlike EISGWWebProject.
        /// </summary>
        public string ProjectName
        {
            get { return _projectName; }
        }

        /// <summary>
        /// Processes the command when executed by the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="context">The command context.</param>
        /// <param name="cancellation">The cancellation token.</param>
        protected async override Task<EISGWWebProject> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The created project is kept in a field so the EISGWWebProject property and
            // SerializeAsync can read it after execution; both see null before this runs.
            _eisGWWebProject = await EISGWWebProject.CreateAsync(repository, _projectName, _projectNamespace, _virtualDirectoryName, true, cancellation);
            return _eisGWWebProject;
        }

        /// <summary>
        /// Serializes the command to a <see cref="ClientRepositoryCommandData" /> object.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>A <see cref="Task{ClientRepositoryCommandData}"/> object representing the Task.</returns>
        public async override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            // This relies on ExecuteOverrideAsync having run first, since _eisGWWebProject is only
            // assigned there and would be null otherwise.
            var command = new ClientRepositoryCommandData(CommandType);
            await command.AddDataObjectsAsync(_eisGWWebProject);
            return command;
        }
    }
}
