using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix;

namespace Meldanix.Core
{
	/// <summary>
	/// Contains a list of <see cref="CustomQuery"/> objects
	/// </summary>
	public class CustomQueryList : DataObjectList<CustomQuery>, ICustomQueryList 
	{

		#region Public Methods
		
		#endregion
		#region Private Methods
		
		#endregion
		
		#region Constructors

		#region Public

		#endregion

		#region Internal

		#endregion

		#region Protected

		#endregion

		#region Private

		#endregion

		#endregion

	}
}
