/*
 * Renders the screen notification bar: a div that collects notification items added through
 * AddNotificationItem. PreRender requires Settings, adds the class, and shows or hides the bar
 * depending on whether any items exist. Render overrides the base output, runs PreRenderAttributes
 * and PreRender itself, then writes the tag, class, attributes and styles. It writes the children
 * when there are any, and otherwise the inner text or HTML.
 */
using System.Web;
using System.Web.UI;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Screen
{
    internal class HtmlScreenNotificationBar : HTMLElement
    {
        #region Properties

        private IWorkViewScreenSettings _settings;

        public IWorkViewScreenSettings Settings
        {
            protected get { return _settings; }
            set
            {
                if (_settings != value)
                    _settings = value;
            }
        }

        #endregion

        /// <summary>
        /// Creates a new HtmlScreenNotificationBar
        /// </summary>
        public HtmlScreenNotificationBar()
            : base("div")
        {
        }

        /// <summary>
        /// Each call appends one item child, and the item builds its own content during its
        /// PreRender.
        /// </summary>
        public void AddNotificationItem(string message, ObjectViewerNotificationType msgtype, bool allowsdismissal)
        {
            HtmlScreenNotificationBarItem notificationItem = new HtmlScreenNotificationBarItem(message, msgtype, allowsdismissal);
            _children.Add(notificationItem);
        }

        public override void PreRender()
        {
            Meldanix.Types.Guard.VerifyArgumentNotNull(Settings, "Settings");

            _class.Add("screennotificationbar");

            // Example: two added items give display block, and no items give display none, so an
            // empty bar stays hidden.
            if (_children.Count > 0)
                _styles.Add("display", "block");
            else
                _styles.Add("display", "none");

            // The base step runs after the display style is chosen, unlike the other screen
            // elements, which call it first.
            base.PreRender();
        }

        public override void Render(HtmlTextWriter writer)
        {
            // Render invokes the pre-render steps itself, so items added up to this call still
            // count toward the display choice.
            PreRenderAttributes();
            PreRender();

            // Open tag
            writer.WriteBeginTag(Tagname);

            // Render _class
            RenderClass(writer, true);

            // Render attribute(s)
            RenderAttributes(writer, true);

            // Render style(s)
            RenderStyles(writer, true);

            writer.Write('>');

            // If child controls exist, render them, if not, render the contents of the control
            if (_children.Count > 0)
                foreach (IHtmlElement element in _children)
                    element.Render(writer);
            else
            {
                // Render the contents, and ignore any other form of input
                if (InnerText != null)
                    writer.Write(new HtmlString(InnerText));
                else if (InnerHTML != null)
                    writer.Write(new HtmlString(InnerHTML));
            }

            // Close tag
            writer.WriteEndTag(Tagname);
            // A newline follows the end tag in the written output.
            writer.WriteLine();
        }

    }
}
