namespace Meldanix.Workflow.Core
{
    using System.Collections.Generic;

    /// <summary>
    /// Class that defines the behavior for the HTML properties.
    /// </summary>
    internal class HTMLProperties : Dictionary<string, object>, IHTMLProperties
    {
        //common cfg propdf entries
        private const string ACTION = "action";
        private const string FONT_NAME = "fontname";
        private const string FONT_COLOR = "fontcolor";
        private const string DARK_MODE = "darkmode";

        /// <summary>
        /// Initializes the attributes with default values
        /// </summary>
        public HTMLProperties()
        {
            // Every key is seeded here so the property getters find an entry and their casts
            // succeed. Without this, reading a property first would throw KeyNotFoundException.
            this[ACTION] = string.Empty;
            this[FONT_NAME] = string.Empty;
            this[FONT_COLOR] = string.Empty;
            // DarkMode starts as a boxed bool so its getter can unbox it. Storing any non-bool
            // under "darkmode" through the dictionary would make that getter throw
            // InvalidCastException.
            this[DARK_MODE] = false;
        }

        /// <summary>
        /// Gets or sets all actions for this routing.
        /// </summary>
        /// <value>
        /// The route to begin
        /// </value>
        public string Action
        {
            // The getter casts whatever the dictionary holds. Null is returned as null, but a
            // value that is not a string throws InvalidCastException.
            get { return (string)this[ACTION]; }
            set { this[ACTION] = value; }
        }

        /// <summary>
        /// Gets or sets the name of the font.
        /// </summary>
        /// <value>
        /// The name of the font.
        /// </value>
        public string FontName
        {
            get { return (string)this[FONT_NAME]; }
            set { this[FONT_NAME] = value; }
        }

        /// <summary>
        /// Gets or sets the color of the font.
        /// </summary>
        /// <value>
        /// The color of the font.
        /// </value>
        public string FontColor
        {
            get { return (string)this[FONT_COLOR]; }
            set { this[FONT_COLOR] = value; }
        }

        /// <summary>
        /// Gets or sets whether easywf should be using its dark mode theme.
        /// </summary>
        /// <value>
        /// If true, use dark mode theme, if false, use default theme
        /// </value>
        public bool DarkMode
        {
            get { return (bool)this[DARK_MODE]; }
            set { this[DARK_MODE] = value; }
        }
    }
}
