/*
 * Serves as the base element for view item controls. It holds the screen settings and the view
 * item, and gives each instance a new GUID that becomes its element id. During PreRender it writes
 * the item's id, type, name and display name as data entries, uses the help text as the title and
 * sets tabindex -1. Except for attribute items, it also turns the item's style dictionary into
 * inline styles through a virtual step that subclasses can override.
 */
using Meldanix.Types;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Screen;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.View_Items
{
    /// <summary>
    /// Base class for all viewitem html controls
    /// </summary>
    internal class HtmlViewItem : HTMLElement
    {
        private IWorkViewScreenSettings _settings;
        /// <summary>
        /// A new GUID is created once per instance and stays fixed for that instance's lifetime.
        /// </summary>
        private Guid _uniqueID = Guid.NewGuid();

        /// <summary>
        /// Initializes a new instance of the HtmlViewItem class
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="viewitem"></param>
        public HtmlViewItem(IWorkViewScreenSettings settings, IViewItem viewitem, string tagName = "div")
            :
        base(tagName)
        {
            // The constructor rejects a null settings or view item, and PreRender checks both
            // again since the properties can be reassigned.
            Guard.VerifyArgumentNotNull(settings, "Settings");
            Guard.VerifyArgumentNotNull(viewitem, "Viewitem");

            ViewItem = viewitem;
            Settings = settings;
        }

        /// <summary>
        /// Gets or sets the WorkView screen's settings
        /// </summary>
        public IWorkViewScreenSettings Settings
        {
            protected get
            {
                return _settings;
            }
            set
            {
                // Assigning the instance already held changes nothing.
                if (_settings != value)
                {
                    // store and initialize the properties
                    _settings = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the wv viewitem
        /// </summary>
        public IViewItem ViewItem
        { get; set; }

        /// <summary>
        /// Gets a unique identifier for this control
        /// </summary>
        public Guid UniqueID
        {
            get
            {
                return _uniqueID;
            }
        }


        internal System.Collections.Generic.IReadOnlyDictionary<string, string> Styles
        {
            // Reads through to the current ViewItem on every access.
            get { return ViewItem.Styles; }
        }

        /// <summary>
        /// Processes the inline styles the "Not" width and height
        /// </summary>
        protected virtual void ProcessAttributeHeightAndWidthInlineStyles()
        {
            bool foundWidth = false;
            bool foundHeight = false;
            // Entries with a null or empty value are skipped entirely, and keys are compared in
            // lower case. For example, a "Height" entry with an empty value does not count as a
            // height.
            foreach (var pair in Styles)
            {
                if (!pair.Value.IsNullOrEmpty())
                {
                    if (pair.Key.ToLowerInvariant() == "width")
                    {
                        foundWidth = true;
                        // A width of exactly "100%" is dropped only when the parent is an
                        // HtmlView. For example, "300px" is always kept, while "100%" directly
                        // inside an HtmlView is left out.
                        if (pair.Value != "100%" || !(this.Parent is HtmlView))
                        _styles.Add("width", (pair.Value));
                    }
                    else if (pair.Key.ToLowerInvariant() == "height")
                    {
                        foundHeight = true;
                        // A height of exactly "100%" is written as 98%; any other height is copied
                        // unchanged.
                        if (pair.Value == "100%")
                        {
                            _styles.Add("height", ("98%"));

                        }
                        else
                        {
                            var height = pair.Value;
                            _styles.Add(("height"), (height));
                        }
                    }
                    else if (pair.Key.ToLowerInvariant() == "background-color")
                    {
                        // The background-color key is written as "background". For header-based
                        // items it goes on the header element rather than on the item.
                        if (this is HtmlViewItemHeaderBase)
                        {
                            (this as HtmlViewItemHeaderBase).Header.Styles.Add("background", pair.Value);
                        }
                        else
                        {
                            _styles.Add("background", pair.Value);
                        }
                    }
                    else
                    {
                        // Any other key and value is copied unchanged.
                        _styles.Add(pair.Key, (pair.Value));
                    }
                }
            }
            // If no non-empty height was found, the default is 250px. For example, styles {width:
            // "50%"} give width 50% and height 250px.
            if (!foundHeight)
            {
                _styles.Add("height", "250px");
            }
        }

        /// <summary>
        /// Called before the control is rendered
        /// </summary>
        public override void PreRender()
        {
            Guard.VerifyArgumentNotNull(Settings, nameof(Settings));
            Guard.VerifyArgumentNotNull(ViewItem, nameof(ViewItem));
            // The base PreRender runs first, and the id, data entries, attributes and styles are
            // added afterwards.
            base.PreRender();
            this.Class.Add(ViewItem.AdditionalCssClasses);

            // Using the instance GUID as the element id gives each rendered view item a distinct
            // id.
            this.ID = UniqueID.ToString();
            _data.Add("viewitemid", ViewItem.ID.ToString());
            // The view item type is written as its integer value, not its name.
            _data.Add("viewitemtype", ((int)ViewItem.Type).ToString());
            _data.Add("name", ViewItem.ItemName);
            _data.Add("displayname", ViewItem.DisplayNameLocalized);

            _attributes.Add("title", ViewItem.HelpText);

            //All viewitemtypes except Attribute need tabindex = -1.
            _attributes.Add("tabIndex", "-1");

            // Attribute items skip style processing entirely, so they get no inline styles from
            // this class and no default 250px height.
            if (!(this is HtmlViewItemAttribute))
            {
                ProcessAttributeHeightAndWidthInlineStyles();
            }
        }
    }
}
