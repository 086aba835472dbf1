using Meldanix.Unity;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Provides the base Object functionality for Objects that can be created in WorkView.
	/// </summary>
	public sealed class CreateObjectBaseObject : ReadOnlyObject
	{
		/// <summary>
		/// A read-only object created when an object is made. It only forwards construction to
		/// ReadOnlyObject.
		/// </summary>
		internal CreateObjectBaseObject(Meldanix.Unity.Application app)
			: base(app)
		{
		}

		internal CreateObjectBaseObject(Meldanix.Unity.Application app, Object wvObject)
			: base(app, wvObject)
		{
		}
	}
}
