using Meldanix.Common.Forms.Themes;
using System;
using System.Drawing;

namespace Meldanix.Core.Mobile.UnityForms
{
    /// <summary>
    /// Utilities related to a Unity Form theme.
    /// </summary>
    public static class MobileThemeUtility
    {
        /// <summary>
        /// Gets the filepath of the theme image by ID for use on the mobile platform.
        /// </summary>
        /// <param name="theme"> The theme. </param>
        public static string GetThemeImageFilepath(Theme theme)
        {
            // The path depends only on the theme ID, so themes with the same ID share one image
            // path; for example ID 12 gives /uftheme/theme12.dat.
            return String.Format(@"/uftheme/theme{0}.dat", theme.ID); // {0} = ThemeID
        }

        /// <summary>
        /// Gets the primary color of a <see cref="Theme"/>.
        /// </summary>
        /// <param name="theme"> The theme. </param>
        /// <returns>Color object (System.Drawing)</returns>
        public static Color GetPrimaryColor(Theme theme)
        {
            // The primary color is the accent background color part; the indexer throws if the
            // theme lacks that part.
            return theme.ColorThemeParts[ColorThemePartType.BackColor_Accent]; // accent
        }

        /// <summary>
        /// Gets the secondary color of a <see cref="Theme"/>.
        /// </summary>
        /// <param name="theme"> The theme. </param>
        /// <returns>Color object (System.Drawing)</returns>
        public static Color GetSecondaryColor(Theme theme)
        {
            return theme.ColorThemeParts[ColorThemePartType.ForeColor_Accent]; // secondaryText
        }
    }
}
