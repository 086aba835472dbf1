using System.Web;

using Meldanix.Types;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Buttons
{
    /// <summary>
    /// A toolbar button representation of an item of a view.
    /// </summary>
    public class HtmlViewItemToolbarButton : HtmlWorkViewButtonBase
    {
        #region Constructors

        /// <summary>
        /// Constructor for the class.
        /// </summary>
        /// <param name="viewitem">The view's item.</param>
        /// <param name="title">The title of the button.</param>
        public HtmlViewItemToolbarButton(
            IViewItem viewitem,
            string title)
        {
            ViewItem = viewitem;
            Title = title;
            // A tab index of -1 removes the button from keyboard tab order while it stays
            // clickable.
            TabIndex = -1;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// The item from the view.
        /// </summary>
        public IViewItem ViewItem { get; private set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Renders the button component with CSS classes and styles.
        /// </summary>
        public override void PreRender()
        {
            // The view item is checked at render time, not in the constructor, so a null item
            // fails only when the button is rendered.
            Guard.VerifyArgumentNotNull(ViewItem, nameof(ViewItem));
            base.PreRender();
            Class.Add("dranerel_wv_toolbarbutton");

            _attributes.Add(
                "title",
                HttpUtility.HtmlAttributeEncode(Title),
                false);
        }

        #endregion Public Methods
    }
}
