using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	/// <summary>
	/// Supplies the set of filters to apply to the deficiency list.
	/// </summary>
	internal interface IDeficiencyFilterProvider
	{
		IEnumerable<IDeficiencyFilter> GetFilters();
	}
}
