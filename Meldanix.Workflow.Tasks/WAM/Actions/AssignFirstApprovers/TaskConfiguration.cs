/*
 * Holds the settings of an action that assigns first approvers: where approvers come from, whether
 * only prompted users are used, a list of approver IDs, and one approval process or all of them.
 * The conversion methods map these properties to and from a key-value task configuration, and
 * reading goes through the property setters. Each approver entry keeps both its number and its own
 * ID type. The process is written either as the all marker or with the approval-process type.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Tasks.WAM.Actions.AssignFirstApprovers
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Pairs an item number with its ID type; the constructor is internal, so code outside this
        /// assembly cannot create instances.
        /// </summary>
        public class ApproverID
        {
            internal ApproverID(long id, IDType idtype)
            {
                Guard.DoNotVerify(id);
                ID = id;
                IDType = idtype;
            }

            public long ID { get; private set; }

            public IDType IDType { get; private set; }
        }

        internal static class TaskConfigurationConstants
        {
            public const string ApproverType = "ApproverType";
            public const string PromptUsersOnly = "PromptUsersOnly";
            public const string Approvers = "Approvers";
            public const string ProcessID = "ProcessID";
        }

        private ApproverSourceType _approverSourceType;
        private bool _promptUsersOnly;
        private IEnumerable<ApproverID> _approverIDs;
        private long _approvalProcessID;
        private bool _isAllApprovalProcessID;

        public ApproverSourceType ApproverSourceType
        {
            get => _approverSourceType;
            set => SetField(ref _approverSourceType, value);
        }
        public bool PromptUsersOnly
        {
            get => _promptUsersOnly;
            set => SetField(ref _promptUsersOnly, value);
        }
        public IEnumerable<ApproverID> ApproverIDs
        {
            get => _approverIDs;
            set => SetField(ref _approverIDs, value);
        }
        public long ApprovalProcessID
        {
            get => _approvalProcessID;
            set => SetField(ref _approvalProcessID, value);
        }
        public bool IsAllApprovalProcessID
        {
            get => _isAllApprovalProcessID;
            set => SetField(ref _isAllApprovalProcessID, value);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The cast to ApproverSourceType does not check that the number is a defined member.
            if (configuration.TryGetValue(TaskConfigurationConstants.ApproverType, out long approverType))
            {
                ApproverSourceType = (ApproverSourceType)approverType;
            }
            if (configuration.TryGetValue(TaskConfigurationConstants.PromptUsersOnly, out bool promptUsersOnly))
            {
                PromptUsersOnly = promptUsersOnly;
            }
            // The list is rebuilt on every read and assigned even when the key is missing or null.
            // After loading, ApproverIDs is never null and any earlier entries are discarded.
            var approverIds = new List<ApproverID>();
            if (configuration.TryGetValue(TaskConfigurationConstants.Approvers, out IItemID[] approvers) && approvers != null)
            {
                foreach (var approverID in approvers)
                {
                    approverIds.Add(new ApproverID(approverID.ID, approverID.IDType));
                }
            }
            ApproverIDs = approverIds;
            if (configuration.TryGetValue(TaskConfigurationConstants.ProcessID, out IItemID processId) && processId != null)
            {
                // The all marker sets only the flag, and a specific ID sets only the number.
                // Neither branch clears the other, so a flag that is already true stays true when
                // a specific ID is read.
                if (processId.IsAll)
                {
                    IsAllApprovalProcessID = true;
                }
                else
                {
                    ApprovalProcessID = processId.ID;
                }
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            configuration.Set(TaskConfigurationConstants.ApproverType, (long)ApproverSourceType);
            configuration.Set(TaskConfigurationConstants.PromptUsersOnly, PromptUsersOnly);
            // An empty list writes no Approvers key; reading that back still produces an empty
            // list, so the round trip holds. Each entry becomes an (IDType, ID) pair for the
            // context to build.
            if (ApproverIDs.Any())
            {
                configuration.Set(TaskConfigurationConstants.Approvers, ctx.ItemID.Create(ApproverIDs.Select(o => Tuple.Create(o.IDType, o.ID))));
            }
            // The all flag takes priority over ApprovalProcessID; otherwise the number is written
            // even when it is 0.
            if (IsAllApprovalProcessID)
            {
                configuration.Set(TaskConfigurationConstants.ProcessID, ctx.ItemID.All);
            }
            else
            {
                configuration.Set(TaskConfigurationConstants.ProcessID, ctx.ItemID.Create(IDType.WFApprovalProcess, ApprovalProcessID));
            }
        }
    }
}
