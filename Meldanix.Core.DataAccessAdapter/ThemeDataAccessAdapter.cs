/*
 * Reads and writes form themes for a data source, turning header and part rows into Theme objects
 * and back through a context that the factory creates from the data source name unless one is
 * supplied. Reads map a header plus its parts through ThemeDataMapper, and fall back to or append
 * the built-in system themes. Writes reject non-editable themes and names flagged by
 * CheckUfThemeName, store the header, then write part rows built by CreateThemePartsList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Forms.Themes;
using Meldanix.Core.Forms.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
	public class ThemeDataAccessAdapterFactory : IThemeDataAccessFactory
	{
		public IThemeDataAccess Create(string dataSourceName) => this.Create(dataSourceName, ThemeContext.Create(dataSourceName));

		public IThemeDataAccess Create(string dataSourceName, IThemeContext context)
		{
			return new ThemeDataAccessAdapter(dataSourceName, context);
		}
	}

	public class ThemeDataAccessAdapter : IThemeDataAccess
	{
		private string _dataSourceName;
		private IThemeContext _context;

		public ThemeDataAccessAdapter(string dataSourceName, IThemeContext context)
		{
			this._dataSourceName = dataSourceName;
			this._context = context;
		}

		public Theme GetThemeByID(long ufThemeNum)
		{
			var theme = _context.GetThemeHeaderByUfThemeNum(ufThemeNum);

			if (theme != null)
			{
				var themeParts = _context.GetThemePartsByUfThemeNum(ufThemeNum);

				return this.mapRowsToTheme(theme, themeParts);
			}

			// If the theme does not exist in the database, it might be a built in theme.
			return Theme.SystemThemes.Find(builtInTheme => builtInTheme.ID == ufThemeNum);
		}

		private Theme mapRowsToTheme(uftheme themeHeader, IEnumerable<ufthemepart> themeparts)
		{
			return new ThemeDataMapper().CreateTheme(themeHeader, themeparts);
		}

		public long UpdateThemeHeaderAndParts(Theme theme)
		{
			if(theme.IsEditable)
			{
				if(theme.ID <= 0)
				{
					throw new ArgumentException("Invalid Theme ID.");
				}
				var themeHeader = new uftheme()
				{
					ufthemenum = theme.ID,
					ufthemename = theme.Name,
					lastmodified = _context.GetDataSourceTime().UtcDateTime
				};

				//Checking if the theme name exists
				if(_context.CheckUfThemeName(theme.ID, theme.Name) != null)
				{
					// A return of -1 means CheckUfThemeName found a row for this ID and name, so
					// nothing is written.
					return -1L;
				}
				// Parts are replaced only after the header update reports exactly one row.
				// Deleting before inserting keeps old and new part lists from coexisting. Any
				// other count throws and leaves the parts untouched.
				if (_context.UpdateUfTheme(themeHeader) == 1)
				{
					//Delete old theme parts
					_context.DeleteUfThemePart(theme.ID);

					//Create new parts list
					var themePartsList = this.CreateThemePartsList(theme, theme.ID);

					//Insert new theme parts
					_context.InsertUfThemePart(themePartsList);
				}
				else
				{
					throw new ArgumentException("Unable to update the theme with ID: " + theme.ID.ToString());
				}
				return theme.ID;
			}
			else
			{
				throw new InvalidOperationException("The specified theme cannot be saved because it is not editable.");
			}
		}

		//METHOD CREATES NEW LIST OF UF THEME PARTS
		public List<ufthemepart> CreateThemePartsList(Theme theme, long themeNum)
		{
			// The list holds one row per color definition and two per font definition, all
			// carrying themeNum. For example, 3 colors and 2 fonts give 3 + 2 × 2 = 7 rows.
			var themePartsList = new List<ufthemepart>();

			foreach (var colorThemePart in ColorThemePartDefinition.ColorDefinitions)
			{
				var themePart = new ufthemepart()
				{
					ufthemenum = themeNum,
					ufthemepartname = colorThemePart.Value.Name,
					ufthemepartvalue = ThemeUtility.ColorToHexString(theme.ColorThemeParts[colorThemePart.Key])
				};
				themePartsList.Add(themePart);
			}
			foreach(var fontThemePart in FontThemePartDefinition.FontThemeParts)
			{
				var themePartFont = new ufthemepart()
				{
					ufthemenum = themeNum,
					ufthemepartname = fontThemePart.Value.FontFamilyPartName,
					ufthemepartvalue = theme.FontThemeParts[fontThemePart.Key].FontFamilyDefinition.Family
				};
				themePartsList.Add(themePartFont);
				// The size uses the invariant culture, so 10.5 is stored as 10.5 even where the
				// current culture writes 10,5.
				var themePartFontSize = new ufthemepart()
				{
					ufthemenum = themeNum,
					ufthemepartname = fontThemePart.Value.FontSizePartName,
					ufthemepartvalue = Convert.ToString(theme.FontThemeParts[fontThemePart.Key].FontSizeDefinition.FontSize, System.Globalization.CultureInfo.InvariantCulture)
				};
				themePartsList.Add(themePartFontSize);
			}

			return themePartsList;
		}

		public long InsertThemeHeaderAndParts(Theme theme)
		{
			if(theme.IsEditable)
			{
				// No theme number is set here. The parts and the return value use whatever number
				// themeHeader holds after InsertUfTheme runs. If the insert returns false, no
				// parts are written, yet that number is still returned.
				var themeHeader = new uftheme()
				{
					ufthemename = theme.Name,
					lastmodified = _context.GetDataSourceTime().UtcDateTime
				};

				//Checking whether the theme name exists
				if (_context.CheckUfThemeName(theme.ID, theme.Name) != null)
				{
					return -1L;


				}
				if (_context.InsertUfTheme(themeHeader))
				{
					var themePartsList = this.CreateThemePartsList(theme, themeHeader.ufthemenum);

					_context.InsertUfThemePart(themePartsList);
				}
				return themeHeader.ufthemenum;
			}
			else
			{
				throw new InvalidOperationException("The specified theme cannot be saved because it is not editable.");
			}
		}

		public IEnumerable<Theme> GetThemes()
		{
			// Both lists are materialized so the parts can be walked once by index across all
			// headers. The walk assumes headers and parts arrive in ascending theme number order.
			var themeHeaders = _context.GetAllThemes().ToList();
			var themeParts = _context.GetAllThemeParts().ToList();

			var themes = new List<Theme>();
			int i = 0;

			foreach (var themeHeader in themeHeaders)
			{
				var currentThemeParts = new List<ufthemepart>();

				// i is not reset per header, so each scan resumes where the previous one broke
				// off. With headers 1 and 3 over parts 1, 1, 2, 3, 5, header 1 takes indexes 0 and
				// 1 and stops at 2. Header 3 then skips the orphan part 2, takes 3 and stops at 5.
				for (; i < themeParts.Count(); i++)
				{
					if (themeParts[i].ufthemenum > themeHeader.ufthemenum)
					{
						break;
					}

					if (themeParts[i].ufthemenum == themeHeader.ufthemenum)
					{
						currentThemeParts.Add(themeParts[i]);
					}
				}
				themes.Add(this.mapRowsToTheme(themeHeader, currentThemeParts));
			}
			themes.AddRange(Theme.SystemThemes);
			return themes;
		}

		public IEnumerable<AggregateDataObject> GetThemeHeaderAndParts(long themeNum) => _context.GetThemeHeaderAndParts(themeNum);
	}
}
