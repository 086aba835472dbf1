/*
 * Workflow action over a work item whose Execute checks its required arguments and then returns
 * ExecutionResult.None, leaving the item and the args status untouched.
 */
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.CIC.Actions.UploadToCIC
{
    using CIC = Meldanix.Core.Workflow.Tasks.Configuration.CIC;

    internal class Execution : ExecutionBase<CIC.Actions.UploadToCIC.Configuration, IWorkItem>
    {
        #region Constructors and Initialization

        public Execution()
        { }

        #endregion

        #region Execution States

        public override ExecutionResult Execute(
             ISession         session,
             IWorkItem         item,
             IQueue            queue,  
             CIC.Actions.UploadToCIC.Configuration configuration,
             ITaskExecutionArgs args)
        {
            // Session, item, configuration and args are checked before returning; queue is never
            // checked, so a null queue passes through.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            return ExecutionResult.None;
        }
        #endregion
    }
}
