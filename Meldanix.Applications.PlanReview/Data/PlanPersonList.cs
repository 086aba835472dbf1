/*
 * Typed PlanPerson collection that PlanPerson.Insert takes to add many persons at once.
 */
using Meldanix.Data.Legacy;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.PlanReview.Data
{
	/// <summary>
	/// Declares no members; all list behavior comes from DataObjectList.
	/// </summary>
	[ElementClass(ElementSerialization.Shared)]
	public class PlanPersonList : DataObjectList<PlanPerson>
	{
	}
}
