using Meldanix.Unity;
using Meldanix.Unity.WorkView;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents a collection of <see cref="Filter"/> objects indexed by name.
	/// </summary>
	public sealed class FilterList : NameOnlySearchableIndexedList<Filter>
	{
		internal Meldanix.Unity.Application Application;

		/// <summary>
		/// Application stays null with this constructor.
		/// </summary>
		internal FilterList()
			: base()
		{
		}

		internal FilterList(Meldanix.Unity.Application application)
			: base()
		{
			this.Application = application;
		}
	}
}
