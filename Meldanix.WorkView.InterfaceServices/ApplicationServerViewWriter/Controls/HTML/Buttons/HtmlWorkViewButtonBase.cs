namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Buttons
{
    /// <summary>
    /// Base HTML button
    /// </summary>
    public class HtmlWorkViewButtonBase : HTMLElement
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the HtmlWorkViewButtonBase class.
        /// </summary>
        public HtmlWorkViewButtonBase()
            :
        base("button")
        { }

        /// <summary>
        /// Initializes a new instance of the HtmlWorkViewButtonBase class.
        /// </summary>
        /// <param name="tagname">The name of the tag that will be used for the button</param>
        public HtmlWorkViewButtonBase(string tagname)
            :
        base(tagname)
        { }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Renders the base button.
        /// </summary>
        public override void PreRender()
        {
            base.PreRender();

            // These classes are added after the base pre-render, so every derived button carries
            // the default and rounded-corner styles.
            _class.Add("ui-state-default");
            _class.Add("ui-corner-all");
        }

        #endregion Public Methods
    }
}
