using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	/// <summary>
	/// A collection of ICAPAiTableStats objects.
	/// </summary>
	public sealed class ICAPAiTableStatsList : DataObjectList<ICAPAiTableStats>
	{
	}
} //Meldanix.Core
