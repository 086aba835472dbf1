/*
 * Replaces one or more approvers on a work item's current approval level with a user or a role.
 * When the configuration fixes both who is replaced and who replaces them, Execute resolves both
 * through GetApprovers and calls ReplaceCurrentUserAsApprover for each replaced ID. When either
 * side is set to Prompt, Execute instead returns an HTML selection form as a suspended task.
 * Resume then reads the posted "u_"/"r_" values over the configured ones and performs the same
 * replacement loop. Any other resumed task is a container that is resumed against the legacy
 * workflow. The status starts as TaskApplicationFailed and becomes Successful only once a
 * replacement returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.Keywords;
using Meldanix.Providers;
using Meldanix.Workflow;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.ReplaceApprovalUser;
using Meldanix.Workflow.WAM;
using Meldanix.Localization;
using JetBrains.Annotations;

namespace Meldanix.Workflow.Core.Tasks.WAM.Actions.ReplaceApprovalUser
{
	internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
	{
		#region Constructor

		/// <summary>
		/// Every dependency is required, and each Guard check runs before any field is assigned.
		/// </summary>
		public Execution([NotNull] ITaskExecutionUtils taskExecutionUtils,
			[NotNull] IQueueProvider queueProvider,
			[NotNull] IKeywordTypeProvider keywordTypeProvider,
			[NotNull] ICachedUserInfoProvider cachedUserInfoProvider,
			[NotNull] IUserInfoProvider userInfoProvider,
			[NotNull] ILegacyWorkflow legacyWorkflow,
			[NotNull] IHTMLBuilderService htmlBuilderService,
			[NotNull] ITaskExecutionService taskExecutionService)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
			Guard.VerifyArgumentNotNull(keywordTypeProvider, nameof(keywordTypeProvider));
			Guard.VerifyArgumentNotNull(cachedUserInfoProvider, nameof(cachedUserInfoProvider));
			Guard.VerifyArgumentNotNull(userInfoProvider, nameof(userInfoProvider));
			Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));
			Guard.VerifyArgumentNotNull(htmlBuilderService, nameof(htmlBuilderService));
			Guard.VerifyArgumentNotNull(taskExecutionService, nameof(taskExecutionService));

			_taskExecutionUtils = taskExecutionUtils;
			_queueProvider = queueProvider;
			_keywordTypeProvider = keywordTypeProvider;
			_cachedUserInfoProvider = cachedUserInfoProvider;
			_userInfoProvider = userInfoProvider;
			_legacyWorkflow = legacyWorkflow;
			_htmlBuilderService = htmlBuilderService;
			_taskExecutionService = taskExecutionService;
		}

		#endregion

		#region Fields

		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly IQueueProvider _queueProvider;
		private readonly IKeywordTypeProvider _keywordTypeProvider;
		private readonly ICachedUserInfoProvider _cachedUserInfoProvider;
		private readonly IUserInfoProvider _userInfoProvider;
		private readonly ILegacyWorkflow _legacyWorkflow;
		private readonly IHTMLBuilderService _htmlBuilderService;
		private readonly ITaskExecutionService _taskExecutionService;

		#endregion

		#region ExecutionBase<TaskConfiguration,IWorkItem> Members

		public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
		{
			// Validate args
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			// The queue argument is neither checked nor used, because the approval queue below is
			// looked up from configuration.QueueID.
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			// Prepare execution result
			ExecutionResult result = ExecutionResult.None;

			// Get document
			var doc = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

			// Get approval queue
			var approvalQueue = _queueProvider.GetQueue(session.DataSourceName, configuration.QueueID) as IApprovalQueue;
			// The "as" cast makes a queue that exists but is not an approval queue fail the same
			// way as a missing one.
			if (approvalQueue == null)
			{
				throw new TaskTypeConfigurationException("Approval queue not configured or found");
			}

			bool showReplacedApproverUserDialog = (configuration.ReplacedApproverType == TaskConfiguration.ReplacedApproverTypeEnum.Prompt);
			bool showReplacedByUserDialog = (configuration.ApproverType == TaskConfiguration.ApproverTypeEnum.Prompt);

			// Get the replaced approvers and the user that's replacing them
			List<long> replacedApprovers;
			long replaceWithApprovalObject;
			ApprovalUserType userType;

			// The status is set to failed up front, so a run that replaces nothing stays failed.
			// That covers no replacement object, an empty list, or every call returning false.
			args.LastExecutionStatus = LastExecutionStatus.TaskApplicationFailed;

			// The out parameter is overwritten on each loop pass, so only the suspended task from
			// the last replacement call reaches the result.
			ISuspendedTask genSuspTask = null;

			// Neither side is prompted, so everything comes from the configuration and no dialog
			// is needed.
			if (showReplacedApproverUserDialog == false && showReplacedByUserDialog == false)
			{
				GetApprovers(session, configuration, args, doc, out replacedApprovers, out replaceWithApprovalObject, out userType);

				// Ensure replacing approver is set.  It may not be in some cases (e.g. replacing an approver in a role).
				if (replaceWithApprovalObject > 0L)
				{
					// The list can hold the same user twice, for example when two keywords name
					// the same user, and each entry is sent to ReplaceCurrentUserAsApprover.
					foreach (var oldApproverID in replacedApprovers)
					{
						// Non-positive IDs are skipped because ReplaceCurrentUserAsApprover guards
						// against zero IDs.
						if (oldApproverID > 0L)
						{
							if (ReplaceCurrentUserAsApprover(session, approvalQueue, args, item, oldApproverID, userType, replaceWithApprovalObject, out genSuspTask))
							{
								// If any are replaced, we need to update this
								args.LastExecutionStatus = LastExecutionStatus.Successful;
							}
						}
					}
				}
			}
			else
			{
				// If the client cannot handle this suspended task type, nothing is replaced and
				// ExecutionResult.None is returned with the failed status.
				if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.PrepareData_Generic))
				{
					// This returns at once: the replacement happens in Resume after the form is
					// posted back.
					return GenerateSuspendedTask(session, approvalQueue.ApprovalProcess, item, showReplacedApproverUserDialog, showReplacedByUserDialog, configuration.PromptUserOnly);
				}
			}

			if (genSuspTask != null)
			{
				result = new ExecutionResult(new SuspendedTaskContainer(genSuspTask));
			}

			return result;
		}

		/// <summary>
		/// A DisplayHTMLSuspendedTask is the selection form built by GenerateSuspendedTask. Any
		/// other resumed task is treated as a SuspendedTaskContainer produced by a ReplaceApprover
		/// call.
		/// </summary>
		public override ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask genResumedTask)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			Guard.VerifyArgumentNotNull(genResumedTask, nameof(genResumedTask));

			// Prepare execution result
			ExecutionResult result = ExecutionResult.None;

			// Get document
			var doc = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

			if (genResumedTask is DisplayHTMLSuspendedTask)
			{
				var postData = ((DisplayHTMLSuspendedTask)genResumedTask).PostData;

				args.LastExecutionStatus = LastExecutionStatus.TaskApplicationFailed;

				// Aborting the dialog stops the whole run with BreakAll and leaves the status as
				// failed.
				if (postData.GetFormResult() == PostData.FormResult.Abort)
				{
					args.WorkflowTrace.Write("Task aborted");
					result = ExecutionResult.BreakAll;
				}
				else
				{
					// Get the replaced approvers and the user that's replacing them
					List<long> replacedApprovers;
					long replaceWithApprovalObject;
					ApprovalUserType userType;
					// The configured values are loaded first, and the posted values below only
					// override the replacement or add to the replaced list. A Prompt setting
					// matches no case in GetApprovers, so that side keeps its defaults: an empty
					// list, or 0 as a User.
					GetApprovers(session, configuration, args, doc, out replacedApprovers, out replaceWithApprovalObject, out userType);

					// See if we got a value from the dialog
					if (postData.ContainsName("User"))
					{
						var approver = Convert.ToString(postData.GetFirstValue("User"));
						// Any value not starting with "u_" counts as a role, and the first two
						// characters are always dropped. For example, "u_42" gives User 42 and
						// "r_7" gives Role 7.
						userType = approver.StartsWith("u_") ? ApprovalUserType.User : ApprovalUserType.Role;
						replaceWithApprovalObject = Convert.ToInt64(approver.Substring(2));
					}

					if (postData.ContainsName("ReplacedUser"))
					{
						// For example, a posted "u_15" adds ID 15 to whatever replaced approvers
						// the configuration already produced.
						long replacedUserID = Convert.ToInt64(Convert.ToString(postData.GetFirstValue("ReplacedUser")).Substring(2));
						replacedApprovers.Add(replacedUserID);
					}

					// Get approval queue
					var approvalQueue = _queueProvider.GetQueue(session.DataSourceName, configuration.QueueID) as IApprovalQueue;
					if (approvalQueue == null)
					{
						throw new TaskTypeConfigurationException("Approval queue not configured or found");
					}

					// Ensure replacing approver is set.  It may not be in some cases (e.g. replacing an approver in a role).
					ISuspendedTask suspTask = null;
					if (replaceWithApprovalObject > 0L)
					{
						foreach (var oldApproverID in replacedApprovers)
						{
							if (oldApproverID > 0L)
							{
								if (ReplaceCurrentUserAsApprover(session, approvalQueue, args, item, oldApproverID, userType, replaceWithApprovalObject, out suspTask))
								{
									// If any are replaced, we need to update this
									args.LastExecutionStatus = LastExecutionStatus.Successful;
								}
							}
						}
					}

					// As in Execute, only the last replacement call's suspended task is kept.
					if (suspTask != null)
					{
						result = new ExecutionResult(new SuspendedTaskContainer(suspTask));
					}
				}
			}
			else
			{
				// The direct cast throws InvalidCastException if the resumed task is neither a
				// DisplayHTMLSuspendedTask nor a container.
				var resSuspTask = (SuspendedTaskContainer)genResumedTask;
				// A null return means the chain of suspended tasks is finished, so the result
				// stays None.
				ISuspendedTask nextSuspTask = resSuspTask.Resume(_legacyWorkflow);
				if (nextSuspTask != null)
				{
					result = new ExecutionResult(new SuspendedTaskContainer(nextSuspTask));
				}
			}

			return result;
		}

		#endregion

		#region Private methods
		/// <summary>
		/// The out values start as an empty list, 0 and User. Any configuration type not matched by
		/// a case below, such as Prompt, leaves them at these defaults.
		/// </summary>
		private void GetApprovers(ISession session, TaskConfiguration configuration, ITaskExecutionArgs args, IDocument document,
			out List<long> replacedApprovers, out long replaceWithApprovalObject, out ApprovalUserType userType)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			Guard.VerifyArgumentNotNull(document, nameof(document));

			// Initialize
			replacedApprovers = new List<long>();
			replaceWithApprovalObject = 0L;
			userType = ApprovalUserType.User;

			// Initialize replaced approvers
			switch (configuration.ReplacedApproverType)
			{
				case TaskConfiguration.ReplacedApproverTypeEnum.Script:
					// In this case the replaced approver is the user running the session.
					replacedApprovers.Add(session.User.ID);
					break;
				case TaskConfiguration.ReplacedApproverTypeEnum.Keyword:
					if (configuration.KeywordTypeID == 0L)
					{
						throw new TaskTypeConfigurationException("Keyword type not configured");
					}

					var kwType = _keywordTypeProvider.GetKeywordType(session.DataSourceName, configuration.KeywordTypeID);
					// Each keyword value may be a user ID or a name. Blank values are skipped, and
					// so are values that match no user, without any trace.
					foreach (IKeyword kw in document.GetKeywordsOfType(kwType))
					{
						string keywordUserValue = Convert.ToString(kw.RawValue);

						// Ensure user was not left blank
						if (!string.IsNullOrWhiteSpace(keywordUserValue))
						{
							long? userID = this.GetUserInfoForIDOrName(session, keywordUserValue);

							if (userID != null)
								replacedApprovers.Add(userID.Value);
						}
					}
					break;
				case TaskConfiguration.ReplacedApproverTypeEnum.Property:
					{
						if (string.IsNullOrWhiteSpace(configuration.ReplacedPropertyName))
						{
							throw new TaskTypeConfigurationException("Property name not configured");
						}

						var propBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, (IWorkItem)document, args);

						// The return value is ignored, and only a null array marks the entry as
						// missing.
						propBag.TryGetPropertyValueAsArray(configuration.ReplacedPropertyName, out Array values);
						if (values == null)
						{
							args.WorkflowTrace.Write("Workflow property bag does not contain entry '" + configuration.ReplacedPropertyName);

							// The break leaves the switch, so the replaced list stays empty and
							// only a trace line records why.
							break;
						}
						else
						{
							foreach (var val in values)
							{
								string userValue = Convert.ToString(val);

								// Ensure user was not left blank
								if (!string.IsNullOrWhiteSpace(userValue))
								{
									long? userID = this.GetUserInfoForIDOrName(session, userValue);

									if (userID != null)
										replacedApprovers.Add(userID.Value);
								}
							}
						}
						break;
					}
			}

			// Initialize approver to replace with
			switch (configuration.ApproverType)
			{
				case TaskConfiguration.ApproverTypeEnum.User:
					userType = ApprovalUserType.User;
					// A zero ID counts as not configured, matching the zero guard in
					// ReplaceCurrentUserAsApprover.
					if (configuration.UserID == 0L)
					{
						throw new TaskTypeConfigurationException("User not configured");
					}
					replaceWithApprovalObject = configuration.UserID;
					break;
				case TaskConfiguration.ApproverTypeEnum.Role:
					userType = ApprovalUserType.Role;
					if (configuration.RoleID == 0L)
					{
						throw new TaskTypeConfigurationException("Role not configured");
					}
					replaceWithApprovalObject = configuration.RoleID;
					break;
			}
		}

		/// <summary>
		/// Three lookups must succeed before the replacement is delegated, and each one throws with
		/// a descriptive message: the user account, the work item's approval record, and the user's
		/// entry on the current level. The bool returned by ReplaceApprover decides whether the
		/// caller marks the run Successful.
		/// </summary>
		private bool ReplaceCurrentUserAsApprover(ISession session, IApprovalQueue queue, ITaskExecutionArgs args, IWorkItem item,
			long replacedApproverID, ApprovalUserType approverType, long approverID, out ISuspendedTask suspTask)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(queue, nameof(queue));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotZero(replacedApproverID, nameof(replacedApproverID));
			Guard.VerifyArgumentNotZero(approverID, nameof(approverID));

			var replacedApprover = _userInfoProvider.GetUserInfo(session, replacedApproverID);
			if (replacedApprover == null)
			{
				throw new Exception($"System does not have a user account with ID of '{replacedApproverID}'");
			}

			var _legacyEx = queue.ApprovalProcess.GetWorkItemApproval(item);
			if (_legacyEx == null)
			{
				throw new Exception($"Work Item {item.IdentificationStringShort} not found in Approval Process {queue.ApprovalProcess}");
			}

			// Only an approver on the level the item currently sits at can be replaced.
			var approver = _legacyEx.GetUserWorkItemApproverOnCurrentLevel(replacedApproverID);
			if (approver == null)
			{
				throw new Exception($"User {replacedApprover.ID} '{replacedApprover.DisplayName}' is not an approver in Approval Process {queue.ApprovalProcess} level {_legacyEx.ApprovalLevel} for Work Item {item.IdentificationStringShort}");
			}

			// The replaced approver's MustApprove flag is passed along with the new approver.
			return _legacyEx.ReplaceApprover(session, (IQueue)queue, args.AllowedSuspendedTaskTypes, args.ScopedPropertyBag, replacedApproverID,
				approverType, approverID, approver.MustApprove, out suspTask);
		}

		/// <summary>
		/// The option values use "u_{ID}" for users and "r_{ID}" for roles, which are the prefixes
		/// Resume parses. A list stays null when its side is not prompted and is passed to the form
		/// builder as null. Both lists are sorted by display text.
		/// </summary>
		private ExecutionResult GenerateSuspendedTask(ISession session, IApprovalProcess process, IWorkItem item, bool showReplacedApprover, bool showReplaceWith, bool promptUserOnly)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(process, nameof(process));
			Guard.VerifyArgumentNotNull(item, nameof(item));

			string instructions = Strings.GetString("STR_RC_PLEASESELECTAPPRUSER_TOREPLYOU");

			// This single user list feeds both dropdowns.
			IEnumerable<IUserInfo> allUsers = process.GetAllUsers(session, string.Empty);

			// Initialize replaced approvers
			List<Tuple<string, string>> replaceTargetApprovers = null;
			if (showReplacedApprover)
			{
				replaceTargetApprovers = new List<Tuple<string, string>>();
				foreach (IUserInfo user in allUsers)
				{
					replaceTargetApprovers.Add(new Tuple<string, string>(user.DisplayName, $"u_{user.ID}"));
				}
			}

			// Initialize target approver
			List<Tuple<string, string>> userAndRoleApprovers = null;
			if (showReplaceWith)
			{
				userAndRoleApprovers = new List<Tuple<string, string>>();

				// First, users
				foreach (IUserInfo user in allUsers)
				{
					userAndRoleApprovers.Add(new Tuple<string, string>(user.DisplayName, $"u_{user.ID}"));
				}

				// Then, roles
				// Only do this if we're allowed to replace with roles
				if (!promptUserOnly)
				{
					// Roles are added only when the configuration allows replacing with a role.
					// Their "r_" values make Resume choose ApprovalUserType.Role.
					foreach (var role in process.GetApprovalRoles(string.Empty))
					{
						userAndRoleApprovers.Add(new Tuple<string, string>(role.Name, $"r_{role.ID}"));
					}
				}
			}

			// Generate the form
			var replaceDialogContents = _htmlBuilderService.CreateApproverSelectionForm(
				session,
				instructions,
				Strings.GetString("STR_OS_REPLACE_WITH"),
				userAndRoleApprovers?.OrderBy(o => o.Item1),
				Strings.GetString("STR_OS_REPLACED_APPROVER"),
				replaceTargetApprovers?.OrderBy(o => o.Item1)
			);

			// The form becomes a suspended task tied to this item, and Resume receives it back
			// with the posted data.
			return new ExecutionResult(new DisplayHTMLSuspendedTask(item) { HTML = replaceDialogContents });
		}

		/// <summary>
		/// The value is looked up as a name first and then, if it parses as a long, as an ID. For
		/// example, "1024" resolves by ID 1024 only when no user is found under the string "1024".
		/// Null means neither lookup matched.
		/// </summary>
		private long? GetUserInfoForIDOrName(ISession session, string userIdOrName)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(userIdOrName, nameof(userIdOrName));
			long? userID = null;

			var userInfo = _cachedUserInfoProvider.GetUserInfo(session.DataSourceName, userIdOrName);

			if (userInfo == null)
			{
				if (long.TryParse(Convert.ToString(userIdOrName), out long intUserIdOrName))
				{
					userInfo = _cachedUserInfoProvider.GetUserInfo(session.DataSourceName, intUserIdOrName);
				}
			}

			if (userInfo != null)
			{
				userID = userInfo.ID;
			}

			return userID;
		}

		#endregion

	}
}
