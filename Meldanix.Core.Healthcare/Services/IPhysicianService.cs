/*
 * Finds the physician linked to a user ID in a data source.
 */
namespace Meldanix.Core.Healthcare.Services
{
	public interface IPhysicianService
	{
		Physician GetPhysicianByUserID(string dataSourceName, long userID);
	}
}
