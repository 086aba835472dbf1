/*
 * Handles the single EVMUrl command, which stores an environment URL for change control. It is
 * registered only as a command handler, with no repository item attribute, so the base receives
 * null. Callers must hold the ChangeControlEnvironmentManagement privilege. ExecuteCommand then
 * reads the evmUrl property and writes it through a ChangeControlDataAccess opened on the
 * session's data source, not through the context's repository data access.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using System;
using System.Threading;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Configuration.Repository.Items {
	[RepositoryCommand(RepositoryCommandType.EVMUrl)]
	internal class ChangeControlHandler: RepositoryItemBase {
		public ChangeControlHandler() : base(null) {
		}
		public override bool ValidateLicensesAndPrivileges(Session session,
															RepositoryCommandType commandType,
															RepositoryCommandData commandData,
															bool throwException) {
			var result = session.HasPermission(ClientPrivilege.ChangeControlEnvironmentManagement);
			if (!result & throwException) { throw new System.ArgumentException("Permissions for the management of environment values are required to update it's settings"); }
			return result;
		}

		public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
															RepositoryCommandType command,
															SaveContext context,
															ServerRepositoryCommandData commandData,
															CancellationToken cancellation,
															IProgress<RepositoryProgressInfo> progress) {
			// A missing property yields an empty string, which is written as it is.
			var url = commandData.GetProperty("evmUrl", string.Empty);
			var dataAccess = new ChangeControlDataAccess(context.Session.DataSourceName);
			dataAccess.SetEvmUrl(url);
			return ExecuteCommandResults.None;
		}
	}
}
