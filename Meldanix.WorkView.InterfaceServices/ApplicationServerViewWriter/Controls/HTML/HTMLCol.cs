namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    /// <summary>
    /// Provides a representation of a <c>col</c> HTML element
    /// </summary>
    public class HTMLCol
        : HTMLElement
    {
        /// <summary>
        /// Constructs an instance of the HTMLCol class
        /// </summary>
        public HTMLCol()
            : base("col")
        {
        } //constructor


        #region Properties
        /// <summary>
        /// Hides the base member with a private setter so the collection cannot be replaced.
        /// </summary>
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
        /// The styles collection can be changed but not replaced.
        /// </summary>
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
        #endregion
    } //class HTMLCol
} //namespace
