using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Media.Data
{
	/// <summary>
	/// This class is used as a typed collection to contain a list of MediaItems.
	/// </summary>
	public class MediaItemList : DataObjectList<MediaItem>
	{
		/// <summary>
		/// Initializes an empty instance of the <see cref="MediaItemList"/> class without a specific data source.
		/// </summary>
		public MediaItemList()
		{
		}
	}
}
