using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare
{
	/// <summary>
	/// A list of Hospital Units
	/// </summary>
	public class UnitList : DataObjectList<Unit>
	{

	}

}
