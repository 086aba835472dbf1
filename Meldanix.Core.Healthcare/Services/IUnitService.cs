/*
 * Returns the unit list for a given data source name.
 */
namespace Meldanix.Core.Healthcare.Services
{
	public interface IUnitService
	{
		UnitList GetUnits(string dataSourceName);
	}
}
