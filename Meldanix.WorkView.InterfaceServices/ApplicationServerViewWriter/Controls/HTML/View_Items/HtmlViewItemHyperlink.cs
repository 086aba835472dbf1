/*
 * Renders a hyperlink view item as an anchor that opens in a new window, with macros in the stored
 * URL resolved against the screen's object.
 */
using System;
using System.Web;
using Meldanix.Common.Core;
using Meldanix.Types;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.View_Items
{
    internal class HtmlViewItemHyperlink : HtmlViewItem
    {
        public HtmlViewItemHyperlink(IWorkViewScreenSettings settings, IViewItem viewitem)
            : base(settings, viewitem, "a")
        {
        }

        private IViewItemHyperlink ViHyperLink
        {
            get { return this.ViewItem as IViewItemHyperlink; }
        }

        public override void PreRender()
        {
            base.PreRender();

            this._class.Add("dranerel_wv_hyperlink");
            string url = ViHyperLink.Url;

            // A null or empty URL becomes "#", so the anchor still has an href.
            if (StringUtils.IsNullOrEmpty(url))
            {
                url = "#";
            }
            else
            {
                IMacroStringManager macroStringManager = ServiceProvider.GetRequiredService<IMacroStringManagerFactory>().CreateMacroStringManager(Settings.wvObject);
                // UrlEncode is set as the manager's encoding before the trimmed URL is resolved,
                // so macro values enter the URL encoded.
                macroStringManager.EncodeFunction = HttpUtility.UrlEncode;
                url = macroStringManager.ResolveMacros(url.Trim());
            }

            this._attributes.Add("href", url);
            this._attributes.Add("target", "_blank");
            // Tab order follows the view item's sequence ID.
            this._attributes.Add("tabIndex", Convert.ToInt32(ViewItem.SequenceID));
            // The link text falls back to the resolved URL when there is no localized display
            // name.
            this.InnerText = StringUtils.IsNotNullOrEmpty(ViHyperLink.DisplayNameLocalized) ? ViHyperLink.DisplayNameLocalized : url;
        }
    }
}
