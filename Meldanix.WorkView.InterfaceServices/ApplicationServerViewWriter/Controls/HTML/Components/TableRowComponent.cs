using Meldanix.Common;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    /// <summary>
    /// An html representation of a workview Table Row.
    /// </summary>
    internal class TableRowComponent : HTMLTableRow
    {
        #region Fields

        /// <summary>
        /// A ITableRow Component.
        /// </summary>
        ITableRow _rowComponent;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Constructor for the class.
        /// </summary>
        /// <param name="rowComponent">A ITableRow component.</param>
        public TableRowComponent(ITableRow rowComponent)
        {
            // A null row fails here at construction instead of later during PreRender.
            Guard.VerifyArgumentNotNull(
                rowComponent,
                nameof(rowComponent));

            _rowComponent = rowComponent;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Renders the component with CSS classes and styles.
        /// </summary>
        public override void PreRender()
        {
            base.PreRender();
            // The row's CSS class and all of its styles are copied as given, with no filtering of
            // the kind the table applies.
            Class.Add(_rowComponent.CSSClass);

            Styles.AddRange(_rowComponent.Styles);
        }

        #endregion Public Methods
    }
}
