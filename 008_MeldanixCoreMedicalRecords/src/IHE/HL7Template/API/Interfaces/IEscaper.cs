namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces
{
	/// <summary>
	/// Escapes one value before it is written into an HL7 message.
	/// </summary>
	public interface IEscaper
	{
		string EscapeValue(string value);
	}
}
