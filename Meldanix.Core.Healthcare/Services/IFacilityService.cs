/*
 * Returns the facility list for a given data source name.
 */
namespace Meldanix.Core.Healthcare.Services
{
	public interface IFacilityService
	{
		FacilityList GetFacilities(string dataSourceName);
	}
}
