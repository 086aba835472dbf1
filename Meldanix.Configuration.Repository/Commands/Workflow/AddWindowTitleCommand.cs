/*
 * Creates a workflow window title from a name. AddCommandBase carries the rest of the command's
 * behaviour, and this class only supplies the creation step through ExecuteOverrideAsync.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class AddWindowTitleCommand : AddCommandBase<WFWindowTitle>
    {
        private string _name = string.Empty;

        public AddWindowTitleCommand(string name)
            : base(RepositoryCommandType.AddWindowTitle, true)
        {
            _name = name;
        }

        protected override Task<WFWindowTitle> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The base receives the created window title as this command's item.
            return WFWindowTitle.CreateAsync(repository, _name, cancellation);
        }
    }
}
