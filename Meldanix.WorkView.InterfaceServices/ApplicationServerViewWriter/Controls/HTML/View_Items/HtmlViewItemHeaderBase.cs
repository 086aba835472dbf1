/*
 * Base for view items drawn as a panel: a header div with a label and a toolbar, followed by a
 * content div that derived classes fill. The constructor builds the header, then calls the virtual
 * CreateToolBarButtons, then adds the content wrapper. Overrides therefore run before any derived
 * constructor body and can use only state set by this base.
 */
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Labels;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.View_Items
{
    internal abstract class HtmlViewItemHeaderBase : HtmlViewItem
    {
        /// <summary>
        /// Backing fields for lazily created elements; each property below creates its element on
        /// first access and reuses it afterwards.
        /// </summary>
        protected HtmlHeaderLabel _labelElement;
        protected HTMLElement _headerElement;
        protected HTMLElement _contentElement;
        protected HtmlViewItemToolbar _toolbarElement;

        public HtmlViewItemHeaderBase(IWorkViewScreenSettings settings, IViewItem viewitem)
            : base(settings, viewitem, "div")
        {
            // The header joins the children first, so it renders above the content.
            InitializeHeader();
            CreateToolBarButtons();

            this.Content.Class.Add("dranerel_wv_embedded_control_container_wrapper");
            this.Content.ID = "_wrapper" + this.ID;

            _children.Add(this.Content);
            _class.Add("dranerel_wv_embedded_control_container");
            _class.Add("ui-corner-all");
        }

        public HtmlViewItemToolbar Toolbar
        {
            get
            {
                if (_toolbarElement == null)
                {
                    _toolbarElement = new HtmlViewItemToolbar();
                }

                return _toolbarElement;
            }
        }

        public HTMLElement Header
        {
            get
            {
                if (_headerElement == null)
                {
                    _headerElement = new HTMLElement("div");
                }

                return _headerElement;
            }
        }

        public HTMLElement Content
        {
            get
            {
                if (_contentElement == null)
                {
                    _contentElement = new HTMLElement("div");
                }

                return _contentElement;
            }
        }

        private void InitializeHeader()
        {
            Header.Class.Add("dranerel_wv_embedded_control_header");
            Header.Class.Add("ui-widget-header");
            Header.Class.Add("ui-corner-top");
            _labelElement = new HtmlHeaderLabel(Settings.Session, ViewItem.DisplayNameLocalized);
            Header.Children.Add(_labelElement);
            Header.Children.Add(Toolbar);
            _children.Add(Header);
        }

        /// <summary>
        /// Empty by default; overrides add their buttons to Toolbar.
        /// </summary>
        protected virtual void CreateToolBarButtons()
        {
        }
    }
}
