/*
 * Describes a mobile color theme: a theme kind, a display name and four colors, with change
 * notification so that data-bound views can update. Static helpers convert color text to WPF
 * colors and WPF colors back to hex text. GetStockMobileThemes hands out a fixed set of themes
 * that is built once and cached. The constructor turns its color strings into colors through the
 * WPF color converter, not through ParseColor, so the two paths accept different inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing;
using System.Runtime.CompilerServices;
using Meldanix.WorkView;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class WVTheme : INotifyPropertyChanged
    {
        #region Private Members
        /// <summary>
        /// Nullable only as storage. The constructor always sets it, so reading Value in ThemeType
        /// does not throw on any constructed instance.
        /// </summary>
        private MobileTheme? _theme = null;
        private string _displayName;
        private System.Windows.Media.Color _primaryColor;
        private System.Windows.Media.Color _secondaryColor;
        private System.Windows.Media.Color _accentColor;
        private System.Windows.Media.Color _fontColor;
        /// <summary>
        /// Shared cache of stock themes, filled on the first enumeration of GetStockMobileThemes.
        /// </summary>
        private static WVTheme[] _themes = null;
        #endregion

        #region Public Methods
        /// <summary>
        /// Accepts either an rgb(r, g, b) string or anything ColorTranslator.FromHtml understands,
        /// such as #RRGGBB or a color name; a null string throws on the Contains call.
        /// </summary>
        public static System.Windows.Media.Color ParseColor(string colorString)
        {
            System.Windows.Media.Color c;

            if (colorString.Contains("rgb("))
            {
                // Regex to get all non-digits to then strip out the number parts
                Regex reg =  new Regex(@"\D+");
                // Splitting on runs of non-digits leaves an empty first element before the
                // numbers. For example, rgb(0, 88, 110) gives "", "0", "88", "110", "", so the
                // channels sit at indexes 1 to 3.
                String[] digits = reg.Split(colorString, 5);

                // Convert.ToByte throws for a component above 255, such as rgb(300, 0, 0), rather
                // than clamping it.
                byte r = Convert.ToByte(digits[1]);
                byte g = Convert.ToByte(digits[2]);
                byte b = Convert.ToByte(digits[3]);

                c = System.Windows.Media.Color.FromRgb(r, g, b);
            }
            else
            {
                // Alpha is copied as well, so an HTML color with transparency keeps it, while the
                // rgb branch always yields full opacity.
                System.Drawing.Color col = System.Drawing.ColorTranslator.FromHtml(colorString);
                c = System.Windows.Media.Color.FromArgb(col.A, col.R, col.G, col.B);
            }

            return c;
        }

        /// <summary>
        /// Each channel prints as two uppercase hex digits. For A 255, R 0, G 88, B 110 this gives
        /// #FF00586E with alpha and #00586E without.
        /// </summary>
        public static string ToHexString(System.Windows.Media.Color c, bool includeAlpha)
        {
            if (includeAlpha)
            {
                return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", c.A, c.R, c.G, c.B);
            }
            else
            {
                return string.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);
            }
        }
        #endregion

        #region Constructor and Properties
        /// <summary>
        /// Properties are assigned through their setters, so PropertyChanged fires for each one,
        /// though no handler can be attached yet.
        /// </summary>
        public WVTheme(MobileTheme theme, string displayName, string primaryColor, string secondaryColor, string accentColor, string fontColor)
        {
            this.ThemeType = theme;
            this.Name = displayName;
            this.PrimaryColor = getColor(primaryColor);
            this.SecondaryColor = getColor(secondaryColor);
            this.AccentColor = getColor(accentColor);
            this.FontColor = getColor(fontColor);
        }

        public MobileTheme ThemeType
        {
            get { return this._theme.Value; }
            // Every setter raises PropertyChanged with its explicit name, even when the new value
            // equals the old one.
            set { this._theme = value; OnPropertyChanged("ThemeType"); }
        }

        public string Name
        {
            get { return this._displayName; }
            set { this._displayName = value; OnPropertyChanged("Name"); }
        }

        public System.Windows.Media.Color PrimaryColor
        {
            get { return this._primaryColor; }
            set { this._primaryColor = value; OnPropertyChanged("PrimaryColor"); }
        }

        public System.Windows.Media.Color SecondaryColor
        {
            get { return this._secondaryColor; }
            set { this._secondaryColor = value; OnPropertyChanged("SecondaryColor"); }
        }

        public System.Windows.Media.Color AccentColor
        {
            get { return this._accentColor; }
            set { this._accentColor = value; OnPropertyChanged("AccentColor"); }
        }

        public System.Windows.Media.Color FontColor
        {
            get { return this._fontColor; }
            set { this._fontColor = value; OnPropertyChanged("FontColor"); }
        }

        /// <summary>
        /// Uses the WPF ColorConverter, which takes names and hex forms such as #00586E. A null or
        /// empty string becomes opaque white, while an unparseable one throws instead of falling
        /// back.
        /// </summary>
        private System.Windows.Media.Color getColor(string colorName)
        {
            System.Windows.Media.Color c;

            if( !string.IsNullOrEmpty(colorName) )
            {
                c = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(colorName);
            }
            else
            {
                c = System.Windows.Media.Color.FromRgb(255, 255, 255);
            }

            return c;
        }
        #endregion

        #region STATIC DATA
        /// <summary>
        /// The cached array is built lazily inside the iterator, so it is filled on the first
        /// enumeration, not on the call itself.
        /// </summary>
        public static IEnumerable<WVTheme> GetStockMobileThemes()
        {
            if (_themes == null)
            {
                // Display names are looked up once here and then kept, so later enumerations reuse
                // them even if the localized lookup would now return different text.
                _themes = new[]
                {
                    new WVTheme(MobileTheme.Default, Strings.GetString("STR_DEFAULT"), "#00586E", "#528E42", "#00CBEE", "#212121"),
                    new WVTheme(MobileTheme.Red,     Strings.GetString("STR_RED1"),   "#F44336", "#D32F2F", "#FF1744", "#212121"),
                    new WVTheme(MobileTheme.Pink,    Strings.GetString("STR_PINK"),   "#E91E63", "#C2185B", "#F50057", "#212121"),
                    new WVTheme(MobileTheme.Purple,  Strings.GetString("STR_PURPLE1"), "#9C27B0", "#7B1FA2", "#D500F9", "#212121"),
                    new WVTheme(MobileTheme.DeepPurple, Strings.GetString("STR_DEEP_PURPLE"),"#673AB7", "#512DA8", "#651FFF", "#212121"),
                    new WVTheme(MobileTheme.Indigo,  Strings.GetString("STR_INDIGO"), "#3F51B5", "#303F9F", "#3D5AFE", "#212121"),
                    new WVTheme(MobileTheme.Blue,    Strings.GetString("STR_BLUE1"),  "#2196F3", "#1976D2", "#2979FF", "#212121"),
                    new WVTheme(MobileTheme.LightBlue,Strings.GetString("STR_LIGHT_BLUE"),"#03A9F4", "#0288D1", "#00B0FF", "#212121"),
                    new WVTheme(MobileTheme.Cyan,    Strings.GetString("STR_CYAN"),   "#00BCD4", "#0097A7", "#00E5FF", "#212121"),
                    new WVTheme(MobileTheme.Teal,    Strings.GetString("STR_TEAL"),   "#009688", "#00796B", "#1DE9B6", "#212121"),
                    new WVTheme(MobileTheme.Green,   Strings.GetString("STR_GREEN"),  "#4CAF50", "#388E3C", "#00E676", "#212121"),
                    new WVTheme(MobileTheme.LightGreen,  Strings.GetString("STR_LIGHT_GREEN"), "#8BC34A", "#689F38", "#76FF03", "#212121"),
                    new WVTheme(MobileTheme.Lime, Strings.GetString("STR_LIME"),  "#CDDC39", "#AFB42B", "#C6FF00", "#212121"),
                    new WVTheme(MobileTheme.Yellow,  Strings.GetString("STR_YELLOW"),    "#FFEB3B", "#FBC02D", "#FFEA00", "#212121"),
                    new WVTheme(MobileTheme.Amber,   Strings.GetString("STR_AMBER"),  "#FFC107", "#FFA000", "#FFC400", "#212121"),
                    new WVTheme(MobileTheme.Orange,  Strings.GetString("STR_ORANGE1"), "#FF9800", "#F57C00", "#FF9100", "#212121"),
                    new WVTheme(MobileTheme.DeepOrange,   Strings.GetString("STR_DEEP_ORANGE"),    "#FF5722","#E64A19", "#FF3D00", "#212121"),
                    new WVTheme(MobileTheme.Brown,   Strings.GetString("STR_RC_BROWN"),  "#795548", "#5D4037", "#795548", "#212121"),
                    new WVTheme(MobileTheme.Grey,    Strings.GetString("STR_GREY"),   "#9E9E9E", "#616161", "#9E9E9E", "#212121"),
                    new WVTheme(MobileTheme.BlueGrey,Strings.GetString("STR_BLUE_GREY"),"#607D8B", "#455A64", "#607D8B", "#212121"),
                };
            }

            // The same instances are yielded every time, so changing a property on a returned
            // theme changes it for all later callers.
            foreach (WVTheme theme in _themes)
            {
                yield return theme;
            }
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the name when a caller omits it; the setters above pass their
        /// names explicitly.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // The null-conditional call reads the event once, so with no subscribers nothing is
            // raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
