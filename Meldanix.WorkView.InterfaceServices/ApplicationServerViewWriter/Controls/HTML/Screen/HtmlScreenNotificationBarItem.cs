/*
 * Renders one notification item as a div with three span children built in PreRender: an icon
 * chosen by notification type, the message inserted as HTML, and an optional dismiss span. The
 * constructor only stores the message, type and dismissal flag. The order of the generate calls
 * sets the child order, and each call to PreRender appends another set of children.
 */
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Screen
{
    internal class HtmlScreenNotificationBarItem : HTMLElement
    {
        #region Properties

        private string message;
        private ObjectViewerNotificationType msgtype;
        private bool allowsdismissal;

        #endregion

        /// <summary>
        /// Creates a new HtmlScreenNotificationBarItem
        /// </summary>
        public HtmlScreenNotificationBarItem(string message, ObjectViewerNotificationType msgtype, bool allowsdismissal)
            : base("div")
        {
            this.message = message;
            this.msgtype = msgtype;
            this.allowsdismissal = allowsdismissal;
        }

        /// <summary>
        /// The icon span is always added. CompletedTask and TaskList share the flag icon, and any
        /// type not listed in the switch gets a span with no class.
        /// </summary>
        private void generateIconElement()
        {
           HTMLElement iconElement = new HTMLElement("span");

            switch(msgtype)
            {
               
                case ObjectViewerNotificationType.CompletedTask:
                    // The string holds two space-separated class names, the base ui-icon class and
                    // the specific glyph.
                    iconElement.Class.Add("ui-icon ui-icon-flag");
                    break;

                case ObjectViewerNotificationType.SystemWarning:
                    iconElement.Class.Add("ui-icon ui-icon-alert");
                    break;

                case ObjectViewerNotificationType.SystemMessage:
                    iconElement.Class.Add("ui-icon ui-icon-info");
                    break;


                case ObjectViewerNotificationType.TaskList:
                    iconElement.Class.Add("ui-icon ui-icon-flag");        
                    break;
            }

           _children.Add(iconElement);
        }

        private void generateMessageElement()
        {
            HTMLElement messageElement = new HTMLElement("span");
            messageElement.Class.Add("message");

            // Assigned as InnerHTML, so any markup in the message is emitted as HTML rather than
            // as text.
            messageElement.InnerHTML = message;
            _children.Add(messageElement);
        }

        /// <summary>
        /// Adds a span with the dismissbutton data role and the literal label DISMISS, only when
        /// dismissal is allowed; otherwise the item has just two children.
        /// </summary>
        private void generateDismissButtonElement()
        {
            if (allowsdismissal)
            {
                HTMLElement dismissButtonElement = new HTMLElement("span");
                dismissButtonElement.Class.Add("message");
                dismissButtonElement.Data.Add("role","dismissbutton");
                dismissButtonElement.InnerHTML = "DISMISS";
                _children.Add(dismissButtonElement);
            }
        }


        public override void PreRender()
        {
            base.PreRender();

            _class.Add("screennotificationbaritem");

            generateIconElement();
            generateMessageElement();
            generateDismissButtonElement();
        }
    }
}
