/*
 * Workflow rule over a work item whose Execute checks its required arguments and returns
 * ExecutionResult.None without reading the item or the configuration; it also declares a private
 * two-value package status enum.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Types;
using Meldanix;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.CIC.Rules.PackageSigned
{
    using CIC = Meldanix.Core.Workflow.Tasks.Configuration.CIC;

    internal class Execution : ExecutionBase<CIC.Rules.PackageSigned.Configuration, IWorkItem>
    {
        #region Constructor

        public Execution()
        { }

        #endregion

        #region Execution States

        public override ExecutionResult Execute(
             ISession         session,
             IWorkItem         item,
             IQueue            queue,
             CIC.Rules.PackageSigned.Configuration configuration,
             ITaskExecutionArgs args)
        {
            // Queue is the one parameter left unchecked, so it may be null here.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            return ExecutionResult.None;
        }

        #endregion

        #region Enums

        /// <summary>
        /// Status codes 0 and 1; Execute does not read them.
        /// </summary>
        private enum eCICPackageStatus
        {
            CIC_NEW = 0,
            CIC_COMPLETED = 1
        }

        #endregion
    }
}
