/*
 * Default factory that builds a new TemporaryCacheDataAccess for the given data source on every
 * call.
 */
namespace Meldanix.Core.Data
{
	internal class TemporaryCacheDataAccessFactory : ITemporaryCacheDataAccessFactory
	{
		public ITemporaryCacheDataAccess Create(string dataSource)
		{
			return new TemporaryCacheDataAccess(dataSource);
		}
	}
}
