using System;
using Meldanix.Web.ManagementConsole;

namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{

    /// <summary>
    /// Represents a Stylesheet theme for a RC Controller.
    /// </summary>
    public class ThemeDropDownItem : IComparable<ThemeDropDownItem>
    {
        #region Private Members

        private string _themeName = string.Empty;
        private string _path = string.Empty;
        private TemplateType _templateType = TemplateType.ControlTemplate;

        #endregion

        #region Class Properties

        /// <summary>
        /// The name of the theme
        /// </summary>
        public string ThemeName
        {
            get { return _themeName; }
            set { _themeName = value; }
        }

        /// <summary>
        /// The file path to the theme CSS document.
        /// </summary>
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        /// <summary>
        /// The type of the template this theme is for.
        /// </summary>
        public TemplateType TemplateType
        {
            get { return _templateType; }
            set { _templateType = value; }
        }

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ThemeDropDownItem"/> class.
        /// </summary>
        public ThemeDropDownItem()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThemeDropDownItem"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="path">The path.</param>
        /// <param name="type">The type.</param>
        public ThemeDropDownItem(string name, string path, TemplateType type)
        {
            this.ThemeName = name;
            this.Path = path;
            this.TemplateType = type;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // An empty or null theme name yields an empty string, so unnamed items show blank in
            // the drop down rather than just the template suffix.
            string returnValue = string.Empty;
            if (!string.IsNullOrEmpty(this.ThemeName))
            {
                // Any template type other than ControlTemplate is labelled as a datasource
                // template.
                if (this.TemplateType == TemplateType.ControlTemplate)
                {
                    returnValue = string.Format(
                        "{0} ({1})",
                        this.ThemeName,
                        Localize.GetString("STR_RC_PAV_CONTROLTEMPLATE"));
                }
                else
                {
                    returnValue = string.Format(
                        "{0} ({1})",
                        this.ThemeName,
                        Localize.GetString("STR_RC_PAV_DATASOURCETEMPLATE"));
                }
            }
            return returnValue;
        }

        #endregion

        /// <summary>
        /// Orders by theme name only, with culture-sensitive ordinal rules of string.CompareTo; a
        /// null ThemeName on this instance throws, and a null otherItem throws.
        /// </summary>
        public int CompareTo(ThemeDropDownItem otherItem)
        {
            return this.ThemeName.CompareTo(otherItem.ThemeName);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            bool returnValue = false;

            if (obj is ThemeDropDownItem)
            {
                ThemeDropDownItem item = (ThemeDropDownItem)obj;

                // Name and path compare case-insensitively, so two items differing only in case
                // are equal.
                if (string.Equals(this.ThemeName, item.ThemeName, StringComparison.CurrentCultureIgnoreCase) &&
                    string.Equals(this.Path, item.Path, StringComparison.CurrentCultureIgnoreCase) &&
                    this.TemplateType == item.TemplateType)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Combines the same fields, with the same case rules, that Equals compares.
            unchecked
            {
                int hash = this.ThemeName == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.ThemeName);
                hash = (hash * 397) ^ (this.Path == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.Path));
                hash = (hash * 397) ^ this.TemplateType.GetHashCode();
                return hash;
            }
        }
    }

}
