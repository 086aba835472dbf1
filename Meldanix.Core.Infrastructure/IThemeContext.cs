/*
 * Declares data access for themes: headers and parts by theme number, a name check, insert and
 * update of headers, deletion and bulk insert of parts, listings of all themes and parts, and the
 * data source time.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IThemeContext
    {
        uftheme GetThemeHeaderByUfThemeNum(long ufThemeNum);

        IEnumerable<ufthemepart> GetThemePartsByUfThemeNum(long ufThemeNum);

        uftheme CheckUfThemeName(long ID, string name);

        long UpdateUfTheme(uftheme ufTheme);

        long DeleteUfThemePart(long ID);

        /// <summary>
        /// Takes a sequence, so all parts of a theme can be inserted in one call.
        /// </summary>
        bool InsertUfThemePart(IEnumerable<ufthemepart> ufThemePart);

        bool InsertUfTheme(uftheme ufTheme);

        IEnumerable<uftheme> GetAllThemes();

        IEnumerable<ufthemepart> GetAllThemeParts();

        IEnumerable<AggregateDataObject> GetThemeHeaderAndParts(long themeNum);

        DateTimeOffset GetDataSourceTime();
    }
}
