// Stand-in for the Infragistics ASP.NET controls (see Infragistics.csproj).
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.WebHtmlEditor
{
    /// <summary>
    /// A rich text editor: renders its toolbar's custom items and a text area holding
    /// <see cref="Text"/>. The built-in toolbar actions are kept as their action codes.
    /// </summary>
    public class WebHtmlEditor : WebControl, INamingContainer
    {
        private readonly HtmlEditorClientSideEvents _clientSideEvents = new HtmlEditorClientSideEvents();
        private readonly HtmlBoxMenu _rightClickMenu = new HtmlBoxMenu();
        private readonly Toolbar _toolbar = new Toolbar();
        private readonly List<byte> _toolbarActions = new List<byte>();

        public WebHtmlEditor() : base(HtmlTextWriterTag.Div)
        {
        }

        public string Text { get; set; }
        public bool TabStripDisplay { get; set; }
        public string ImageDirectory { get; set; }

        /// <summary>Whether the editor takes the focus when the page loads.</summary>
        public new bool Focus { get; set; }

        public HtmlEditorClientSideEvents ClientSideEvents { get { return _clientSideEvents; } }
        public HtmlBoxMenu RightClickMenu { get { return _rightClickMenu; } }
        public Toolbar Toolbar { get { return _toolbar; } }

        /// <summary>Adds a built-in toolbar action, given by its action code.</summary>
        public void AddToolbarItem(Enum item)
        {
            _toolbarActions.Add(Convert.ToByte(item));
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            foreach (BaseToolbarItem item in _toolbar.Items)
            {
                Controls.Add(item);
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            foreach (BaseToolbarItem item in _toolbar.Items)
            {
                item.RenderControl(writer);
            }
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
            writer.RenderBeginTag(HtmlTextWriterTag.Textarea);
            writer.WriteEncodedText(Text ?? string.Empty);
            writer.RenderEndTag();
        }
    }

    /// <summary>Names of the client-side handlers of the editor.</summary>
    public class HtmlEditorClientSideEvents
    {
        public string Initialize { get; set; }
        public string AfterAction { get; set; }
        public string BeforeAction { get; set; }
    }

    /// <summary>The editor's context menu.</summary>
    public class HtmlBoxMenu
    {
        private readonly List<HtmlBoxMenuItem> _items = new List<HtmlBoxMenuItem>();

        public List<HtmlBoxMenuItem> Items { get { return _items; } }
    }

    /// <summary>A context menu item: the editor action it runs.</summary>
    public class HtmlBoxMenuItem
    {
        public byte Act { get; set; }
    }

    /// <summary>The editor's toolbar.</summary>
    public class Toolbar
    {
        private readonly List<BaseToolbarItem> _items = new List<BaseToolbarItem>();

        public List<BaseToolbarItem> Items { get { return _items; } }
    }

    /// <summary>A custom toolbar item: its attributes and child controls are rendered as given.</summary>
    public class BaseToolbarItem : WebControl
    {
        public BaseToolbarItem() : base(HtmlTextWriterTag.Span)
        {
        }
    }
}
