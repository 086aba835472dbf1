/*
 * Creates a new PrintQueueDataAccess for the given data source on each call, and is the print
 * queue registry's default factory.
 */
namespace Meldanix.Core.Data
{
	internal class PrintQueueDataAccessFactory : IPrintQueueDataAccessFactory
	{
		#region METHODS

		public IPrintQueueDataAccess Create(string datasourceName)
		{
			return new PrintQueueDataAccess(datasourceName);
		}

		#endregion
	}
}
