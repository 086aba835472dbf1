/*
 * Deletes a WorkView application, inheriting the shared delete behaviour from DeleteCommandBase
 * and naming its property "ApplicationID"; the removal itself goes through
 * WVApplication.DeleteAsync, which receives the cancellation token.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class DeleteApplicationCommand : DeleteCommandBase<WVApplication>
    {
        public DeleteApplicationCommand(WVApplication application)
            : base(RepositoryCommandType.WV_ApplicationDelete, "ApplicationID", application)
        {
        }

        protected override Task ExecuteOverrideAsync(Repository repository, WVApplication repositoryItem, CancellationToken cancellation)
        {
            return WVApplication.DeleteAsync(repositoryItem, cancellation);
        }
    }
}
