using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	/// <summary>
	/// A collection of ICAPAiItemTagStats objects.
	/// </summary>
	public sealed class ICAPAiItemTagStatsList : DataObjectList<ICAPAiItemTagStats>
	{
	}
} //Meldanix.Core
