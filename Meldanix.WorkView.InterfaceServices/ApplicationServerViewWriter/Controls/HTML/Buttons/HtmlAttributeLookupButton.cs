namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Buttons
{
    /// <summary>
    /// Creates an image that behaves like a button for use in attribute lookup activation
    /// </summary>
    public class HtmlAttributeLookupButton : HtmlWorkViewButtonBase
    {
        #region Fields

        /// <summary>
        /// The class that holds the background image for the button
        /// </summary>
        private string _buttonClass;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the HtmlAttributeLookupButton class.
        /// </summary>
        /// <param name="buttonclass">The class that holds the background image for the button.</param>
        /// <param name="buttontitle">The internal HTML title of the button.</param>
        /// <param name="buttonrole">The role of the button.</param>
        public HtmlAttributeLookupButton(string buttonclass, string buttontitle, string buttonrole)
            : base("span")
        {
            // The icon class is written as a data attribute in PreRender, not as a CSS class on
            // the element.
            _buttonClass = buttonclass;

            _attributes.Add("title", buttontitle, false);
            // The two-argument constructor supplies "lookupbutton" as the role.
            _data.Add("role", buttonrole);
        }

        /// <summary>
        /// Initializes a new instance of the HtmlAttributeLookupButton class.
        /// </summary>
        /// <param name="buttonclass">The class that holds the background image for the button.</param>
        /// <param name="buttontitle">The internal HTML title of the button.</param>
        public HtmlAttributeLookupButton(string buttonclass, string buttontitle)
            : this(buttonclass, buttontitle, "lookupbutton")
        {
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Our HTML image button's prerender.
        /// </summary>
        public override void PreRender()
        {
            base.PreRender();

            _data.Add("iconclass", _buttonClass);

            // A fixed size and border colour are set after the base pre-render, so they are added
            // after any styles the base adds.
            _styles.Add("width", "22px");
            _styles.Add("height", "20px");
            _styles.Add("border-color", "#164689");
        }

        #endregion Public Methods
    }
}
