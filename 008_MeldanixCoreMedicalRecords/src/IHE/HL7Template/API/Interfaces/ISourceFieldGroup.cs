using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces
{
	/// <summary>
	/// Source fields in a template group, along with the required subset.
	/// </summary>
	public interface ISourceFieldGroup : IHE.Interfaces.IFieldGroup
	{
		IEnumerable<ISourceField> GroupItems { get; }
		IEnumerable<ISourceField> RequiredItems { get; }
	}
}
