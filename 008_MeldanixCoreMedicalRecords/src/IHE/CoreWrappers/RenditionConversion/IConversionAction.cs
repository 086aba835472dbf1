namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.RenditionConversion
{
	/// <summary>
	/// Callback that receives a conversion result.
	/// </summary>
	public interface IConversionAction
	{
		void OnResult(IConversionResult result);
	}
}
