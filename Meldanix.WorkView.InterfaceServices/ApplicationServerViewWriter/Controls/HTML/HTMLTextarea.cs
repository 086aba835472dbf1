/*
 * Models a textarea element whose properties read and write named attributes, with Columns mapped
 * to cols and TabIndex nullable. Boolean flags are stored as booleans by their setters;
 * PreRenderAttributes later rewrites readonly and required into their HTML form, where the
 * attribute repeats its own name when true and is removed when false. Class, Data and Styles are
 * redeclared with private setters so their collections can be filled but not replaced.
 */
namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLTextarea
        : HTMLElement
    {
        public HTMLTextarea()
            : base("textarea")
        {
        } //constructor

        /// <summary>
        /// Autofocus and Disabled are not rewritten in PreRenderAttributes here, so how they render
        /// rests on the base attribute handling.
        /// </summary>
        public bool Autofocus
        {
            get
            {
                return this.getAttributeValue<bool>("autofocus");
            }
            set
            {
                setAttributeValue("autofocus", value);
            }
        } //prop Autofocus

        public new HTMLClassCollection Class
        {
            get
            {
                return _class;
            }
            private set
            {
                _class = value;
            }
        } //new prop Class

        /// <summary>
        /// The HTML attribute name is cols, not columns.
        /// </summary>
        public int Columns
        {
            get
            {
                return this.getAttributeValue<int>("cols");
            }
            set
            {
                setAttributeValue("cols", value);
            }
        } //prop Columns
        public new HTMLDataAttributeCollection Data
        {
            get
            {
                return _data;
            }
            private set
            {
                _data = value;
            }
        } //prop new Data
        public bool Disabled
        {
            get
            {
                return this.getAttributeValue<bool>("disabled");
            }
            set
            {
                setAttributeValue("disabled", value);
            }
        } //prop Disabled

        /// <summary>
        /// Maxlength is the textarea's character limit, read back as int.
        /// </summary>
        public int Maxlength
        {
            get
            {
                return this.getAttributeValue<int>("maxlength");
            }
            set
            {
                setAttributeValue("maxlength", value);
            }
        } //prop Maxlength
        public string Name
        {
            get
            {
                return this.getAttributeValue<string>("name");
            }
            set
            {
                setAttributeValue("name", value);
            }
        } //prop Name
        /// <summary>
        /// Placeholder, Name and Title are plain string attributes stored as given.
        /// </summary>
        public string Placeholder
        {
            get
            {
                return this.getAttributeValue<string>("placeholder");
            }
            set
            {
                setAttributeValue("placeholder", value);
            }
        } //prop Placeholder
        public bool Readonly
        {
            get
            {
                return this.getAttributeValue<bool>("readonly");
            }
            set
            {
                setAttributeValue("readonly", value);
            }
        } //prop Readonly
        /// <summary>
        /// Setting Required writes both required and aria-required with the same boolean; only
        /// required is rewritten before rendering.
        /// </summary>
        public bool Required
        {
            get
            {
                return this.getAttributeValue<bool>("required");
            }
            set
            {
                setAttributeValue("required", value);
                // "aria-required" is set as well, so that browsers supporting it can
                //	do client-side validation with that attribute.
                setAttributeValue("aria-required", value);
            }
        } //prop Required

        /// <summary>
        /// Rows here is the textarea's visible line count attribute, not a table row collection.
        /// </summary>
        public int Rows
        {
            get
            {
                return this.getAttributeValue<int>("rows");
            }
            set
            {
                setAttributeValue("rows", value);
            }
        } //prop Rows

        public new HTMLStyleCollection Styles
        {
            get
            {
                return _styles;
            }
            private set
            {
                _styles = value;
            }
        } //new prop Styles
        /// <summary>
        /// Nullable so that tabindex can be left unset; this property hides the base TabIndex.
        /// </summary>
        public new int? TabIndex
        {
            get
            {
                return this.getAttributeValue<int?>("tabindex");
            }
            set
            {
                setAttributeValue("tabindex", value);
            }
        } //prop [new] TabIndex

        public string Title
        {
            get
            {
                return this.getAttributeValue<string>("title");
            }
            set
            {
                setAttributeValue("title", value);
            }
        } //prop Title

        #region Render

        /// <summary>
        /// Runs after the base pass so its values win: with Readonly true the attribute becomes
        /// readonly="readonly", with false it is removed entirely rather than kept as false.
        /// </summary>
        public override void PreRenderAttributes()
        {
            base.PreRenderAttributes();

            if (Readonly)
                setAttributeValue("readonly", "readonly");
            else
                _attributes.Remove("readonly");

            // Same rule as readonly; aria-required is left as the setter stored it.
            if (Required)
                setAttributeValue("required", "required");
            else
                _attributes.Remove("required");
        } //PreRenderAttributes
        #endregion
    } //class HTMLTextarea
} //namespace
