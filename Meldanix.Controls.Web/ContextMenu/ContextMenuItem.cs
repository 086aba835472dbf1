/*
 * Serializable description of one menu entry, whose lowercase property names become the JSON keys
 * ContextMenu sends to the client script. Defaults are enabled, visible, not a separator, empty
 * name, text and command, and an empty child list, so nested items form submenus.
 */
namespace Meldanix.Controls.Web.ContextMenu
{
    using System.Collections.Generic;
    /// <summary>
    /// Represents the elements within a ContextMenu.
    /// </summary>
    /// <remarks>Supported by core libraries: Meldanix.Controls.Web.</remarks>
    public class ContextMenuItem
    {
        #region Fields (7) 

        private string _name = string.Empty;
        private string _text = string.Empty;
        private bool _isEnabled = true;
        private bool _isSeparator = false;
        private bool _isVisible = true;
        private string _command = string.Empty;
        /// <summary>
        /// Starts as an empty list, so an item without children serializes as an empty array rather
        /// than null.
        /// </summary>
        private List<ContextMenuItem> _items = new List<ContextMenuItem>();

        #endregion Fields 

        #region Constructors (1) 

        public ContextMenuItem()
        {
        }

        #endregion Constructors 

        #region Properties (7) 

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        public bool isEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }

        public bool isSeparator
        {
            get { return _isSeparator; }
            set { _isSeparator = value; }
        }

        public bool isVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        /// <summary>
        /// An auto-property with no backing field, so it defaults to false.
        /// </summary>
        public bool isLocked { get; set; }

        public string command
        {
            get { return _command; }
            set { _command = value; }
        }

        public List<ContextMenuItem> items
        {
            get { return _items; }
            set { _items = value; }
        }

        #endregion Properties 

        #region Fields (1) 

        /// <summary>
        /// One shared mutable instance. Adding it to several menus adds the same object, so
        /// changing a property on it changes it for every menu that holds it.
        /// </summary>
        public static ContextMenuItem Separator = new ContextMenuItem() { isSeparator = true };

        #endregion Fields 
    }
}
