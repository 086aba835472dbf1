/*
 * Models the root html element: it holds one head and one body as children, in that order, and
 * writes a doctype ahead of the html tag when rendered. The head and body are linked back to the
 * page through their Page property or, for the body in the default constructor, through its
 * constructor argument. The lang and dir values are stored as objects and turned into their
 * rendered strings in PreRenderAttributes.
 */
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using System.Web.UI;
using System.Globalization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLPage
        : HTMLElement, IHtmlPage
    {
        public HTMLPage()
            : base("html")
        {
            _header = new HTMLHead();

            _header.Page = this;

            _children.Add(_header);

            _body = new HTMLBody(this);

            _children.Add(_body);
        } //constructor

        public HTMLPage(HTMLHead header)
            : base("html")
        {
            _header = header;

            _header.Page = this;

            _children.Add(_header);

            _body = new HTMLBody();
            _body.Page = this;

            _children.Add(_body);
        } //constructor

        /// <summary>
        /// Runs the parameterless constructor first, then replaces the default doctype with one
        /// built from the given value.
        /// </summary>
        public HTMLPage(HTMLEnumerations.DOCTYPES doctype)
            : this()
        {
            DocType = new HTMLDocType(doctype);
        } //constructor

        private IHtmlHead _header;

        private IHtmlBody _body;

        private IHtmlDocumentType _doctype = new HTMLDocType();

        public IHtmlDocumentType DocType
        {
            get
            {
                return _doctype;
            }
            private set
            {
                _doctype = value;
            }
        } //prop DocType

        public HTMLEnumerations.RenderDirection? Dir
        {
            get
            {
                return this.getAttributeValue<HTMLEnumerations.RenderDirection?>("dir");
            }
            set
            {
                setAttributeValue("dir", value);
            }
        } //prop Dir


        public IHtmlHead Header
        {
            get
            {
                return _header;
            }
        } //prop Header


        public IHtmlBody Body
        {
            get
            {
                return _body;
            }
        } //prop Body


        public CultureInfo Language
        {
            get
            {
                return this.getAttributeValue<CultureInfo>("lang");
            }
            set
            {
                setAttributeValue("lang", value);
            }
        } //prop Language


        /// <summary>
        /// Runs after the base pass and overwrites lang with the culture's two-letter code, so a
        /// CultureInfo of en-US renders as lang="en".
        /// </summary>
        public override void PreRenderAttributes()
        {
            base.PreRenderAttributes();

            if (Language != null)
                setAttributeValue("lang", Language.TwoLetterISOLanguageName);

            if (Dir != null)
                setAttributeValue("dir", getReflectedDefaultValue(Dir));
        }


        /// <summary>
        /// The doctype is written before base.Render, which puts it outside and ahead of the html
        /// element.
        /// </summary>
        public override void Render(HtmlTextWriter writer)
        {
            DocType.Render(writer);

            base.Render(writer);
        }
    } //class HTMLPage
} //namespace
