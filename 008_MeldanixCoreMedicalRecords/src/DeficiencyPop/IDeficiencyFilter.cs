using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	/// <summary>
	/// One filtering step over a deficiency sequence; the result may hold fewer items.
	/// </summary>
	internal interface IDeficiencyFilter
	{
		IEnumerable<IDeficiencyPopDeficiency> FilterDeficiencies(IEnumerable<IDeficiencyPopDeficiency> deficiencies);
	}
}
