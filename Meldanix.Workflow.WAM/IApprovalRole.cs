using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// Methods for managing approval roles.
	/// </summary>
	public interface IApprovalRole : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
	{
		/// <summary>
		/// Gets or sets the external configuration SQL object.
		/// </summary>
		/// <value>
		/// The external configuration SQL.
		/// </value>
		IExternalConfigSQL ExternalConfigSQL { get; set; }

		/// <summary>
		/// Gets the source type of this approval role.
		/// </summary>
		/// <value>
		/// The role source type.
		/// </value>
		ApprovalRoleSourceType RoleSource { get; }

		/// <summary>
		/// Gets the users information.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="includeDeletedUsers">if true, include users deleted from the system.</param>
		/// <returns>A collection of <see cref="IUserInfo"/> objects matching what was executed from the SQL/ActiveDirectory for the specified workitem.</returns>
		ICoreObjectList<IUserInfo> GetUsersInfo(ISession session, IWorkItem workItem, bool includeDeletedUsers = false);

		/// <summary>
		/// Tests the database connection by executing the configured SQL using sample values as with the parameters.
		/// </summary>
		ICoreObjectList<IUserInfo> TestSQL(ISession session, Dictionary<ApprovalRoleSQLParam, string> tokenToValues);
	}
}
