/*
 * Asynchronously looks up a binary resource by its resource identifier.
 */
using System.Threading.Tasks;

namespace Meldanix.Core.FHIR.Binary
{
	public interface IBinaryService
	{
		Task<IFHIRBinary> FromResourceId(string resourceId);
	}
}
