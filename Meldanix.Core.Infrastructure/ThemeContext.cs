using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class ThemeContext : IThemeContext
    {
        private static readonly IQuery _getThemeHeaderByIDQuery =
            Select.From<uftheme>()
            .Where.Column(uftheme.Columns.UFTHEMENUM).Equals.Value
            .EndQuery;

        private static readonly IQuery _getThemePartsQuery =
            Select.From<ufthemepart>()
            .Where.Column(ufthemepart.Columns.UFTHEMENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Matches rows with the same name but a different theme number, so a theme being renamed
        /// is not reported as a clash with itself.
        /// </summary>
        private static readonly IQuery _checkThemeNameQuery =
            Select.From<uftheme>()
            .Where.Column(uftheme.Columns.UFTHEMENUM).NotEquals.Value
            .And.Column(uftheme.Columns.UFTHEMENAME).Equals.Value
            .EndQuery;

        private static IModifierQuery _deleteUfThemePart =
            Delete<ufthemepart>.Where
            .BeginScope
            .Column(ufthemepart.Columns.UFTHEMENUM).Equals.Value
            .EndScope
            .EndQuery;

        private static readonly IQuery _getAllThemes =
            Select.From<uftheme>()
            .OrderAscendingBy.Column(uftheme.Columns.UFTHEMENUM)
            .EndQuery;

        private static readonly IQuery _getAllThemeParts =
            Select.From<ufthemepart>()
            .OrderAscendingBy.Column(ufthemepart.Columns.UFTHEMENUM)
            .EndQuery;

        /// <summary>
        /// Inner join, so a theme with no parts returns no rows at all, not even its header.
        /// </summary>
        private static readonly IQuery _getThemeHeaderAndPartsQuery =
            Select.Columns(ufthemepart.Columns.All, uftheme.Columns.All)
            .From<uftheme>()
            .InnerJoin<ufthemepart>()
            .On.Column(ufthemepart.Columns.UFTHEMENUM).Equals.Column(uftheme.Columns.UFTHEMENUM)
            .Where.Column(uftheme.Columns.UFTHEMENUM).Equals.Value
            .EndQuery;

        private Meldanix.Data.DatabaseContext _context;
        /// <summary>
        /// Static, so every call to Create(string) overwrites it for all instances; it is only
        /// assigned, never read here.
        /// </summary>
        private static string _dataSourceName;

        internal ThemeContext(Meldanix.Data.DatabaseContext context)
        {
            _context = context;
        }
        
        public static IThemeContext Create(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IThemeContext Create(Meldanix.Data.DatabaseContext context)
        {
            return new ThemeContext(context);
        }

        /// <summary>
        /// Get uploader theme header from main theme table.
        /// </summary>
        /// <param name="ufthemenum">The custom theme to look up</param>
        public uftheme GetThemeHeaderByUfThemeNum(Int64 ufthemenum)
        {
            // Null when no header matches the number.
            return _context.Execute(_getThemeHeaderByIDQuery, new object[] { ufthemenum }).FirstOrDefault()?.GetDataObject<uftheme>();
        }

        /// <summary>
        /// Get uploader theme details from theme part table.
        /// </summary>
        /// <param name="ufthemenum">The custom theme to look up</param>
        public IEnumerable<ufthemepart> GetThemePartsByUfThemeNum(Int64 ufthemenum)
        {
            // Lazily mapped; the query result is projected only as the sequence is enumerated.
            return _context.Execute(_getThemePartsQuery, new object[] { ufthemenum }).Select(x => x.GetDataObject<ufthemepart>());
        }

        /// <summary>
        /// Check to make sure the custom theme name is unique
        /// </summary>
        /// <param name="ID">The ID to check against the name</param>
        /// <param name="name">Name of the custom theme</param>
        public uftheme CheckUfThemeName(Int64 ID, String name)
        {
            // Returns the first other theme already using the name, or null when the name is free
            // for this ID.
            return _context.Execute(_checkThemeNameQuery, new Object[] { ID, name })
                .FirstOrDefault()?.GetDataObject<uftheme>();
        }
        
        /// <summary>
        /// Update uploader theme header on main theme table
        /// </summary>
        /// <param name="ufTheme">The uploader theme header to update</param>
        public Int64 UpdateUfTheme(uftheme ufTheme)
        {
            return _context.Update(ufTheme);
        }

        /// <summary>
        /// Delete custom theme parts from ufThemePart table by UfThemeNum
        /// </summary>
        /// <param name="ID">The custom theme parts to delete</param>
        public Int64 DeleteUfThemePart(Int64 ID)
        {
            // Removes every part for the theme number; returns the count the data layer reports,
            // which can be zero.
            return _context.Execute(_deleteUfThemePart, new Object[] { ID });
        }

        /// <summary>
        /// Insert custom theme in ufThemePart table
        /// </summary>
        /// <param name="ufThemePart">The custom theme parts to insert</param>
        public Boolean InsertUfThemePart(IEnumerable<ufthemepart> ufThemePart)
        {
            // Parts are inserted in one bulk call; deleting old parts first avoids leaving both
            // old and new sets for a theme.
            return _context.BulkInsert(ufThemePart);
        }

        /// <summary>
        /// Insert custom theme in uftheme table
        /// </summary>
        /// <param name="ufTheme">The custom theme to insert</param>
        public Boolean InsertUfTheme(uftheme ufTheme)
        {
            return _context.Insert(ufTheme);
        }

        /// <summary>
        /// Ordered by theme number so headers line up with the parts from GetAllThemeParts.
        /// </summary>
        public IEnumerable<uftheme> GetAllThemes()
        {
            return _context.Execute(_getAllThemes)
                .Select(x => x.GetDataObject<uftheme>());
        }

        public IEnumerable<ufthemepart> GetAllThemeParts()
        {
            return _context.Execute(_getAllThemeParts)
                .Select(x => x.GetDataObject<ufthemepart>());
        }

        public IEnumerable<AggregateDataObject> GetThemeHeaderAndParts(Int64 themeNum)
        {
            // Each aggregate row carries one part with its header's columns repeated.
            return _context.Execute(_getThemeHeaderAndPartsQuery, themeNum);
        }

        /// <summary>
        /// Get the source time from the dataSourceName this class was initialized with
        /// </summary>
        /// <returns>DateTimeOffset indicating the source time</returns>
        public DateTimeOffset GetDataSourceTime()
        {
            return _context.GetDatabaseDateTimeOffset();
        }

    }
}
