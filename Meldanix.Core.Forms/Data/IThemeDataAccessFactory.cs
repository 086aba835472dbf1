namespace Meldanix.Core.Forms.Data
{
    /// <summary>
    /// A constructor for a Theme Data Access Object
    /// </summary>
    /// <see cref="IThemeDataAccess"/>
    public interface IThemeDataAccessFactory
    {
        /// <summary>
        /// Creates a Theme Data Access Service
        /// </summary>
        /// <param name="datasourceName">The name of the datasource to use</param>
        /// <returns>The Theme Data Access Service</returns>
        IThemeDataAccess Create(string datasourceName);
    }
}
