/*
 * Handles a single repository command that stores a configuration URL for the session's data
 * source. Before that, it checks that the caller holds the ConfigureSystem privilege.
 */
using System;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Types;

namespace Meldanix.Core.Configuration.Repository.Items
{
	[RepositoryCommand(RepositoryCommandType.SetOnBaseConfiguration)]
    internal class OnBaseConfigurationHandler : RepositoryItemBase
	{
		/// <summary>
		/// The class carries only a command attribute and no item attribute, so there is no
		/// attribute to pass to the base constructor.
		/// </summary>
		public OnBaseConfigurationHandler() : base(null)
		{
		}

		public override bool ValidateLicensesAndPrivileges(Session session, Common.Core.Configuration.Repository.RepositoryCommandType commandType,
			RepositoryCommandData commandData, bool throwException)
		{
			var hasRequiredPermissions = session.HasPermission(ClientPrivilege.ConfigureSystem);
			if (!hasRequiredPermissions && throwException)
			{
				throw new ArgumentException("Permissions for OnBase Configuration is required to update it's settings");
			}

			return hasRequiredPermissions;
		}

		public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, System.Threading.CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			// A missing obConfigUrl property yields an empty string, which is stored as it is. The
			// value is not checked before SetConfigUrl.
			var obConfigUrl = commandData.GetProperty("obConfigUrl", String.Empty);
			var obConfigurationDataAccess = new OnBaseConfigurationDataAccess(context.Session.DataSourceName);
			obConfigurationDataAccess.SetConfigUrl(obConfigUrl);
			return ExecuteCommandResults.None;
		}
	}
}
