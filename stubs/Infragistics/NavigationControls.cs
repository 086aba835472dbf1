// Stand-in for the Infragistics ASP.NET controls (see Infragistics.csproj).
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.NavigationControls
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    /// <summary>
    /// A drop-down menu: renders its items as nested lists, each item carrying its key and
    /// attributes.
    /// </summary>
    public class WebDataMenu : WebControl
    {
        private readonly DataMenuItemCollection _items = new DataMenuItemCollection();
        private readonly MenuGroupSettings _groupSettings = new MenuGroupSettings();
        private readonly MenuClientEvents _clientEvents = new MenuClientEvents();

        public WebDataMenu() : base(HtmlTextWriterTag.Div)
        {
        }

        public DataMenuItemCollection Items { get { return _items; } }
        public MenuGroupSettings GroupSettings { get { return _groupSettings; } }
        public MenuClientEvents ClientEvents { get { return _clientEvents; } }
        /// <summary>
        /// This stub reads none of these three flags, nor GroupSettings or ClientEvents, and
        /// renders fixed nested lists with no script, unlike Infragistics, whose menu opens,
        /// scrolls, closes and raises these events in the browser.
        /// </summary>
        public bool EnableScrolling { get; set; }
        public bool CloseMenuOnClick { get; set; }
        public bool ActivateOnHover { get; set; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderItems(writer, _items);
        }

        private static void RenderItems(HtmlTextWriter writer, DataMenuItemCollection items)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (DataMenuItem item in items)
            {
                if (!item.Visible) continue;
                item.Attributes.AddAttributes(writer);
                if (!string.IsNullOrEmpty(item.CssClass)) writer.AddAttribute(HtmlTextWriterAttribute.Class, item.CssClass);
                if (!string.IsNullOrEmpty(item.Key)) writer.AddAttribute("key", item.Key);
                if (!item.Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                if (item.IsSeparator)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Hr);
                    writer.RenderEndTag();
                }
                else
                {
                    writer.WriteEncodedText(item.Text ?? string.Empty);
                }
                if (item.Items.Count > 0)
                {
                    RenderItems(writer, item.Items);
                }
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }

    /// <summary>How a menu's item groups open.</summary>
    public class MenuGroupSettings
    {
        public Orientation Orientation { get; set; } = Orientation.Vertical;
        public int AnimationDuration { get; set; }
    }

    /// <summary>Names of the client-side handlers of a menu.</summary>
    public class MenuClientEvents
    {
        public string ItemClick { get; set; }
        public string Initialize { get; set; }
        public string ItemExpanding { get; set; }
        public string ItemCollapsing { get; set; }
    }

    /// <summary>A menu item, with its own sub-items.</summary>
    public class DataMenuItem
    {
        private readonly DataMenuItemCollection _items = new DataMenuItemCollection();
        private readonly AttributeCollection _attributes = new AttributeCollection(new StateBag(true));

        public string Text { get; set; }
        public string Key { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool IsSeparator { get; set; }
        public string CssClass { get; set; }
        public AttributeCollection Attributes { get { return _attributes; } }
        public DataMenuItemCollection Items { get { return _items; } }
    }

    /// <summary>The items of a menu or of one item, in order.</summary>
    public class DataMenuItemCollection : IEnumerable<DataMenuItem>
    {
        private readonly List<DataMenuItem> _items = new List<DataMenuItem>();

        public int Count { get { return _items.Count; } }

        public DataMenuItem this[int index] { get { return _items[index]; } }

        public DataMenuItem Add(string text)
        {
            return Add(text, null);
        }

        public DataMenuItem Add(string text, string key)
        {
            DataMenuItem item = new DataMenuItem { Text = text, Key = key };
            _items.Add(item);
            return item;
        }

        public void Add(DataMenuItem item)
        {
            _items.Add(item);
        }

        public IEnumerator<DataMenuItem> GetEnumerator() { return _items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
