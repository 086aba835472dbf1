using Meldanix.WorkView.Internal;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Solutions
{
	/// <summary>
	/// Convertors for moving from Work View 3.X -> comparable Work View 2.X objects to aid in the
	/// transition between classes used in Application Studio (2.X) and Client (3.X).
	/// </summary>
	public interface IV3ViewItemFactory
	{
		/// <summary>
		/// The full component list is passed in with the component, so related components can be
		/// resolved from it.
		/// </summary>
		IViewItem GetViewItemForV3Component(
			string dataSourceName,
			IV3Component dbComponent,
			IEnumerable<IV3Component> dbComponentList,
			long templatedComponentID);
	}
}
