using Meldanix.Unity;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Provides the base Object functionality for a filter that has been executed.
	/// </summary>
	public sealed class FilterQueryBaseObject : ReadOnlyObject
	{
		/// <summary>
		/// A read-only object returned by an executed filter. It only forwards construction to
		/// ReadOnlyObject.
		/// </summary>
		internal FilterQueryBaseObject(Meldanix.Unity.Application app)
			: base(app)
		{
		}

		internal FilterQueryBaseObject(Meldanix.Unity.Application app, Meldanix.Unity.WorkView.Object wvObject)
			: base(app, wvObject)
		{
		}
	}
}
