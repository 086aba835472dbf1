
/*
 * Contract that fetches one placeholder value as a string, from a numeric ID and a guid string.
 */
namespace Meldanix.Unity.DocumentComposition.Services
{
	internal interface IRuntimeServicesServiceAccess
	{
		string GetPlaceholderValue(long id, string guid);
	}
}
