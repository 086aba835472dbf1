using Meldanix.Data.Legacy;

namespace Meldanix.Core.ShareBase
{
    /// <summary>
    /// A container class for storing a list of ShareBaseProfiles
    /// </summary>
	public class ShareBaseProfileList : DataObjectList<ShareBaseProfile>
	{
		/// <summary>
		/// Initializes a new instance of the ShareBaseProfileList class.
		/// </summary>
		public ShareBaseProfileList()
		{
		}
	}
}
