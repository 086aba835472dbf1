using System.Collections;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data
{
	/// <summary>
	/// Summary description for CategoryRightsList.
	/// </summary>
	public class CategoryRightsList : ArrayList
	{
		/// <summary>
		/// Creates a new instance of CategoryRightsList
		/// </summary>
		public CategoryRightsList()
		{}

		/// <summary>
		/// Gets an ElementList containing the CategoryRights
		/// </summary>
		/// <returns>ElementList</returns>
		public ElementList ToElementList()
		{
			ElementList e = new ElementList("Category");
			// The foreach casts every item to CategoryRights, so an item of any other type throws
			// InvalidCastException.
			foreach (CategoryRights r in this)
			{
				e.Add(r.ToElement());
			}

			return e;
		}

	}
}
