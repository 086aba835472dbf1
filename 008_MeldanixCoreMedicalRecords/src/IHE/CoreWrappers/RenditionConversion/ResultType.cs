using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.RenditionConversion
{
	/// <summary>
	/// Backed by long; Unknown is zero and the others follow as 1, 2 and 3.
	/// </summary>
	public enum ResultType : long
	{
		Unknown = 0,
		Failure,
		Successful,
		NotAnImage
	}
}
