/*
 * Returns the list of admit types for a given data source.
 */
namespace Meldanix.Core.Healthcare.Services
{
	public interface IAdmitTypeService
	{
		AdmitTypeList GetAdmitTypes(string datasource);
	}
}
