using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	/// <summary>
	/// Turns core document deficiencies into analyst deficiencies, resolving physicians through the
	/// given ID map.
	/// </summary>
	internal interface ICoreDeficiencyToDeficiencyPopAnalystDeficiencyAdapter
	{
		IEnumerable<DeficiencyPopAnalystDeficiency> ToDeficiencyPopAnalystDeficiencies(
			IEnumerable<DocumentDeficiency> coreDeficiencies,
			IReadOnlyDictionary<long, Physician> physiciansByPhysicianID);
	}
}
