using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Types;
using Meldanix.Drawing;

using Meldanix.Data.Legacy;
using FenteLor;

using Meldanix.Core.Data;
using Guard = Meldanix.Drawing.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// Utility class for working with fonts.
    /// </summary>
    /// <seealso cref="Meldanix.Drawing.FontSettings"/>
    public class FontUtility
    {
        /// <summary>
        /// Fallback font returned by GetFontInfo when the requested ID is not in the list.
        /// </summary>
        internal const Int64 DEFAULT_FONT_ID = 1;

        // Cache of 'loadFonts' results (of type FontStructureList), per data source:
        private static DatasourceLoader<FontStructureList> fontLoader = new DatasourceLoader<FontStructureList>(loadFonts);

        /// <summary>
        /// Gets the settings for a specific font.
        /// </summary>
        /// <param name="datasource">The data source you would like to get the font settings from.</param>
        /// <param name="fontID">The ID of the font you would like to get the settings for.</param>
        /// <returns>A <see cref="FontSettings"/> object containing the settings of the font specified.</returns>
        public static FontSettings GetFontInfo(string datasource, long fontID)
        {
            Guard.StringIsNotNullOrEmpty(datasource, nameof(datasource));

            // This overload caches under the FontSettings key and the list overload under
            // FontStructureList, so the same font table is held in two cache entries that can
            // differ in freshness.
            FontStructureList fontList = CoreUtility.GetDatasourceCollection(datasource, fontLoader, CacheKey.FontSettings);

            FontStructure fontSettings = fontList.Find(fontID);
            if (fontSettings == null)
            {
                // An unknown ID silently returns the default font. The exception is thrown only
                // when that default is also missing, and it names the requested ID.
                fontSettings = fontList.Find(DEFAULT_FONT_ID);
                if (fontSettings == null)
                {
                    throw new ArgumentException("Failed to find font with ID #" + fontID);
                }
            }
            return fontSettings.ConvertToFontSettings();
        }

        /// <summary>
        /// Gets the settings for all fonts.
        /// </summary>
        /// <param name="datasource">The data source you would like to get the font settings from.</param>
        /// <returns>A List of <see cref="FontSettings"/> objects containing the settings of the font specified.</returns>
        public static List<Meldanix.Drawing.FontSettings> GetFontInfo(string datasource)
        {
            Guard.StringIsNotNullOrEmpty(datasource, nameof(datasource));

            FontStructureList fontList = CoreUtility.GetDatasourceCollection(datasource, fontLoader, CacheKey.FontStructureList);

            List<Meldanix.Drawing.FontSettings> result = new List<Meldanix.Drawing.FontSettings>();
            // The result follows the order of the cached list; an empty font table gives an empty
            // list.
            foreach (FontStructure fs in fontList)
            {
                result.Add(fs.ConvertToFontSettings());
            }

            return result;
        }

        private static FontStructureList loadFonts(string datasourceName)
        {
            IFontDataAccess dataAccess = FontDataAccessRegistry.Instance.GetService().Create(datasourceName);
            return dataAccess.GetFonts();
        }

        /// <summary>
        /// Represents a font structure.
        /// </summary>
        public class FontStructure : DataObjectContainer<fontstructure>, IDataIndexedById
        {
            internal FontSettings ConvertToFontSettings()
            {
                FontSettings settings = new FontSettings();
                // Convert.ToByte throws an OverflowException when a stored value is outside 0 to
                // 255.
                settings.Charset = Convert.ToByte(dataObject.fontcharset);
                settings.ClipPrecision = Convert.ToByte(dataObject.fontclipprecision);
                settings.Escapement = dataObject.fontescapement;
                settings.FaceName = dataObject.fontfacename;
                settings.Height = dataObject.fontheight;
                // Convert.ToBoolean on a number treats any nonzero value as true.
                settings.Italics = Convert.ToBoolean(dataObject.fontitalic);
                settings.Orientation = Convert.ToByte(dataObject.fontorientation);
                settings.OutPrecision = Convert.ToByte(dataObject.fontoutprecision);
                settings.PitchAndFamily = Convert.ToByte(dataObject.fontpitchandfamily);
                // Quality and Weight are plain casts, so stored values with no named enum member
                // pass through unchanged.
                settings.Quality = (FontQuality)dataObject.fontquality;
                settings.Strikeout = Convert.ToBoolean(dataObject.fontstrikeout);
                settings.Underline = Convert.ToBoolean(dataObject.fontunderline);
                settings.Weight = (FontWeight)dataObject.fontweight;
                settings.Width = dataObject.fontwidth;
                settings.SpacingType = dataObject.spacingtype;
                settings.InterlineSpacing = dataObject.interlinespacing;
                settings.Color = dataObject.fontcolor;
                settings.ID = dataObject.fontnum;
                settings.Name = dataObject.fontname;

                return settings;
            }

            /// <summary>
            /// Gets the ID of the Font.
            /// </summary>
            public Int64 ID
            {
                get { return dataObject.fontnum; }
            }
        }

        /// <summary>
        /// Represents a collection of <see cref="FontUtility.FontStructure"/>
        /// </summary>
        public class FontStructureList : DataObjectList<FontStructure>
        { }
    }
}
