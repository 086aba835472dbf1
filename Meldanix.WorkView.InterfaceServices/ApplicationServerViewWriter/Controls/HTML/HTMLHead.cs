/*
 * Builds the document head. The title, meta tags, links, style sheets and scripts are kept in
 * separate typed lists and moved into the child collection in PreRender, which the inherited
 * Render calls just before it writes children.
 */
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using System.Collections.Generic;
using System.Web.UI;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLHead : HTMLElement, IHtmlHead
    {
        public HTMLHead() : base("head")
        {
            this.Metatags = new HTMLMetaCollection();
            this.Links = new HTMLLinkCollection();
            // This Styles hides the inherited inline-style collection; base rendering still reads
            // that collection through its field.
            this.Styles = new HTMLStyleSheetCollection();
            this.Scripts = new HTMLScriptCollection();
        }

        #region Properties

        public HTMLTitle Title { get; set; }
        public HTMLMetaCollection Metatags { get; private set; }
        public HTMLLinkCollection Links { get; private set; }
        public HTMLStyleSheetCollection Styles { get; private set; }
        public HTMLScriptCollection Scripts { get; private set; }

        #endregion Properties

        #region Methods

        public override void PreRender()
        {
            // A head without a title throws here, before any child is added.
            Meldanix.Types.Guard.VerifyArgumentNotNull(Title, nameof(Title));

            _children.Add(Title);
            _children.AddRange(Metatags);
            _children.AddRange(Links);
            _children.AddRange(Styles);
            _children.AddRange(Scripts);

            base.PreRender();
        }

        #endregion Methods
    }
}
