using Meldanix.Data.Legacy;

namespace Meldanix.Core.Distribution
{
	/// <summary>
	/// Container for configurable file type override list
	/// </summary>
	public class EmailFileTypeOverrideList : DataObjectList<EmailFileTypeOverride>
	{
	}
}
