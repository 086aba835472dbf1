/*
 * Models a script element that keeps type, src, async, defer and charset as typed values and
 * converts them to attribute strings just before output. Render drives the whole pass itself: it
 * calls PreRenderAttributes, where each update helper writes or removes one attribute, then
 * PreRender, then writes the start tag, class, attributes, styles, inner text and an explicit end
 * tag.
 */
using System;
using System.Text;
using System.Web.UI;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLScript
        : HTMLElement
    {
        private const string DEFAULT_SCRIPT_TYPE = "text/javascript";

        public HTMLScript()
            : base("script")
        {
            // Every new script starts with the JavaScript MIME type, so a type is set unless a
            // caller clears it.
            ScriptType = HTMLEnumerations.MIMETypes.Text_JavaScript;
        }

        public HTMLEnumerations.MIMETypes? ScriptType
        {
            get
            {
                return this.getAttributeValue<HTMLEnumerations.MIMETypes>("type");
            }
            set
            {
                setAttributeValue("type", value);
            }
        } //prop ScriptType


        public Uri Src
        {
            get
            {
                return this.getAttributeValue<Uri>("src");
            }
            set
            {
                setAttributeValue("src", value);
            }
        } //prop Source


        public bool? AsynchronouslyExecuted
        {
            get
            {
                return this.getAttributeValue<bool?>("async");
            }
            set
            {
                setAttributeValue("async", value);
            }
        } //prop AsynchronouslyExecuted


        public bool? Defer
        {
            get
            {
                return this.getAttributeValue<bool?>("defer");
            }
            set
            {
                setAttributeValue("defer", value);
            }
        } //prop Defer


        public Encoding Charset
        {
            get
            {
                return this.getAttributeValue<Encoding>("charset");
            }
            set
            {
                setAttributeValue("charset", value);
            }
        } //prop Charset

        public int Sequence { get; set; }

        /// <summary>
        /// If ScriptType is null or reflects to an empty string, the type attribute falls back to
        /// the reflected JavaScript MIME type; otherwise the reflected value is stored lower-cased.
        /// </summary>
        private void updateScriptTypeForRendering()
        {
            // Force the rendering of the "type" attribute to the correct value
            bool typeSet = false;

            if (ScriptType != null && ScriptType is HTMLEnumerations.MIMETypes)
            {
                string reflToStr = getReflectedDefaultValue(ScriptType);
                if (!String.IsNullOrEmpty(reflToStr))
                {
                    _attributes.Add("type", reflToStr.ToLowerInvariant());
                    typeSet = true;
                }
            }

            if (!typeSet)
                _attributes.Add("type", getReflectedDefaultValue(HTMLEnumerations.MIMETypes.Text_JavaScript));
        } //updateScriptTypeForRendering

        /// <summary>
        /// A null Src removes the src attribute; otherwise the Uri's string form is stored.
        /// </summary>
        private void updateSourceForRendering()
        {
            if (Src == null)
                _attributes.Remove("src");
            else
                _attributes.Add("src", Src.ToString());
        } //updateSourceForRendering

        /// <summary>
        /// Nullable booleans go through ToString and lower-casing, so true becomes "true" and false
        /// becomes "false", while null drops the attribute.
        /// </summary>
        private void updateAsyncForRendering()
        {
            if (AsynchronouslyExecuted != null)
                _attributes.Add("async", AsynchronouslyExecuted.ToString().ToLowerInvariant());
            else
                _attributes.Remove("async");
        } //updateAsyncForRendering

        private void updateDeferForRendering()
        {
            if (Defer != null)
                _attributes.Add("defer", Defer.ToString().ToLowerInvariant());
            else
                _attributes.Remove("defer");
        } //updateDeferForRendering

        /// <summary>
        /// Encoding.WebName gives the registered name, for example "utf-8" for UTF-8.
        /// </summary>
        private void updateCharsetForRendering()
        {
            if (Charset != null)
                _attributes.Add("charset", Charset.WebName);
            else
                _attributes.Remove("charset");
        } //updateCharsetForRendering

        public override void PreRenderAttributes()
        {
            base.PreRenderAttributes();

            updateScriptTypeForRendering();

            updateSourceForRendering();

            updateAsyncForRendering();

            updateDeferForRendering();

            updateCharsetForRendering();
        }


        /// <summary>
        /// The tag is written by hand here, so both pre-render passes are called first to bring the
        /// attribute collection up to date.
        /// </summary>
        public override void Render(HtmlTextWriter writer)
        {
            // Make sure all attributes are set correctly since we're going to dump
            //	them manually.
            PreRenderAttributes();
            PreRender();

            writer.WriteBeginTag(this.Tagname);
            RenderClass(writer, true);
            RenderAttributes(writer, true);
            RenderStyles(writer, true);
            // InnerText is wrapped in HtmlString and written without HTML encoding, so the script
            // text reaches the page as is.
            writer.Write(">");

            if (InnerText != null)
                writer.Write(new System.Web.HtmlString(InnerText));

            // An explicit end tag is always written, even with no inner text, since HTML does not
            // allow a self-closing script element.
            writer.WriteEndTag(this.Tagname);
            writer.WriteLine();

        } //Render

    } //class HTMLScript
} //namespace
