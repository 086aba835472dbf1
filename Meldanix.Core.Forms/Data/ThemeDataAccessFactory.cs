namespace Meldanix.Core.Forms.Data
{
	/// <summary>
	/// A factory designed to create classes with an IThemeDataAccess interface.
	/// </summary>
	/// <remarks>
	/// Tests can leverage this factory to fake data access in ThemeDataAccess.
	/// </remarks>
	internal class ThemeDataAccessFactory : IThemeDataAccessFactory
	{
		/// <summary>
		/// Creates an object that inherits <see cref="IThemeDataAccess"/>.
		/// </summary>
		/// <param name="datasourceName">
		/// Name of the datasource to use when manufacturing the object.
		/// </param>
		/// <returns>
		/// An object that inherits <see cref="IThemeDataAccess"/> and can
		/// interface with theme data.
		/// </returns>
		public IThemeDataAccess Create(string datasourceName)
		{
			// The data source name is passed through unchanged; each call returns a new data
			// access object.
			return new ThemeDataAccess(datasourceName);
		}
	}
}
