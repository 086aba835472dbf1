/*
 * Defines the aggregate-save callback kind and a delegate receiving the save context and saved
 * ids.
 */
namespace Meldanix.Core.Configuration.Repository
{
	public enum RepositoryAggregateSaveCallbackType
	{
		LifeCycleConfigVersion
	}

	public delegate void RepositoryAggregateSaveDelegate(SaveContext context, long[] idList);
}
