namespace Meldanix.Core.Data
{
	/// <summary>
	/// Factory for creating IFontDataAccess objects which allow accessing the database related to FontCategories and FontStyles
	/// </summary>
	internal class FontDataAccessFactory : IFontDataAccessFactory
	{
		/// <summary>
		/// Create a IFontDataAccess object using given datasource name.
		/// </summary>        
		/// <returns>New IFontDataAccess object</returns>
		/// <param name="dataSource">Datasource name to create the object from</param>
		public IFontDataAccess Create(string dataSource)
		{
			// Each call returns a new font data access object for the given data source.
			return new FontDataAccess(dataSource);
		}
	}
}
