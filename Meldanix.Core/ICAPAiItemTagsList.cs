using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	/// <summary>
	/// A collection of ICAPAiItemTags objects.
	/// </summary>
	public sealed class ICAPAiItemTagsList: DataObjectList<ICAPAiItemTags>
	{
	}
} //Meldanix.Core
