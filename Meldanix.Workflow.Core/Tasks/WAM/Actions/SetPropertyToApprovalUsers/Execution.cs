/*
 * Writes the names of users who hold a configured approval status on a work item into a property
 * bag, as a string array. The approval process comes from configuration.ProcessID, and the item's
 * approval record in that process supplies the users. The configuration chooses between real names
 * and Name values, and also sets the property bag type and property name. A missing process, a
 * blank property name or an item absent from the process each throws; otherwise the method returns
 * ExecutionResult.None.
 */
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.SetPropertyToApprovalUsers;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.Tasks.WAM.Actions.SetPropertyToApprovalUsers
{
    class Execution : WAMExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IApprovalProcessProvider _approvalProcessProvider;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IApprovalProcessProvider approvalProcessProvider) : base()
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(approvalProcessProvider, "approvalProcessProvider");

            _taskExecutionUtils = taskExecutionUtils;
            _approvalProcessProvider = approvalProcessProvider;
        }

        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            ExecutionResult result = ExecutionResult.None;

            IApprovalProcess approvalProcess = _approvalProcessProvider.GetApprovalProcess(session.DataSourceName, configuration.ProcessID);
            if (approvalProcess == null)
            {
                throw new TaskTypeConfigurationException("Approval process is not configured or found");
            }

            if (String.IsNullOrWhiteSpace(configuration.PropertyName))
            {
                throw new TaskTypeConfigurationException("Property name is not configured");
            }

            IWorkItemApproval workItemApproval = approvalProcess.GetWorkItemApproval(item);
            if (workItemApproval == null)
            {
                throw new Exception($"Work Item {item.IdentificationStringShort} not found in Approval Process {approvalProcess.ToString()}");
            }

            // Users are filtered by configuration.Status. When none match, an empty array is still
            // written to the property.
            IEnumerable<IUserInfo> users = workItemApproval.GetApprovalUsersForProcess(configuration.Status);
           
            List<string> userNames = new List<string>();

            foreach (IUserInfo user in users)
            {
                // UseRealName selects RealName over Name for every user alike. The array keeps the
                // order in which GetApprovalUsersForProcess yields the users.
                userNames.Add(configuration.UseRealName ? user.RealName : user.Name);
            }

            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);

            propertyBag.Set(configuration.PropertyName, userNames.ToArray());

            return result;
        }
    }
}
