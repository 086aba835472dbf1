namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces
{
	/// <summary>
	/// One keyword value and its keyword type.
	/// </summary>
	public interface IKeywordData
	{
		string Value { get; }
		long KeywordTypeID { get; }
	}
}
