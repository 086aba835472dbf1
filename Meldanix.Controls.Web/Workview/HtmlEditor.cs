/*
 * Wraps an Infragistics WebHtmlEditor as a server control. Write-through properties forward size,
 * CSS class, ID, view state, tab strip and image directory settings to one inner editor instance.
 * CreateChildControls stretches the wrapper to full size and adds that editor to the control tree.
 * The public methods attach client-side script handlers, built-in toolbar buttons, right-click
 * menu entries and custom image buttons to the same editor. Settings made before or after the
 * child controls are built all land on that one object, except Focus, which CreateChildControls
 * resets.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using Meldanix.Applications.Web;
using Infragistics.WebUI.WebHtmlEditor;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.Workview
{
    [
    DefaultProperty("Text"),
    ToolboxData("<{0}:HtmlEditor runat=server></{0}:HtmlEditor>"),
   ]
    public class HtmlEditor : MeldanixWebControl, INamingContainer
    {
        /// <summary>
        /// One editor is created per control instance. Every property and method below configures
        /// it directly, and CreateChildControls adds it to Controls.
        /// </summary>
        private WebHtmlEditor he = new WebHtmlEditor();

        /// <summary>
        /// This property is write-only and turns the integer into a pixel Unit on the inner editor,
        /// so 400 gives a 400px-wide editor. The wrapper's own width is set separately in
        /// CreateChildControls.
        /// </summary>
        public int EditorWidth
        {
            set
            {
                this.he.Width = Unit.Pixel(value);
            }
        }

        /// <summary>
        /// Works like EditorWidth but sets the inner editor's height, in pixels.
        /// </summary>
        public int EditorHeight
        {
            set
            {
                this.he.Height = Unit.Pixel(value);
            }
        }

        [
            Browsable(true),
            Bindable(false),
            Category("Editor Properties"),
            DefaultValue(""),
            Description("CSS Style to be applied to HTML Editor"),
            DisplayName("CSS Class"),
            Localizable(false),
        ]
        public string CSSClass
        {
            // Reads and writes the inner editor's CssClass, not the wrapper's, so the style
            // applies to the editor itself.
            get { return he.CssClass; }
            set { he.CssClass = value; }
        }

        [
            Browsable(true),
            Bindable(false),
            Category("Editor Properties"),
            DefaultValue("WebHtmlEditor"),
            Description("HTML Editor ID"),
            DisplayName("ID"),
            Localizable(false),
        ]
        public string EditorId
        {
            // This property is write-only and sets the inner editor's ID. Because this control is
            // an INamingContainer, ASP.NET prefixes that ID with the wrapper's ID on the client.
            set
            {
                he.ID = value;
            }
        }

        [
            Browsable(true),
            Bindable(false),
            Category("Editor Properties"),
            DefaultValue("false"),
            Description("Enable ViewState for the Editor"),
            DisplayName("EnableViewState"),
            Localizable(false),
        ]
        public bool PersistViewState
        {
            // This property is write-only and switches view state on or off for the inner editor
            // only.
            set
            {
                he.EnableViewState = value;
            }
        }

        [
            Browsable(true),
            Bindable(false),
            Category("Editor Properties"),
            DefaultValue("false"),
            Description("Display TabStrip to toggle between Design/HTML modes"),
            DisplayName("TabStrip Display"),
            Localizable(false)
        ]
        public bool TabStripDisplay
        {
            // This property is write-only and passes the flag straight to the inner editor's
            // TabStripDisplay.
            set
            {
                he.TabStripDisplay = value;
            }
        }

        public string ImageDirectory
        {
            // Both accessors read and write the inner editor's ImageDirectory, so no copy is kept
            // here.
            get
            {
                return he.ImageDirectory;
            }
            set
            {
                he.ImageDirectory = value;
            }
        }

        #region Overridden Methods

        // Override the CreateChildControl method in the Control Class to add the custom controls
        // after calling the base method 
        protected override void CreateChildControls()
        {
            // Focus is forced off every time child controls are built, so a Focus value set on the
            // editor earlier is overwritten.
            he.Focus = false;

            base.CreateChildControls();

            // The wrapper fills its container at 100% in both directions. The inner editor keeps
            // whatever pixel size EditorWidth and EditorHeight gave it.
            Height = Unit.Percentage(100);
            Width = Unit.Percentage(100);
            // Adding the editor here makes it render inside this naming container.
            Controls.Add(he);
        }

        #endregion

        #region Public Enumerations

        /// <summary>
        /// Enumerates Toolbar Items
        /// </summary>
        public enum ToolbarItems
        {
            /// <summary>
            /// The numbers are not in sequence, and several are shared with ContextMenuItems.
            /// AddToolbarItem hands the member to the editor unchanged, so the number, not the
            /// name, decides which item the editor adds.
            /// </summary>
            Separator = 73,
            Bold = 36,
            Italic = 53,
            Underline = 67,
            Strikethrough = 64,
            Subscript = 66,
            Superscript = 65,
            Cut = 39,
            Copy = 38,
            Paste = 58,
            Undo = 68,
            Redo = 60,
            JustifyLeft = 54,
            JustifyCenter = 37,
            JustifyRight = 62,
            JustifyFull = 35,
            Indent = 46,
            Outdent = 56,
            UnorderedList = 69,
            OrderedList = 55,
            InsertRule = 51,
            RowSeparator = 72,
            FontColor = 75,
            FontHighlight = 76,
            SpecialCharacter = 47,
            InsertTable = 52,
            ToggleBorders = 74,
            InsertLink = 50,
            RemoveLink = 61,
            FindReplace = 40,
            InsertBookmark = 48,
            Help = 70,
            CleanWord = 86,
            WordCount = 87,
            PasteHtml = 85,
            Zoom = 14,
            TogglePositioning = 34,
            BringForward = 88,
            SendBackward = 89,
            FontName = 41,
            FontSize = 43,
            FontFormatting = 42
        }

        /// <summary>
        /// Enumerates Context Menu Items
        /// </summary>
        public enum ContextMenuItems
        {
            /// <summary>
            /// Each value is cast to a byte and stored as a menu item's Act, so values must stay
            /// within 0 to 255. These four reuse the toolbar numbers for the same commands, such as
            /// Cut at 39.
            /// </summary>
            Cut = 39,
            Copy = 38,
            Paste = 58,

            PasteHtml = 85
        }


        /// <summary>
        /// Enumerates  Client Events
        /// </summary>
        public enum ClientEvents
        {
            /// <summary>
            /// Each value selects which ClientSideEvents property AddClientSideEvents assigns.
            /// </summary>
            Initialize = 1,
            AfterAction = 2,
            BeforeAction = 3,
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Add Client Side Event Handler
        /// </summary>
        /// <param name="ClientEvent"></param>
        /// <param name="EventHandler"></param>
        public void AddClientSideEvents(ClientEvents ClientEvent, string EventHandler)
        {
            // Stores the handler string on the matching editor event. A later call for the same
            // event replaces the earlier handler, and a value outside the three cases is ignored.
            switch (ClientEvent)
            {
                case ClientEvents.Initialize:
                    he.ClientSideEvents.Initialize = EventHandler;
                    break;
                case ClientEvents.AfterAction:
                    he.ClientSideEvents.AfterAction = EventHandler;
                    break;
                case ClientEvents.BeforeAction:
                    he.ClientSideEvents.BeforeAction = EventHandler;
                    break;
            }
        }

        /// <summary>
        /// Add a RichTextMenu item 
        /// </summary>
        /// <param name="Item">RichtextMenu Item to add</param>
        public void AddToolbarItem(ToolbarItems Item)
        {
            he.AddToolbarItem(Item);
        }

        /// <summary>
        /// Add a Context Menu button to the HtmlEditor
        /// </summary>
        /// <param name="Item"></param>
        public void AddContextMenuItem(ContextMenuItems Item)
        {
            // A new menu item is created on every call and appended to the editor's right-click
            // menu.
            HtmlBoxMenuItem item1 = new HtmlBoxMenuItem();
            // The byte cast keeps the enum's number, so PasteHtml sets Act to 85.
            item1.Act = (System.Byte)Item;
            he.RightClickMenu.Items.Add(item1);
        }

        /// <summary>
        /// Add a Custom Image and command to the toolbar 
        /// </summary>
        /// <param name="ID">ID to set for the Image</param>
        /// <param name="ClientsideEvents">Clientside events to attache wiht the toolbar item (Eg. Click, MouseOver etc )</param>
        /// <param name="ImagePath">Path of the image</param>
        /// <param name="Tooltip">Alternate text which determines the tooltip displayed</param>
        public void AddCustomToolbarItem(string ID, Hashtable ClientsideEvents, string ImagePath, string Tooltip)
        {
            // Builds a custom button from a bare toolbar item: an Image child for the picture,
            // plus HTML attributes for the id, client events and style.
            BaseToolbarItem item = new BaseToolbarItem();
            // The given ID is written as the item's HTML id attribute.
            item.Attributes.Add("id", ID);
            Image image1 = new Image();
            image1.ImageUrl = ImagePath;
            image1.AlternateText = Tooltip;
            item.Controls.Add(image1);
            // A null or empty table skips event wiring. Otherwise each entry becomes an attribute
            // named by its key, so a key of onclick renders that script as the item's onclick
            // attribute.
            if (ClientsideEvents != null && ClientsideEvents.Count > 0)
            {
                IDictionaryEnumerator Enumerator = ClientsideEvents.GetEnumerator();
                while (Enumerator.MoveNext())
                {
                    // An entry is skipped when its key or value is null or turns into an empty
                    // string.
                    if (Enumerator.Key != null && Enumerator.Key.ToString() != "" && Enumerator.Value!=null && Enumerator.Value.ToString()!="")
                    {
                        item.Attributes.Add(Enumerator.Key.ToString(), Enumerator.Value.ToString());
                    }
                }
            }
            // The pointer cursor and 16px by 16px size are added only when an image path is given.
            // Without a path, the item gets no style attribute here.
            if (ImagePath != null && ImagePath != "")
            {
                item.Attributes.Add("style", "cursor:pointer;height:16px;width:16px;");
            }
            // A null tooltip becomes an empty string, while the image's AlternateText above keeps
            // the raw value, which may be null.
            item.ToolTip = Tooltip != null ? Tooltip : "";
            // The item is fully built before it is added to the editor's toolbar items.
            he.Toolbar.Items.Add(item);

        }
        #endregion
    }
}
