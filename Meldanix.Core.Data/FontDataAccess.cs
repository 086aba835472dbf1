using Meldanix.Data.Legacy;
using FenteLor;
using static Meldanix.Core.FontUtility;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Font data access that can only be built from a data source name and never carries a session.
	/// </summary>
	internal class FontDataAccess : DataAccessBase, IFontDataAccess
	{
		///<summary>
		///Meldanix.Core will not generally use this constructor.  It exists here for interop with InfoBuilder.
		///</summary>
		///<param name="dataSourceName">Data source name</param>
		internal FontDataAccess(string dataSourceName)
			: base(dataSourceName)
		{
		}

		/// <inheritdoc/>
		public FontStructureList GetFonts()
		{
			// With no where or order clause, every font row is returned in the order the database
			// gives.
			return NewDataOperation().SelectList<FontStructureList>();
		}
	}
}
