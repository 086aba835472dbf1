using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Defines a repository command to create a new EIS Gateway Web Service.
    /// </summary>
    public class AddEISGWWebServiceCommand : AddCommandBase<EISGWWebService>
    {
        /// <summary>
        /// Null until ExecuteOverrideAsync completes, so the EISGWWebService property and
        /// SerializeAsync depend on execution having happened.
        /// </summary>
        private EISGWWebService _eisGWWebService;
        private string _webserviceName;
        private string _eisGWWebProjectName;
        private string _virtualDirName;
        private string _wsdlServiceName;
        private long _webserviceFlags;
        private string _certThumbprint;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddEISGWWebServiceCommand" /> class.
        /// </summary>
        public AddEISGWWebServiceCommand(string eisGWWebProjectName, string webserviceName, string virtualDirName, 
            string wsdlServiceName, long webserviceFlags, string certThumbprint)
            : base(RepositoryCommandType.AddEISGWWebServiceCommand, true)
        {   
            _eisGWWebProjectName = eisGWWebProjectName;
            _webserviceName = webserviceName;
            _virtualDirName = virtualDirName;
            _wsdlServiceName = wsdlServiceName;
            _webserviceFlags = webserviceFlags;
            _certThumbprint = certThumbprint;
        }

        /// <summary>
        /// Gets the EIS web service.
        /// </summary>
        /// <value>
        /// The EIS web service.
        /// </value>
        public EISGWWebService EISGWWebService
        {
            get { return _eisGWWebService; }
        }

        /// <summary>
        /// Processes the command when executed by the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="context">The command context.</param>
        /// <param name="cancellation">The cancellation token.</param>
        protected async override Task<EISGWWebService> ExecuteOverrideAsync(
            Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {            
            // The parent project is looked up by name at execution time, so a project renamed or
            // deleted after the command was built is resolved against the repository's current
            // state.
            var _eisGWWebProject = EISGWWebProject.FromName(repository, _eisGWWebProjectName);
            _eisGWWebService =  await EISGWWebService.CreateAsync(repository, _eisGWWebProject, _webserviceName,
                _virtualDirName, _wsdlServiceName, _webserviceFlags, _certThumbprint,cancellation);
           
            // The service is created first and only then attached to its parent, so the attach
            // step always receives an existing service object.
            await _eisGWWebProject.AttachEISWebServiceAsync(_eisGWWebService);

            return _eisGWWebService;
        }

        /// <summary>
        /// Serializes the command to a <see cref="ClientRepositoryCommandData" /> object.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>A <see cref="Task{ClientRepositoryCommandData}"/> object representing the Task.</returns>
        public async override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            // Only the created service is serialized; the parent project's attachment is not added
            // as a separate data object here.
            var command = new ClientRepositoryCommandData(CommandType);
            await command.AddDataObjectsAsync(_eisGWWebService);
            return command;
        }
    }
}
