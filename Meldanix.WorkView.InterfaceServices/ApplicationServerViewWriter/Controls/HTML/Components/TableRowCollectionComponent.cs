using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    /// <summary>
    /// Creates an html representation of IComponent as a <![CDATA[<tbody>]]>.
    /// </summary>
    internal class TableRowCollectionComponent : HTMLElement
    {
        #region Constructor

        /// <summary>
        /// Constructor for the class.
        /// </summary>
        public TableRowCollectionComponent(IComponent component)
            :
        base("tbody")
        {
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Renders the component.
        /// </summary>
        public override void PreRender()
        {
            // Added after the base pre-render, so rows inherit the vertical alignment of the
            // enclosing table.
            base.PreRender();
            Styles.Add("vertical-align", "inherit");
        }

        #endregion Public Methods
    }
}
