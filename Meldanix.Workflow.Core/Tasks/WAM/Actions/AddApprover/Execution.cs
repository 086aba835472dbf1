/*
 * Adds an approver to the work item's existing place in a configured approval process. The
 * approver comes from one of three sources: a fixed user, a fixed role, or a person chosen at run
 * time. For the prompt source, Execute returns a suspended HTML task listing the choices and
 * pauses. Resume then reads the posted choice, checks it against a freshly rebuilt choice list,
 * and adds that user or role. Both paths first resolve the approval process from the
 * configuration. Both start with LastExecutionStatus set to Failed and raise it to Succeeded only
 * when the add reports success.
 */
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.AddApprover;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Core.Tasks.WAM.Actions.AddApprover
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IHTMLBuilderService _htmlBuilder;
        private readonly IApprovalProcessProvider _approvalProcessProvider;

        /// <summary>
        /// All three dependencies are required; a null one is rejected through Guard before any
        /// field is set.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IHTMLBuilderService htmlBuilder, IApprovalProcessProvider approvalProcessProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(htmlBuilder, "htmlBuilder");
            Guard.VerifyArgumentNotNull(approvalProcessProvider, "approvalProcessProvider");

            _taskExecutionUtils = taskExecutionUtils;
            _htmlBuilder = htmlBuilder;
            _approvalProcessProvider = approvalProcessProvider;
        }


        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            // The queue may be null; it is passed unchanged to AddApprover as the approval queue.
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            // The process is resolved before the source is inspected, so a missing or unknown
            // process ID throws even when nothing would be added.
            IApprovalProcess process = GetApprovalProcess(session, configuration);

            // Failed is the default outcome; each branch below only upgrades it to Succeeded when
            // an add returns true.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            switch (configuration.ApproverSourceType)
            {
                case ApproverSourceType.Prompt:
                    // When the client cannot show this dialog type, control falls to break: no
                    // approver is added, status stays Failed and ExecutionResult.None is returned.
                    if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.HTML_MAX_DIALOG_503_2425))
                    {
                        return GenerateSuspendedTask(session, process, item, configuration.PromptUserOnly);
                    }
                    break;

                case ApproverSourceType.User:
                    // A UserID of zero means the user was never configured, so this is treated as
                    // a configuration error rather than a failed add.
                    if (configuration.UserID == 0)
                    {
                        throw new TaskTypeConfigurationException("User not configured");
                    }
                    if (AddApprovalUser(session, queue, process, item, configuration.UserID))
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Succeeded;
                    }
                    break;

                case ApproverSourceType.Role:
                    if (configuration.RoleID == 0)
                    {
                        throw new TaskTypeConfigurationException("Role not configured");
                    }
                    if (AddApprovalUsersInRole(session, queue, process, item, configuration.RoleID))
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Succeeded;
                    }
                    break;
            }

            return ExecutionResult.None;
        }

        /// <summary>
        /// Continues a prompt started by GenerateSuspendedTask, using the form data posted back
        /// from the approver selection dialog.
        /// </summary>
        public override ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(resumedTask, "resumedTask");

            var result = ExecutionResult.None;

            // The cast requires the resumed task to be a DisplayHTMLSuspendedTask; any other task
            // type raises InvalidCastException.
            PostData postData = ((DisplayHTMLSuspendedTask)resumedTask).PostData;

            args.LastExecutionStatus = LastExecutionStatus.Failed;

            // A negative form result (the dialog was declined) stops the workflow with BreakAll
            // and leaves status Failed.
            if (postData.GetFormResult() == PostData.FormResult.Negative)
            {
                args.WorkflowTrace.Write("Task aborted");
                result = ExecutionResult.BreakAll;
            }
            else if (postData.ContainsName("User"))
            {
                // The process is resolved again from the configuration; nothing but the HTML was
                // kept on the suspended task.
                IApprovalProcess process = GetApprovalProcess(session, configuration);

                string userValue = Convert.ToString(postData.GetFirstValue("User"));

                // The choice list is rebuilt with the same PromptUserOnly flag and compared
                // ordinally, so a value that was not offered is logged and rejected with status
                // Failed. For example, "r_7" is rejected when PromptUserOnly is true.
                if (!GetApproverChoices(session, process, configuration.PromptUserOnly).Any(o => string.Equals(o.Item2, userValue, StringComparison.Ordinal)))
                {
                    args.WorkflowTrace.Write("Selected approver " + userValue + " is not one of the available choices");
                    return result;
                }

                // The prefix picks the approver kind. "u_42" gives User, and any other value gives
                // Role; the check above admits only "u_" and "r_" values.
                ApprovalUserType userType = userValue.StartsWith("u_") ? ApprovalUserType.User : ApprovalUserType.Role;

                // Dropping the two-character prefix leaves the numeric ID: "u_42" becomes 42 and
                // "r_7" becomes 7.
                long userID = Convert.ToInt64(userValue.Substring(2));

                switch (userType)
                {
                    case ApprovalUserType.User:
                        if (AddApprovalUser(session, queue, process, item, userID))
                        {
                            args.LastExecutionStatus = LastExecutionStatus.Succeeded;
                        }
                        break;

                    case ApprovalUserType.Role:
                        if (AddApprovalUsersInRole(session, queue, process, item, userID))
                        {
                            args.LastExecutionStatus = LastExecutionStatus.Succeeded;
                        }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Zero means no process is configured, and a null from the provider means the ID is
        /// unknown; both throw TaskTypeConfigurationException.
        /// </summary>
        private IApprovalProcess GetApprovalProcess(ISession session, TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            if (configuration.ApprovalProcessID == 0)
            {
                throw new TaskTypeConfigurationException("Approval Process not configured");
            }

            IApprovalProcess result = _approvalProcessProvider.GetApprovalProcess(session.DataSourceName, configuration.ApprovalProcessID);

            if (result == null)
            {
                throw new TaskTypeConfigurationException("Approval Process not found");
            }

            return result;
        }

        /// <summary>
        /// The item must already have an approval record in the process. Otherwise a plain
        /// Exception naming the item and the process is thrown. The bool from AddApprover becomes
        /// the task's success.
        /// </summary>
        private bool AddApprovalUser(ISession session, IQueue approvalQueue, IApprovalProcess process, IWorkItem item, long userID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(approvalQueue);
            Guard.VerifyArgumentNotNull(process, "process");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");

            IWorkItemApproval workItemApproval = process.GetWorkItemApproval(item);

            if (workItemApproval == null)
            {
                throw new Exception("Work Item " + item.IdentificationStringShort + " not found in Approval Process " + process.ToString());
            }

            return workItemApproval.AddApprover(session, approvalQueue, ApprovalUserType.User, userID, true);
        }

        /// <summary>
        /// Same as AddApprovalUser, but the ID is passed as a role, so the role is added rather
        /// than a single user.
        /// </summary>
        private bool AddApprovalUsersInRole(ISession session, IQueue approvalQueue, IApprovalProcess process, IWorkItem item, long roleID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(approvalQueue);
            Guard.VerifyArgumentNotNull(process, "process");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentGreaterThanZero(roleID, "roleID");

            IWorkItemApproval workItemApproval = process.GetWorkItemApproval(item);

            if (workItemApproval == null)
            {
                throw new Exception("Work Item " + item.IdentificationStringShort + " not found in Approval Process " + process.ToString());
            }

            return workItemApproval.AddApprover(session, approvalQueue, ApprovalUserType.Role, roleID, true);
        }

        /// <summary>
        /// Renders the selection form into a DisplayHTMLSuspendedTask. Returning it in the
        /// ExecutionResult pauses the workflow until Resume receives the posted choice.
        /// </summary>
        private ExecutionResult GenerateSuspendedTask(ISession session, IApprovalProcess process, IWorkItem item, bool promptUserOnly)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(process, "process");
            Guard.VerifyArgumentNotNull(item, "item");

            string suspensionText = Strings.GetString("STR_RC_PLEASESELECTAPPRUSER_ASSGN");

            List<Tuple<string, string>> approverByTypeAndName = GetApproverChoices(session, process, promptUserOnly);

            // Choices are ordered by display name. Their second element is the value Resume later
            // expects under the name "User".
            string html =
                _htmlBuilder.CreateApproverSelectionForm(
                    session,
                    suspensionText,
                    string.Empty,
                    approverByTypeAndName.OrderBy(o => o.Item1),
                    string.Empty,
                    null);

            var suspendedTask = new DisplayHTMLSuspendedTask(item)
            {
                HTML = html
            };

            var result = new ExecutionResult(suspendedTask);

            return result;
        }

        /// <summary>
        /// Builds (display name, value) pairs in which the value is "u_" plus a user ID or "r_"
        /// plus a role ID. The form and Resume's validation both call this, so they see the same
        /// list. Users come from the process with an empty filter; roles are added only when
        /// promptUserOnly is false.
        /// </summary>
        private List<Tuple<string, string>> GetApproverChoices(ISession session, IApprovalProcess process, bool promptUserOnly)
        {
            var approverByTypeAndName = new List<Tuple<string, string>>();

            foreach (IUserInfo iUserInfo in process.GetAllUsers(session, string.Empty))
            {
                approverByTypeAndName.Add(new Tuple<string, string>(iUserInfo.DisplayName, "u_" + iUserInfo.ID));
            }

            if (!promptUserOnly)
            {
                foreach (IApprovalRole approvalRole in process.GetApprovalRoles(string.Empty))
                {
                    approverByTypeAndName.Add(new Tuple<string, string>(approvalRole.Name, "r_" + approvalRole.ID));
                }
            }

            return approverByTypeAndName;
        }
    }
}
