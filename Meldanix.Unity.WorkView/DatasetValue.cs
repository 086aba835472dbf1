using Meldanix.Unity;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Provides functionality for WorkView Dataset Values.
	/// </summary>
	public sealed class DatasetValue : UnityObject
	{
		/// <summary>
		/// Gets The value of all the DatasetValue.
		/// </summary>
		public string Value { get; internal set; }

		/// <summary>
		/// Value is set by library code after construction.
		/// </summary>
		internal DatasetValue(Meldanix.Unity.Application app) :
			base(app)
		{
		}
	}
}
