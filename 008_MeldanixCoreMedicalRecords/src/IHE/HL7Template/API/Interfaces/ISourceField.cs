namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces
{
	/// <summary>
	/// Source-side field settings; ValueRequiredToBuild marks a field that must have a value.
	/// </summary>
	public interface ISourceField : IFieldValueRelationship, IHE.Interfaces.ICardinality, IFieldData
	{
		bool SourceFieldDisabled { get; }
		bool SourceUseKeyword { get; }
		bool SourceUseStaticValue { get; }
		bool ValueRequiredToBuild { get; }
	}
}
