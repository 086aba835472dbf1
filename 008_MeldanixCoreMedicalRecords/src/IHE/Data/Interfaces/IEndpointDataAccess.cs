namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Reads every endpoint.
	/// </summary>
	public interface IEndpointDataAccess
	{
		System.Collections.Generic.IEnumerable<IHEEndPoint> GetEndpoints();
	}
}
