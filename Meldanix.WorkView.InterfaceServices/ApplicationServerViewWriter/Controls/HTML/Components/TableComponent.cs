/*
 * Turns an ITable's CSS class and style pairs into styles on an HTML table during PreRender. Cell
 * spacing becomes separate-border spacing, while cell padding and the border are pulled out into
 * the CellPadding and TableCellBorderStyle properties instead of being applied to the table as
 * they are. Border keys are dropped when no border behavior flag is set. The two properties hold
 * values only after PreRender has run, so callers read them afterwards.
 */
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    /// <summary>
    /// An html represention of a WorkView Table Component.
    /// </summary>
    internal class TableComponent : HTMLTable
    {
        #region Fields

        /// <summary>
        /// Source component read by PreRender; set once in the constructor and not null after it.
        /// </summary>
        private ITable _tableComponent;

        /// <summary>
        /// Table cell border style.
        /// </summary>
        private KeyValuePair<string, string> _tableCellBorderStyle;

        /// <summary>
        /// Table cell padding.
        /// </summary>
        private string _cellPadding;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Constructor for the class.
        /// </summary>
        /// <param name="tableComponent">A ITable component.</param>
        public TableComponent(ITable tableComponent)
        {
            // Null is rejected here so PreRender can use the component without checks.
            Guard.VerifyArgumentNotNull(
                tableComponent,
                nameof(TableComponent));

            _tableComponent = tableComponent;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Table cell border style.
        /// </summary>
        public KeyValuePair<string, string> TableCellBorderStyle
        {
            // Default pair with null key and value until PreRender sets it, and it stays so when
            // Behaviors matches no case of the switch.
            get { return _tableCellBorderStyle; }
        }

        /// <summary>
        /// Table cell padding.
        /// </summary>
        public string CellPadding
        {
            // Null until PreRender meets a cellpadding style; that value is kept here and never
            // added to the table's Styles.
            get { return _cellPadding; }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Renders the component with CSS classes and styles.
        /// </summary>
        public override void PreRender()
        {
            base.PreRender();

            Class.Add(_tableComponent.CSSClass);

            string borderWidth = string.Empty;
            string borderStyle = string.Empty;
            string borderColor = string.Empty;
            string borderShorthand = string.Empty;

            // True when none of Border, RightBorder or BottomBorder is set; then all four border
            // keys below are skipped and not copied.
            bool isTableBehaviorBorder =
                !FlagUtility.IsFlagSet(_tableComponent.Behaviors, ComponentTableBehaviors.Border) &&
                !FlagUtility.IsFlagSet(_tableComponent.Behaviors, ComponentTableBehaviors.RightBorder) &&
                !FlagUtility.IsFlagSet(_tableComponent.Behaviors, ComponentTableBehaviors.BottomBorder);

            foreach (KeyValuePair<string, string> style in _tableComponent.Styles)
            {
                // Key matching ignores case, so CellSpacing and cellspacing both take this branch,
                // and the cellspacing key itself is never emitted.
                if (style.Key
                    .Equals(
                        "cellspacing",
                        System.StringComparison.InvariantCultureIgnoreCase))
                {
                    Styles.Add(
                        "border-collapse",
                        "separate");

                    Styles.Add(
                        "border-spacing",
                        style.Value);

                    continue;
                }
                else if (
                    style.Key
                    .Equals(
                        "cellpadding",
                        System.StringComparison.InvariantCultureIgnoreCase))
                {
                    _cellPadding = style.Value;
                    continue;
                }
                else if (style.Key.Equals("border",
                    System.StringComparison.InvariantCultureIgnoreCase))
                {
                    if (isTableBehaviorBorder)
                    {
                        continue;
                    }

                    // When a border flag is set, the value is kept for the cell border and also
                    // falls through to be added to the table's own Styles.
                    borderShorthand = style.Value;
                }
                else if (style.Key.Equals(
                    "border-width",
                    System.StringComparison.InvariantCultureIgnoreCase))
                {
                    if (isTableBehaviorBorder)
                    {
                        continue;
                    }

                    borderWidth = style.Value;
                }
                else if (
                    style.Key.Equals(
                    "border-style",
                    System.StringComparison.InvariantCultureIgnoreCase))
                {
                    if (isTableBehaviorBorder)
                    {
                        continue;
                    }

                    borderStyle = style.Value;
                }
                else if (
                    style.Key.Equals(
                        "border-color",
                        System.StringComparison.InvariantCultureIgnoreCase))
                {
                    if (isTableBehaviorBorder)
                    {
                        continue;
                    }

                    borderColor = style.Value;
                }

                // Reached for any key not handled above and for border keys when a border flag is
                // set; cellspacing and cellpadding entries never get here.
                Styles.Add(style.Key, style.Value);
            }

            // Example: width 1px, style solid and no color give "1px solid "; with none of the
            // three the result is two spaces, which counts as whitespace, so the shorthand border
            // value is used instead.
            string border = borderWidth + " " + borderStyle + " " + borderColor;
            border = string.IsNullOrWhiteSpace(border) ? borderShorthand : border;

            // Matches the exact Behaviors value: all three flags give a full border, RightBorder
            // or BottomBorder alone or with Border give one side, and any other value, such as
            // Border alone, leaves the pair unchanged.
            switch (_tableComponent.Behaviors)
            {
                case ComponentTableBehaviors.Border | ComponentTableBehaviors.RightBorder | ComponentTableBehaviors.BottomBorder:
                    _tableCellBorderStyle = new KeyValuePair<string, string>("border", border);
                    break;
                case ComponentTableBehaviors.RightBorder:
                case ComponentTableBehaviors.RightBorder | ComponentTableBehaviors.Border:
                    _tableCellBorderStyle = new KeyValuePair<string, string>("border-right", border);
                    break;
                case ComponentTableBehaviors.BottomBorder:
                case ComponentTableBehaviors.BottomBorder | ComponentTableBehaviors.Border:
                    _tableCellBorderStyle = new KeyValuePair<string, string>("border-bottom", border);
                    break;
            }
        }

        #endregion Public Methods
    }
}
