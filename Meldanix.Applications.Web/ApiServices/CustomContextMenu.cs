using System.Collections.Generic;

namespace Meldanix.Applications.Web.ApiServices
{
    /// <summary>
    /// A context menu built on the server for the web client: a subclass fills the main menu in
    /// GenerateMenu, and GetContextMenuItems hands the items on (serialized to JSON by callers).
    /// </summary>
    public abstract class CustomContextMenu : MeldanixWebBase
    {
        private readonly List<DocumentContextMenuItems> _mainMenu = new List<DocumentContextMenuItems>();

        /// <summary>
        /// The top level of the menu, in display order.
        /// </summary>
        protected List<DocumentContextMenuItems> MainMenu
        {
            get { return _mainMenu; }
        }

        /// <summary>
        /// Adds the menu's items to MainMenu.
        /// </summary>
        protected abstract void GenerateMenu();

        /// <summary>
        /// Builds the menu anew and returns its items.
        /// </summary>
        public List<DocumentContextMenuItems> GetContextMenuItems()
        {
            _mainMenu.Clear();
            GenerateMenu();
            return _mainMenu;
        }
    }
}
