using System;
using System.Collections.Generic;
using System.Web.UI;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    /// <summary>
    /// Input element. Derives from HTMLElement rather than HTMLVoidElement, so it renders with an
    /// explicit closing tag.
    /// </summary>
    public class HTMLInput : HTMLElement
    {
        /// <summary>
        ///     default constructor
        /// </summary>
        public HTMLInput ()
            : base ("input")
        {
        }

        #region Properties

        /// <summary>
        ///     A property that provides access to the <tt>ClassList</tt> of the HTML element
        /// </summary>
        public new HTMLClassCollection Class
        {
            get => _class;
            private set => _class = value;
        }

        /// <summary>
        ///     A property that provides access to the <tt>DataSet</tt> of the HTML element
        /// </summary>
        public new HTMLDataAttributeCollection Data
        {
            get => _data;
            private set => _data = value;
        }

        /// <summary>
        ///     Gets or sets the type of input element.
        /// </summary>
        public HTMLEnumerations.InputType Type
        {
            // Type is stored as an enum, but after PreRenderAttributes it holds a lower-case
            // string and reading this property throws on the cast.
            get => getAttributeValue<HTMLEnumerations.InputType>("type");
            set => setAttributeValue("type", value);
        }

        /// <summary>
        ///     Indicates a list of MIMETypes (only meaningful when the input type is a file input)
        /// </summary>
        public List<string> Accept
        {
            get => getAttributeValue<List<string>>("accept");
            set => setAttributeValue("accept", value);
        }

        /// <summary>
        ///     Gets or sets the value indicating whether user has autocomplete set to true or false.
        /// </summary>
        public bool Autocomplete
        {
            // Boolean attributes store a bool. Since false is non-null, it stays in the collection
            // and renders as "False" unless overwritten before output.
            get => getAttributeValue<bool>("autocomplete");
            set => setAttributeValue("autocomplete", value);
        }

        /// <summary>
        ///     Gets or sets the value indicating whether the control should get the focus (True) when the page loads.
        /// </summary>
        public bool Autofocus
        {
            get => getAttributeValue<bool>("autofocus");
            set => setAttributeValue("autofocus", value);
        }

        /// <summary>
        ///     Gets or sets the value of the autosave attribute.
        /// </summary>
        public bool Autosave
        {
            get => getAttributeValue<bool>("autosave");
            set => setAttributeValue("autosave", value);
        }

        /// <summary>
        ///     Gets or sets the value indicating whether the input is checked.
        /// </summary>
        public bool Checked
        {
            get => getAttributeValue<bool>("checked");
            set => setAttributeValue("checked", value);
        }

        /// <summary>
        ///     Gets or sets the value indicating whether this item is disabled.
        /// </summary>
        public bool Disabled
        {
            get => getAttributeValue<bool>("disabled");
            set => setAttributeValue("disabled", value);
        }

        /// <summary>
        ///     The displayed height of this item.
        /// </summary>
        public string Height
        {
            get => getAttributeValue<string>("height");
            set => setAttributeValue("height", value);
        }

        /// <summary>
        ///     Gets or sets the maximum value for the input.
        /// </summary>
        public int Max
        {
            get => getAttributeValue<int>("max");
            set => setAttributeValue("max", value);
        }

        /// <summary>
        ///     Gets or sets the maximum length for the input.
        /// </summary>
        public int Maxlength
        {
            get => getAttributeValue<int>("maxlength");
            set => setAttributeValue("maxlength", value);
        }

        /// <summary>
        ///     Gets or sets the minimum value for the input.
        /// </summary>
        public int Min
        {
            get => getAttributeValue<int>("min");
            set => setAttributeValue("min", value);
        }

        /// <summary>
        ///     Gets or sets the minimum length for the input.
        /// </summary>
        public int Minlength
        {
            get => getAttributeValue<int>("minlength");
            set => setAttributeValue("minlength", value);
        }

        /// <summary>
        ///     Gets or sets the name of this item.
        /// </summary>
        public string Name
        {
            get => getAttributeValue<string>("name");
            set => setAttributeValue("name", value);
        }

        /// <summary>
        ///     Gets or sets the value of the pattern attribute.
        /// </summary>
        public string Pattern
        {
            get => getAttributeValue<string>("pattern");
            set => setAttributeValue("pattern", value);
        }

        /// <summary>
        ///     Gets or sets the placeholder value for the input.
        /// </summary>
        public string Placeholder
        {
            get => getAttributeValue<string>("placeholder");
            set => setAttributeValue("placeholder", value);
        }

        /// <summary>
        ///     Gets or sets the value indicating whether the input is read-only.
        /// </summary>
        public bool Readonly
        {
            get => getAttributeValue<bool>("readonly");
            set => setAttributeValue("readonly", value);
        }

        /// <summary>
        ///     Gets or sets the value indicating whether the input is required or not .
        /// </summary>
        public bool Required
        {
            get => getAttributeValue<bool>("required");
            set
            {
                // aria-required keeps the bool and renders "True" or "False". Only "required" is
                // rewritten by PreRenderAttributes.
                setAttributeValue("required", value);
                setAttributeValue("aria-required", value);
            }
        }

        /// <summary>
        ///     Gets or sets the value indicating the direction of the selection for this item
        /// </summary>
        public HTMLEnumerations.RenderDirection SelectionDirection
        {
            // Key is camel-case here, so it is stored under this exact spelling and not
            // lower-cased.
            get => getAttributeValue<HTMLEnumerations.RenderDirection>("selectionDirection");
            set => setAttributeValue("selectionDirection", value);
        }

        /// <summary>
        ///     The width of the item (in characters) that is displayed.
        /// </summary>
        public bool Size
        {
            get => getAttributeValue<bool>("size");
            set => setAttributeValue("size", value);
        }

        /// <summary>
        ///     Gets the value indicating whether spell checker is enabled.
        /// </summary>
        public bool Spellcheck
        {
            get => getAttributeValue<bool>("spellcheck");
            set => setAttributeValue("spellcheck", value);
        }

        /// <summary>
        ///     Gets or sets the value indicating the source of the image.
        /// </summary>
        public string Source
        {
            get => getAttributeValue<string>("src");
            set => setAttributeValue("src", value);
        }

        /// <summary>
        ///     Gets or sets the step value for the control.
        /// </summary>
        public int Step
        {
            get => getAttributeValue<int>("step");
            set => setAttributeValue("step", value);
        }

        /// <summary>
        ///     Gets or sets the value for this item.
        /// </summary>
        public string Value
        {
            get => getAttributeValue<string>("value");
            set => setAttributeValue("value", value);
        }

        /// <summary>
        ///     The displayed width  of this item.
        /// </summary>
        public string Width
        {
            get => getAttributeValue<string>("width");
            set => setAttributeValue("width", value);
        }

        /// <summary>
        ///     A property that provides access to the <tt>StyleDeclaration</tt> of the HTML element
        /// </summary>
        public new HTMLStyleCollection Styles
        {
            get => _styles;
            private set => _styles = value;
        }

        /// <summary>
        ///     A property that provides access to the indicator of whether the HTML element is focusable and the order of the
        ///     element in the focusable loop.
        /// </summary>
        public new int? TabIndex
        {
            get => getAttributeValue<int?>("tabindex");
            set => setAttributeValue("tabindex", value);
        }

        /// <summary>
        ///     A property that provides access to the title/tooltip of this HTML element
        /// </summary>
        public new string Title
        {
            get => getAttributeValue<string>("title");
            set => setAttributeValue("title", value);
        }

        #endregion Properties

        #region Methods

        public override void PreRenderAttributes()
        {
            base.PreRenderAttributes();

            // Enum member TextBox would render as type="textbox".
            setAttributeValue("type", Type.ToString().ToLowerInvariant());

            // Readonly, Disabled, Required and Checked become present-with-own-name or removed, which is
            // how boolean HTML attributes are expressed. After this runs, the getters throw
            // because the stored values are strings.
            if (Readonly)
                setAttributeValue("readonly", "readonly");
            else
                setAttributeValue("readonly", null);

            if (Disabled)
                setAttributeValue("disabled", "disabled");
            else
                setAttributeValue("disabled", null);

            if (Required)
                setAttributeValue("required", "required");
            else
                setAttributeValue("required", null);

            if (Checked)
                setAttributeValue("checked", "checked");
            else
                setAttributeValue("checked", null);
        }

        #endregion Methods
    }
}
