namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Base
{
	/// <summary>
	/// Component base whose subclasses must support reordering their parts and filling missing
	/// positions.
	/// </summary>
	public abstract class MutableComponentBase : ComponentBase
	{
		public MutableComponentBase( Interfaces.IComponentData component )
			: base( component )
		{
		}

		public MutableComponentBase( long fieldId, long componentId, long subcomponentId )
			: base( fieldId, componentId, subcomponentId )
		{
		}

		public abstract void Sort();

		public abstract void FillInGaps();
	}
}
