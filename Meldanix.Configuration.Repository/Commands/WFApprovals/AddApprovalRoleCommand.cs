/*
 * Creates an approval role by name, optionally sourced from a keyword type or from an SQL
 * configuration. Each constructor stores at most one of the two, and ExecuteOverrideAsync picks
 * the matching WFApprovalRole.CreateAsync overload.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Configuration.Repository.Commands.WFApprovals
{
    public class AddApprovalRoleCommand : AddCommandBase<WFApprovalRole>
    {
        private string _name = string.Empty;
        private ItemID _sourceKeywordTypeID = null;
        private ApprovalRoleSQL _sqlConfiguration = null;

        public AddApprovalRoleCommand(string name) : base(RepositoryCommandType.WFApprovalsAddApprovalRole, true)
        {
            _name = name;
        }

        /// <summary>
        /// Chains to the name-only constructor, so the name is stored before the keyword type ID.
        /// </summary>
        public AddApprovalRoleCommand(string name, ItemID sourceKeywordTypeID) : this(name)
        {
            _sourceKeywordTypeID = sourceKeywordTypeID;
        }

        public AddApprovalRoleCommand(string name, ApprovalRoleSQL sqlConfiguration) : this(name)
        {
            _sqlConfiguration = sqlConfiguration;
        }

        protected override Task<WFApprovalRole> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The keyword type ID is tested before the SQL configuration; with neither set, as
            // after the name-only constructor, the plain name overload runs.
            if (_sourceKeywordTypeID != null)
                return WFApprovalRole.CreateAsync(repository, _name, _sourceKeywordTypeID, cancellation);
            else if (_sqlConfiguration != null)
                return WFApprovalRole.CreateAsync(repository, _name, _sqlConfiguration, cancellation);
            else
                return WFApprovalRole.CreateAsync(repository, _name, cancellation);
        }
    }
}
