/*
 * Default factory that builds a SystemDataAccess for a named data source.
 */
namespace Meldanix.Core.Data
{
	internal class SystemDataAccessFactory : ISystemDataAccessFactory
	{
		public ISystemDataAccess Create(string dataSourceName)
		{
			return new SystemDataAccess(dataSourceName);
		}
	}
}
