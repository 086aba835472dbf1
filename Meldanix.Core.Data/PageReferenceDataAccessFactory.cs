/*
 * Creates a new PageReferenceDataAccess for the given data source on each call, and is the page
 * reference registry's default factory.
 */
namespace Meldanix.Core.Data
{
	internal class PageReferenceDataAccessFactory : 
		IPageReferenceDataAccessFactory
	{
		#region METHODS

		public IPageReferenceDataAccess Create(string dataSource)
		{
			return new PageReferenceDataAccess(dataSource);
		}

		#endregion
	}
}
