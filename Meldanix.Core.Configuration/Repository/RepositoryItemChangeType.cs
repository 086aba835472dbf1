/*
 * Internal enum telling whether a repository item was created or modified.
 */
using Meldanix.Core.Configuration.ChangeTracking;

namespace Meldanix.Core.Configuration.Repository
{
	#region Enums

	internal enum RepositoryItemChangeType
	{
		Created,
		Modified,
	}

	#endregion
}
