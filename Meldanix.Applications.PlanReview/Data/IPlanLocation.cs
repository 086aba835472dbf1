/*
 * Defines a location contract with a readable and writable long ID that can produce an Element.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Applications.PlanReview.Data
{
	public interface IPlanLocation
	{
		#region Public Methods

		Element CreateElement();

		#endregion

		#region Public Properties

		long ID { get; set; }

		#endregion
	}
}
