/*
 * Creates a new PrintJobDataAccess for the given data source on each call, and is the print job
 * registry's default factory.
 */
namespace Meldanix.Core.Data
{
	internal class PrintJobDataAccessFactory : IPrintJobDataAccessFactory
	{
		#region Methods

		public IPrintJobDataAccess Create(string dataSourceName)
		{
			return new PrintJobDataAccess(dataSourceName);
		}

		#endregion
	}
}
