namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces
{
	/// <summary>
	/// Repository-side field settings.
	/// </summary>
	public interface IRepositoryField : IFieldValueRelationship, IHE.Interfaces.ICardinality, IFieldData
	{
		bool RepositoryFieldDisabled { get; }
		bool RepositoryUseKeyword { get; }
		bool SearchUsingStaticValue { get; }
	}
}
