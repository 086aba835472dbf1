/*
 * Declares the lookup of one placeholder's value by its ID and a GUID.
 */
namespace Meldanix.Unity.DocumentComposition.Services.MeldanixServices
{
	internal interface IRuntimeServicesServiceAccess
	{
		string GetPlaceholderValue(long id, string guid);
	}
}
