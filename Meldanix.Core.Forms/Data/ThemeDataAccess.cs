using System;
using System.Collections.Generic;
using Meldanix.Common.Forms.Themes;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Core;

namespace Meldanix.Core.Forms.Data
{
	/// <summary>
	/// Defines classes which provide access to theme data.
	/// </summary>
	public class ThemeDataAccess : DataAccessBase, IThemeDataAccess
	{
		private static readonly IQuery GetAllThemeParts = Select.From<ufthemepart>()
			.OrderAscendingBy.Column(ufthemepart.Columns.UFTHEMENUM).EndQuery;
		private static readonly IQuery GetAllThemes = Select.From<uftheme>()
			.OrderAscendingBy.Column(uftheme.Columns.UFTHEMENUM).EndQuery;
		private static readonly IQuery GetThemePartsQuery = Select.From<ufthemepart>()
			.Where.Column(ufthemepart.Columns.UFTHEMENUM).Equals.Value.EndQuery;
		private static readonly IQuery GetThemeHeaderByIDQuery = Select.From<uftheme>()
			.Where.Column(uftheme.Columns.UFTHEMENUM).Equals.Value.EndQuery;
		/// <summary>
		/// The inner join drops a header that has no part rows, so a theme without parts yields an
		/// empty list here.
		/// </summary>
		private static readonly IQuery GetThemeHeaderAndPartsQuery = Select.Columns(ufthemepart.Columns.All, uftheme.Columns.All)
			.From<uftheme>()
			.InnerJoin<ufthemepart>().On.Column(ufthemepart.Columns.UFTHEMENUM).Equals.Column(uftheme.Columns.UFTHEMENUM)
			.Where.Column(uftheme.Columns.UFTHEMENUM).Equals.Value.EndQuery;
		/// <summary>
		/// Matches a different theme with the same name; excluding the theme's own number lets an
		/// update keep its current name.
		/// </summary>
		private static readonly IQuery CheckThemeNameQuery = Select.From<uftheme>()
			.Where.Column(uftheme.Columns.UFTHEMENUM).NotEquals.Value
			.And.Column(uftheme.Columns.UFTHEMENAME).Equals.Value.EndQuery;

		#region Constructor
		/// <summary>
		/// Initializes an instance of the <see cref="ThemeDataAccess"/> class.
		/// </summary>
		/// <param name="dataSourceName">The data source name to read theme data from.</param>
		public ThemeDataAccess(string dataSourceName) : base(dataSourceName) { }
		#endregion

		#region ITheme/Selection Data Access
		/// <summary>
		/// Gets a theme and its parts.
		/// </summary>
		public Theme GetThemeByID(long ufthemenum)
		{
			uftheme themeHeader = GetThemeHeaderByIDQuery.Execute<uftheme>(NewDataOperation(), ufthemenum);
			Theme theme = null;

			if (themeHeader != null)
			{
				DataObjectList<ufthemepart> themeparts = GetThemePartsQuery.ExecuteList<ufthemepart>(NewDataOperation(), ufthemenum);
				theme = MapRowsToTheme(themeHeader, themeparts);
			}
			else
			{
				// A number with no saved header falls back to the built-in themes; the result is
				// null when neither matches.
				theme = Theme.SystemThemes.Find(builtInTheme => builtInTheme.ID == ufthemenum);
			}

			return theme;
		}

		private Theme MapRowsToTheme(uftheme themeHeader, IEnumerable<ufthemepart> themeparts)
		{
			return new ThemeDataMapper().CreateTheme(themeHeader, themeparts);
		}

		/// <summary>
		/// Completely replaces the theme <see cref="uftheme"/> and theme parts <see cref="ufthemepart"/>.
		/// </summary>
		/// <param name="theme">The theme to save.</param>
		/// <returns>
		/// The theme's ID, or -1 if another theme already uses the name.
		/// </returns>
		public long UpdateThemeHeaderAndParts(Theme theme)
		{
			if (theme.IsEditable)
			{
				if (theme.ID <= 0)
				{
					// Saved themes have positive numbers, so zero or a negative ID cannot refer to
					// a stored row.
					throw new ArgumentException("Invalid Theme ID.");
				}
				var themeHeader = new uftheme()
				{
					ufthemenum = theme.ID,
					ufthemename = theme.Name,
					lastmodified = this.DataSourceName.GetDataSourceTime()
				};


				// The name check runs before any write, so a duplicate name leaves the stored
				// theme untouched and returns -1.
				if (CheckThemeNameQuery.Execute(NewDataOperation(), theme.ID, theme.Name) != null)
				{
					return -1;
				}

				long rowsAffected = NewDataOperation().Update(themeHeader);

				// Parts are replaced only after exactly one header row was updated; zero rows
				// means no saved theme has this number.
				if (rowsAffected == 1)
				{
					var deleteThemeHeader = new ufthemepart();

					var whereClause = new WhereClause();

					whereClause.Add(ufthemepart.Columns.UFTHEMENUM, theme.ID);

					// All existing parts are deleted before the full set is reinserted, so part
					// names dropped from the definitions do not linger. The delete and insert run
					// as separate operations.
					NewDataOperation().Delete(deleteThemeHeader, whereClause);

					var themeParts = CreateThemePartsList(theme, theme.ID);

					NewDataOperation().Insert(themeParts);
				}
				else
				{
					throw new ArgumentException("Unable to update the theme with ID: " + theme.ID);
				}

				return theme.ID;
			}

			throw new System.InvalidOperationException("The specified theme cannot be saved because it is not editable.");
		}

		/// <summary>
		/// This method inserts a theme into the database.
		/// </summary>
		/// <param name="theme">The theme to insert.</param>
		/// <returns>The new theme's number, or -1 if another theme already uses the name.</returns>
		public long InsertThemeHeaderAndParts(Theme theme)
		{
			if (theme.IsEditable)
			{
				var themeHeader = new uftheme()
				{
					ufthemename = theme.Name,
					lastmodified = this.DataSourceName.GetDataSourceTime()
				};

				// For a new theme, theme.ID is not yet a stored number, so any saved theme
				// carrying the name counts as a duplicate.
				if (CheckThemeNameQuery.Execute(NewDataOperation(), theme.ID, theme.Name) != null)
				{
					return -1;
				}
                
				bool rowsAffected = NewDataOperation().Insert(themeHeader);

				if (rowsAffected)
				{
					// Reads the number from the header after the insert, so the parts point at the
					// newly stored row.
					var themeParts = CreateThemePartsList(theme, themeHeader.ufthemenum);

					NewDataOperation().Insert(themeParts);
				}

				// When the insert reports failure, no parts are written and whatever number the
				// header holds is returned.
				return themeHeader.ufthemenum;
			}

			throw new System.InvalidOperationException("The specified theme cannot be saved because it is not editable.");
		}

		/// <summary>
		/// Creates a Theme Part database object list from the Theme object.
		/// This method will enumerate the user Theme to create the object lists.
		/// </summary>
		/// <param name="theme">The theme to create the list based off of</param>
		/// <param name="themeNum">The theme number</param>
		/// <returns>A List of Theme parts database rows</returns>
		public List<ufthemepart> CreateThemePartsList(Theme theme, long themeNum)
		{
			//create a list object
			var themePartsList = new List<ufthemepart>();

			//enumerate through the color theme part definition list
			foreach (KeyValuePair<ColorThemePartType, ColorThemePartDefinition> colorDefinition in ColorThemePartDefinition.ColorDefinitions)
			{
				//map to the database and add to the theme parts db list
				var part = new ufthemepart()
				{
					ufthemenum = themeNum,
					ufthemepartname = colorDefinition.Value.Name,
					ufthemepartvalue = ThemeUtility.ColorToHexString(theme.ColorThemeParts[colorDefinition.Key])
				};

				// One row per colour definition; the theme must hold a colour for every defined
				// key or the indexer throws.
				themePartsList.Add(part);
			}

			//enumerate the font theme list
			foreach (KeyValuePair<FontThemePartType, FontThemePartDefinition> fontDefinition in FontThemePartDefinition.FontThemeParts)
			{
				//map to the database and add to the theme parts db list
				var fontPartName = new ufthemepart()
				{
					ufthemenum = themeNum,
					ufthemepartname = fontDefinition.Value.FontFamilyPartName,
					ufthemepartvalue = theme.FontThemeParts[fontDefinition.Key].FontFamilyDefinition.Family
				};

				// Each font definition produces two rows, family and size, under separate part
				// names.
				themePartsList.Add(fontPartName);

				var fontPartSize = new ufthemepart()
				{
					ufthemenum = themeNum,
					ufthemepartname = fontDefinition.Value.FontSizePartName,
					ufthemepartvalue = theme.FontThemeParts[fontDefinition.Key].FontSizeDefinition.FontSize.ToString(System.Globalization.CultureInfo.InvariantCulture)
				};

				// Invariant culture keeps the stored size in a form that does not depend on the
				// server locale.
				themePartsList.Add(fontPartSize);
			}

			//return the list
			return themePartsList;
		}

		/// <summary>
		/// Selects all of the themes available from the database.
		/// </summary>
		/// <returns>A list of theme objects.  If no themes exist, an empty list.</returns>
		public IEnumerable<Theme> GetThemes()
		{
			// Both queries are sorted by theme number so the parts can be split up in one forward
			// pass below.
			DataObjectList<uftheme> themes = GetAllThemes.ExecuteList<uftheme>(NewDataOperation());
			DataObjectList<ufthemepart> themeParts = GetAllThemeParts.ExecuteList<ufthemepart>(NewDataOperation());

			var themeList = new List<Theme>();
			// Shared across themes and never reset, so each part row is examined at most once in
			// total.
			int partsIndex = 0;
			
			foreach (uftheme currentTheme in themes)
			{
				var currentThemeParts = new List<ufthemepart>();
				for (; partsIndex < themeParts.Count; ++partsIndex)
				{
					// Stops at the first part belonging to a later theme; the index stays there so
					// that theme picks up from this row.
					if (themeParts[partsIndex].ufthemenum > currentTheme.ufthemenum)
					{
						break;
					}

					// Parts whose number is below the current theme belong to no header and are
					// skipped.
					if (themeParts[partsIndex].ufthemenum == currentTheme.ufthemenum)
					{
						currentThemeParts.Add(themeParts[partsIndex]);
					}
				}
				themeList.Add(MapRowsToTheme(currentTheme, currentThemeParts));
			}

			//Return the Default Themes and Themes from the Database
			themeList.AddRange(Theme.SystemThemes);

			// Saved themes come first, in number order, and the built-in themes follow; with no
			// saved themes only the built-ins are returned.
			return themeList;
		}

		/// <summary>
		/// Selects a themes and it's parts by the theme number
		/// </summary>
		/// <param name="themenum">The theme number to find.</param>
		/// <returns>A list of dataobjects retrieved from the database.  If the theme number doesn't exist, an empty list.</returns>
		/// <remarks>This method is reliant on the query "GetThemeHeaderAndPartsQuery"</remarks>
		public IEnumerable<AggregateDataObject> GetThemeHeaderAndParts(long themenum)
		{
			return GetThemeHeaderAndPartsQuery.ExecuteList(NewDataOperation(), themenum);
		}
		#endregion
	}
}
