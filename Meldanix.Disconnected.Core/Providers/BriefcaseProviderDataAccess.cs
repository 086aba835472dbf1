/*
 * Answers briefcase queries for the disconnected client by passing them to static UpdateEvent and
 * LockoutModule checks. The data context goes to the base class, and these methods do not read it.
 */
using Meldanix.Common.Core.Data.Briefcase;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Providers
{
	internal sealed class BriefcaseProviderDataAccess : BaseDataAccess, IBriefcaseProviderDataAccess
	{
		internal BriefcaseProviderDataAccess(OnBaseDataContext context)
			: base(context)
		{
		}

		#region IBriefcaseProviderDataAccess Members

		public bool HasDocumentBeenModified(long id)
		{
			return UpdateEvent.HasDocumentBeenModifiedOffline(id);
		}

		public bool IsFoliosLockedOut()
		{
			return LockoutModule.IsFolioLockedOut();
		}

		#endregion
	}
}
