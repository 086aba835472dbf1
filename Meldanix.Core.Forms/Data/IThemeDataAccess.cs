using Meldanix.Common.Forms.Themes;
using Meldanix.Data.StaticQuery;
using System.Collections.Generic;

namespace Meldanix.Core.Forms.Data
{
    /// <summary>
    /// Reads Data in and out of Theme Tables
    /// </summary>
    public interface IThemeDataAccess
    {
        /// <summary>
        /// Fetch the theme and all its parts
        /// </summary>
        /// <param name="ufthemenum">The theme number</param>
        /// <returns>The theme</returns>
        Theme GetThemeByID(long ufthemenum);

        /// <summary>
        /// Updates the theme with the id of <paramref name="theme.ThemeNum"/>, and adds the theme parts to the DB if they don't exist, or updates their data
        /// </summary>
        /// <param name="theme"></param>
        /// <returns>The number of documents updated</returns>
        long UpdateThemeHeaderAndParts(Theme theme);

        /// <summary>
        /// Inserts the theme into the database, along with it's theme parts
        /// </summary>
        /// <param name="theme">The Theme to insert</param>
        /// <returns>The Inserted Theme's theme number</returns>
        long InsertThemeHeaderAndParts(Theme theme);

        /// <summary>
        /// Gets all themes from the database
        /// </summary>
        /// <returns>All themes in the database</returns>
        IEnumerable<Theme> GetThemes();

        /// <summary>
        /// Gets all themes header and their parts from the database
        /// </summary>
        /// <returns>List of table joined header, cover parts and accent parts</returns>
        IEnumerable<AggregateDataObject> GetThemeHeaderAndParts(long themeNum);
    }
}
