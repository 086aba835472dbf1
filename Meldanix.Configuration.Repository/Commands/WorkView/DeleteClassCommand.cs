/*
 * Deletes a class that belongs to a WorkView application, naming the class "ClassID" and the
 * application "AppID" for DeleteCommandAttachedToBase.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class DeleteClassCommand : DeleteCommandAttachedToBase<WVClass, WVApplication>
    {
        public DeleteClassCommand(WVApplication application, WVClass cls)
            : base(RepositoryCommandType.WV_ApplicationDeleteClass, "ClassID", cls, "AppID", application)
        {
        }

        protected override Task ExecuteOverrideAsync(Repository repository, WVClass cls, WVApplication application, CancellationToken cancellation)
        {
            // Both the owning application and the class are handed to WVClass.DeleteAsync.
            return WVClass.DeleteAsync(application, cls);
        }
    }
}
