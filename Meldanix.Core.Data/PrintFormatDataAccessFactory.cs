/*
 * Creates a new PrintFormatDataAccess for the given data source name on each call. The registry
 * falls back to this factory when no other factory has been set.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Logging;

namespace Meldanix.Core.Data
{
	public class PrintFormatDataAccessFactory : IPrintFormatDataAccessFactory
	{
		#region CUSTOM_METHODS

		public IPrintFormatDataAccess Create(string datasourceName)
		{
			return new Meldanix.Core.Data.PrintFormatDataAccess(datasourceName);	
		}

		#endregion
	}
}
