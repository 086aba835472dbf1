/*
 * Writes an iframe whose typed properties are turned into plain attribute strings in
 * PreRenderAttributes, which runs just before rendering.
 */
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLIFrame : HTMLElement
    {
        public HTMLIFrame() : base("iframe")
        {

        }

        public List<HTMLEnumerations.Sandbox> Sandbox
        {
            get => getAttributeValue<List<HTMLEnumerations.Sandbox>>("sandbox");
            set => setAttributeValue("sandbox", value);
        }

        public bool Seamless
        {
            get => getAttributeValue<bool>("seamless");
            set => setAttributeValue("seamless", value);
        }

        public Uri Src
        {
            get => getAttributeValue<Uri>("src");
            set => setAttributeValue("src", value);
        }

        public override void PreRenderAttributes ()
        {
            base.PreRenderAttributes ();

            if (Sandbox != null && Sandbox.Count > 0)
            {
                StringBuilder sb = new StringBuilder();

                // Each enum member becomes a lower-case token with underscores turned into
                // hyphens, and tokens are separated by spaces; a member named Allow_Forms would
                // render as allow-forms.
                foreach (var sandbox in Sandbox)
                {
                    // A member whose numeric value is zero ends the loop, so it and every later
                    // entry are left out.
                    if ((int)sandbox == 0)
                        break;

                    sb.AppendFormat ("{0} ", sandbox.ToString ().ToLowerInvariant ().Replace ('_', '-'));
                }

                setAttributeValue("sandbox", sb.ToString ().Trim ());
            }
            else
            {
                _attributes.Remove ("sandbox");
            }

            // Seamless also adds border:none to the inline styles and renders as
            // seamless="seamless"; an unset value reads as false.
            if (Seamless)
            {
                Styles.Add("border", "none");
                setAttributeValue("seamless", "seamless");
            }

            // The Uri is replaced by its string form, so the attribute is written from that text.
            if (Src == null)
                _attributes.Remove ("src");
            else
                setAttributeValue ("src", Src.ToString ());
        }
    }
}
