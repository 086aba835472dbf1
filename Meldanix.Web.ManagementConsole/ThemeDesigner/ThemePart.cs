using System.Collections.Generic;
using System.Windows.Forms;
using Meldanix.Web.ManagementConsole;


namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
    /// <summary>
    /// Represents a CSS property that can change.
    /// </summary>
    public class ThemePart
    {
        #region Private Members

        private ThemePartType _themePartType;
        private string _name;
        private string _group;
        private string _css_selector;
        private CSSPropertyName _css_property;
        private string _styleValue;
        private TextBox _textField;
        private ThemePartType? _basicPart;
        private List<ThemePartType> _advancedTypes;
        private string _advancedSelector;

        #endregion

        #region Class Properties

        /// <summary>
        /// Identifier for this part.
        /// </summary>
        public ThemePartType ThemePartType
        {
            get { return _themePartType; }
            set { _themePartType = value; }
        }

        /// <summary>
        /// User friendly name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The name to use to collect items together in a collapsable control.
        /// </summary>
        public string GroupName
        {
            get { return _group; }
            set { _group = value; }
        }

        /// <summary>
        /// The selector name for this CSS property.
        /// </summary>
        public string CSS_Selector
        {
            get { return _css_selector; }
            set { _css_selector = value; }
        }

        /// <summary>
        /// The property for this selector that will be set by the CSSValue.
        /// </summary>
        public CSSPropertyName CSS_Property
        {
            get { return _css_property; }
            set { _css_property = value; }
        }

        /// <summary>
        /// The setting for the Style when this part is configured.
        /// </summary>
        public string StyleValue
        {
            get { return _styleValue; }
            set { _styleValue = value; }
        }

        /// <summary>
        /// The TextBox to store the resulting StyleValue.
        /// </summary>
        public TextBox TextField
        {
            get { return _textField; }
            set { _textField = value; }
        }

        /// <summary>
        /// A non-null value for a part that is an advanced part of another part
        /// grouping.  Example, part B might have a BasicPart of Part A that
        /// is tied to a group named "Common" as a basic override.
        /// </summary>
        public ThemePartType? BasicPart
        {
            get { return _basicPart; }
            set { _basicPart = value; }
        }

        /// <summary>
        /// The list of other theme part types that are advanced overrides 
        /// to this part.  If this is a basic part, then this list contains all of the 
        /// parts that are overriden by this part in the Advanced section.  
        /// If this is an advanced part, then this list is empty.
        /// </summary>
        public List<ThemePartType> AdvancedTypes
        {
            get { return _advancedTypes; }
            set { _advancedTypes = value; }
        }

        /// <summary>
        /// Typically, this value is empty.  In advanced selectors for various parts
        /// some CSS selectors are more specific.  Example:  "#Page" vs. ".Page"
        /// so each of those would have a value for Selector and AdvancedSelector.
        /// </summary>
        public string AdvancedSelector
        {
            get { return _advancedSelector; }
            set { _advancedSelector = value; }
        }

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ThemePart"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        /// <param name="group">The group.</param>
        /// <param name="cssSelector">The CSS selector.</param>
        /// <param name="cssProperty">The CSS property.</param>
        /// <param name="cssValue">The CSS value.</param>
        public ThemePart(ThemePartType type, string name, string group, string cssSelector, CSSPropertyName cssProperty, string cssValue)
        {
            this.ThemePartType = type;
            this.Name = name;
            this.GroupName = group;
            this.CSS_Selector = cssSelector;
            this.CSS_Property = cssProperty;
            this.StyleValue = cssValue;
            // A new part is always a basic part with no advanced selector and an empty advanced
            // list; callers set these links afterwards.
            this.BasicPart = null;
            this.AdvancedSelector = string.Empty;
            this.AdvancedTypes = new List<ThemePartType>();
        }

        #endregion
    }

}
